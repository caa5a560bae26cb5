/*
 * Plays the gacha scene against the server: confirm dialogs, draws paid in medals or purchased
 * coins, failed and retried requests, out-of-date data, the prize list, tabs and the idle
 * character. SetUp makes the objects the first scenes keep and logs in a new player. Each test
 * opens a GachaController for one gacha type, builds a draw button of a given script type and
 * presses it. It then presses buttons inside the modals by their paths. The checks read texts,
 * sprites, audio sources and the user data after each step.
 */
using System.Collections.Generic;
using System.Linq;
using GalmeNo;
using Kuchen;
using Modal;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The gacha's draws, prize list, data update and character.</summary>
[TestFixture]
public class GachaTests : SceneTest
{
	AudioController audio;

	/// <summary>The persistent objects of the first scenes, logged in as a new player.</summary>
	[SetUp]
	public void LogIn()
	{
		GameData gameData = Make<GameData>("GameData");
		gameData.gameObject.AddComponent<RequestTopicRelay>();
		Make<ModalController>("ModalController");
		Make<TemporayParameterController>("TemporayParameterController");
		Make<ShopApiController>("ShopApiController");
		audio = Make<AudioController>("AudioController");
		gameData.ReLogin(true);
		// Four steps let the login requests finish before any test runs.
		EngineLoop.Step(4);
	}

	/// <summary>The gacha scene's controller, with its gacha loaded.</summary>
	static void OpenGachaScene(GachaMaster.GachaType gachaType)
	{
		// gachaType is set right after the component is made, before its Start runs, so the three
		// steps load that gacha.
		Make<GachaController>("GachaController").gachaType = gachaType;
		EngineLoop.Step(3);
	}

	/// <summary>A draw button of the gacha scene, pressed.</summary>
	static void PressDraw<T>(GachaController.GachaTypeExec exec) where T : MonoBehaviour
	{
		var go = new GameObject(typeof(T).Name);
		// The Button goes on first, so the script added after it already has one.
		go.AddComponent<Button>();
		// GetField finds only public fields by name; if T has no public gachaTypeExec this returns
		// null and SetValue throws.
		typeof(T).GetField("gachaTypeExec").SetValue(go.AddComponent<T>(), exec);
		go.GetComponent<Button>().Press();
		EngineLoop.Step();
	}

