/*
 * Tests the pre-battle costume and supporter views built from prefabs in Resources, with the
 * player logged in so the master tables and user data are loaded. Views are instantiated directly
 * or opened as dialogs under a panel, filled through their setters, and checked by the text,
 * sprite name and active flag of named children. Taps go through the fixture's Tap, and most tests
 * end by requiring that the engine logged no errors. LogIn is shared with AtlasTests.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

[TestFixture]
public class CostumeTests : SceneTest
{
    /// <summary>
    /// Children are found by path from the view. A missing path makes Find return null and the next
    /// call throw, so a renamed child fails the test at this line.
    /// </summary>
    static string Text(Component c, string path) { return c.transform.Find(path).GetComponent<UILabel>().text; }
    static string Sprite(Component c, string path) { return c.transform.Find(path).GetComponent<UISprite>().spriteName; }
    /// <summary>
    /// Reads activeSelf rather than activeInHierarchy, so a child counts as shown by its own flag
    /// even under a hidden parent.
    /// </summary>
    static bool Shown(Component c, string path) { return c.transform.Find(path).gameObject.activeSelf; }

    /// <summary>The player logged in, with the master tables, as the menu scenes have them.</summary>
    internal static void LogIn()
    {
        GameData gameData = Make<GameData>("GameData");
        // The RequestTopicRelay is added before ReLogin is called.
        gameData.gameObject.AddComponent<RequestTopicRelay>();
        gameData.ReLogin(true);
        // Replies from WWW count as arrived only from the next frame, so the login's requests need
        // several steps to finish.
        EngineLoop.Step(4);
    }

    static T View<T>(string path) where T : Component
    {
        // Resources.Load returns an Object, which is cast to GameObject after instantiation.
        // GetComponentInChildren then takes the first T found on the root or below it.
        return ((GameObject)Object.Instantiate(Resources.Load(path))).GetComponentInChildren<T>();
    }

    static T Dialog<T>(GameObject parent, string path) where T : DialogBase
    {
        // The dialog's content sits under the child named DialogBase.childName, so T is looked up
        // there rather than on the opened object.
        return DialogController.Open(parent, path).transform.Find(DialogBase.childName).GetComponent<T>();
    }

    /// <summary>
    /// Rows are matched by their id as a string, so the int is converted before comparing. The
    /// matched row is cast to the record type.
    /// </summary>
    static CosplayBase Costume(int id) { return (CosplayBase)GameData.masterData.GetList("cosplay_base").Find(d => d["card_id"] == id.ToString()); }
    static SupporterBase Supporter(int id) { return (SupporterBase)GameData.masterData.GetList("supporter_base").Find(d => d["character_id"] == id.ToString()); }

    [Test]
    public void CostumeCardShowsItsNameRarityLevelAndEffectsAndAnUnownedOneLocked()
    {
        LogIn();
        CosplayStatus card = View<CosplayStatus>("PreBattle/CosplayStatus");
        card.anotherEffectDiff = true;
        card.haveCosplay = true;
        // With anotherEffectDiff and haveCosplay set, costume 1001 is expected to show its name,
        // rarity sr and level 5 as the digit sprite score_num_5. Its first effect goes from 13% to
        // 15%, its second shows a single value of 10m, and its third is hidden.
        card.SetCosplayEquip(1001);

        Assert.That(Text(card, "Name"), Is.EqualTo("ひみつのパジャマ"));
        Assert.That(Sprite(card, "RareImage"), Is.EqualTo("rare_sr"));
        Assert.That(Sprite(card, "LevelBG/Level1"), Is.EqualTo("score_num_5"));
        Assert.That(Text(card, "EffectDiff1/value") + " " + Text(card, "EffectDiff1/AfterValue"), Is.EqualTo("13% 15%"));
        Assert.That(Text(card, "EffectDiff2/Max_or_Min_Value"), Is.EqualTo("10m"));
        Assert.That(Shown(card, "EffectDiff3"), Is.False);
        Assert.That(Sprite(card, "Background"), Is.EqualTo("costumebox2"));

        PreBtlCosplayStatus owned = View<PreBtlCosplayStatus>("PreBattle/PreBtlCosplayStatus");
        owned.viewEffectDiff = true;
        owned.SetCosplayEquip(1001);
        // The same costume in the pre-battle status view shows its first effect as +11% to +13%.
        // The second effect's Before is hidden, and the third's After reads +3秒.
        Assert.That(Text(owned, "EffectDiff1/Before") + " " + Text(owned, "EffectDiff1/After"), Is.EqualTo("+11% +13%"));
        Assert.That(Shown(owned, "EffectDiff2/Before"), Is.False);
        Assert.That(Text(owned, "EffectDiff3/After"), Is.EqualTo("+3秒"));

        PreBtlCosplayStatus locked = View<PreBtlCosplayStatus>("PreBattle/PreBtlCosplayStatus");
        // Costume 1002 is not owned. It is drawn from the Cosplay_1_Gr atlas, with its level
        // hidden and rarity sp.
        locked.SetCosplayBaseRecord(Costume(1002));
        UISprite image = locked.transform.Find("CosplayImage").GetComponent<UISprite>();
        Assert.That(image.atlas.gameObject.name + " " + image.spriteName, Is.EqualTo("Cosplay_1_Gr cosplay_1002"));
        Assert.That(Shown(locked, "LevelBG"), Is.False);
        Assert.That(Sprite(locked, "RareImage"), Is.EqualTo("rare_sp"));
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void CostumeDetailEquipsTheCostumeSwappingTheTransformSlotAndCloses()
    {
        LogIn();
        GameObject panel = Make<UIPanel>("PanelMain").gameObject;
        PreBtlCosplayDetail detail = Dialog<PreBtlCosplayDetail>(panel, "PreBattle/PreBtlCosplayDetail");
        bool closed = false;
        detail.clickClosePreBtlCosplayDetail = () => closed = true;
        // Step lets the detail finish drawing before its children are read.
        detail.SetCosplayID(1001);
        EngineLoop.Step();
        PreBtlCosplayBox box = detail.GetComponentInChildren<PreBtlCosplayBox>();
        Assert.That(Text(detail, "BG/Player_Name"), Is.EqualTo("ひみつのパジャマ"));
        Assert.That(Shown(detail, "BG/ButtonCosplay/Off") && !Shown(detail, "BG/ButtonCosplay/On"));
        Assert.That(Sprite(box, "Background"), Is.EqualTo("costumebox2"));

        // Equipping 1001 sets EquipCardID to 1001 and EquipCardLevel to 5, and leaves MutateCardID
        // at 1000. The button flips from Off to On, and the box's background switches to the
        // selected sprite.
        Tap(detail.transform.Find("BG/ButtonCosplay").gameObject);
        Assert.That(GameData.userData.Get<int>(Api.Key.EquipCardID), Is.EqualTo(1001));
        Assert.That(GameData.userData.Get<int>(Api.Key.EquipCardLevel), Is.EqualTo(5));
        Assert.That(GameData.userData.Get<int>(Api.Key.MutateCardID), Is.EqualTo(1000));
        Assert.That(Shown(detail, "BG/ButtonCosplay/On") && !Shown(detail, "BG/ButtonCosplay/Off"));
        Assert.That(Sprite(box, "Background"), Is.EqualTo("costumebox_selected"));

        Tap(detail.transform.Find("BG/ButtonMutateDetail").gameObject);
        Transform mutate = detail.transform.Find("MutateDetail");
        Tap(mutate.Find("DialogChild/BG/ButtonClose").gameObject);
        // Destroy takes effect at the end of the frame, so a step is needed before the destroyed
        // Transform compares equal to null.
        EngineLoop.Step();
        Assert.That(mutate == null);

        Tap(detail.transform.Find("BG/ButtonClose").gameObject);
        EngineLoop.Step();
        // Closing runs clickClosePreBtlCosplayDetail and leaves the panel with no children.
        Assert.That(closed);
        Assert.That(panel.transform.childCount, Is.EqualTo(0));
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void CostumeDetailMakesTheEquippedCostumeTheTransformOneWhenNoneIsSet()
    {
        LogIn();
        // With no transform costume set, the ButtonMutate tap on costume 1000 is expected to set
        // both MutateCardID and EquipCardID to 1000. The mutate detail then opens.
        GameData.userData.Set(Api.Key.MutateCardID, 0);
        PreBtlCosplayDetail detail = Dialog<PreBtlCosplayDetail>(Make<UIPanel>("PanelMain").gameObject, "PreBattle/PreBtlCosplayDetail");
        detail.SetCosplayID(1000);
        EngineLoop.Step();

        Tap(detail.transform.Find("BG/ButtonCosplay/ButtonMutate").gameObject);
        Assert.That(GameData.userData.Get<int>(Api.Key.MutateCardID), Is.EqualTo(1000));
        Assert.That(GameData.userData.Get<int>(Api.Key.EquipCardID), Is.EqualTo(1000));
        Tap(detail.transform.Find("BG/ButtonMutateDetail").gameObject);
        Assert.That(detail.transform.Find("MutateDetail"), Is.Not.Null);
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void EffectTabsShowSoloEffectsAndBattleEffectsOnlyWhenBattleIsEnabled()
    {
        LogIn();
        PreBtlCosplayBoxEffect effects = View<PreBtlCosplayBoxEffect>("PreBattle/PreBtlCosplayBoxEffect");
        effects.SetCosplayBase(Costume(1001));
        effects.Draw();
        // The battle tab opens first, with a single battle effect and its second slot hidden.
        Assert.That(Shown(effects, "EffectTab/BodyBattle") && !Shown(effects, "EffectTab/BodyAlone"));
        Assert.That(Text(effects, "EffectTab/BodyBattle/Effect1/TextFull"), Is.EqualTo("バトルでダッシュが長くなる"));
        Assert.That(Shown(effects, "EffectTab/BodyBattle/Effect2"), Is.False);

        Tap(effects.transform.Find("EffectTab/TabAlone").gameObject);
        Assert.That(Shown(effects, "EffectTab/BodyAlone") && !Shown(effects, "EffectTab/BodyBattle"));
        // On the solo tab, the first effect goes from 13% to 15% with a maximum of 43%. The second
        // shows 10m with no arrow.
        Assert.That(Text(effects, "EffectTab/BodyAlone/Effect1/Before") + " " + Text(effects, "EffectTab/BodyAlone/Effect1/After"), Is.EqualTo("13% 15%"));
        Assert.That(Text(effects, "EffectTab/BodyAlone/Effect1/MaxLevelScore"), Is.EqualTo("43%"));
        Assert.That(Text(effects, "EffectTab/BodyAlone/Effect2/Before"), Is.EqualTo("10m"));
        Assert.That(Shown(effects, "EffectTab/BodyAlone/Effect2/Arrow"), Is.False);
        // After 2.1 of running time, the first effect is expected to show its maximum in place of
        // its Before value.
        EngineLoop.Run(2.1f);
        Assert.That(Shown(effects, "EffectTab/BodyAlone/Effect1/MaxLevelScore") && !Shown(effects, "EffectTab/BodyAlone/Effect1/Before"));

        // With battle off, a freshly drawn view hides both the battle tab and its body and shows
        // the solo body.
        GameData.battle_enable = false;
        PreBtlCosplayBoxEffect solo = View<PreBtlCosplayBoxEffect>("PreBattle/PreBtlCosplayBoxEffect");
        solo.SetCosplayBase(Costume(1001));
        solo.Draw();
        Assert.That(Shown(solo, "EffectTab/TabBattle") || Shown(solo, "EffectTab/BodyBattle"), Is.False);
        Assert.That(Shown(solo, "EffectTab/BodyAlone"));
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void EffectTabsKeepTheNoEffectTextWhenACostumeWithoutBattleEffectsIsDrawnAgain()
    {
        LogIn();
        PreBtlCosplayBoxEffect effects = View<PreBtlCosplayBoxEffect>("PreBattle/PreBtlCosplayBoxEffect");
        effects.SetCosplayBase(Costume(1000));
        effects.Draw();
        // Costume 1000 has no battle effects; drawing it a second time must not hide the text that
        // says so.
        effects.Draw();
        Assert.That(Shown(effects, "EffectTab/BodyBattle/NoEffectText"));
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void SupporterSortButtonsFollowTheRaritiesAndFreeingOneNeedsItsPriceInCoins()
    {
        LogIn();
        SupporterGridRare grid = View<SupporterGridRare>("PreBattle/SupporterGridRare");
        string[] shown = grid.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
        // Only the N, R and SSR sort buttons are active, and SSR is placed at x = 200.
        Assert.That(shown, Is.EqualTo(new[] { "SortRareN", "SortRareR", "SortRareSSR" }));
        Assert.That(grid.transform.Find("SortRareSSR").localPosition.x, Is.EqualTo(200f));

        GameData.userData.Set(Api.Key.CoinSum, 1200);
        GameObject panel = Make<UIPanel>("PanelMain").gameObject;
        SupporterBase freed = null;
        PreBtlSupporterRelease release = Dialog<PreBtlSupporterRelease>(panel, "PreBattle/PreBtlSupporterRelease");
        release.supporterBase = Supporter(2);
        release.parentObj = panel;
        release.clickUnLock = (supporter, unlockCondition, parent) => freed = supporter;
        release.Draw();
        // Supporter 2 costs 300 and the player holds 1200 coins, shown with a thousands separator
        // as 1,200. The unlock goes through to clickUnLock with no shortage notice.
        Assert.That(Text(release, "string1_2") + " " + Text(release, "pos_gball/goldAmount"), Is.EqualTo("300 1,200"));
        Tap(release.transform.Find("button2").gameObject);
        Assert.That(freed.character_id, Is.EqualTo(2));
        Assert.That(release.transform.Find("GoldShortage"), Is.Null);

        freed = null;
        PreBtlSupporterRelease dear = Dialog<PreBtlSupporterRelease>(panel, "PreBattle/PreBtlSupporterRelease");
        dear.supporterBase = Supporter(3);
        dear.clickUnLock = (supporter, unlockCondition, parent) => freed = supporter;
        dear.Draw();
        // For supporter 3, the 1200 coins are not enough. The tap does not reach clickUnLock and a
        // GoldShortage child appears instead.
        Tap(dear.transform.Find("button2").gameObject);
        Assert.That(freed, Is.Null);
        Assert.That(dear.transform.Find("GoldShortage"), Is.Not.Null);
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void SupporterLevelDialogShowsTheLevelAndEffectsFromTheServer()
    {
        LogIn();
        GameObject panel = Make<UIPanel>("PanelMain").gameObject;
        PreBtlOtomolevel level = Dialog<PreBtlOtomolevel>(panel, "PreBattle/PreBtlOtomolevel");
        bool reloaded = false;
        level.supporterBase = Supporter(1);
        level.clickReload = () => reloaded = true;
        level.DrawStart();
        // DrawStart's data comes from the server, so the dialog is read only after the replies
        // have had frames to arrive.
        EngineLoop.Step(3);

        Assert.That(Text(level, "BG/Name"), Is.EqualTo("いぬ"));
        // The level is drawn as two digit sprites, tens then ones: score_num_1 and score_num_2
        // give level 12.
        Assert.That(Sprite(level, "BG/Lvup/Before_10") + " " + Sprite(level, "BG/Lvup/Before_1"), Is.EqualTo("score_num_1 score_num_2"));
        Assert.That(Text(level, "BG/Button/PriceLabel"), Is.EqualTo("1200"));
        // The solo effect goes from 24% to 26% with a maximum of 40%. The battle body shows its
        // effect with both image and text.
        Assert.That(Text(level, "BG/EffectTab/BodyAlone/Effect1/Before") + " " + Text(level, "BG/EffectTab/BodyAlone/Effect1/After"), Is.EqualTo("24% 26%"));
        Assert.That(Text(level, "BG/EffectTab/BodyAlone/Effect1/MaxLevelScore"), Is.EqualTo("40%"));
        Assert.That(Shown(level, "BG/EffectTab/BodyBattle"));
        Assert.That(Text(level, "BG/EffectTab/BodyBattle/Effect1/Text"), Is.EqualTo("バトルでダッシュが長くなる"));
        Assert.That(Shown(level, "BG/EffectTab/BodyBattle/Effect1/Image") && Shown(level, "BG/EffectTab/BodyBattle/Effect1/Text"));

        Tap(level.transform.Find("BG/ButtonClose").gameObject);
        EngineLoop.Step();
        // Closing runs clickReload and removes the dialog from the panel.
        Assert.That(reloaded);
        Assert.That(panel.transform.childCount, Is.EqualTo(0));
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void SupporterLevelDialogDrawnAgainAfterTheUnlockDropsTheUnlockTab()
    {
        LogIn();
        PreBtlOtomolevel level = Dialog<PreBtlOtomolevel>(Make<UIPanel>("PanelMain").gameObject, "PreBattle/PreBtlOtomolevel");
        level.supporterBase = Supporter(2);
        level.DrawStart();
        EngineLoop.Step(3);
        // Supporter 2 is not owned yet, so the tab for getting it is shown.
        Assert.That(Shown(level, "BG/EffectTab/TabMedalGet"));

        List<object> owned = GameData.userData.GetList(Api.Key.Character).Cast<object>().ToList();
        owned.Add(new Dictionary<string, object> { { "id", 2 }, { "lv", 1 } });
        // Adding an entry with id 2 and lv 1 to the user's character list makes supporter 2 owned
        // for the next DrawStart.
        GameData.userData.Set(Api.Key.Character, owned);
        level.DrawStart();
        EngineLoop.Step(3);
        Assert.That(Shown(level, "BG/EffectTab/TabMedalGet"), Is.False);
        // Once owned, the get tab is dropped, the solo tab moves to x = -140, and the battle body
        // stays shown.
        Assert.That(level.transform.Find("BG/EffectTab/TabAlone").localPosition.x, Is.EqualTo(-140f));
        Assert.That(Shown(level, "BG/EffectTab/BodyBattle"));
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void SupporterLevelDialogOpensOnTheSoloTabWhenBattleIsOff()
    {
        LogIn();
        GameData.battle_enable = false;
        PreBtlOtomolevel level = Dialog<PreBtlOtomolevel>(Make<UIPanel>("PanelMain").gameObject, "PreBattle/PreBtlOtomolevel");
        level.supporterBase = Supporter(1);
        level.DrawStart();
        EngineLoop.Step(3);

        // With battle off, the dialog opens on the solo body instead of the battle body.
        Assert.That(Shown(level, "BG/EffectTab/BodyAlone") && !Shown(level, "BG/EffectTab/BodyBattle"));
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void UnownedCostumeCardDrawsLockedWithEachEffectView()
    {
        LogIn();
        CosplayStatus card = View<CosplayStatus>("PreBattle/CosplayStatus");
        card.anotherEffectDiff = true;
        // An unowned costume drawn through SetCosplayEquip keeps its name but hides the level.
        card.SetCosplayEquip(1002);
        Assert.That(Text(card, "Name") + " " + Shown(card, "LevelBG"), Is.EqualTo("きらきら王子さま False"));
        card.anotherEffectDiff = false;
        card.viewEffect = true;
        // With viewEffect, unowned costume 1003 shows its NameLast text but hides Effect1. With
        // viewEffectDiff, costume 1002 likewise hides EffectDiff1.
        card.SetCosplayBaseRecord(Costume(1003));
        Assert.That(Text(card, "NameLast") + " " + Shown(card, "Effect1"), Is.EqualTo("マント False"));
        card.viewEffectDiff = true;
        card.SetCosplayBaseRecord(Costume(1002));
        Assert.That(Text(card, "NameLast") + " " + Shown(card, "EffectDiff1"), Is.EqualTo("王子さま False"));

        PreBtlCosplayStatus equip = View<PreBtlCosplayStatus>("PreBattle/PreBtlCosplayStatus");
        equip.anotherEffectDiff = true;
        equip.SetCosplayEquip(1002);
        Assert.That(Text(equip, "Name") + " " + Shown(equip, "LevelBG"), Is.EqualTo("きらきら王子さま False"));

        PreBtlCosplayStatus listed = View<PreBtlCosplayStatus>("PreBattle/PreBtlCosplayStatus");
        listed.viewEffect = true;
        listed.SetCosplayBaseRecord(Costume(1002));
        // In the listing view, the unowned costume's image stays shown.
        Assert.That(Text(listed, "NameLast") + " " + Shown(listed, "CosplayImage"), Is.EqualTo("王子さま True"));
        listed.viewEffect = false;
        listed.viewEffectDiff = true;
        listed.SetCosplayBaseRecord(Costume(1001));
        // Drawing owned 1001 and then unowned 1003 checks that the earlier draw's effect diff does
        // not stay shown.
        listed.SetCosplayBaseRecord(Costume(1003));
        Assert.That(Text(listed, "NameLast") + " " + Shown(listed, "EffectDiff1"), Is.EqualTo("マント False"));
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void CostumeCardReusedForAnOwnedCostumeShowsItsLevelAgain()
    {
        LogIn();
        PreBtlCosplayStatus card = View<PreBtlCosplayStatus>("PreBattle/PreBtlCosplayStatus");
        card.SetCosplayBaseRecord(Costume(1002));
        // A card reused after an unowned costume must turn LevelBG back on for owned 1001 and show
        // its level 5 again.
        card.SetCosplayBaseRecord(Costume(1001));
        Assert.That(Shown(card, "LevelBG"));
        Assert.That(Sprite(card, "LevelBG/Level1"), Is.EqualTo("score_num_5"));
        Assert.That(EngineLoop.errors, Is.Empty);
    }
}
