/*
 * Drives the menu scene's gold shop dialog against the test game server. It covers the coin pack
 * list from the master data, purchase maintenance, the tab and legal buttons, the age check,
 * unpaid and paid store purchases, the new player bonus and the not-enough-coins dialog. SetUp
 * logs in and makes a menu panel, and OpenShop opens the shop dialog on that panel. BuyPack taps a
 * pack, answers the age check if it appears and returns the confirm dialog's script. The tests
 * then tap buttons, step the engine loop and inspect labels, active flags and user data.
 */
using System.Linq;
using System.Text.RegularExpressions;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The gold shop, the age check, buying a coin pack and the not-enough-coins dialog.</summary>
[TestFixture]
public class GoldShopTests : SceneTest
{
    /// <summary>
    /// The menu panel that dialogs open under; each SetUp replaces it.
    /// </summary>
    GameObject panel;
    /// <summary>
    /// Kept so that a test can log in again, as the bonus test does after moving the server clock
    /// forward.
    /// </summary>
    GameData gameData;

    static string Text(GameObject dialog, string path)
    {
        // Dialog content sits under the DialogBase.childName child, so the path is resolved from
        // that child before the UILabel is read.
        return dialog.transform.Find(DialogBase.childName + "/" + path).GetComponent<UILabel>().text;
    }

    /// <summary>The menu scene's panel, with the player logged in and the master loaded.</summary>
    [SetUp]
    public void LogIn()
    {
        // The first scene is set to Menu before GameData is made. Four steps let the login finish,
        // and the assertion stops the test at once if it did not succeed.
        SceneManager.SetFirstScene("Menu");
        gameData = Make<GameData>("GameData");
        gameData.ReLogin(true);
        EngineLoop.Step(4);
        Assert.That(gameData.loginSuccess);
        panel = Make<UIPanel>("PanelMenu").gameObject;
    }

    GoldShop OpenShop()
    {
        // One step lets the dialog's content set itself up before its GoldShop script is returned.
        GameObject dialog = DialogController.Open(panel, "Gold/GoldShop", false);
        EngineLoop.Step();
        return dialog.transform.Find(DialogBase.childName).GetComponent<GoldShop>();
    }

