/*
 * Drives the uGUI item shop modals of the menu scene against the test game server, through
 * published topics and button presses. It covers the coin and medal panels, purchase maintenance,
 * buying medals with coins, a failed buy that is retried, the shortage modals, the age check,
 * unpaid and paid store purchases, the legal pages and the offer wall. SetUp logs in and creates
 * the controllers that the published topics reach. TearDown fails any test in which a script
 * logged an error. OpenShop stores the panel type before asking for the modal, and the other
 * helpers read texts and press buttons by scene path.
 */
using System.Collections.Generic;
using System.Linq;
using Kuchen;
using Modal;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The item shop modals, the age check, buying medals and coins, the legal texts.</summary>
[TestFixture]
public class ItemShopTests : SceneTest
{
    /// <summary>The menu scene's persistent objects, with the player logged in and the master loaded.</summary>
    [SetUp]
    public void LogIn()
    {
        SceneManager.SetFirstScene("Menu");
        GameData gameData = Make<GameData>("GameData");
        gameData.gameObject.AddComponent<RequestTopicRelay>();
        gameData.ReLogin(true);
        EngineLoop.Step(4);
        Assert.That(gameData.loginSuccess);
        // The modal, temporary parameter, shop API and error modal controllers are made after
        // login, so the user data they work with is already loaded.
        Make<ModalController>("ModalController");
        Make<TemporayParameterController>("TemporayParameterController");
        Make<ShopApiController>("ShopApiController");
        Make<ErrorModalController>("ErrorModalController");
    }

    [TearDown]
    public void NoScriptFailed()
    {
        // This check runs after every test, so a script error that the assertions did not catch
        // still fails the test.
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    /// <summary>The menu's shop button: the panel to show is kept, then the shop opens.</summary>
    static GameObject OpenShop(ModalItemShop.ShopType type)
    {
        // The type is stored under the ModalItemShop key before Modal.Open, ready for the shop
        // when it opens.
        Publisher.Publish("Topic.Temp.Set", "ModalItemShop", type);
        Publisher.Publish("Modal.Open", "ModalItemShop");
        EngineLoop.Step(2);
        return GameObject.Find("ModalItemShop");
    }

    static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
    static void Press(string path) { GameObject.Find(path).GetComponent<Button>().Press(); }
    /// <summary>
    /// Shown is false both when the object is missing and when it is inactive in the hierarchy.
    /// </summary>
    static bool Shown(string path) { GameObject go = GameObject.Find(path); return go != null && go.activeInHierarchy; }

    [Test]
    public void ShopOpensOnItsPanelWithTheMasterRows()
    {
        GameObject shop = OpenShop(ModalItemShop.ShopType.Coin);
        Assert.That(shop.transform.Find("ShopCoin").gameObject.activeSelf);
        Assert.That(shop.transform.Find("ShopMedal").gameObject.activeSelf, Is.False);
        Assert.That(shop.transform.Find("ShopCoinPlus").gameObject.activeSelf);
        Assert.That(shop.transform.Find("ButtonFreeItemGet").gameObject.activeSelf, Is.False, "the wall is off in adData");
        Assert.That(Text("ModalItemShop/ShopCoin/Button1/TextBuyCount"), Is.EqualTo("きんのたま 10こ"));
        Assert.That(Text("ModalItemShop/ShopCoin/Button3/ImageBuyPriceBackground/TextPrice"), Is.EqualTo("¥1,200"));
        Assert.That(Text("ModalItemShop/ShopCoin/Button5/TextBuyCount"), Is.EqualTo("きんのたま 1000こ"));
        Assert.That(shop.transform.Find("ShopCoin/Mainte").gameObject.activeSelf, Is.False);

        // Closing the first shop before reopening keeps GameObject.Find from returning the old
        // one.
        Press("ModalItemShop/ButtonClose");
        shop = OpenShop(ModalItemShop.ShopType.Medal);
        Assert.That(shop.transform.Find("ShopMedal").gameObject.activeSelf);
        Assert.That(shop.transform.Find("ShopCoin").gameObject.activeSelf, Is.False);
        Assert.That(Text("ModalItemShop/ShopMedal/Button2/TextBuyCount"), Is.EqualTo("50枚"));
        Assert.That(Text("ModalItemShop/ShopMedal/Button2/ImageBuyPriceBackground/TextPrice"), Is.EqualTo("450"));
        // Medal rows come from the master data, and a row that belongs to another shop is hidden.
        Assert.That(shop.transform.Find("ShopMedal/Button3").gameObject.activeSelf, Is.False, "the row of another shop is left out");
    }

    [Test]
    public void DuringPurchaseMaintenanceACoinPackShowsTheMessageInsteadOfTheAgeCheck()
    {
        ((GameServer)WWW.host).purchaseMaintenance = "ただいま購入を停止しています";
        OpenShop(ModalItemShop.ShopType.Coin);

        Press("ModalItemShop/ShopCoin/Button1");
        // Run(1) advances one second so the maintenance answer arrives. The error modal and the
        // coin panel's Mainte label both show the message, and the age check is skipped.
        EngineLoop.Run(1);

        Assert.That(Text("ModalInformationForError/Message"), Is.EqualTo("ただいま購入を停止しています"));
        Assert.That(GameObject.Find("ModalItemAgeVerification"), Is.Null);
        Assert.That(Text("ModalItemShop/ShopCoin/Mainte/TextMainte"), Is.EqualTo("ただいま購入を停止しています"));
    }

    [Test]
    public void MedalItemIsBoughtWithCoinsAndTheCompleteShowsTheNewSums()
    {
        OpenShop(ModalItemShop.ShopType.Medal);
        Press("ModalItemShop/ShopMedal/Button1");
        EngineLoop.Step(3);
        // The confirm shows a price of 100 coins for 10 medals, and TextAmount shows the 500 coins
        // held.
        Assert.That(Text("ModalItemBuyConfirm/Main/TextConfirm"), Is.EqualTo("きんのたま <color=#ffd800>100</color>こで\nメダル <color=#ffd800>10</color>枚を購入しますか？"));
        Assert.That(Text("ModalItemBuyConfirm/Main/TextAmount"), Is.EqualTo("500"));

        Press("ModalItemBuyConfirm/Main/ButtonOk");
        EngineLoop.Step(6);

        Assert.That(GameObject.Find("ModalItemBuyConfirm"), Is.Null);
        Assert.That(Text("ModalItemBuyComplete/TextResult"), Is.EqualTo("メダル <color=#ffd800>10</color>枚を購入しました！"));
        Assert.That(Text("ModalItemBuyComplete/TextAmount"), Is.EqualTo("400"));
        Assert.That(GameObject.Find("ModalItemBuyComplete/ImageItem").GetComponent<Image>().enabled);
        // The coins fall from 500 by 100 to 400 and the medals rise from 0 to 10; the complete
        // modal shows the same numbers.
        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(400));
        Assert.That(GameData.userData.GetMedal(), Is.EqualTo(10));
    }

