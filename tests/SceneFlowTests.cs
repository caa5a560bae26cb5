/*
 * Checks what the SceneChanger button, each scene's back key and the temporary parameter store do.
 * Each test sets the first scene and builds only the objects its controller needs. It then drives
 * them with EngineLoop steps and PressEscape. Finally it asserts on the active scene name, on
 * which objects are destroyed and on the flags the controllers set. Between back-key presses the
 * tests let half a second of loop time pass.
 */
using System.Collections.Generic;
using Kuchen;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Scene changes, the back key of each scene and the temporary parameters.</summary>
[TestFixture]
public class SceneFlowTests : SceneTest
{
	/// <summary>The CDN: every bundle asked for is there.</summary>
	class Cdn : IWebHost
	{
		/// <summary>
		/// Every request gets a bundle built from its own URL and one asset name, so each load in
		/// this fixture gets a bundle back.
		/// </summary>
		public void Answer(WWW request) { request.assetBundle = new AssetBundle(request.url, "icon.png"); }
	}

	static void PressEscape()
	{
		// The key press is read by the scene's handlers only during a frame, so a single step
		// follows it.
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Step();
	}

	[Test]
	public void SceneChangerLoadsItsSceneAndClearsTheAssetAndAudioCaches()
	{
		SceneManager.SetFirstScene("Title");
		WWW.host = new Cdn();
		AssetBundle bundle = null;
		AssetLoader.LoadAsync("http://cdn", "menu_atlas", 1, b => bundle = b, e => Assert.Fail(e));
		AudioController audio = Make<AudioController>("AudioController");
		EngineLoop.Step();
		// The third AudioSource on the controller is the one whose clip the SE topic changes, so
		// its clip is read before and after the scene change.
		AudioSource se = audio.GetComponents<AudioSource>()[2];
		Publisher.Publish("Audio.Play.Single.SE", "Select");
		// Playing the same SE twice keeps the same clip object, which shows the first play cached
		// it.
		AudioClip cached = se.clip;
		Publisher.Publish("Audio.Play.Single.SE", "Select");
		Assert.That(bundle != null && se.clip == cached);

		SceneChanger changer = Make<SceneChanger>("ButtonMenu");
		changer.nextScene = SceneChanger.Scene.Menu;
		// The step lets the new changer live through one frame before its button is pressed.
		EngineLoop.Step();
		changer.GetComponent<Button>().Press();
		EngineLoop.Step();

		Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Menu"));
		// Unity's equality reports a destroyed or unloaded object as null, so this holds once the
		// scene change has unloaded the bundle.
		Assert.That(bundle == null, "the loaded bundle is unloaded");
		Publisher.Publish("Audio.Play.Single.SE", "Select");
		Assert.That(se.clip, Is.Not.SameAs(cached), "the clip is loaded anew");
	}

	[Test]
	public void TemporaryParametersAnswerByKey()
	{
		Make<TemporayParameterController>("TemporayParameterController");
		var answers = new List<object>();
		GameObject probe = new GameObject("Probe");
		// A request for a key that was never set publishes nothing, so answers ends with three
		// items, not four: 2 from the request, true from Contains before Remove, and false after
		// it.
		probe.Subscribe<object>("Topic.Temp.Result.ModalItemShop", v => answers.Add(v));
		probe.Subscribe<object>("Topic.Temp.Result.Missing", v => answers.Add(v));
		probe.Subscribe<bool>("Topic.Temp.Contains.ModalItemShop", v => answers.Add(v));

		Publisher.Publish("Topic.Temp.Set", "ModalItemShop", 2);
		Publisher.Publish("Topic.Temp.Request", "ModalItemShop");
		Publisher.Publish("Topic.Temp.Request", "Missing");
		Publisher.Publish("Topic.Temp.Contains", "ModalItemShop");
		Publisher.Publish("Topic.Temp.Remove", "ModalItemShop");
		Publisher.Publish("Topic.Temp.Contains", "ModalItemShop");

		Assert.That(answers, Is.EqualTo(new object[] { 2, true, false }));
	}

	[Test]
	public void MenuBackKeyWaitsForTheRequestClosesDialogsThenAsksToQuit()
	{
		SceneManager.SetFirstScene("Menu");
		MenuController menu = Make<MenuController>("MenuController");
		GameObject panel = Make<MenuSceneQuit>("PanelMenu").gameObject;
		// While an object named RequestController exists, the first press changes nothing, as the
		// next assertion shows.
		GameObject request = new GameObject("RequestController");
		GameObject dialog = DialogController.Open(panel, "Option/RalbenorTakeOver");
		// The open dialog and the right panel flag give the back key two things to close before it
		// reaches the quit prompt.
		menu.menuPanelRight = true;

		PressEscape();
		Assert.That(dialog != null && panel.transform.Find("Quit") == null, "a running request holds the key");

		// Destroy takes effect at the end of a frame, and the half-second run both applies it and
		// spaces out the presses.
		Object.Destroy(request);
		EngineLoop.Run(0.5f);
		PressEscape();
		Assert.That(dialog == null && panel.transform.Find("Quit") == null);
		Assert.That(menu.menuPanelRight, "dialogs close first");

		EngineLoop.Run(0.5f);
		PressEscape();
		// Third press: with no dialog left, the key clears menuPanelRight and still opens no quit
		// prompt.
		Assert.That(menu.menuPanelRight, Is.False);
		Assert.That(panel.transform.Find("Quit") == null);

		EngineLoop.Run(0.5f);
		PressEscape();
		Transform quit = panel.transform.Find("Quit");
		Tap(quit.Find("DialogChild/BG/ButtonNo").gameObject);
		EngineLoop.Run(0.5f);
		// quit compares equal to null once No has destroyed the prompt object.
		Assert.That(quit == null);

		// A fifth press opens the prompt again, and Yes on it requests the application quit.
		PressEscape();
		Tap(panel.transform.Find("Quit/DialogChild/BG/ButtonYes").gameObject);
		Assert.That(Application.quitRequested);
	}

	[Test]
	public void PreBattleBackKeyEndsTheSessionOnlyOutsideARound()
	{
		SceneManager.SetFirstScene("PreBattle");
		SessionController session = Make<SessionController>("SessionController");
		// While the status is InRound the key leaves the scene as it is; with None it loads Menu
		// and destroys the session with the old scene.
		session.status = SessionStatus.InRound;
		Make<PreBattleSceneQuit>("PreBattleSceneQuit");
		EngineLoop.Step();

		PressEscape();
		Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("PreBattle"));

		session.status = SessionStatus.None;
		EngineLoop.Run(0.5f);
		PressEscape();
		Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Menu"));
		Assert.That(session == null);
	}

	[Test]
	public void SessionBackKeyWaitsForTheTutorialThenReturnsToMenu()
	{
		SceneManager.SetFirstScene("Session");
		GameObject quit = Make<SessionSceneQuit>("SessionSceneQuit").gameObject;
		GameObject tutorial = new GameObject("BattleTutorial");
		// While this child of the quit handler is active, the key does nothing; deactivating it
		// lets the next press load Menu.
		tutorial.transform.SetParent(quit.transform, false);
		tutorial.AddComponent<BattleTutorialController>();
		EngineLoop.Step();

		PressEscape();
		Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Session"));

		tutorial.SetActive(false);
		EngineLoop.Run(0.5f);
		PressEscape();
		Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Menu"));
	}
}
