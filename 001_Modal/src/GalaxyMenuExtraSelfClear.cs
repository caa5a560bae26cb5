/*
 * Lists the rewards earned since the last shown count. Awake reads two counters from the user's
 * additional store, and Start closes at once if nothing new was cleared. Otherwise it builds one
 * row for each new clear, plus a row for each stepped bonus, adding one row per frame inside a
 * hidden scroll view. Closing runs closeFunc and then the base Close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GalaxyMenuExtraSelfClear : DialogBase {
    /// <summary>
    /// Assign this before Start, since Start may close the dialog immediately and only calls it if
    /// it is already set.
    /// </summary>
    public System.Action closeFunc;
    private int clearedAchieveNo;
    private int clearedAchieveNoFirst = 0;

    protected override void Awake() {
        var labelNote = transform.FindChild("BG/Parts/note1").GetComponent<UILabel>();
        labelNote.text = L10n.Get("「みんなのUFOpt」ごほうびはイベント終了後じゅしん箱に届きます。");

        this.clearedAchieveNo = GameData.userData.additionalStore["galaxyExtraClearedCount"].ToInt();
        this.clearedAchieveNoFirst = GameData.userData.additionalStore["galaxyExtraClearedCountFirst"].ToInt();
    }

    protected override void Start() {
        // Closes when there is nothing new.
        if (this.clearedAchieveNoFirst >= this.clearedAchieveNo) {
            OnClickClose(this.gameObject);
            return;
        }

        var next_l = transform.FindChild("BG/Parts/next_l").gameObject;
        UIEventListener.Get(next_l).onClick = OnClickClose;

        // Reached only when clearedAchieveNo exceeds clearedAchieveNoFirst; a count of zero or
        // less still closes instead of listing.
        if (this.clearedAchieveNo > 0) {
            transform.FindChild("BG").gameObject.SetActive(true);
            this.Show();
        } else {
            OnClickClose(this.gameObject);
        }
    }

    private void Show() {
        this.StartCoroutine( "ListRewardsAll" );
    }

    private IEnumerator ListRewardsAll() {
        var scrollView = transform.FindChild("BG/ScrollView").GetComponent<UIScrollView>();
        var grid       = transform.FindChild("BG/ScrollView/Grid").GetComponent<UIGrid>();
        // The scroll view and grid stay hidden while rows are added, and they are shown again
        // after the grid is repositioned.
        scrollView.gameObject.SetActive(false);
        yield return null;

        grid.gameObject.SetActive(false);
        yield return null;

        Vector3    pos = new Vector3(0, 0, 0);
        Vector3    sca = new Vector3(1, 1, 1);
        Quaternion qi  = Quaternion.identity;

        var prefabList2 = Resources.Load<GameObject>("Prefabs/Dialog/EventUfo/UfoRewardList2");
        var achieve     = GameData.masterData.GetList("galaxy_achieve_extra_self").FirstOrDefault();
        var counter     = 1;
        // Rows cover clears from first+1 through clearedAchieveNo, each shown with the count
        // before it: first 2 and cleared 4 give rows for clearCount 2 and 3.
        for (int i=this.clearedAchieveNoFirst; i<=this.clearedAchieveNo; i++) {
            if (i == this.clearedAchieveNoFirst) {continue;}
            var cleardCount = i-1;

            GameObject viewList = Instantiate(prefabList2);
            viewList.transform.parent        = grid.gameObject.transform;
            viewList.transform.localPosition = pos;
            viewList.transform.localRotation = qi;
            viewList.transform.localScale    = sca;
            // counter makes the names count down from List999999999, one per row, stepped rows
            // included.
            viewList.transform.name          = string.Format("List{0}", 1000000000 - counter++);
            var rewardList                   = viewList.GetComponent<GalaxyRewardList2>();
            rewardList.ShowClearedReward((GalaxyAchieveExtraSelf)achieve, cleardCount, false);
            yield return null;

            // The stepped check uses the clear number i itself, not cleardCount.
            if (((GalaxyAchieveExtraSelf)achieve).IsSteppedClear(i)) {
                GameObject viewList2 = Instantiate(prefabList2);
                viewList2.transform.parent        = grid.gameObject.transform;
                viewList2.transform.localPosition = pos;
                viewList2.transform.localRotation = qi;
                viewList2.transform.localScale    = sca;
                viewList2.transform.name          = string.Format("List{0}", 1000000000 - counter++);
                var rewardList2                   = viewList2.GetComponent<GalaxyRewardList2>();
                rewardList2.ShowClearedReward((GalaxyAchieveExtraSelf)achieve, cleardCount, true);
                yield return null;
            }
        }

        // Reposition is requested before the grid is shown, and the scroll view is reset one frame
        // after that.
        grid.repositionNow = true;
        grid.gameObject.SetActive(true);
        yield return null;

        scrollView.ResetPosition();
        scrollView.gameObject.SetActive(true);
        yield break;
    }

    public void OnClickClose(GameObject go) {
        if (this.closeFunc != null) {
            this.closeFunc();
        }
        Close(this.gameObject);
    }
}