    [Test]
    public void MedalItemBuyFailedThenRetriedShowsTheComplete()
    {
        OpenShop(ModalItemShop.ShopType.Medal);
        Press("ModalItemShop/ShopMedal/Button1");
        EngineLoop.Step(3);
        // The buy is pressed while requests fail. After recovery and the retry, the error dialog
        // is gone and the sums match a single purchase, not two.
        FailRequests();
        Press("ModalItemBuyConfirm/Main/ButtonOk");
        EngineLoop.Step(3);
        RetryRecovered();
        EngineLoop.Run(1);

        Assert.That(GameObject.Find("ErrorApiFaild"), Is.Null);
        Assert.That(GameObject.Find("ModalItemBuyConfirm"), Is.Null);
        Assert.That(Text("ModalItemBuyComplete/TextAmount"), Is.EqualTo("400"));
        Assert.That(GameData.userData.GetMedal(), Is.EqualTo(10));
    }

    [Test]
    public void NotEnoughCoinsOpensTheShortageWhoseButtonLeadsToTheCoinShop()
    {
        // 99 coins is one short of the 100-coin price, so the shortage opens in place of the
        // confirm and the age check.
        GameData.userData.Set(Api.Key.CoinSum, 99);
        OpenShop(ModalItemShop.ShopType.Medal);
        Press("ModalItemShop/ShopMedal/Button1");
        EngineLoop.Step(2);

        Assert.That(GameObject.Find("ModalItemBuyConfirm"), Is.Null);
        Assert.That(GameObject.Find("ModalItemAgeVerification"), Is.Null);
        Assert.That(Text("ModalItemShortage/TextShortage"), Is.EqualTo("きんのたまが足りません。"));

        Press("ModalItemShortage/ButtonOk");
        EngineLoop.Step(2);
        Assert.That(GameObject.Find("ModalItemShortage"), Is.Null);
        // The shortage's button opens the shop as a clone under a ModalItemShopCoin holder, on its
        // coin panel.
        Assert.That(GameObject.Find("ModalItemShopCoin").transform.Find("ModalItemShop(Clone)/ShopCoin").gameObject.activeSelf);
    }

