using System.Linq;
using System.Text.RegularExpressions;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Area A5: the gold shop, the age check, buying a coin pack and the not-enough-coins dialog.</summary>
[TestFixture]
public class GoldShopTests : SceneTest
{
    GameObject panel;

    static string Text(GameObject dialog, string path)
    {
        return dialog.transform.Find(DialogBase.childName + "/" + path).GetComponent<UILabel>().text;
    }

    /// <summary>The menu scene's panel, with the player logged in and the master loaded.</summary>
    [SetUp]
    public void LogIn()
    {
        SceneManager.SetFirstScene("Menu");
        GameData gameData = Make<GameData>("GameData");
        gameData.ReLogin(true);
        EngineLoop.Step(4);
        Assert.That(gameData.loginSuccess);
        panel = Make<UIPanel>("PanelMenu").gameObject;
    }

    GoldShop OpenShop()
    {
        GameObject dialog = DialogController.Open(panel, "Gold/GoldShop", false);
        EngineLoop.Step();
        return dialog.transform.Find(DialogBase.childName).GetComponent<GoldShop>();
    }

    static GameObject Find(GameObject under, string name)
    {
        return under.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    /// <summary>Taps a pack in the shop and answers the age check when it asks.</summary>
    GoldBuyConfirm BuyPack(GoldShop shop, int pack)
    {
        Tap(shop.transform.Find("button" + pack).gameObject);
        EngineLoop.Step(3);
        GameObject check = Find(shop.gameObject, "AgeVerification");
        if (check != null)
        {
            int[] n = Regex.Matches(Text(check, "Question"), @"\d+").Select(m => int.Parse(m.Value)).ToArray();
            check.transform.Find("DialogChild/Answer").GetComponent<UIInput>().value = (n[0] * n[1] - n[2]).ToString();
            Tap(check.transform.Find("DialogChild/ButtonAnswer").gameObject);
            EngineLoop.Step();
        }
        return Find(shop.gameObject, "GoldBuyConfirm").transform.Find(DialogBase.childName).GetComponent<GoldBuyConfirm>();
    }

    [Test]
    public void ShopListsTheCoinPacksOfTheMaster()
    {
        GoldShop shop = OpenShop();
        GameObject dialog = shop.transform.parent.gameObject;

        Assert.That(Text(dialog, "button1/label"), Is.EqualTo("きんのたま 10こ"));
        Assert.That(Text(dialog, "button1/price"), Is.EqualTo("¥120"));
        Assert.That(Text(dialog, "button3/label"), Is.EqualTo("きんのたま 100こ"));
        Assert.That(shop.transform.Find("medalButton").gameObject.activeSelf);
        Assert.That(shop.transform.Find("setButton").gameObject.activeSelf, Is.False, "no starter set on sale");
        Assert.That(shop.transform.Find("BG/InnerOnLabel").gameObject.activeSelf, Is.False);

        Tap(shop.transform.Find("BG/Button").gameObject);
        EngineLoop.Step();
        Assert.That(dialog == null);
    }

    [Test]
    public void DuringPurchaseMaintenanceAPackShowsTheMaintenanceMessage()
    {
        ((GameServer)WWW.host).purchaseMaintenance = "ただいま購入を停止しています";
        GoldShop shop = OpenShop();

        Tap(shop.transform.Find("button1").gameObject);
        EngineLoop.Step(3);

        Assert.That(Text(Find(shop.gameObject, "Common"), "Label"), Is.EqualTo("ただいま購入を停止しています"));
        Assert.That(shop.transform.Find("BG/InnerOnLabel").gameObject.activeSelf);
        Assert.That(shop.transform.Find("BG/InnerOnLabel").GetComponent<UILabel>().text, Is.EqualTo("ただいま購入を停止しています"));
        Assert.That(Find(shop.gameObject, "AgeVerification"), Is.Null);
    }

    [Test]
    public void TabButtonsOpenTheMedalBagAndSetShops()
    {
        GameData.userData.additionalStore["isStarterSet"] = true;
        // The tab buttons are bound in the editor; a tap calls these methods.
        OpenShop().OnClickMedalButton();
        OpenShop().OnClickBagButton();
        GoldShop shop = OpenShop();
        Assert.That(shop.transform.Find("setButton").gameObject.activeSelf);
        shop.OnClickSetButton();
        EngineLoop.Step();

        Assert.That(panel.transform.Cast<Transform>().Select(t => t.name), Is.EquivalentTo(new[] { "MedalShop", "BagShop", "SetShop" }));
    }

    [Test]
    public void AgeCheckOpensFirstForAnUnverifiedPlayerAndOnlyOnce()
    {
        GoldShop shop = OpenShop();
        Tap(shop.transform.Find("button2").gameObject);
        EngineLoop.Step(3);
        GameObject check = Find(shop.gameObject, "AgeVerification");
        Assert.That(check, Is.Not.Null);
        Assert.That(Find(shop.gameObject, "GoldBuyConfirm"), Is.Null);

        check.transform.Find("DialogChild/Answer").GetComponent<UIInput>().value = "-1";
        Tap(check.transform.Find("DialogChild/ButtonAnswer").gameObject);
        EngineLoop.Step();
        Assert.That(check.transform.Find("DialogChild/Error").gameObject.activeSelf);
        Assert.That(Find(shop.gameObject, "GoldBuyConfirm"), Is.Null);
        Tap(check.transform.Find("DialogChild/ButtonClose").gameObject);
        EngineLoop.Run(0.2f);

        GoldBuyConfirm confirm = BuyPack(shop, 2);
        Assert.That(Find(shop.gameObject, "AgeVerification"), Is.Null);
        Assert.That(Text(confirm.transform.parent.gameObject, "string1_1"), Is.EqualTo("きんのたま [ffd800]50[-]こを購入しますか？"));
        Assert.That(Text(confirm.transform.parent.gameObject, "pos_gball/goldAmount"), Is.EqualTo("500"));

        confirm.OnClickButton1();
        EngineLoop.Run(0.2f);
        Tap(shop.transform.Find("button1").gameObject);
        EngineLoop.Step(4);
        Assert.That(Find(shop.gameObject, "AgeVerification"), Is.Null, "answered once, the check lets the player on");
        Assert.That(Find(shop.gameObject, "GoldBuyConfirm"), Is.Not.Null);
    }

    [Test]
    public void UnpaidPurchaseShowsTheFailureAndGrantsNothing()
    {
        GoldBuyConfirm confirm = BuyPack(OpenShop(), 1);

        confirm.OnClickButton2();
        EngineLoop.Step(4);

        Assert.That(Text(panel.transform.Find("Common").gameObject, "Label"), Is.EqualTo(UtilLanguage.GetTextPurchaseFailed(PurchaseController.Unpaid)));
        Assert.That(panel.GetComponentsInChildren<GoldBuyConfirm>(), Is.Empty, "none left: the age check, answered as it opened, opened only one");
        Assert.That(panel.transform.Find("StoreTransactionBack"), Is.Null);
        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(500));
    }

