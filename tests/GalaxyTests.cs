/*
 * Checks the event's UFO dialogs, which DialogController opens under PanelMain for a logged-in
 * player: the points guide, the rewards reached since the last view, the next extra reward and the
 * extra release. LogIn returns the panel. Open returns the dialog's child that holds its script.
 * Rows reads each GalaxyRewardList2 row as its condition and reward text.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

[TestFixture]
public class GalaxyTests : SceneTest
{
    static string Text(Transform root, string path) { return root.Find(path).GetComponent<UILabel>().text; }

    /// <summary>A logged-in player with the master tables, and the panel the dialogs open in.</summary>
    static GameObject LogIn()
    {
        GameData gameData = Make<GameData>("GameData");
        gameData.ReLogin(true);
        EngineLoop.Step(4);
        Assert.That(gameData.loginSuccess);
        return Make<UIPanel>("PanelMain").gameObject;
    }

    static Transform Open(GameObject panel, string path)
    {
        return DialogController.Open(panel, path).transform.Find(DialogBase.childName);
    }

    /// <summary>The condition and the reward number of each row, in the grid's order.</summary>
    static string[] Rows(Transform parent)
    {
        // Rows are ordered by object name, so their names give the expected order.
        return parent.GetComponentsInChildren<GalaxyRewardList2>().OrderBy(r => r.name)
            .Select(r => Text(r.transform, "Label") + " " + Text(r.transform, "RewardNum")).ToArray();
    }

    [Test]
    public void HowToDialogShowsEachUfosPointsFromTheServer()
    {
        Transform dialog = Open(LogIn(), "EventUfo/UfoHowToPoint");
        EngineLoop.Step(3);

        // The points come from the server and are shown with thousands separators and pt.
        Assert.That(new[] { 1, 2, 3, 4 }.Select(i => Text(dialog, "BG/InnerResult/Ufo" + i + "/NumBg/Num")),
            Is.EqualTo(new[] { "100pt", "300pt", "1,000pt", "12,345pt" }));
    }

    [Test]
    public void RewardDialogsListTheRewardsReachedSinceTheLastView()
    {
        GameObject panel = LogIn();
        // The First values mark what was last viewed and the others what is reached now, so steps
        // 2 and 3 of each reward count as new.
        GameData.userData.additionalStore = new Dictionary<string, object> {
            { "galaxyClearedAchieveNo", 3 }, { "galaxyClearedAchieveNoFirst", 1 },
            { "galaxyExtraClearedCount", 3 }, { "galaxyExtraClearedCountFirst", 1 },
        };
        int closed = 0;

        Transform self = Open(panel, "EventUfo/UfoRewardSelfClear");
        self.GetComponent<GalaxyMenuRewardSelfClear>().closeFunc = () => closed++;
        Transform extra = Open(panel, "EventUfo/UfoExtraSelfClear");
        // Ten steps let both dialogs load and fill their rows.
        EngineLoop.Step(10);

        Assert.That(self.Find("BG").gameObject.activeSelf);
        Assert.That(Rows(self), Is.EqualTo(new[] { "600pt 1着", "300pt 5こ" }));
        // Clears 2 and 3 of the extra reward, the latest first; the third is also a stepped clear.
        Assert.That(Rows(extra), Is.EqualTo(new[] { "3回クリアボーナス 1こ", "2,000pt 20枚", "1,500pt 15枚" }));

        // Tapping next_l here closes the dialog and calls closeFunc once.
        Tap(self.Find("BG/Parts/next_l").gameObject);
        EngineLoop.Step();
        Assert.That(closed, Is.EqualTo(1));
        Assert.That(self == null);
    }

    [Test]
    public void NextExtraRewardShowsTheSteppedRewardWhenTheNextClearIsStepped()
    {
        Transform next = Open(LogIn(), "EventUfo/UfoExtraSelfNext");
        // Show(2) asks for the reward after clear 2; that clear is stepped, so the stepped reward
        // is listed too, and the title moves to 230.
        next.GetComponent<GalaxyMenuExtraSelfNext>().Show(2);
        EngineLoop.Step();

        Assert.That(Rows(next.Find("BG")), Is.EquivalentTo(new[] { "2,000pt 20枚", "3回クリアボーナス 1こ" }));
        Assert.That(next.Find("BG/title").localPosition.y, Is.EqualTo(230f));
        // No row of a reward still to come is marked as got.
        Assert.That(next.GetComponentsInChildren<GalaxyRewardList2>().All(r => !r.transform.Find("Get").gameObject.activeSelf));
    }

    [Test]
    public void RewardDialogsOfAFreshPlayerCloseOnceWithNothingReached()
    {
        GameObject panel = LogIn();
        int closed = 0;

        // With no additionalStore set nothing counts as reached, so each dialog closes itself and
        // calls its closeFunc once.
        Transform self = Open(panel, "EventUfo/UfoRewardSelfClear");
        self.GetComponent<GalaxyMenuRewardSelfClear>().closeFunc = () => closed++;
        Transform extra = Open(panel, "EventUfo/UfoExtraSelfClear");
        extra.GetComponent<GalaxyMenuExtraSelfClear>().closeFunc = () => closed++;
        EngineLoop.Step(3);

        Assert.That(closed, Is.EqualTo(2));
        Assert.That(self == null && extra == null);
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void ExtraReleaseOpensTheRewardViewAndClosesWithIt()
    {
        Transform release = Open(LogIn(), "EventUfo/UfoExtraRelease");
        // At 1200 points the rewards up to 600pt are reached and 1500pt is not, so the next is
        // 1500 - 1200 = 300pt away.
        release.GetComponent<GalaxyExtraRelease>().galaxyData = new GalaxyData { point = 1200, extraClearCount = 1 };

        Tap(release.Find("BG/ButtonExtra").gameObject);
        Transform reward = release.Find("UfoReward/" + DialogBase.childName);
        EngineLoop.Step();

        Assert.That(Rows(reward), Is.EqualTo(new[] { "100pt 10枚", "300pt 5こ", "600pt 1着", "1,500pt 15枚" }));
        Assert.That(reward.GetComponentsInChildren<GalaxyRewardList2>().Select(r => r.transform.Find("Get").gameObject.activeSelf),
            Is.EqualTo(new[] { true, true, true, false }));
        Assert.That(Text(reward, "BG/Point"), Is.EqualTo("つぎのごほうびまで あと300pt"));

        Tap(reward.Find("BG/ButtonClose").gameObject);
        EngineLoop.Step();
        // Closing the reward view also removes the release dialog that holds it.
        Assert.That(release == null);
    }
}