    static GameObject Find(GameObject under, string name)
    {
        // Passing true includes inactive objects, so a dialog that exists but is hidden is still
        // found. The result is null when no object has that name.
        return under.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    /// <summary>Taps a pack in the shop and answers the age check when it asks.</summary>
    GoldBuyConfirm BuyPack(GoldShop shop, int pack)
    {
        Tap(shop.transform.Find("button" + pack).gameObject);
        // Three steps give the shop time to get the maintenance answer before the test looks for
        // the age check or the confirm.
        EngineLoop.Step(3);
        GameObject check = Find(shop.gameObject, "AgeVerification");
        if (check != null)
        {
            // The numbers in the question are read in order and the answer is n0 times n1 minus
            // n2, so a question showing 3, 4 and 5 is answered with 7.
            int[] n = Regex.Matches(Text(check, "Question"), @"\d+").Select(m => int.Parse(m.Value)).ToArray();
            check.transform.Find("DialogChild/Answer").GetComponent<UIInput>().value = (n[0] * n[1] - n[2]).ToString();
            Tap(check.transform.Find("DialogChild/ButtonAnswer").gameObject);
            EngineLoop.Step();
        }
        // When no check opened, the confirm is expected to be open already. If it is not, Find
        // returns null and the chained call throws.
        return Find(shop.gameObject, "GoldBuyConfirm").transform.Find(DialogBase.childName).GetComponent<GoldBuyConfirm>();
    }

    [Test]
    public void ShopListsTheCoinPacksOfTheMaster()
    {
        GoldShop shop = OpenShop();
        GameObject dialog = shop.transform.parent.gameObject;

        // Labels and prices come from the coin pack rows of the master data loaded at login.
        Assert.That(Text(dialog, "button1/label"), Is.EqualTo("きんのたま 10こ"));
        Assert.That(Text(dialog, "button1/price"), Is.EqualTo("¥120"));
        Assert.That(Text(dialog, "button3/label"), Is.EqualTo("きんのたま 100こ"));
        Assert.That(Text(dialog, "button5/price"), Is.EqualTo("¥12,000"));
        // A new player's coin bonus: on packs 4 and 5, for three days.
        Assert.That(Text(dialog, "button5/description"), Is.EqualTo("(+150こ)"));
        Assert.That(shop.transform.Find("button5/addition").gameObject.activeSelf);
        Assert.That(shop.transform.Find("button1/addition").gameObject.activeSelf, Is.False);
        // The pattern accepts only 71 or 72 hours, so the timer must show the bonus time left in
        // hours, minutes and seconds rather than as days.
        Assert.That(Text(dialog, "Remaintime/Label"), Does.Match("^7[12]:[0-5][0-9]:[0-5][0-9]$"));
        Assert.That(shop.transform.Find("medalButton").gameObject.activeSelf);
        Assert.That(shop.transform.Find("setButton").gameObject.activeSelf, Is.False, "no starter set on sale");
        Assert.That(shop.transform.Find("BG/InnerOnLabel").gameObject.activeSelf, Is.False);

        // The BG button closes the whole dialog. Unity's overloaded == makes the destroyed object
        // compare equal to null.
        Tap(shop.transform.Find("BG/Button").gameObject);
        EngineLoop.Step();
        Assert.That(dialog == null);
    }

    [Test]
    public void DuringPurchaseMaintenanceAPackShowsTheMaintenanceMessage()
    {
        ((GameServer)WWW.host).purchaseMaintenance = "ただいま購入を停止しています";
        // The text set on the server is what both the Common dialog and the shop's InnerOnLabel
        // must show, and no age check opens during maintenance.
        GoldShop shop = OpenShop();

        Tap(shop.transform.Find("button1").gameObject);
        EngineLoop.Step(3);

        Assert.That(Text(Find(shop.gameObject, "Common"), "Label"), Is.EqualTo("ただいま購入を停止しています"));
        Assert.That(shop.transform.Find("BG/InnerOnLabel").gameObject.activeSelf);
        Assert.That(shop.transform.Find("BG/InnerOnLabel").GetComponent<UILabel>().text, Is.EqualTo("ただいま購入を停止しています"));
        Assert.That(Find(shop.gameObject, "AgeVerification"), Is.Null);
    }

    [Test]
    public void TabButtonsOpenTheMedalBagAndSetShopsWhoseCloseButtonsCloseThem()
    {
        // Setting isStarterSet makes setButton visible; the previous test shows it hidden without
        // this flag.
        GameData.userData.additionalStore["isStarterSet"] = true;
        // Each tab is tapped on a freshly opened shop, and the loop steps once after all three.
        // Only MedalShop, BagShop and SetShop may then remain, so every tab closes the gold shop
        // it came from.
        foreach (string tab in new[] { "medalButton", "bagButton", "setButton" })
        {
            GoldShop shop = OpenShop();
            Assert.That(shop.transform.Find(tab).gameObject.activeSelf);
            Tap(shop.transform.Find(tab).gameObject);
        }
        EngineLoop.Step();
        Assert.That(panel.transform.Cast<Transform>().Select(t => t.name), Is.EquivalentTo(new[] { "MedalShop", "BagShop", "SetShop" }));

        GoldShop legal = OpenShop();
        // The legal button puts Houritu inside the shop itself, and it can be found without
        // stepping the loop.
        Tap(legal.transform.Find("legalButton").gameObject);
        Transform houritu = legal.transform.Find("Houritu");
        Assert.That(houritu, Is.Not.Null);
        // ToList takes the close buttons first, because tapping them destroys dialogs while the
        // list is being walked.
        foreach (Transform close in panel.GetComponentsInChildren<Transform>().Where(t => t.name == "ButtonClose").ToList())
            Tap(close.gameObject);
        EngineLoop.Step();
        // Only the last shop remains, and Houritu, which had its own ButtonClose, is destroyed.
        Assert.That(panel.transform.Cast<Transform>().Select(t => t.name), Is.EqualTo(new[] { "GoldShop" }));
        Assert.That(houritu == null);
    }

    [Test]
    public void AgeCheckOpensFirstForAnUnverifiedPlayerAndOnlyOnce()
    {
        GoldShop shop = OpenShop();
        // For a player who has not answered the check before, tapping a pack opens the age check
        // instead of the confirm.
        Tap(shop.transform.Find("button2").gameObject);
        EngineLoop.Step(3);
        GameObject check = Find(shop.gameObject, "AgeVerification");
        Assert.That(check, Is.Not.Null);
        Assert.That(Find(shop.gameObject, "GoldBuyConfirm"), Is.Null);

        // The test relies on -1 never being the answer to the sum shown, so the Error child shows
        // and no confirm opens.
        check.transform.Find("DialogChild/Answer").GetComponent<UIInput>().value = "-1";
        Tap(check.transform.Find("DialogChild/ButtonAnswer").gameObject);
        EngineLoop.Step();
        Assert.That(check.transform.Find("DialogChild/Error").gameObject.activeSelf);
        Assert.That(Find(shop.gameObject, "GoldBuyConfirm"), Is.Null);
        Tap(check.transform.Find("DialogChild/ButtonClose").gameObject);
        // Run advances by time, 0.2 seconds here, rather than by a frame count, so the close can
        // finish.
        EngineLoop.Run(0.2f);

        // BuyPack answers a newly opened check correctly, and once it is answered the check is
        // gone.
        GoldBuyConfirm confirm = BuyPack(shop, 2);
        Assert.That(Find(shop.gameObject, "AgeVerification"), Is.Null);
        // Pack 2 holds 50 coins, and the colour tags around the amount are NGUI markup. goldAmount
        // shows the 500 coins the test account starts with.
        Assert.That(Text(confirm.transform.parent.gameObject, "string1_1"), Is.EqualTo("きんのたま [ffd800]50[-]こを購入しますか？"));
        Assert.That(Text(confirm.transform.parent.gameObject, "pos_gball/goldAmount"), Is.EqualTo("500"));

        // button1 cancels the confirm. The next tap opens the confirm straight away because the
        // sum was answered correctly once.
        Tap(confirm.transform.Find("button1").gameObject);
        EngineLoop.Run(0.2f);
        Assert.That(confirm == null);
        Tap(shop.transform.Find("button1").gameObject);
        EngineLoop.Step(4);
        Assert.That(Find(shop.gameObject, "AgeVerification"), Is.Null, "answered once, the check lets the player on");
        Assert.That(Find(shop.gameObject, "GoldBuyConfirm"), Is.Not.Null);
    }

    [Test]
    public void UnpaidPurchaseShowsTheFailureAndGrantsNothing()
    {
        GoldBuyConfirm confirm = BuyPack(OpenShop(), 1);

        // button2 starts the store purchase. Without SucceedNextPurchase it ends in the Unpaid
        // result, whose text the Common dialog shows.
        Tap(confirm.transform.Find("button2").gameObject);
        EngineLoop.Step(4);

        Assert.That(Text(panel.transform.Find("Common").gameObject, "Label"), Is.EqualTo(UtilLanguage.GetTextPurchaseFailed(PurchaseController.Unpaid)));
        // BuyPack answered the age check in this test, so only one confirm was opened and none may
        // be left.
        Assert.That(panel.GetComponentsInChildren<GoldBuyConfirm>(), Is.Empty, "none left: the age check, answered as it opened, opened only one");
        Assert.That(panel.transform.Find("StoreTransactionBack"), Is.Null);
        // The coins stay at the 500 the test account starts with.
        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(500));
    }

