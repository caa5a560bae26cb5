/*
 * Shows the event mission score dialog as a list of rows built from the RefCache dictionary
 * "runEventMissionCurrentScore", one row per entry. A RefCache string flag under UsingAdKey
 * decides whether the banner ad is hidden when the dialog opens and shown again when its button is
 * pressed. The flag is removed when the dialog object is destroyed, so it only applies to one
 * opening. An asset sweep is started eight frames after Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventMissionScoreController : DialogBase {
    // ==================================================
    // Contant

    private const string UsingAdKey = "EventMissionScoreController.usingAdfurikun.ToString";

    // ==================================================
    // Variable

    [HideInInspector] public GameObject missionScorePrefab;

    // ==================================================
    // Private

    private bool usingAd {
        get {
            // A missing key counts as false, so without the flag the banner is left alone.
            return RefCache.Contains(UsingAdKey) &&
                   RefCache.Get<string>(UsingAdKey).ToBool();
        }
    }

    // ==================================================
    // Intaernal*

    protected override void Awake() {
        InitializeHideAd();
        InitializeList();

        StartCoroutine("ResourcesUnloadUnusedAssets");
    }

    void OnDestroy() {
        // Removing the key here means a later dialog opened without setting it reads usingAd as
        // false.
        RefCache.Remove(UsingAdKey);
    }

    // ==================================================
    // Event

    public void OnClickButton1() {
        RunDialogController.ShowDialog(gameObject);
        // Reshows banner 0 after ShowDialog, which matches the Hide done in Awake when the same
        // flag is true.
        if (usingAd) Adfurikun.Show();
    }

    // ==================================================
    // Private

    private void InitializeHideAd() {
        if (usingAd) Adfurikun.Hide();
    }

    private void InitializeList() {
        Dictionary<string, object> currentScore = RefCache.Get<Dictionary<string,object>>("runEventMissionCurrentScore");
        Transform parent = transform.Find("ScrollView");
        UIGrid grid = parent.Find("GridList").GetComponent<UIGrid>();
        Vector3 defaultPosition = Vector3.zero;
        Quaternion defaultRotation = Quaternion.identity;
        Vector3 defaultScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Toggled after each row, so backgrounds alternate list_bg_1, list_bg_2, list_bg_1,
        // starting with the first row.
        bool isFirst = true;
        foreach (var pair in currentScore) {
            GameObject row = Instantiate(missionScorePrefab);

            Transform t = row.transform;
            t.parent        = grid.transform;
            t.localPosition = defaultPosition;
            t.localRotation = defaultRotation;
            t.localScale    = defaultScale;

            t.GetComponent<UISprite>().spriteName = (isFirst) ? "list_bg_1" : "list_bg_2";
            t.Find("Label").GetComponent<UILabel>().text = pair.Value.ToString();
            // The dictionary key picks the icon, e.g. key "3" gives "mission_3_jp"; the value's
            // string form becomes the label text.
            t.Find("ImgIcon").GetComponent<UISprite>().spriteName = string.Format("mission_{0}_jp", pair.Key);
            isFirst = !isFirst;
        }

        // Layout is updated only after all rows are added, then the scroll view resets and the
        // panel becomes fully visible.
        grid.repositionNow = true;
        parent.GetComponent<UIScrollView>().ResetPosition();
        parent.GetComponent<UIPanel>().alpha = 1.0f;
    }

    IEnumerator ResourcesUnloadUnusedAssets() {
        for(int i=0;i<8;++i) {
            yield return null;
        }

        if(AssetSweeper.isRunning) {
            yield break;
        }

        AssetSweeper.UnloadUnusedAssets();
    }
}
