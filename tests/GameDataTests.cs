using System;
using System.Collections.Generic;
using System.Linq;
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
        gameData.gameObject.AddComponent<RequestTopicRelay>();
        return gameData;
    }

    [Test]
    public void ConfigGivesTheSettingsAndThrowsForAnUnknownKey()
    {
        Assert.That(Config.GetInt("Screen", "FixedWidth"), Is.EqualTo(1136));
        Assert.That(Config.Get("Url", "AssetBundle"), Is.EqualTo(Config.Get("Url", "CDN") + "unity/assetbundle"));
        Assert.Throws<KeyNotFoundException>(() => Config.Get("Url", "Nothing"));
        Assert.Throws<KeyNotFoundException>(() => Config.Get("Nothing", "Api"));
        Assert.Throws<FormatException>(() => Config.GetInt("Application", "BattleEnable"));
    }

    [Test]
    public void RegisteredPlayerLogsInWithUserDataAndMaster()
    {
        GameData gameData = MakeGameData();
        RequestController register = RequestController.Create(Api.RequestApi.Register, new Dictionary<string, string> { { "userName", "たろう" } });
        Assert.That(GameObject.Find("RequestController"), Is.Not.Null);
        gameData.StartCoroutine(register.SendRequest());
        EngineLoop.Step(2);
        Assert.That(register.error, Is.False);
        Assert.That(GameObject.Find("RequestController"), Is.Null);

        gameData.ReLogin(true);
        EngineLoop.Step(4);

        Assert.That(gameData.loginSuccess, Is.True);
        Assert.That(GameData.appPlayerId, Is.EqualTo((long)register.apiResult["player_id"]));
        Assert.That(GameData.acountData, Is.Not.Null);
        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(500));
        Assert.That(GameData.userData.Get<string>(Api.Key.EquipCardID), Is.EqualTo("1000"));
        Assert.That(GameData.userData.GetListValue(Api.Key.Card, "id", "1000")["lv"], Is.EqualTo(1));
        Assert.That(GameData.masterData.GetList("cosplay_base"), Is.Not.Empty);
    }

    [Test]
    public void MasterServerFillsMasterDataWithRecords()
    {
        GameData gameData = MakeGameData();
        RequestController req = RequestController.Create(Api.RequestApi.MasterServer);
        gameData.StartCoroutine(req.SendRequest());
        EngineLoop.Step(2);

        List<PaymentCoin> coins = GameData.masterData.GetList("payment_coin").ConvertAll(r => (PaymentCoin)r);
        Assert.That(coins.Select(c => c.coin_num), Is.EqualTo(new[] { 10, 50, 100, 500, 1000 }));
        Assert.That(coins[0].product_id, Is.EqualTo("coin.pack.010"));
        AssetBundleVersion abv = GameData.masterData.GetAssetBundleVersion("cosplay_1");
        Assert.That(abv.type_id, Is.EqualTo(AssetBundleVersion.TYPE.CosplayImage));
        Assert.That(abv.version, Is.EqualTo(2));
        CosplayBase card = (CosplayBase)GameData.masterData.GetList("cosplay_base").Find(d => d["card_id"] == "1002");
        Assert.That((CosplayBase.Rare)card.rare, Is.EqualTo(CosplayBase.Rare.SP));
        Assert.That(card.GetMaxLevel(), Is.EqualTo(30));
    }

    [Test]
    public void RefusedRequestSetsTheErrorAndOpensTheDialogWhenAsked()
    {
        GameData gameData = MakeGameData();
        GameObject panel = new GameObject("PanelMain");
        var word = new Dictionary<string, string> { { "word", "ばかもの" } };

        RequestController quiet = RequestController.Create(Api.RequestApi.NgWord, word);
        quiet.openErrorDialogApi = false;
        quiet.errorDialogParent = panel;
        gameData.StartCoroutine(quiet.SendRequest());
        EngineLoop.Step(2);
        Assert.That(quiet.error, Is.True);
        Assert.That(quiet.errorType, Is.EqualTo(RequestError.Type.ApiFailed));
        Assert.That(quiet.apiFailedCode, Is.EqualTo(Api.FailedCode.NgWordReject));
        Assert.That(panel.transform.childCount, Is.EqualTo(0));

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
        gameData.ReLogin(true);
        EngineLoop.Step(4);
        Make<ShopApiController>("ShopApiController");
        bool done = false;
        new GameObject("Listener").Subscribe("Shop.Api.Result.ModalItemBuyConfirmMedal", () => done = true);
        CoinItem item = (CoinItem)GameData.masterData.GetList("coin_item").Find(d => d["id"] == "2");
        int coins = GameData.userData.GetCoinFull();
        int medals = GameData.userData.GetMedal();

        Publisher.Publish("Shop.Api.Request.ModalItemBuyConfirmMedal", new Dictionary<string, object> { { "id", item.id } });
        EngineLoop.Step(3);

        Assert.That(done, Is.True);
        Assert.That(GameData.userData.GetCoinFull(), Is.EqualTo(coins - item.coin_price));
        Assert.That(GameData.userData.GetMedal(), Is.EqualTo(medals + item.num));
        Assert.That(GameData.userData.GetInt(Api.Key.CoinGive), Is.EqualTo(coins - item.coin_price));
    }
}