    [Test]
    public void NotEnoughBagsLeadsToTheShopOnItsBagPanel()
    {
        // The kind is stored under the ModalItemShortage key before the open, just as OpenShop
        // does for the shop.
        Publisher.Publish("Topic.Temp.Set", "ModalItemShortage", ModalItemShortage.ShortageKind.Bag);
        Publisher.Publish("Modal.Open", "ModalItemShortage");
        EngineLoop.Step(2);
        Assert.That(Text("ModalItemShortage/TextShortage"), Is.EqualTo("バッグが足りません。"));

        Press("ModalItemShortage/ButtonOk");
        EngineLoop.Step(2);
        // The bag kind changes the message, and its button leads to the shop's bag panel under
        // ModalItemShopBag.
        Assert.That(GameObject.Find("ModalItemShopBag").transform.Find("ModalItemShop(Clone)/ShopBag").gameObject.activeSelf);
    }

    /// <summary>Taps a coin pack and waits for the maintenance answer; the age check opens.</summary>
    static void TapCoinPack(int button)
    {
        OpenShop(ModalItemShop.ShopType.Coin);
        Press("ModalItemShop/ShopCoin/Button" + button);
        // Run(1) waits for the maintenance answer. With no maintenance set, the age check then
        // opens.
        EngineLoop.Run(1);
    }

    /// <summary>Answers the sum shown (num1 x num2 - num3) with the given difference.</summary>
    static void Answer(int off)
    {
        // The three numbers are read from TextNum1 to TextNum3. With 3, 4 and 5, off 0 gives 7,
        // the right answer, and off 1 gives 8, a wrong one.
        int[] n = new[] { 1, 2, 3 }.Select(i => int.Parse(Text("ModalItemAgeVerification/Calc/TextNum" + i))).ToArray();
        GameObject.Find("ModalItemAgeVerification/Calc/Answer").GetComponent<Text>().text = (n[0] * n[1] - n[2] + off).ToString();
        Press("ModalItemAgeVerification/Calc/ButtonAnswer");
        EngineLoop.Step(3);
    }

    [Test]
    public void AgeCheckComesFirstAndAWrongAnswerOrAnUnderAgeChoiceGoesNoFurther()
    {
        TapCoinPack(1);
        Assert.That(Shown("ModalItemAgeVerification/Top"));
        Assert.That(GameObject.Find("ModalItemBuyConfirm"), Is.Null);

        // The under-16 choice leads to the UnderAge page, and its Yes button moves on to the sum.
        Press("ModalItemAgeVerification/Top/ButtonAgeUnder16");
        EngineLoop.Step();
        Assert.That(Shown("ModalItemAgeVerification/UnderAge"));
        Assert.That(Shown("ModalItemAgeVerification/Top"), Is.False);

        Press("ModalItemAgeVerification/UnderAge/ButtonYes");
        EngineLoop.Step();
        Assert.That(Shown("ModalItemAgeVerification/Calc"));
        // The answer is off by one, so CalcError shows, no confirm opens and AgeVerifyCulc is not
        // stored.
        Answer(1);
        Assert.That(Shown("ModalItemAgeVerification/CalcError"));
        Assert.That(GameObject.Find("ModalItemBuyConfirm"), Is.Null);
        Assert.That(GamePlayerPrefs.KeyExists("AgeVerifyCulc"), Is.False);
    }

    [Test]
    public void MaintenanceCheckFailedThenRetriedOpensTheAgeCheck()
    {
        OpenShop(ModalItemShop.ShopType.Coin);
        // While requests fail, the maintenance check fails and no age check opens. After recovery
        // and the retry, the check opens.
        FailRequests();
        Press("ModalItemShop/ShopCoin/Button1");
        EngineLoop.Run(1);
        Assert.That(GameObject.Find("ModalItemAgeVerification"), Is.Null);

        RetryRecovered();
        EngineLoop.Run(1);
        Assert.That(Shown("ModalItemAgeVerification/Top"));
    }

