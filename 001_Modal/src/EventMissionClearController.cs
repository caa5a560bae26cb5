/*
 * Builds the event mission clear screen as rows inside ScrollView/Grid: bingo and completion rows,
 * then cleared-category headers with one breakdown row per cleared mission, then an optional extra
 * mission row. Awake runs the builders in a fixed order; each may switch the Badge and BadgeExtra
 * objects, so the last one that runs decides which badge stays visible. After all rows exist, the
 * grid is repositioned and its collider is sized to the row count. It also plays a one-time
 * completion voice through a RefCache flag and schedules an asset sweep. The buttons either close
 * the dialog or, for score missions, open the score dialog with the ad flag set to false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventMissionClearController : MonoBehaviour {
    // ==================================================
    // Contant

    private const string UsingAdKey = "EventMissionScoreController.usingAdfurikun.ToString";

    // ==================================================
    // Variable

    [HideInInspector] public GameObject missionCategoryPrefab;
    [HideInInspector] public GameObject missionListPrefab;
    [HideInInspector] public GameObject missionList2Prefab;
    [HideInInspector] public GameObject missionListExtraPrefab;
    [HideInInspector] public GameObject missionListExtraSteppedPrefab;
    [HideInInspector] public GameObject missionListExtraLabel;

    /// <summary>
    /// Local transform applied by CreateRenderer and to the stepped reward row; the 0.8 scale
    /// shrinks every row the same way.
    /// </summary>
    private Vector3 defaultPosition = Vector3.zero;
    private Quaternion defaultRotation = Quaternion.identity;
    private Vector3 defaultScale    = new Vector3(0.8f, 0.8f, 1.0f);
    /// <summary>
    /// Set by the first accepted button press and never cleared here, so later presses on either
    /// button are ignored.
    /// </summary>
    private bool trigger = false;

    // ==================================================
    // Private

    private bool isEventMissionScore {
        // Read fresh on each access from the RefCache value "runEventMissionIsScore".
        get { return RefCache.Get<object>("runEventMissionIsScore").ToBool(); }
    }

    private bool isSkipVoice {
        get { return GetSkipVoice(); }
        set { SetSkipVoice(value); }
    }

    // ==================================================
    // Intaernal*

    void Awake() {
        // The builders must run before InitializeSlideList so that childCount includes every row
        // they add.
        InitializeHideBG();
        InitializeBadge();
        InitializeEventMissionBingo();
        InitializeEventMissionClear();
        InitializeExtraMission();
        // The collider covers every row of the grid.
        InitializeSlideList(transform.Find("ScrollView/Grid").childCount);

        // Same once-only pattern as the daily screen, but under its own RefCache key, so the two
        // screens track their voice flags separately.
        if (!isSkipVoice) {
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
    // Private

    private bool GetSkipVoice() {
        return RefCache.Contains("EventMissionClearController.skipVoice") &&
               RefCache.Get<string>("EventMissionClearController.skipVoice").ToBool();
    }

    private void SetSkipVoice(bool value) {
        RefCache.Set("EventMissionClearController.skipVoice", value.ToString());
    }

    // ==================================================
    // Event

    public void OnClickButton1() {
        if (trigger) return;
        trigger = true;

        RunDialogController.ShowDialog(gameObject);
    }

    public void OnClickButton2() {
        if (trigger) return;

        // A press when the mission is not a score mission does nothing and leaves trigger false,
        // so button 1 still works afterwards.
        if (isEventMissionScore) {
            trigger = true;
            // Writes "False" before the score dialog opens, so that dialog neither hides nor
            // reshows the banner ad.
            RefCache.Set(UsingAdKey, false.ToString());
            // Pushes the score dialog first, then ShowDialog handles this dialog; the order is
            // what queues the score dialog next.
            RunDialogController.Push("RunDialog/EventMissionScore");
            RunDialogController.ShowDialog(gameObject);
        }
    }

    // ==================================================
    // private.

    private void InitializeHideBG() {
        RefCache.Get<GameObject>("runResultIntersBG").SetActive(false);
    }

    private void InitializeBadge() {
        // Both badges start hidden; they stay hidden only when no builder later turns one on.
        transform.Find("Badge").gameObject.SetActive( false );
        transform.Find("BadgeExtra").gameObject.SetActive( false );
    }

    private int InitializeEventMissionBingo() {
        Dictionary<string, object> eventMissionBingo = GameData.userData.eventMissionData.missionBingo;
        // With no bingo data nothing is built and the badge is left hidden.
        if (eventMissionBingo == null) return 0;

        // リストの数
        int lineListCount = 0;

        Dictionary<string, object> eventMissionCategory = GameData.userData.eventMissionData.missionCategory;
        Transform parent = transform.Find("ScrollView/Grid");

        // 番号
        int numbering = 101000;
        // 各キャラバナー項目を生成
        foreach (var pair in eventMissionBingo) {
            // 不正防止
            if(!eventMissionCategory.ContainsKey(pair.Key) &&
               !pair.Key.Equals("comp") ) continue;

            EventMissionDataCategory.BaseCategory missionCategory = null;
            EventMissionDataList.BaseData missionList = null;
            bool isBingo = false;
            bool isComp = false;

            string resourceName = string.Empty;
            // A key found in the category table is drawn as a bingo row even if it is "comp"; only
            // "comp" keys missing from the table take the completion branch.
            if (eventMissionCategory.ContainsKey(pair.Key)) {
                missionCategory = new EventMissionDataCategory.Bingo(
                    (Dictionary<string, object>)eventMissionCategory[pair.Key]
                );
                missionList = new EventMissionDataList.Bingo(
                    (Dictionary<string, object>)pair.Value
                );
                isBingo = true;
                resourceName = string.Format("MissionList_{0}", ++numbering);
            } else {
                missionCategory = new EventMissionDataCategory.Comp();
                missionList = new EventMissionDataList.Comp(
                    (Dictionary<string, object>)pair.Value
                );
                isComp = true;
                // The completion row always gets the fixed name MissionList_100001 and does not
                // advance numbering.
                resourceName = "MissionList_100001";

                // 追加ミッションがすでに解放されているかチェック
                if (GameData.userData.eventMissionData.isExtraOpen) {
                    // Records the extra-open state in additionalStore when the event data says the
                    // extra mission is already open.
                    GameData.userData.additionalStore[Api.Key.MissionExtraOpen] = 1;
                }

                // 追加ミッション対象カテゴリがあるかチェック
                if (GameData.userData.eventMissionData.extraCategory > 0) {
                    // The extra label is only created when extraCategory is positive, and it gets
                    // the fixed name MissionList_100000.
                    var extraLabel = CreateRenderer<EventMissionExtraLabel>(missionListExtraLabel, "MissionList_100000", parent);
                    Util.ChangeLayersRecursively(extraLabel.transform, "NGUIPanel");
                    extraLabel.Draw( GameData.userData.eventMissionData.extraCategory );
                }
            }

            // ビンゴ状態描画
            EventMissionList missionRow =
                CreateRenderer<EventMissionList>(
                    missionListPrefab,
                    resourceName,
                    parent
                );
            // Instantiated rows are moved to the NGUIPanel layer along with all their children, as
            // are the other rows built here.
            Util.ChangeLayersRecursively(missionRow.transform, "NGUIPanel");
            missionRow.isGetIcon = true;
            missionRow.isViewCategoryChara = true;
            missionRow.isBingo    = isBingo;
            missionRow.isComp     = isComp;
            missionRow.Draw(missionList, missionCategory);
            // Counts bingo and completion rows; the extra label is not counted.
            ++lineListCount;
        }

        // バッジ
        transform.Find("Badge").gameObject.SetActive( true );
        transform.Find("BadgeExtra").gameObject.SetActive( false );

        return lineListCount;
    }

    private int InitializeEventMissionClear() {
        Dictionary<string, object> eventMissionCleared = GameData.userData.eventMissionData.missionCleared;
        // With no cleared data this adds nothing and leaves the badge state unchanged.
        if (eventMissionCleared == null) return 0;

        // リストの数
        int lineListCount = 0;

        Dictionary<string, object> eventMissionCategory = GameData.userData.eventMissionData.missionCategory;
        Transform parent = transform.Find("ScrollView/Grid");

        // 番号
        int numbering = 110000;
        // 各キャラバナー項目を生成
        foreach (var pair in eventMissionCleared) {
            // 不正防止
            if (!eventMissionCategory.ContainsKey(pair.Key)) continue;

            EventMissionDataCategory.BaseCategory missionCategory =
                new EventMissionDataCategory.Status(
                    (Dictionary<string, object>)eventMissionCategory[pair.Key]
                );

            EventMissionCategoryList categoryRow = CreateRenderer<EventMissionCategoryList>(
                missionCategoryPrefab,
                string.Format("MissionList_{0}", ++numbering),
                parent
            );
            Util.ChangeLayersRecursively(categoryRow.transform, "NGUIPanel");
            categoryRow.Draw(missionCategory);

            Dictionary<string, object> missionClear = (Dictionary<string, object>)pair.Value;
            // Each inner entry becomes one breakdown row under the category header that was just
            // added.
            foreach (var pair2 in missionClear) {
                EventMissionDataList.Cleared missionCleareddata = new EventMissionDataList.Cleared(
                    (Dictionary<string, object>)pair2.Value
                );

                // 内訳描画
                EventMissionList2 missionDisp2 =
                    CreateRenderer<EventMissionList2>(
                        missionList2Prefab,
                        string.Format("MissionList_{0}", ++numbering),
                        parent
                    );
                Util.ChangeLayersRecursively(missionDisp2.transform, "NGUIPanel");

                (missionDisp2.transform.Find("EventMissionCategory2")).gameObject.SetActive(false);
                missionDisp2.isGetIcon = true;
                // The inner key is parsed as the row's bingoIndex.
                missionDisp2.bingoIndex = (pair2.Key).ToInt();
                missionDisp2.Draw(missionCleareddata, missionCategory);
                // Only breakdown rows are counted; header rows are not.
                ++lineListCount;
            }
        }

        // バッジ
        transform.Find("Badge").gameObject.SetActive( true );
        transform.Find("BadgeExtra").gameObject.SetActive( false );

        return lineListCount;
    }

    private void InitializeExtraMission() {
        Dictionary<string, object> extra = GameData.userData.eventMissionData.missionExtra;
        if (extra == null) return;
        // A null or empty extra table builds nothing and leaves the badges as the earlier steps
        // set them.
        if (extra.Count == 0) return;

        var missionList = new EventMissionDataList.Extra(extra);
        // 終わってなければ描画しない
        if (!missionList.IsCleared()) return;

        Transform parent = transform.Find("ScrollView/Grid");
        EventMissionListExtra eventMissionListExtra = CreateRenderer<EventMissionListExtra>(
            missionListExtraPrefab,
            "ExtraRenderer01",
            parent
        );
        eventMissionListExtra.Draw(
            missionList,
            extra["category_id"].ToInt(),
            extra["extra_count"].ToInt()
        );

        // 追加報酬表示
        if (extra.IsMatch("stepped_reward_clear", (v) => { return v.ToString().Equals("1"); } )) {
            GameObject steppedRow = Instantiate(missionListExtraSteppedPrefab);

            Transform t = steppedRow.transform;
            // The fixed names ExtraRenderer01 and ExtraRenderer10 set these rows apart from the
            // numbered MissionList_ rows.
            t.name          = "ExtraRenderer10";
            t.parent        = parent;
            t.localPosition = defaultPosition;
            t.localRotation = defaultRotation;
            t.localScale    = defaultScale;

            // 報酬アイコン
            GameObject rewardImg = t.Find("Reward/RewardImg").gameObject;
            UILabel rewardNum = t.Find("Reward/RewardNum").GetComponent<UILabel>();
            {
                RewardView reward = new RewardView(extra["stepped_item_id"].ToInt(),
                                                   extra["stepped_kind"].ToInt(),
                                                   extra["stepped_item_num"].ToInt());
                reward.SetImage(rewardImg, RewardView.ImageType.Icon);
                reward.SetRewardNum(rewardNum);
            }

            // 達成文言
            UILabel label = t.Find("LabelCleared").GetComponent<UILabel>();
            // The cleared count fills {0}; the bracketed codes are NGUI color tags around that
            // text.
            label.text = L10n.Format("[573317][D71E1E]{0}[-]こクリア達成！[-]", extra["stepped_cleared_count"]);

            // 表示位置を調整
            Transform scrollViewTransform = transform.Find("ScrollView");
            Vector3 panelPos = scrollViewTransform.localPosition;
            UIGrid grid = parent.GetComponent<UIGrid>();
            // Sets the cell height to 135 and moves the scroll view down 20 units;
            // InitializeSlideList later uses this cell height for the collider.
            grid.cellHeight = 135.0f;
            panelPos.y -= 20.0f;
            scrollViewTransform.localPosition = panelPos;
            // ちょこんと出したいのでバッジは表示
            transform.Find("Badge").gameObject.SetActive( true );
            transform.Find("BadgeExtra").gameObject.SetActive( false );
        }

        // 追加ミッション関連表示は表示位置を調整
        else {
            Transform scrollViewTransform = transform.Find("ScrollView");
            Vector3 panelPos = scrollViewTransform.localPosition;
            // Without a stepped reward the scroll view moves down 160 units instead, and
            // BadgeExtra replaces Badge.
            panelPos.y -= 160.0f;
            scrollViewTransform.localPosition = panelPos;
            // 表示枠上に出したいのでバッジは非表示
            transform.Find("Badge").gameObject.SetActive( false );
            transform.Find("BadgeExtra").gameObject.SetActive( true );
        }
    }

    private void InitializeSlideList(int listCount) {
        UIGrid grid = transform.Find("ScrollView/Grid").GetComponent<UIGrid>();
        // Requests a grid reposition and resets the scroll view so the newly added rows are laid
        // out from the top.
        grid.repositionNow = true;

        var scrollView = transform.Find("ScrollView").GetComponent<UIScrollView>();
        scrollView.ResetPosition();

        UIPanel                     panel = transform.Find("ScrollView").GetComponent<UIPanel>();
        panel.alpha = 1.0f;

        BoxCollider box = grid.GetComponent<BoxCollider>();
        // The collider width is one cell and its height is cellHeight times the row count, e.g. 5
        // rows at 135 gives 675.
        box.size = new Vector3(grid.cellWidth, grid.cellHeight * listCount, 1.0f);
    }

    // 要素生成
    private T CreateRenderer<T>(GameObject prefab, string name, Transform parent) where T : MonoBehaviour {
        // Instantiates the prefab, renames it, parents it under the grid with the default local
        // transform and returns its T component; if the prefab lacks T, GetComponent gives null.
        GameObject row = Instantiate(prefab);
        row.name = name;

        Transform t = row.transform;
        t.parent        = parent;
        t.localPosition = defaultPosition;
        t.localRotation = defaultRotation;
        t.localScale    = defaultScale;

        return t.GetComponent<T>();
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