    [Test]
    public void PaidPurchaseSendsTheReceiptAndRaisesTheCoins()
    {
        MenuController menu = Make<MenuController>("MenuController");
        menu.coinLabel = Make<UILabel>("Coins");
        GoldBuyConfirm confirm = BuyPack(OpenShop(), 3);

        PurchaseController.SucceedNextPurchase("order-1");
        confirm.OnClickButton2();
        EngineLoop.Step(6);

        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(600));
        Assert.That(GameData.userData.GetCoinPurchase(), Is.EqualTo(100));
        Assert.That(menu.coinLabel.text, Is.EqualTo("600"));
        var text = UtilLanguage.GetTextPurchaseSucceed();
        Assert.That(AndroidJavaObject.calls.Any(c => c.Contains("CallAlertViewWithTitle") && c.EndsWith(text["title"] + ", " + text["body"] + ")")));
        Assert.That(confirm == null);
        Assert.That(panel.transform.Find("StoreTransactionBack"), Is.Null);
    }

    [Test]
    public void DebugBuyShowsGoldBuyCompleteWithTheAmount()
    {
        GoldBuyConfirm confirm = BuyPack(OpenShop(), 2);
        GameObject debug = confirm.transform.Find("buttonDebug").gameObject;
        Assert.That(debug.activeSelf);

        Tap(debug);
        EngineLoop.Step(4);

        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(550));
        Assert.That(Text(panel.transform.Find("GoldBuyComplete").gameObject, "Label"), Is.EqualTo("きんのたま [ffd800]50[-]こを購入しました。"));
    }

    [Test]
    public void NotEnoughCoinsOpensTheGoldShortageWhoseButtonOpensTheShopInItsMode()
    {
        GameObject shortage = DialogController.Open(panel, "Gold/GoldShortage", false);
        GoldShortage script = shortage.transform.Find(DialogBase.childName).GetComponent<GoldShortage>();
        bool toShop = false;
        script.clickGoldShop = () => toShop = true;
        EngineLoop.Step();
        Assert.That(Text(shortage, "string1"), Is.EqualTo("きんのたまが足りません。"));
        Assert.That(script.transform.Find("button2").gameObject.activeSelf);

        // Bound in the editor; a tap on button2 calls it.
        script.OnClickButton2();
        EngineLoop.Step();

        Assert.That(shortage == null);
        Assert.That(toShop);
        Assert.That(panel.transform.Find("GoldShop"), Is.Not.Null);

        GameObject mutateMode = Make<UIPanel>("MutateMode").gameObject;
        shortage = DialogController.Open(panel, "Gold/GoldShortage", false);
        script = shortage.transform.Find(DialogBase.childName).GetComponent<GoldShortage>();
        script.isMutated = true;
        script.OnClickButton2();
        EngineLoop.Step();
        Assert.That(mutateMode.transform.Find("GoldShop/DialogChild").GetComponent<GoldShop>().isMutated);
        Assert.That(mutateMode.transform.Find("GoldShop/DialogChild/medalButton").gameObject.activeSelf, Is.False);
    }
}