	static string TextAt(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	static void Press(string path)
	{
		GameObject.Find(path).GetComponent<Button>().Press();
		EngineLoop.Step(3);
	}

	/// <summary>The confirm's OK, and time for the draw's result to show.</summary>
	static void PressOk(string confirm)
	{
		Press(confirm + "/ImageBackground/ButtonOk");
		EngineLoop.Run(1.5f);
	}

	/// <summary>The medal draw's confirm, opened by its button with 50 medals (450 coins at the medal shop).</summary>
	static void OpenMedalConfirm(GachaController.GachaTypeExec exec)
	{
		// The medal purchase runs first so the player holds 50 medals when the gacha scene opens.
		Publisher.Publish("Shop.Api.Request.ModalItemBuyConfirmMedal", new Dictionary<string, object> { { "id", 2 } });
		EngineLoop.Step(3);
		OpenGachaScene(GachaMaster.GachaType.Medal);
		PressDraw<PartsButtonGachaMedal>(exec);
	}

	[Test]
	public void MedalDrawOnceShowsTheCostumeWithItsSoundsAndItsDetail()
	{
		OpenMedalConfirm(GachaController.GachaTypeExec.Once);

		Assert.That(TextAt("ModalGachaConfirmMedal/ImageBackground/Description1"), Is.EqualTo("メダルガチャを回しますか？"));
		Assert.That(TextAt("ModalGachaConfirmMedal/ImageBackground/Description2"), Is.EqualTo("<color=#ffd605>1</color> かい メダル <color=#ffd605>10</color> 枚"));
		Assert.That(TextAt("ModalGachaConfirmMedal/ImageBackground/Amount"), Is.EqualTo("50"));

		PressOk("ModalGachaConfirmMedal");

		// One draw costs 10 medals, so 50 falls to 40.
		Assert.That(GameData.userData.GetMedal(), Is.EqualTo(40));
		Assert.That(GameObject.Find("ModalGachaConfirmMedal"), Is.Null);
		GameObject card = GameObject.Find("ModalGachaResult/ResultOnce").transform.GetChild(1).gameObject;
		Assert.That(card.transform.Find("Name").GetComponent<Text>().text, Is.EqualTo("まっかなマント"));
		Assert.That(card.transform.Find("Rare").GetComponent<Image>().sprite.name, Is.EqualTo("rare_r"));
		// The test relies on the order of AudioController's sources: index 1 gets the rarity sound
		// as a one-shot and index 4 plays the voice clip.
		Assert.That(audio.GetComponents<AudioSource>()[1].oneShots.Last().name, Is.EqualTo("GachaR"));
		AudioSource voice = audio.GetComponents<AudioSource>()[4];
		Assert.That(voice.isPlaying && voice.clip.name == "say_hit_rarity");
		// The drawn costume, id 1003, is now held as a level 1 card.
		Assert.That(GameData.userData.GetListValue(Api.Key.Card, "id", "1003")["lv"], Is.EqualTo(1));

		Press("ModalGachaResult/ButtonDetail");
		Assert.That(GameObject.Find("ModalGachaResult"), Is.Null);
		Transform row = GameObject.Find("ModalGachaResultDetail/ScrollView/ResultList/0").transform;
		Assert.That(row.Find("Name").GetComponent<Text>().text, Is.EqualTo("まっかなマント"));
		// The detail row shows the change from level 0 to 1 and the new mark, since the player did
		// not own it.
		Assert.That(row.Find("Level").GetComponent<Text>().text, Is.EqualTo("Lv.0 → Lv.1"));
		Assert.That(row.Find("New").gameObject.activeSelf);
		Assert.That(row.Find("Icon").GetComponent<Image>().sprite.name, Is.EqualTo("cosplay_ico_1003"));
		// Row 1 exists but is hidden, because only one costume was drawn.
		Assert.That(row.parent.Find("1").gameObject.activeSelf, Is.False, "no row past the costumes");
		Assert.That(EngineLoop.errors, Is.Empty);
	}

	[Test]
	public void DrawFailedThenRetriedShowsTheResult()
	{
		OpenMedalConfirm(GachaController.GachaTypeExec.Once);
		// Requests fail from OK onward; after RetryRecovered the result shows and medals end at
		// 40, so the draw is charged once.
		FailRequests();
		Press("ModalGachaConfirmMedal/ImageBackground/ButtonOk");
		RetryRecovered();
		EngineLoop.Run(1.5f);

		Assert.That(GameObject.Find("ModalGachaConfirmMedal"), Is.Null);
		Assert.That(GameObject.Find("ModalGachaResult/ResultOnce"), Is.Not.Null);
		Assert.That(GameData.userData.GetMedal(), Is.EqualTo(40));
		Assert.That(EngineLoop.errors, Is.Empty);
	}

	[Test]
	public void GachaInfoFailedAtTheStartIsLoadedByRetryAndDraws()
	{
		// The first request to fail is the gacha info the scene loads as it opens; the retry must
		// load it well enough to draw.
		FailRequests();
		OpenGachaScene(GachaMaster.GachaType.Medal);
		RetryRecovered();
		EngineLoop.Step(4);

		PressDraw<PartsButtonGachaMedal>(GachaController.GachaTypeExec.Once);
		Assert.That(GameObject.Find("ModalGachaConfirmMedal"), Is.Not.Null);
		Assert.That(EngineLoop.errors, Is.Empty);
	}

	[Test]
	public void ManyDrawWithTooFewMedalsIsRefusedAndDrawsNothing()
	{
		OpenMedalConfirm(GachaController.GachaTypeExec.Many);
		// A ten draw costs 100 medals, more than the 50 held, so OK opens the shortage modal and
		// nothing is spent or gained.
		Assert.That(TextAt("ModalGachaConfirmMedal/ImageBackground/Description2"), Is.EqualTo("<color=#ffd605>10</color> かい メダル <color=#ffd605>100</color> 枚"));

		PressOk("ModalGachaConfirmMedal");

		Assert.That(TextAt("ModalItemShortage/TextShortage"), Is.EqualTo("メダルが足りません。"));
		Assert.That(GameObject.Find("ModalGachaResult"), Is.Null);
		Assert.That(GameData.userData.GetMedal(), Is.EqualTo(50));
		Assert.That(GameData.userData.GetListValue(Api.Key.Card, "id", "1003"), Is.Null);
		Assert.That(EngineLoop.errors, Is.Empty);
	}

	[Test]
	public void PurchaseDrawShowsAndPaysThePurchasedCoins()
	{
		// 10 coins bought and paid at the shop's confirm, as the age check opens it.
		Publisher.Publish("Topic.Temp.Set", "ModalItemBuyConfirm", new Dictionary<string, object> { { "shopType", (int)ModalItemShop.ShopType.Coin }, { "shopItemNo", 1 } });
		Publisher.Publish("Modal.Open", "ModalItemBuyConfirm");
		EngineLoop.Step(2);
		// Makes the next purchase succeed under the given order id.
		PurchaseController.SucceedNextPurchase("order-1");
		Press("ModalItemBuyConfirm/Main/ButtonOk");
		EngineLoop.Step(5);
		OpenGachaScene(GachaMaster.GachaType.Coin);
		PressDraw<PartsButtonGachaCoin>(GachaController.GachaTypeExec.Purchase);

		// The purchase confirm has no Description1; its question is in Description3, and the
		// amount counts paid coins only.
		Assert.That(GameObject.Find("ModalGachaConfirmCoin/ImageBackground/Description1"), Is.Null);
		Assert.That(TextAt("ModalGachaConfirmCoin/ImageBackground/Description3"), Does.Contain("きんのたまガチャを回しますか？\n1にち1かい 有償きんのたま 3こ"));
		Assert.That(TextAt("ModalGachaConfirmCoin/ImageBackground/AmountDescription"), Is.EqualTo("有償きんのたま所持数"));
		Assert.That(TextAt("ModalGachaConfirmCoin/ImageBackground/Amount"), Is.EqualTo("10"));

		PressOk("ModalGachaConfirmCoin");

		// The draw takes 3 paid coins, 10 down to 7, and leaves the 500 free coins alone.
		Assert.That(GameData.userData.GetCoinPurchase(), Is.EqualTo(7));
		Assert.That(GameData.userData.GetInt(Api.Key.CoinGive), Is.EqualTo(500));
		Assert.That(GameObject.Find("ModalGachaResult/ButtonOk").activeSelf);
		Assert.That(GameObject.Find("ModalGachaResult/ButtonRepeat"), Is.Null, "no repeat of a purchase draw");
		Assert.That(EngineLoop.errors, Is.Empty);
	}

	[Test]
	public void OutOfDateGachaOpensTheDataUpdateInsteadOfTheConfirmOrTheDetail()
	{
		((GameServer)WWW.host).gachas[1]["end_date"] = "2021-01-01 00:00:00";
		OpenGachaScene(GachaMaster.GachaType.Medal);

		PressDraw<PartsButtonGachaMedal>(GachaController.GachaTypeExec.Once);
		Assert.That(GameObject.Find("ModalGachaConfirmMedal"), Is.Null);
		Assert.That(GameObject.Find("ModalGachaDataUpdate"), Is.Not.Null);

		Publisher.Publish("Modal.Open", "ModalGachaDetail");
		EngineLoop.Step(3);
		Assert.That(GameObject.Find("ModalGachaDetail"), Is.Null);
		Assert.That(GameObject.Find("ModalGachaDataUpdate"), Is.Not.Null);
		Assert.That(EngineLoop.errors, Is.Empty);
	}

	[Test]
	public void DrawWithoutGachaDataOpensTheDataUpdate()
	{
		FailRequests();
		OpenGachaScene(GachaMaster.GachaType.Medal);
		((GameServer)WWW.host).failCode = 0;
		Tap(GameObject.Find("ErrorApiFaild/" + DialogBase.childName + "/ButtonClose"));
		EngineLoop.Step();

		PressDraw<PartsButtonGachaMedal>(GachaController.GachaTypeExec.Once);
		Assert.That(GameObject.Find("ModalGachaConfirmMedal"), Is.Null);
		Assert.That(GameObject.Find("ModalGachaDataUpdate"), Is.Not.Null);
		Assert.That(EngineLoop.errors, Is.Empty);
	}

	[Test]
	public void PrizeListShowsTheServersPrizesInTheInfiniteList()
	{
		AssetLoader.UnloadAll();
		// The bundles are unloaded and the disk cache emptied, so the icon load below has to fetch
		// cosplay_1 again.
		AssetLoader.ClearDiskCache();
		OpenGachaScene(GachaMaster.GachaType.Coin);
		Publisher.Publish("Modal.Open", "ModalGachaDetail");
		EngineLoop.Step(4);

		Transform list = GameObject.Find("ModalGachaDetail/ScrollView/ResultList").transform;
		var rows = Enumerable.Range(0, 3).Select(i => list.Find(i.ToString()).GetComponent<PartGachaDetailListIn>()).ToList();
		Assert.That(rows.Select(r => r.prizeName.text), Is.EqualTo(new[] { "いつものふだん着", "まっかなマント", "ひみつのパジャマ" }));
		Assert.That(rows.Select(r => r.rare.GetComponent<Image>().sprite.name), Is.EqualTo(new[] { "rare_n", "rare_r", "rare_sr" }));
		// Rarity picks both the badge sprite and the row background: N yellow, R blue, SR red.
		Assert.That(rows.Select(r => r.imageBackground.sprite.name), Is.EqualTo(new[] { "list_yellow", "list_blue", "list_red" }));
		Assert.That(rows[0].prizeNum.text, Is.EqualTo("1着"));
		EngineLoop.Step(2);
		Assert.That(AssetLoader.Cached("cosplay_1", 2), "the rows' icons come from the costumes' bundle");
		// Row 3 exists but holds no prize, because the list has three.
		Assert.That(list.Find("3").GetComponent<PartGachaDetailListIn>().prizeName.text, Is.Null.Or.Empty, "no prize past the list");
		Assert.That(list.Find("3/New").gameObject.activeSelf, Is.False);
		Assert.That(GameObject.Find("ModalGachaDetail/UpdateDate").GetComponent<Text>().text, Is.EqualTo("2020/01/01 更新"));

		// Scrolled a row on and back, the first row loads its prize's icon once.
		int loads = 0;
		new GameObject("Probe").Subscribe(GalmeNo.Topic.AssetLoader.LoadAsync.Succeed("cosplay_1"), () => loads++);
		((RectTransform)list).anchoredPosition = new Vector2(0, 130);
		EngineLoop.Step();
		((RectTransform)list).anchoredPosition = Vector2.zero;
		EngineLoop.Step(3);
		Assert.That(loads, Is.EqualTo(1));
		Assert.That(EngineLoop.errors, Is.Empty);
	}

	[Test]
	public void TabsAreNamedFromTheServersGachasAndATappedTabShowsItsGacha()
	{
		var types = new[] { GachaMaster.GachaType.Coin, GachaMaster.GachaType.Medal, GachaMaster.GachaType.Event };
		// Each tab takes its ButtonTab number from its place in the array and gets a Text child
		// for its name.
		List<PartsGachaTab> tabs = types.Select((type, i) => {
			PartsGachaTab tab = Make<Button>("Tab" + type).gameObject.AddComponent<PartsGachaTab>();
			tab.gameObject.AddComponent<ButtonTab>().tabNo = (ButtonTab.TabNo)i;
			tab.gachaType = type;
			tab.textTabName = At(tab.gameObject, "Name").AddComponent<Text>();
			return tab;
		}).ToList();
		OpenGachaScene(GachaMaster.GachaType.Coin);
		// Tabs for gachas the server sends are named; Event is not sent here and is hidden.
		Assert.That(tabs.Select(t => t.gameObject.activeSelf ? t.textTabName.text : "hidden"), Is.EqualTo(new[] { "きんのたまガチャ", "メダルガチャ", "hidden" }));

		tabs[1].GetComponent<Button>().Press();
		EngineLoop.Step(3);
		PressDraw<PartsButtonGachaMedal>(GachaController.GachaTypeExec.Once);
		Assert.That(TextAt("ModalGachaConfirmMedal/ImageBackground/Description1"), Is.EqualTo("メダルガチャを回しますか？"));
		Assert.That(EngineLoop.errors, Is.Empty);
	}

	[Test]
	public void RandomActionsMakeTheGachaCharacterJumpAndSpin()
	{
		// A fixed seed makes the random actions the same on every run.
		Random.InitState(7);
		var character = new GameObject("Character");
		Animator animator = character.AddComponent<Animator>();
		var controller = character.AddComponent<GachaPlayerController>();
		controller.gravityScale = 10;
		controller.cosplayName = "c1003";
		var publisher = Make<RandomActionPublisher>("RandomActionPublisher");
		publisher.minWaitSeconds = 0.5f;

		bool jumped = false, spun = false;
		// At most 900 frames, stopping once both are seen; a jump counts only while above y 0 in
		// the jump state, a spin only at y 0 in the spin state.
		for (int i = 0; i < 900 && !(jumped && spun); i++) {
			EngineLoop.Step();
			jumped |= character.transform.position.y > 0 && animator.GetCurrentAnimatorStateInfo(0).IsName("c1003@jump");
			spun |= character.transform.position.y == 0 && animator.GetCurrentAnimatorStateInfo(0).IsName("c1003@spin");
		}
		Assert.That(jumped && spun);
		Assert.That(EngineLoop.errors, Is.Empty);
	}
}
