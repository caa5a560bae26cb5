/*
 * Opens the run result dialogs for daily and event missions on a PanelRunResult panel. Each test
 * fills RefCache and the user's event mission data first, then opens the dialog through
 * DialogController. It then checks the sprite names, labels and grid rows the dialog draws from
 * that data. Tapping a button closes the dialog, and when a dialog has been queued with
 * RunDialogController.Push, it opens next under the same panel.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

[TestFixture]
public class MissionTests : SceneTest
{
    static string Text(Transform root, string path) { return root.Find(path).GetComponent<UILabel>().text; }

    static string Sprite(Transform root, string path) { return root.Find(path).GetComponent<UISprite>().spriteName; }

    static Transform Open(GameObject panel, string path)
    {
        // Returns the content child, where each dialog's script and rows live.
        return DialogController.Open(panel, path).transform.Find(DialogBase.childName);
    }

    static Dictionary<string, object> Reward(int itemId, int kind, int num, params object[] more)
    {
        // Every reward gets these three keys. The rest of the arguments are read as key and value
        // pairs, so Reward(1001, 1, 1, "name", "x") also sets name to "x". An odd number of extra
        // arguments throws IndexOutOfRangeException on the last key.
        var data = new Dictionary<string, object> { { "item_id", itemId }, { "kind", kind }, { "item_num", num } };
        for (int i = 0; i < more.Length; i += 2) data[(string)more[i]] = more[i + 1];
        return data;
    }

    [Test]
    public void DailyMissionClearShowsTheSheetAndRecordThenTheNextDialog()
    {
        GameObject panel = Make<UIPanel>("PanelRunResult").gameObject;
        // The result 123 is shown as 12.3 with the unit sprite for unit_type 5: recordPoint1 stays
        // hidden, recordPoint2 shows 1 and 2, and the decimal slot shows 3.
        RefCache.Set("runDailyCurrentMission", Reward(1001, 1, 1, "mission_type_id", 20, "unit_type", 5, "name", "10.5m以上とぶ"));
        RefCache.Set("runDailyMissionResult", 123L);
        RefCache.Set("runEventMissionCurrentScore", new Dictionary<string, object> { { "3", 120 } });
        // EventMissionScore is queued so that closing this dialog opens it next.
        RunDialogController.Push("RunDialog/EventMissionScore");

        Transform daily = Open(panel, "RunDialog/DailyMissionClear");

        Assert.That(daily.Find("recordPoint1").gameObject.activeSelf, Is.False);
        Assert.That(daily.Find("recordPoint2").GetComponentsInChildren<UISprite>().Select(s => s.spriteName), Is.EqualTo(new[] { "score_num_1", "score_num_2" }));
        Assert.That(Sprite(daily, "recordPoint2Decimal/0"), Is.EqualTo("score_num_3"));
        Assert.That(Sprite(daily, "unit"), Is.EqualTo("unit_05_jp"));
        Transform sheet = daily.Find("DailyMissionSheet(Clone)/Sheet");
        Assert.That(Text(sheet, "Label"), Is.EqualTo("10.5m以上とぶ"));
        // The reward sprite joins the kind and the item id, so kind 1 with item 1001 gives
        // icon_1_1001.
        Assert.That(Sprite(sheet, "RewardImg"), Is.EqualTo("icon_1_1001"));
        Assert.That(Text(sheet, "RewardNum"), Is.EqualTo("1着"));
        Assert.That(sheet.Find("Get").gameObject.activeSelf && sheet.GetComponent<TweenScale>().enabled);

        Tap(daily.Find("button1").gameObject);
        EngineLoop.Step();
        Assert.That(daily == null);
        Assert.That(panel.transform.Find("EventMissionScore"), Is.Not.Null);
    }

    [Test]
    public void EventMissionClearListsBingoCategoryClearedAndTheExtraSteppedReward()
    {
        GameObject intersBG = new GameObject("IntersBG");
        RefCache.Set("runResultIntersBG", intersBG);
        // A fresh additionalStore lets the test see the extra-open flag the dialog writes when
        // isExtraOpen is set.
        GameData.userData.additionalStore = new Dictionary<string, object>();
        GameData.userData.eventMissionData = new GameData.EventMissionData {
            missionCategory = new Dictionary<string, object> {
                { "1", new Dictionary<string, object> { { "category_id", 1 }, { "name", "しんのすけ" } } },
                { "2", new Dictionary<string, object> { { "category_id", 2 }, { "name", "まさお" } } },
            },
            missionBingo = new Dictionary<string, object> {
                { "1", Reward(0, 4, 10, "bingo_num", 2) },
                { "9", Reward(0, 4, 99, "bingo_num", 1) },
                { "comp", Reward(1002, 1, 1) },
            },
            missionCleared = new Dictionary<string, object> {
                { "2", new Dictionary<string, object> { { "5", Reward(0, 3, 2, "name", "ジャンプ10回") }, { "7", Reward(0, 3, 3, "name", "スコア5000") } } },
            },
            missionExtra = Reward(0, 4, 20, "category_id", 2, "extra_count", 3, "name", "コイン100まい", "is_clear", "1",
                "stepped_reward_clear", "1", "stepped_item_id", 0, "stepped_kind", 3, "stepped_item_num", 5, "stepped_cleared_count", 3),
            isExtraOpen = true,
            extraCategory = 2,
        };

        Transform clear = Open(Make<UIPanel>("PanelRunResult").gameObject, "RunDialog/EventMissionClear");
        Transform grid = clear.Find("ScrollView/Grid");

        // The IntersBG object stored in RefCache is deactivated when the dialog opens.
        Assert.That(intersBG.activeSelf, Is.False);
        // The data gives eight rows in this exact order: the bingo rows, the category and cleared
        // mission rows, then two extra reward rows.
        Assert.That(grid.Cast<Transform>().Select(t => t.name), Is.EqualTo(new[] {
            "MissionList_101001", "MissionList_100000", "MissionList_100001",
            "MissionList_110001", "MissionList_110002", "MissionList_110003", "ExtraRenderer01", "ExtraRenderer10" }));
        // The bingo entry whose bingo_num is 2 gives the 2-bingo label.
        Assert.That(Text(grid, "MissionList_101001/Label"), Is.EqualTo("2ビンゴ達成！"));
        Assert.That(grid.Find("MissionList_100001/Comp").gameObject.activeSelf && !grid.Find("MissionList_100001/Bingo").gameObject.activeSelf);
        Assert.That(Sprite(grid, "MissionList_100000/Chara"), Is.EqualTo("category_2"));
        Assert.That(GameData.userData.additionalStore[Api.Key.MissionExtraOpen], Is.EqualTo(1));
        Assert.That(Text(grid, "MissionList_110001/Label"), Is.EqualTo("まさお"));
        // Cleared mission 7 of category 2 shows its number and its name on one row.
        Assert.That(Text(grid, "MissionList_110003/Index") + " " + Text(grid, "MissionList_110003/Label"), Is.EqualTo("No.7 スコア5000"));
        Assert.That(Text(grid, "ExtraRenderer01/Count"), Is.EqualTo("3回目クリア！"));
        Assert.That(Text(grid, "ExtraRenderer10/Reward/RewardNum"), Is.EqualTo("5こ"));
        Assert.That(Text(grid, "ExtraRenderer10/LabelCleared"), Is.EqualTo("[573317][D71E1E]3[-]こクリア達成！[-]"));
        Assert.That(clear.Find("Badge").gameObject.activeSelf && !clear.Find("BadgeExtra").gameObject.activeSelf);
        // Eight rows of 135 units each make the collider 1080 units high.
        Assert.That(grid.GetComponent<BoxCollider>().size.y, Is.EqualTo(8 * 135f), "the drag collider covers every row");
        Assert.That(clear.Find("ScrollView").localPosition.y, Is.EqualTo(-20f), "the list keeps its shift for the extra reward");

        Tap(clear.Find("button1").gameObject);
        EngineLoop.Step();
        Assert.That(clear == null);
    }

    [Test]
    public void EventMissionClearOpensTheScoreDialogWhichListsTheScoresThenTheNextDialog()
    {
        RunDialogController.Push("Common");
        RefCache.Set("runResultIntersBG", new GameObject("IntersBG"));
        RefCache.Set("runEventMissionIsScore", true.ToString());
        // The score flag is stored as the text of true, and each current score is keyed by mission
        // type: type 3 scores 120 and type 5 scores 8.
        RefCache.Set("runEventMissionCurrentScore", new Dictionary<string, object> { { "3", 120 }, { "5", 8 } });
        GameData.userData.eventMissionData = new GameData.EventMissionData();
        GameObject panel = Make<UIPanel>("PanelRunResult").gameObject;
        Transform clear = Open(panel, "RunDialog/EventMissionClear");

        // With the score flag set, button2 closes the clear dialog and opens EventMissionScore.
        // Its rows alternate between list_bg_1 and list_bg_2 and use the mission icon for each
        // key.
        Tap(clear.Find("button2").gameObject);
        EngineLoop.Step();

        Assert.That(clear == null);
        Transform rows = panel.transform.Find("EventMissionScore/DialogChild/ScrollView/GridList");
        Assert.That(rows.Cast<Transform>().Select(t => t.GetComponent<UISprite>().spriteName + " " + Sprite(t, "ImgIcon") + " " + Text(t, "Label")),
            Is.EqualTo(new[] { "list_bg_1 mission_3_jp 120", "list_bg_2 mission_5_jp 8" }));

        // Closing the score dialog opens the queued Common dialog, which is then the only child
        // under the panel.
        Tap(rows.parent.parent.Find("button1").gameObject);
        EngineLoop.Step();
        Assert.That(panel.transform.Cast<Transform>().Select(t => t.name), Is.EqualTo(new[] { "Common" }));
    }

    [Test]
    public void EventMissionClearsSecondButtonWithoutTheScoreLeavesTheFirstWorking()
    {
        RefCache.Set("runResultIntersBG", new GameObject("IntersBG"));
        // With the flag false, button2 opens nothing and does not block button1, which still
        // closes the dialog after a single step.
        RefCache.Set("runEventMissionIsScore", false.ToString());
        GameData.userData.eventMissionData = new GameData.EventMissionData();
        Transform clear = Open(Make<UIPanel>("PanelRunResult").gameObject, "RunDialog/EventMissionClear");

        Tap(clear.Find("button2").gameObject);
        Tap(clear.Find("button1").gameObject);
        EngineLoop.Step();

        Assert.That(clear == null);
    }
}
