/*
 * Sets up the daily mission clear screen from values that earlier steps left in RefCache: the
 * result number, a mission sheet instance and a localized note. It also plays a completion voice
 * once per RefCache lifetime and, eight frames later, asks AssetSweeper to unload unused assets
 * unless a sweep is already running. The voice flag is stored as a string under a fixed RefCache
 * key, so it outlives this object and suppresses the voice on later instances until that key
 * changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DailyMissionClearController : MonoBehaviour {
    // ==================================================
    // Variable

    [HideInInspector] public GameObject missionSheetPrefab;

    // ==================================================
    // Private

    private bool isSkipVoice {
        get { return GetSkipVoice(); }
        set { SetSkipVoice(value); }
    }

    // ==================================================
    // Intaernal*

    void Awake() {
        Dictionary<string, object> currentMission =
            RefCache.Get<Dictionary<string,object>>("runDailyCurrentMission");

        InitializeResult(currentMission);
        InitializeSheet(currentMission);
        InitializeNote();

        if (!isSkipVoice) {
            // Frame parity picks the variant: an even frameCount plays variant a, an odd one plays
            // variant b.
            if (Time.frameCount % 2 == 0) {
                AudioUtil.PlaySingleVoice("say_mission_complete_a");
            } else {
                AudioUtil.PlaySingleVoice("say_mission_complete_b");
            }
            isSkipVoice = true;
        }

        StartCoroutine("ResourcesUnloadUnusedAssets");
    }

    // ==================================================
    // Event

    public void OnClickButton1() {
        RunDialogController.ShowDialog(gameObject);
    }

    // ==================================================
    // Private

    private bool GetSkipVoice() {
        // A missing key counts as false, so the voice plays on the very first clear.
        return RefCache.Contains("MissionClearController.skipVoice") &&
               RefCache.Get<string>("MissionClearController.skipVoice").ToBool();
    }

    private void SetSkipVoice(bool value) {
        RefCache.Set("MissionClearController.skipVoice", value.ToString());
    }

    private void InitializeResult(Dictionary<string, object> data) {
        // The result is read as a long; for mission type 20 it holds tenths and is split below,
        // for other types it is shown whole.
        var result = RefCache.Get<object>("runDailyMissionResult").ToLong();

        // ミッションの種類によって見せる物を変える
        if (data["mission_type_id"].ToInt() == 20) {
            transform.Find("recordPoint1").gameObject.SetActive(false);

            // 整数部分
            int recordPoint2Int = Mathf.FloorToInt(result / 10.0f);
            var missionRecordNum2 = transform.Find("recordPoint2").GetComponent<SpriteNumber>();
            missionRecordNum2.number = recordPoint2Int;

            // 小数部分
            long recordPoint2Decimal = (result % 10);
            var missionRecordNum2Decimal = transform.Find("recordPoint2Decimal").GetComponent<SpriteNumber>();
            missionRecordNum2Decimal.number = recordPoint2Decimal;
        } else {
            // Types other than 20 hide all three decimal-display objects and write the whole
            // result to recordPoint1.
            transform.Find("recordPoint2").gameObject.SetActive(false);
            transform.Find("recordPoint2Decimal").gameObject.SetActive(false);
            transform.Find("recordPoint2DecimalPoint").gameObject.SetActive(false);

            var missionRecordNum1 = transform.Find("recordPoint1").GetComponent<SpriteNumber>();
            missionRecordNum1.number = result;
        }

        UISprite unit = transform.FindChild("unit").GetComponent<UISprite>();
        // D2 pads the id to two digits, so unit_type 5 becomes "unit_05_jp".
        unit.spriteName = string.Format("unit_{0:D2}_jp", data["unit_type"].ToInt());
    }

    private void InitializeSheet(Dictionary<string, object> data) {
        GameObject sheetObj = Instantiate(missionSheetPrefab);
        sheetObj.transform.parent = transform;
        sheetObj.transform.localPosition = new Vector3(0.0f, -5.0f, 0.0f);
        sheetObj.transform.localRotation = Quaternion.identity;
        // Scales the sheet to 0.9 in x and y and sets z to 0.
        sheetObj.transform.localScale = new Vector3(0.9f, 0.9f, 0.0f);

        TweenScale tweenScale = sheetObj.transform.FindChild("Sheet").GetComponent<TweenScale>();
        // Turns on the sheet's scale tween and shows its "Get" child; SetMissionSheet then fills
        // in the mission data.
        tweenScale.enabled = true;
        GameObject get = sheetObj.transform.FindChild("Sheet/Get").gameObject;
        get.SetActive(true);

        DailyMissionSheet sheet = sheetObj.GetComponent<DailyMissionSheet>();
        sheet.SetMissionSheet(data);
    }

    private void InitializeNote() {
        UILabel note = transform.Find("note1").GetComponent<UILabel>();
        note.text = L10n.Get("ごほうびはじゅしん箱で受け取れるゾ！");
    }

    IEnumerator ResourcesUnloadUnusedAssets() {
        // Waits eight frames before the sweep, and the isRunning check keeps a second sweep from
        // starting while one is already in progress.
        for(int i=0;i<8;++i) {
            yield return null;
        }

        if(AssetSweeper.isRunning) {
            yield break;
        }

        AssetSweeper.UnloadUnusedAssets();
    }
}
