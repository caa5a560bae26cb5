using System;
using System.Collections.Generic;
using System.Linq;
using DahliaAds.Api;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Ad waterfalls, ad scenes, offer walls and analytics on the SDK and device stand-ins.</summary>
[TestFixture]
public class AdTests : SceneTest
{
	/// <summary>
	/// Prefix of each Adfurikun entry in AndroidJavaObject.calls, and of the answer key registered
	/// for showIntersAd.
	/// </summary>
	const string AdfurikunJava = "jp.tjkapp.adfurikunsdk.AdfurikunController";

	/// <summary>
	/// FiveAd.playError is static. A test that sets it would otherwise leave it set for the tests
	/// that run after it.
	/// </summary>
	[SetUp]
	public void AdsPlayWithoutError()
	{
		FiveAd.playError = null;
	}

	static GameServer Server { get { return (GameServer)WWW.host; } }

	/// <summary>The persistent GameData object with an ad SDK's child, as the first scene holds it.</summary>
	static GameObject MakeGameDataChild(string name)
	{
		GameObject child = new GameObject(name);
		// Each call makes a new GameData parent, so children made by separate calls never share
		// one.
		child.transform.parent = new GameObject("GameData").transform;
		return child;
	}

	/// <summary>The Adfurikun SDK object with the inspector's settings for three interstitials.</summary>
	static AdfurikunUtility MakeAdfurikun()
	{
		AdfurikunUtility utility = MakeGameDataChild("AdfurikunUtility").AddComponent<AdfurikunUtility>();
		utility.bannerAd = new AdfurikunBannerAd[0];
		utility.intersAd = new[] { new AdfurikunIntersAd(), new AdfurikunIntersAd(), new AdfurikunIntersAd() };
		utility.wallAd = new AdfurikunWallAd();
		return utility;
	}

	/// <summary>The device shows each Adfurikun interstitial and ends it by sending the message back with its index.</summary>
	static void DeviceEndsInterstitialsWith(AdfurikunUtility utility, string message)
	{
		// The key is the class name plus the method, so this lambda runs whenever showIntersAd is
		// called. It sends the given message to the utility with args[1] as a string and returns
		// null as the call's result. Registering again replaces the entry, which is how the test
		// switches from IntersAdClose to IntersAdError.
		AndroidJavaObject.answers[AdfurikunJava + ".showIntersAd"] = args => { utility.SendMessage(message, args[1].ToString()); return null; };
	}

	/// <summary>The listener the device was given with the newest Java object of the class.</summary>
	static AndroidJavaProxy ListenerOf(string javaClass)
	{
		// Last picks the newest object of the class, so after several loads the current listener
		// is used. Last throws if no such object was created. The cast throws if
		// constructorArgs[1] is not an AndroidJavaProxy.
		return (AndroidJavaProxy)AndroidJavaObject.created.Last(o => o.className == javaClass).constructorArgs[1];
	}

	static AdInterstitialManager.ShowResult ShowMenuInterstitial(params long[] adTypes)
	{
		// Cast<object> boxes each long into the List<object> that SetAdTypeList takes.
		AdInterstitialManager.SetAdTypeList(AdInterstitialManager.Zone.Menu, adTypes.Cast<object>().ToList());
		var results = new List<AdInterstitialManager.ShowResult>();
		AdInterstitialManager.AdShow(AdInterstitialManager.Zone.Menu, results.Add);
		// Running the loop gives the waterfall time to reach its end. The check for exactly one
		// result then fails a show that never calls back or calls back more than once.
		EngineLoop.Run(2);
		Assert.That(results.Count, Is.EqualTo(1));
		return results[0];
	}

	[Test]
	public void InterstitialWaterfallShowsTheFirstAdThatPlaysAndLogsIt()
	{
		AdfurikunUtility utility = MakeAdfurikun();
		MakeGameDataChild("AdfurikunMovieInterstitialUtility").AddComponent<AdfurikunMovieInterstitialUtility>();
		AdInterstitialManager.Initialize();

		DeviceEndsInterstitialsWith(utility, "IntersAdClose");
		Assert.That(ShowMenuInterstitial(1, 4), Is.EqualTo(AdInterstitialManager.ShowResult.Finished));
		// With the device closing each interstitial normally, the list (1, 4) plays its first
		// type. The newest log has category 2, param1 1 and param2 1.
		Dictionary<string, object> log = Server.researchLogs.Last();
		Assert.That(new[] { log["category"], log["param1"], log["param2"] }, Is.EqualTo(new[] { "2", "1", "1" }));
		// Clearing the log first leaves only the calls made by Close and Cancel. Each is expected
		// to cancel the interstitial once, giving 2.
		AndroidJavaObject.calls.Clear();
		AdInterstitialManager.Close(AdInterstitialManager.Zone.Menu);
		AdInterstitialManager.Cancel(AdInterstitialManager.Zone.Menu);
		Assert.That(AndroidJavaObject.calls.Count(c => c.StartsWith(AdfurikunJava + ".cancelIntersAd")), Is.EqualTo(2));

		// With the device now answering IntersAdError, type 1 fails and the waterfall goes on to
		// 4. The show still finishes and param2 is 4.
		DeviceEndsInterstitialsWith(utility, "IntersAdError");
		Assert.That(ShowMenuInterstitial(1, 4), Is.EqualTo(AdInterstitialManager.ShowResult.Finished));
		Assert.That(Server.researchLogs.Last()["param2"], Is.EqualTo("4"));

		// With FiveAd.playError set to PLAYER_ERROR, (4, 3) is logged as 3 and (9, 5) as 5. The
		// list is walked past each type that does not play.
		FiveAd.playError = FiveAdErrorCode.PLAYER_ERROR;
		Assert.That(ShowMenuInterstitial(4, 3), Is.EqualTo(AdInterstitialManager.ShowResult.Finished));
		Assert.That(Server.researchLogs.Last()["param2"], Is.EqualTo("3"));
		Assert.That(ShowMenuInterstitial(9, 5), Is.EqualTo(AdInterstitialManager.ShowResult.Finished));
		Assert.That(Server.researchLogs.Last()["param2"], Is.EqualTo("5"));

		// A list in which no type plays ends Failed, and param2 is then 0.
		Assert.That(ShowMenuInterstitial(9), Is.EqualTo(AdInterstitialManager.ShowResult.Failed));
		Assert.That(Server.researchLogs.Last()["param2"], Is.EqualTo("0"));
	}

