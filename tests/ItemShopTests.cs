using System.Collections.Generic;
using System.Linq;
using Kuchen;
using Modal;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Area A3: the item shop modals, the age check, buying medals and coins, the legal texts.</summary>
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
        Make<ModalController>("ModalController");
        Make<TemporayParameterController>("TemporayParameterController");
        Make<ShopApiController>("ShopApiController");
        Make<ErrorModalController>("ErrorModalController");
    }

    [TearDown]
    public void NoScriptFailed()
    {
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    /// <summary>The menu's shop button: the panel to show is kept, then the shop opens.</summary>
    static GameObject OpenShop(ModalItemShop.ShopType type)
    {
        Publisher.Publish("Topic.Temp.Set", "ModalItemShop", type);
        Publisher.Publish("Modal.Open", "ModalItemShop");
        EngineLoop.Step(2);
        return GameObject.Find("ModalItemShop");
    }

    static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
    static void Press(string path) { GameObject.Find(path).GetComponent<Button>().Press(); }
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
        Assert.That(shop.transform.Find("ShopCoin/Button4").gameObject.activeSelf, Is.False, "three packs on sale");
        Assert.That(shop.transform.Find("ShopCoin/Mainte").gameObject.activeSelf, Is.False);

        Press("ModalItemShop/ButtonClose");
        shop = OpenShop(ModalItemShop.ShopType.Medal);
        Assert.That(shop.transform.Find("ShopMedal").gameObject.activeSelf);
        Assert.That(shop.transform.Find("ShopCoin").gameObject.activeSelf, Is.False);
        Assert.That(Text("ModalItemShop/ShopMedal/Button2/TextBuyCount"), Is.EqualTo("50枚"));
        Assert.That(Text("ModalItemShop/ShopMedal/Button2/ImageBuyPriceBackground/TextPrice"), Is.EqualTo("450"));
        Assert.That(shop.transform.Find("ShopMedal/Button3").gameObject.activeSelf, Is.False, "the row of another shop is left out");
    }
}
