/*
 * Exercises services that hang off the persistent GameData object: configuration lookups, how a
 * request controller records a failure and whether it opens an error dialog, and a medal exchange
 * sent as a published shop topic. Each test builds its own GameData through MakeGameData. It
 * starts the request coroutines on that object and advances them by stepping the engine loop a
 * fixed number of frames. It then reads the controller's fields or the user data that the server's
 * answer left behind.
 */
using System;
using System.Collections.Generic;
using Kuchen;
using NUnit.Framework;
using UnityEngine;

[TestFixture]
public class GameDataTests : SceneTest
{
    /// <summary>The persistent object the first scene holds.</summary>
    static GameData MakeGameData()
    {
        GameData gameData = Make<GameData>("GameData");
        // Both tests use this helper, so each one gets a fresh GameData that also carries a
        // RequestTopicRelay component.
        gameData.gameObject.AddComponent<RequestTopicRelay>();
        return gameData;
    }

    [Test]
    public void ConfigThrowsForAnUnknownKeyOrANonNumber()
    {
        // Config.Get takes a section and then a key. An unknown key in a known section raises
        // KeyNotFoundException, and so does an unknown section.
        Assert.Throws<KeyNotFoundException>(() => Config.Get("Url", "Nothing"));
        Assert.Throws<KeyNotFoundException>(() => Config.Get("Nothing", "Api"));
        // GetInt parses the stored text and raises FormatException when the value is not a number;
        // it does not fall back to a default.
        Assert.Throws<FormatException>(() => Config.GetInt("Application", "BattleEnable"));
    }

    [Test]
    public void RefusedRequestSetsTheErrorAndOpensTheDialogWhenAsked()
    {
        GameData gameData = MakeGameData();
        GameObject panel = new GameObject("PanelMain");
        var word = new Dictionary<string, string> { { "word", "ばかもの" } };

        // With openErrorDialogApi off, the refusal is still recorded in error, errorType and
        // apiFailedCode, but nothing is added under the parent, so the panel keeps zero children.
        RequestController quiet = RequestController.Create(Api.RequestApi.NgWord, word);
        quiet.openErrorDialogApi = false;
        quiet.errorDialogParent = panel;
        gameData.StartCoroutine(quiet.SendRequest());
        // The coroutine only moves when the loop is stepped, and two steps are enough for the
        // answer to arrive and be handled.
        EngineLoop.Step(2);
        Assert.That(quiet.error, Is.True);
        Assert.That(quiet.errorType, Is.EqualTo(RequestError.Type.ApiFailed));
        Assert.That(quiet.apiFailedCode, Is.EqualTo(Api.FailedCode.NgWordReject));
        Assert.That(panel.transform.childCount, Is.EqualTo(0));

        // The same rejected word with the dialog flags left as they are adds an ErrorApiFaild
        // dialog under the panel. That is the one child counted at the end of the test.
        RequestController shown = RequestController.Create(Api.RequestApi.NgWord, word);
        shown.errorDialogParent = panel;
        gameData.StartCoroutine(shown.SendRequest());
        EngineLoop.Step(2);
        Assert.That(panel.transform.Find("ErrorApiFaild"), Is.Not.Null);

        RequestController clean = RequestController.Create(Api.RequestApi.NgWord, new Dictionary<string, string> { { "word", "たろう" } });
        gameData.StartCoroutine(clean.SendRequest());
        EngineLoop.Step(2);
        Assert.That(clean.error, Is.False);
        WWW.host = null;
        RequestController offline = RequestController.Create(Api.RequestApi.NgWord, word);
        offline.openErrorDialogHttp = false;
        offline.errorDialogParent = panel;
        gameData.StartCoroutine(offline.SendRequest());
        EngineLoop.Step(2);
        Assert.That(offline.errorType, Is.EqualTo(RequestError.Type.Http));
        Assert.That(panel.transform.childCount, Is.EqualTo(1));
    }

    [Test]
    public void MedalExchangeThroughTheShopRelayStoresTheServersSums()
    {
        GameData gameData = MakeGameData();
        // Logging in fills masterData and userData, which the item lookup and the starting sums
        // below read.
        gameData.ReLogin(true);
        EngineLoop.Step(4);
        Make<ShopApiController>("ShopApiController");
        bool done = false;
        // The result topic sets done, which shows that the controller published back after the
        // server answered.
        new GameObject("Listener").Subscribe("Shop.Api.Result.ModalItemBuyConfirmMedal", () => done = true);
        CoinItem item = (CoinItem)GameData.masterData.GetList("coin_item").Find(d => d["id"] == "2");
        int coins = GameData.userData.GetCoinFull();
        int medals = GameData.userData.GetMedal();

        Publisher.Publish("Shop.Api.Request.ModalItemBuyConfirmMedal", new Dictionary<string, object> { { "id", item.id } });
        EngineLoop.Step(3);

        Assert.That(done, Is.True);
        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(coins - item.coin_price));
        Assert.That(GameData.userData.GetMedal(), Is.EqualTo(medals + item.num));
        // The stored CoinGive key must hold the remaining coin total, the same value GetCoinFull
        // returns after the deduction, not the price itself.
        Assert.That(GameData.userData.GetInt(Api.Key.CoinGive), Is.EqualTo(coins - item.coin_price));
    }
}