    [Test]
    public void PaidPurchaseSendsTheReceiptAndRaisesTheCoins()
    {
        // A MenuController with a coin label lets the test check that the visible total refreshes
        // after the purchase.
        MenuController menu = Make<MenuController>("MenuController");
        menu.coinLabel = Make<UILabel>("Coins");
        GoldBuyConfirm confirm = BuyPack(OpenShop(), 3);

        // The next store purchase succeeds with this order id, so the receipt goes to the server
        // and the server raises the coins.
        PurchaseController.SucceedNextPurchase("order-1");
        Tap(confirm.transform.Find("button2").gameObject);
        EngineLoop.Step(6);

        // Pack 3 holds 100 coins, giving 500 + 100 = 600, and those 100 are counted as purchased.
        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(600));
        Assert.That(GameData.userData.GetCoinPurchase(), Is.EqualTo(100));
        Assert.That(menu.coinLabel.text, Is.EqualTo("600"));
        var text = UtilLanguage.GetTextPurchaseSucceed();
        // The success alert is checked through the recorded Android calls. The call's text must
        // end with the title and body joined by a comma and a space.
        Assert.That(AndroidJavaObject.calls.Any(c => c.Contains("CallAlertViewWithTitle") && c.EndsWith(text["title"] + ", " + text["body"] + ")")));
        Assert.That(confirm == null);
        Assert.That(panel.transform.Find("StoreTransactionBack"), Is.Null);
    }

    [Test]
    public void PaidPackGivesItsBonusWhileTheBonusRunsAndTheShopHidesTheBonusAfterItsLimit()
    {
        GoldBuyConfirm confirm = BuyPack(OpenShop(), 4);
        PurchaseController.SucceedNextPurchase("order-1");
        Tap(confirm.transform.Find("button2").gameObject);
        EngineLoop.Step(6);
        // Pack 4 gives 500 coins plus a bonus of 50 while the bonus runs, added to the 500 already
        // held.
        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(500 + 500 + 50));

        ((GameServer)WWW.host).clockAhead = 3 * 24 * 3600;
        // Logging in again picks up the server clock moved three days ahead. The bonus limit has
        // then passed, so the timer and the addition marker are hidden.
        gameData.ReLogin(false);
        EngineLoop.Step(4);
        GoldShop shop = OpenShop();
        Assert.That(shop.transform.Find("Remaintime").gameObject.activeSelf, Is.False);
        Assert.That(shop.transform.Find("button4/addition").gameObject.activeSelf, Is.False);
    }

    [Test]
    public void NotEnoughCoinsOpensTheGoldShortageWhoseButtonOpensTheShopInItsMode()
    {
        // The shortage dialog is opened directly, and clickGoldShop is replaced so the test can
        // see that the callback runs.
        GameObject shortage = DialogController.Open(panel, "Gold/GoldShortage", false);
        GoldShortage script = shortage.transform.Find(DialogBase.childName).GetComponent<GoldShortage>();
        bool toShop = false;
        script.clickGoldShop = () => toShop = true;
        EngineLoop.Step();
        Assert.That(Text(shortage, "string1"), Is.EqualTo("きんのたまが足りません。"));
        Assert.That(script.transform.Find("button2").gameObject.activeSelf);

        // button2 closes the shortage, calls clickGoldShop and opens GoldShop under the panel.
        Tap(script.transform.Find("button2").gameObject);
        EngineLoop.Step();

        Assert.That(shortage == null);
        Assert.That(toShop);
        Assert.That(panel.transform.Find("GoldShop"), Is.Not.Null);

        // With isMutated set, the shop opens under the MutateMode panel instead. It carries the
        // flag there and hides its medal tab.
        GameObject mutateMode = Make<UIPanel>("MutateMode").gameObject;
        shortage = DialogController.Open(panel, "Gold/GoldShortage", false);
        script = shortage.transform.Find(DialogBase.childName).GetComponent<GoldShortage>();
        script.isMutated = true;
        Tap(script.transform.Find("button2").gameObject);
        EngineLoop.Step();
        Assert.That(mutateMode.transform.Find("GoldShop/DialogChild").GetComponent<GoldShop>().isMutated);
        Assert.That(mutateMode.transform.Find("GoldShop/DialogChild/medalButton").gameObject.activeSelf, Is.False);

        shortage = DialogController.Open(panel, "Gold/GoldShortage", false);
        // button1 only closes the dialog.
        Tap(shortage.transform.Find("DialogChild/button1").gameObject);
        EngineLoop.Step();
        Assert.That(shortage == null);
    }
}
