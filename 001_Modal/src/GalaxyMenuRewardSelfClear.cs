/*
 * Dialog listing personal rewards that were achieved but not yet displayed. Awake reads two
 * counters from the user's additional store: the highest achieved number and the highest already
 * shown. Start closes the dialog immediately when there is nothing new. Otherwise a coroutine
 * instantiates one row per qualifying master-data entry, spreading the rows over frames, then lays
 * out the grid and resets the scroll. Closing always invokes the optional closeFunc before Close.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GalaxyMenuRewardSelfClear : DialogBase
{
    public System.Action closeFunc;

    private int clearedAchieveNo;
    private int clearedAchieveNoFirst;

    protected override void Awake()
    {
        UILabel lwNote1 = transform.FindChild("BG/Parts/note1").GetComponent<UILabel>();
        // The label text is passed through L10n before display.
        lwNote1.text = L10n.Get("「みんなのUFOpt」ごほうびはイベント終了後じゅしん箱に届きます。");

        // 達成済の個人報酬のあるNO
        clearedAchieveNo = GameData.userData.additionalStore["galaxyClearedAchieveNo"].ToInt();
        // 達成済報酬のうち表示済の最大NO
        clearedAchieveNoFirst = GameData.userData.additionalStore["galaxyClearedAchieveNoFirst"].ToInt();
    }

    protected override void Start()
    {
        // 表示済なら表示しない
        if (clearedAchieveNoFirst >= clearedAchieveNo)
        {
            // 表示しなければすぐ消える
            OnClickClose(this.gameObject);
            return;
        }

        // The next button is wired only once the dialog knows it will stay open.
        GameObject buttonNext = transform.FindChild("BG/Parts/next_l").gameObject;
        UIEventListener.Get(buttonNext).onClick = OnClickClose;

        // 報酬が1つ以上あるかチェック
        if (clearedAchieveNo > 0)
        {
            transform.FindChild("BG").gameObject.SetActive(true);
            Show();
        }
        else
        {
            // 表示しなければすぐ消える
            OnClickClose(this.gameObject);
        }
    }

    private void Show()
    {
        // Starting the coroutine by its string name allows it to be stopped by that same name.
        StartCoroutine("ListRewardsAll");
    }

    private IEnumerator ListRewardsAll()
    {
        UIScrollView scrollView = transform.FindChild("BG/ScrollView").GetComponent<UIScrollView>();
        UIGrid grid = transform.FindChild("BG/ScrollView/Grid").GetComponent<UIGrid>();

        // The scroll view and the grid stay hidden while rows are added. They reappear only after
        // repositioning, so the partial layout is never visible.
        scrollView.gameObject.SetActive(false);
        yield return null;
        grid.gameObject.SetActive(false);
        yield return null;

        Vector3 pos = new Vector3(0, 0, 0);
        Vector3 sca = new Vector3(1, 1, 1);
        Quaternion qi = Quaternion.identity;
        GameObject prefabList2 = (GameObject)Resources.Load("Prefabs/Dialog/EventUfo/UfoRewardList2");

        // 個人報酬一覧を取得
        List<Dictionary<string, string>> achieves = GameData.masterData.GetList("galaxy_achieve_self");
        // foreach applies an explicit conversion from each dictionary row to GalaxyAchieveSelf.
        foreach (GalaxyAchieveSelf achieve in achieves)
        {
            // 表示済は飛ばす
            if (clearedAchieveNoFirst >= achieve.no)
            {
                continue;
            }

            // 達成済の報酬でない場合飛ばす
            if (achieve.no > clearedAchieveNo)
            {
                continue;
            }

            GameObject viewList = Instantiate(prefabList2);
            viewList.transform.parent = grid.gameObject.transform;
            viewList.transform.localPosition = pos;
            viewList.transform.localRotation = qi;
            viewList.transform.localScale = sca;
            // Names shrink as no grows, so alphabetical order puts higher numbers first. No 3
            // becomes List999999996, and no 5 becomes List999999994.
            viewList.transform.name = string.Format("List{0}", 999999999 - achieve.no);

            GalaxyRewardList2 rewardList = viewList.GetComponent<GalaxyRewardList2>();
            rewardList.ShowClearedReward(achieve);

            // Yielding after each row spreads the instantiation across frames.
            yield return null;
        }

        // グリッドを再配置
        grid.repositionNow = true;
        grid.gameObject.SetActive(true);
        yield return null;

        // スクロールを上に移動
        scrollView.ResetPosition();
        scrollView.gameObject.SetActive(true);
        yield break;
    }

    public void OnClickClose(GameObject go)
    {
        if (closeFunc != null)
        {
            closeFunc();
        }

        // Close runs whether or not a callback was supplied.
        Close(this.gameObject);
    }
}