    [Test]
    public void UnpaidCoinPurchaseShowsTheFailureAndGrantsNothing()
    {
        TapCoinPack(2);
        // Choosing over 20 still leads to the sum, and Answer(0) gives the right result, which
        // opens the confirm.
        Press("ModalItemAgeVerification/Top/ButtonAgeOver20");
        EngineLoop.Step();
        Answer(0);
        Assert.That(GameObject.Find("ModalItemAgeVerification"), Is.Null);
        // Pack 2 is 50 coins, and for a store purchase the confirm text has a second line about
        // the payment screen.
        Assert.That(Text("ModalItemBuyConfirm/Main/TextConfirm"), Is.EqualTo("きんのたま <color=#ffd800>50</color>こを購入しますか？\n決済画面に移動します"));

        Press("ModalItemBuyConfirm/Main/ButtonOk");
        EngineLoop.Step(4);

        Assert.That(Text("ModalInformationForError/Message"), Is.EqualTo(UtilLanguage.GetTextPurchaseFailed(PurchaseController.Unpaid)));
        Assert.That(GameObject.Find("ModalItemBuyConfirm"), Is.Null);
        // The coins stay at the 500 the test account starts with.
        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(500));
    }

    [Test]
    public void PaidCoinPurchaseSendsTheReceiptAndTheCompleteShowsTheNewCoins()
    {
        // Storing AgeVerifyCulc beforehand counts the sum as answered, so the over-20 choice leads
        // straight to the confirm.
        GamePlayerPrefs.Save("AgeVerifyCulc", "1");
        TapCoinPack(3);
        Press("ModalItemAgeVerification/Top/ButtonAgeOver20");
        EngineLoop.Step(3);
        Assert.That(GameObject.Find("ModalItemBuyConfirm"), Is.Not.Null, "answered once, the sum is not asked again");

        PurchaseController.SucceedNextPurchase("order-a3");
        Press("ModalItemBuyConfirm/Main/ButtonOk");
        EngineLoop.Step(8);

        // Pack 3 adds 100 coins, giving 500 + 100 = 600, with 100 counted as purchased.
        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(600));
        Assert.That(GameData.userData.GetCoinPurchase(), Is.EqualTo(100));
        Assert.That(GameObject.Find("ModalItemBuyConfirm"), Is.Null);
        Assert.That(Text("ModalItemBuyComplete/TextResult"), Is.EqualTo("きんのたま <color=#ffd800>100</color>こを購入しました！"));
        Assert.That(Text("ModalItemBuyComplete/TextAmount"), Is.EqualTo("600"));
    }

    [Test]
    public void LegalTextOpensItsPagesAndTheFreeItemButtonOpensTheOfferWall()
    {
        // Turning on free_item_metaps shows the free item button, which the first test shows
        // hidden with adData's default.
        GameData.adData.free_item_metaps = true;
        OpenShop(ModalItemShop.ShopType.Coin);
        Press("ModalItemShop/ShopCoin/ButtonLegal");
        EngineLoop.Step();
        // The legal button opens the funds page at once, with its URL built from the Api value of
        // the Url section. ButtonAsce opens the commerce page and is then disabled.
        Assert.That(Application.openedURLs, Is.EqualTo(new[] { Config.Get("Url", "Api") + "legal_funds.php" }));
        Press("ModalItemLegal/ButtonAsce");
        Assert.That(Application.openedURLs.Last(), Is.EqualTo(Config.Get("Url", "Api") + "legal_commerce.php"));
        Assert.That(GameObject.Find("ModalItemLegal/ButtonAsce").GetComponent<Button>().enabled, Is.False);
        Press("ModalItemLegal/ButtonClose");
        EngineLoop.Step(2);

        // The button opens either a Metaps wall for the user id or makes an Android execute call.
        // The exclusive or requires exactly one of them to happen.
        int walls = MetapsSDK.walls.Count;
        Press("ModalItemShop/ButtonFreeItemGet");
        bool metaps = MetapsSDK.walls.Count == walls + 1 && MetapsSDK.walls.Last() == GameData.acountData.userId.ToString();
        bool caReward = AndroidJavaObject.calls.Any(c => c.Contains(".execute("));
        Assert.That(metaps ^ caReward, "one offer wall opens");
    }
}