	[Test]
	public void VideoAdsPlayFromTheListAndCallBackWithTheProvider()
	{
		MakeGameDataChild("AdfurikunMovieRewardUtility").AddComponent<AdfurikunMovieRewardUtility>();
		// The zone's type list is set before Initialize and InitializeZone run.
		AdVideoManager.SetAdTypeList(AdVideoManager.Zone.Menu, new List<object> { 1L, 3L });
		AdVideoManager.Initialize();
		AdVideoManager.InitializeZone(AdVideoManager.Zone.Menu);
		var played = new List<string>();
		AdVideoManager.AdShow(AdVideoManager.Zone.Menu, (type, result) => played.Add(type + " " + result));
		EngineLoop.Run(1);
		// From the list (1, 3), the callback gets AdfurikunMovie with Finished. The newest log
		// then has category 1, param1 1 and param2 3.
		Assert.That(played, Is.EqualTo(new[] { "AdfurikunMovie Finished" }));
		Dictionary<string, object> log = Server.researchLogs.Last();
		Assert.That(new[] { log["category"], log["param1"], log["param2"] }, Is.EqualTo(new[] { "1", "1", "3" }));

		// These managers and the Adfurikun zone id are set up before VideoAdsManager selects among
		// them.
		UnityAdsManager.Initialize();
		AdColonyManager.Initialize();
		AdfurikunMovieManager.InitializeZoneId(VideoAdsManager.Zone.Menu);
		played.Clear();
		Action<VideoAdsManager.Zone, long[]> show = (zone, adTypes) => {
			VideoAdsManager.AdType type = VideoAdsManager.SelectVideoAdsType(adTypes.Cast<object>().ToList(), zone);
			VideoAdsManager.ShowAds(type, zone, (t, result) => played.Add(t + " " + result));
		};
		// Expected picks: Menu with (3, 1, 2) gives UnityAds, Run with (3, 2) gives AdColony, and
		// Menu with (1, 2) gives UnityAds again.
		show(VideoAdsManager.Zone.Menu, new long[] { 3, 1, 2 });
		show(VideoAdsManager.Zone.Run, new long[] { 3, 2 });
		show(VideoAdsManager.Zone.Menu, new long[] { 1, 2 });
		Assert.That(played, Is.EqualTo(new[] { "UnityAds Finished", "AdColony Finished", "UnityAds Finished" }));
	}

	[Test]
	public void AdScenesShowTheirAdWhenAdDataSaysSoAndGoToTheMenuAfterIt()
	{
		AdfurikunUtility utility = MakeAdfurikun();
		DeviceEndsInterstitialsWith(utility, "IntersAdClose");
		RefCache.Set("UI Root", new GameObject("UI Root"));
		RefCache.Set("runResultIntersBG", new GameObject("IntersBG"));
		// The RefCache entries and both AdData flags are set before any ad scene runs. The last
		// case turns result_inters off.
		GameData.adData = new GameData.AdData { result_inters = true, resalt_banner = true };
		// Each case starts from the Result scene, shows its ad and steps three frames. It then
		// expects the Menu scene to be active whether or not an ad was shown.
		Action<Action> goesToMenu = show => {
			SceneManager.SetFirstScene("Result");
			show();
			EngineLoop.Step(3);
			Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Menu"));
		};

		Adfurikun.Show();
		goesToMenu(() => Adfurikun.ShowInters());
		// The earlier Adfurikun.Show is expected to call showCustomSizeAd, and ShowInters to call
		// showIntersAd.
		Assert.That(AndroidJavaObject.calls, Has.Some.StartsWith(AdfurikunJava + ".showCustomSizeAd").And.Some.StartsWith(AdfurikunJava + ".showIntersAd"));

		goesToMenu(() => AdFive.ShowInFeed(null, null));
		// After the in-feed case, no object named GameData.adFiveName__ is left.
		Assert.That(GameObject.Find(GameData.adFiveName__), Is.Null);

		goesToMenu(() => {
			AdFox.ShowInters();
			EngineLoop.Step(2);
			Assert.That(AndroidJavaObject.calls, Has.Some.EqualTo("co.cyberz.dahlia.wrapper.unity.Interstitial.show(YOUR_FOX_ANDROID_INTERSTITIAL_PLACEMENT_ID)"));
			// The close comes from invoking onClosed on the listener given to the newest
			// Interstitial wrapper, which is the device's part here.
			ListenerOf("co.cyberz.dahlia.wrapper.unity.Interstitial").Invoke("onClosed", new object[0]);
		});

		// With result_inters false, showIntersAd is not called, yet the scene still moves on to
		// Menu.
		GameData.adData.result_inters = false;
		AndroidJavaObject.calls.Clear();
		goesToMenu(() => Adfurikun.ShowInters());
		Assert.That(AndroidJavaObject.calls, Has.None.Contains("showIntersAd"));
	}

	[Test]
	public void FiveAdsOfEachFormatPlayToTheirClose()
	{
		GameData.adData = new GameData.AdData { result_inters = true };
		var ends = new List<string>();
		// With playError cleared, each format is expected to run its close action and not its fail
		// action, in the order shown.
		AdFive.ShowInters(() => ends.Add("interstitial closed"), () => ends.Add("interstitial failed"));
		EngineLoop.Step(2);
		AdFive.ShowW320H180(() => ends.Add("320x180 closed"), () => ends.Add("320x180 failed"));
		EngineLoop.Step(2);
		Assert.That(ends, Is.EqualTo(new[] { "interstitial closed", "320x180 closed" }));
	}

	[Test]
	public void FoxControllerStartedAgainInTheFrameItStoppedStillShowsAds()
	{
		// The controller is started, stopped and started again before any frame passes. After one
		// step, the interstitial show call is still expected.
		FoxController.Initialize();
		FoxController.UnInitialize();
		FoxController.Initialize();
		EngineLoop.Step(1);
		FoxController.ShowInterstitial();
		Assert.That(AndroidJavaObject.calls, Has.Some.EqualTo("co.cyberz.dahlia.wrapper.unity.Interstitial.show(YOUR_FOX_ANDROID_INTERSTITIAL_PLACEMENT_ID)"));
	}

	[Test]
	public void OfferWallsPointsAndAnalyticsMakeTheirCalls()
	{
		// The user id is expected to reach the Java side as setUserKey(100001).
		GameData.acountData = new GameData.AcountData { userId = 100001 };
		CAReward.Show();
		CARPoint.addPoint("10");
		CARPoint.startUserPointManager();
		GameFeatManager.Show();
		Assert.That(AndroidJavaObject.calls, Has.Some.EqualTo("jp.co.CAReward_Ack.CARController.setUserKey(100001)")
			.And.Some.EqualTo("jp.co.CAReward_Ack.CARController.setAppKey(YOUR_CAREWARD_PUBLIC_APP_KEY)")
			.And.Some.EqualTo("jp.co.careward.wall.CARWall.setUrl(http://car.mobadme.jp/spg/spnew/0/0/index.php)")
			.And.Some.StartsWith("jp.co.careward.wall.CARWall.execute(")
			.And.Some.StartsWith("jp.co.CAReward_Ack.CARController.addPoint(")
			.And.Some.StartsWith("jp.co.careward.point.UnityBridge.startUserPointManager(")
			.And.Some.StartsWith("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController.show("));

		// Making one FoxAnalyticsSession component is expected to add exactly one session to the
		// count.
		int sessions = FoxPlugin.sessionCount;
		Make<FoxAnalyticsSession>("FoxAnalyticsSession");
		Assert.That(FoxPlugin.sessionCount, Is.EqualTo(sessions + 1));

		var events = new List<string>();
		var banner = new DahliaBannerAds();
		banner.AdSuccess += (sender, args) => events.Add("banner shown");
		// AdPosition.BOTTOM reaches Java as 2 in Banner.show.
		banner.load("banner-id", AdPosition.BOTTOM);
		// The events fire only when the test invokes onSuccess and onClosed on the listeners, once
		// each, so they are recorded in that order.
		ListenerOf("co.cyberz.dahlia.wrapper.unity.Banner").Invoke("onSuccess", new object[0]);
		var interstitial = new DahliaInterstitialAds();
		interstitial.AdClosed += (sender, args) => events.Add("interstitial closed");
		interstitial.show("interstitial-id");
		ListenerOf("co.cyberz.dahlia.wrapper.unity.Interstitial").Invoke("onClosed", new object[0]);
		Assert.That(AndroidJavaObject.calls, Has.Some.EqualTo("co.cyberz.dahlia.wrapper.unity.Banner.show(banner-id, 2)")
			.And.Some.EqualTo("co.cyberz.dahlia.wrapper.unity.Interstitial.show(interstitial-id)"));
		Assert.That(events, Is.EqualTo(new[] { "banner shown", "interstitial closed" }));
	}
}
