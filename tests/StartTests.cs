/*
 * Holds several fixtures over small components. The loader scene moves on to Title. The UW tweens
 * and sprite animation run on EngineLoop time, while the Tween class is driven by direct Update
 * calls. Other tests cover text rect sizing, the conversion and dictionary extensions, the
 * disposables, coroutines run through CoroutineProxy and the DataSource observer list. The native
 * plugin bridges are checked by the calls they record on AndroidJavaObject and by answers set on
 * it beforehand. Every fixture inherits SceneTest, so each test starts with an empty scene and
 * with the recorded calls and answers cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ELSARIA;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[TestFixture]
public class StartTests : SceneTest
{
	[Test]
	public void DummyLoaderSendsTheGameToTitle()
	{
		SceneManager.SetFirstScene("Loader");
		GameObject loader = Make<DummyLoader>("DummyLoader").gameObject;
		EngineLoop.Step();
		Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Title"));
		// Unity's equality reports a destroyed object as null, and the loader is destroyed when
		// the Loader scene is replaced.
		Assert.That(loader == null, "the first scene's objects go with it");
	}
}

/// <summary>Tweens, sprite animation and label helpers.</summary>
[TestFixture]
public class AnimationTests : SceneTest
{
	/// <summary>
	/// The object stays inactive so the test can set the component's fields before its enable
	/// callbacks run; each test activates it afterwards.
	/// </summary>
	static T MakeInactive<T>(out GameObject go) where T : Component
	{
		go = new GameObject("Tweened");
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	[Test]
	public void UWTweenPositionMovesOnceFromStartToEndAndReportsTheEnd()
	{
		GameObject go;
		UWTweenPosition tween = MakeInactive<UWTweenPosition>(out go);
		tween.from = Vector3.zero; tween.to = new Vector3(10, 0, 0); tween.duration = 1;
		bool finished = false;
		tween.onFinished = () => finished = true;
		go.SetActive(true);
		// With duration 1, x is strictly between 0 and 10 at 0.5 seconds; at 1.1 seconds in all it
		// is exactly the end and onFinished has run.
		EngineLoop.Run(0.5f);
		Assert.That(go.transform.localPosition.x, Is.GreaterThan(0).And.LessThan(10));
		EngineLoop.Run(0.6f);
		Assert.That(go.transform.localPosition, Is.EqualTo(tween.to));
		Assert.That(finished);
	}

	[Test]
	public void UWTweenAlphaAndRotationReachTheirEnds()
	{
		GameObject go;
		UWTweenAlpha alpha = MakeInactive<UWTweenAlpha>(out go);
		alpha.from = 0; alpha.to = 1; alpha.duration = 0.5f;
		UWTweenRotation rotation = go.AddComponent<UWTweenRotation>();
		rotation.to = new Vector3(0, 0, 90); rotation.duration = 0.5f;
		go.SetActive(true);
		// Two frames move alpha off 0 without reaching 1; the test adds no Image itself, so the
		// object gets one from the tween components.
		EngineLoop.Step(2);
		Assert.That(go.GetComponent<Image>().color.a, Is.LessThan(1));
		EngineLoop.Run(0.6f);
		Assert.That(go.GetComponent<Image>().color.a, Is.EqualTo(1).Within(0.001));
		Assert.That(go.transform.localEulerAngles.z, Is.EqualTo(90).Within(0.01));
	}

	[Test]
	public void UWTweenOnAnElasticCurveDipsBelowItsStartHalfway()
	{
		GameObject go;
		UWTweenPosition tween = MakeInactive<UWTweenPosition>(out go);
		// No duration is set, so the tween runs with its default; the assertion relies on the
		// InElastic curve taking x below 0 at 0.55 seconds.
		tween.to = new Vector3(10, 0, 0); tween.easeType = Easing.Type.InElastic;
		go.SetActive(true);
		EngineLoop.Run(0.55f);
		Assert.That(go.transform.localPosition.x, Is.LessThan(0));
	}

	[Test]
	public void UWTweenPingPongComesBack()
	{
		GameObject go;
		UWTweenPosition tween = MakeInactive<UWTweenPosition>(out go);
		tween.to = new Vector3(10, 0, 0); tween.duration = 1; tween.playStyle = UWTweenBase.PlayStyle.PingPong;
		go.SetActive(true);
		// With duration 1, x is above 9 after 1 second, and 0.9 seconds later it is back below 2,
		// not restarted or stopped.
		EngineLoop.Run(1f);
		float far = go.transform.localPosition.x;
		EngineLoop.Run(0.9f);
		Assert.That(far, Is.GreaterThan(9));
		Assert.That(go.transform.localPosition.x, Is.LessThan(2));
	}

	[Test]
	public void UWSpriteAnimationShowsEachFrameThenStopsUnlessLooping()
	{
		GameObject go;
		UWSpriteAnimation animation = MakeInactive<UWSpriteAnimation>(out go);
		animation.sprites = new[] { new Sprite { name = "a" }, new Sprite { name = "b" }, new Sprite { name = "c" } };
		// At 10 fps each sprite shows for 0.1 s: the first is set on enable, 0.25 s reaches the
		// third, and 0.45 s in all runs past the end with looping left at its default.
		animation.fps = 10;
		go.SetActive(true);
		Image image = go.GetComponent<Image>();
		Assert.That(image.sprite.name, Is.EqualTo("a"));
		EngineLoop.Run(0.25f);
		Assert.That(image.sprite.name, Is.EqualTo("c"));
		EngineLoop.Run(0.2f);
		Assert.That(animation.enabled, Is.False);
		Assert.That(image.enabled, Is.False, "the image hides when the animation ends");
	}

	[Test]
	public void TweenDrivesATransformToTheEndOfEachStep()
	{
		Transform t = new GameObject("Moved").transform;
		var tween = new Tween();
		// Two one-second steps: 0.5 s leaves x between 0 and 4, 1 s lands on (4,0,0), and 1.25 s
		// more overruns the second step, which clamps to (4,2,0) and finishes.
		tween.MoveTo(t, new List<Tween.Property<Vector3>> {
			new Tween.Property<Vector3>(new Vector3(4, 0, 0), 1f),
			new Tween.Property<Vector3>(new Vector3(4, 2, 0), 1f) });
		tween.Update(0.5f);
		Assert.That(t.localPosition.x, Is.GreaterThan(0).And.LessThan(4));
		tween.Update(0.5f);
		Assert.That(t.localPosition, Is.EqualTo(new Vector3(4, 0, 0)));
		tween.Update(0.75f);
		tween.Update(0.5f);
		Assert.That(t.localPosition, Is.EqualTo(new Vector3(4, 2, 0)), "an update past the last step ends at its end");
		Assert.That(tween.isFinished);
	}

	[Test]
	public void TweenOnAnEndlessLoopMovesAgainOnEachPass()
	{
		Transform t = new GameObject("Moved").transform;
		var tween = new Tween();
		tween.MoveTo(t, Tween.InfinityLoop, new Tween.Property<Vector3>(new Vector3(4, 0, 0), 1f));
		// A one-second step on an endless loop: 1.5 s is one whole pass plus half of the next, so
		// x is 2 from 0 toward 4 again.
		tween.Update(1.5f);
		Assert.That(t.localPosition.x, Is.EqualTo(2).Within(0.001), "each pass starts again where the first began");
		Assert.That(tween.isFinished, Is.False);
	}

	[Test]
	public void TextRectAdjustSizesTheRectToTheText()
	{
		GameObject go = new GameObject("Label");
		go.SetActive(false);
		Text text = go.AddComponent<Text>();
		text.text = "abcd\nef";
		go.AddComponent<TextRectAdjust>().defaultAdjustType = TextRectAdjust.AdjustType.Width;
		go.SetActive(true);
		// Width mode changes only the width, so the height keeps the 100 the rect had before.
		Assert.That(text.rectTransform.sizeDelta, Is.EqualTo(new Vector2(text.preferredWidth, 100)));
		go.GetComponent<TextRectAdjust>().Adjust(TextRectAdjust.AdjustType.Size);
		Assert.That(text.rectTransform.sizeDelta, Is.EqualTo(new Vector2(text.preferredWidth, text.preferredHeight)));
	}
}

/// <summary>Utilities.</summary>
[TestFixture]
public class UtilityTests : SceneTest
{
	class Counter : IObserver
	{
		public int count;
		/// <summary>
		/// Counts notifications so the test can check how many sets reached this observer.
		/// </summary>
		public void OnNotify() { count++; }
	}

	class Value : DataSource<int>
	{
		/// <summary>
		/// Writing currentValue is what notifies the observers, so this gives the test a public way
		/// to set it.
		/// </summary>
		public void Set(int value) { currentValue = value; }
	}

	[Test]
	public void ConversionExtensionsParseTextAndObjects()
	{
		// 3000000000 is beyond the int range, so it is parsed with ToLong and the sum is a long:
		// 12 + 3000000000 = 3000000012.
		Assert.That("12".ToInt() + "3000000000".ToLong(), Is.EqualTo(3000000012L));
		Assert.That(((object)7).ToInt(), Is.EqualTo(7));
		Assert.That(((object)null).ToBool(), Is.False);
		Assert.That("True".ToBool());
		// ToInt accepts no decimal text and throws FormatException.
		Assert.Throws<FormatException>(() => "1.5".ToInt());
		var d = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };
		Assert.That(d.IsMatch("b", v => v == 2));
		// A missing key gives false even with a predicate that always returns true.
		Assert.That(d.IsMatch("c", v => true), Is.False);
		Assert.That(d.Find(p => p.Value == 2).Key, Is.EqualTo("b"));
	}

	[Test]
	public void DisposablesRunTheirActionsOnce()
	{
		int runs = 0;
		// The first Dispose runs both non-null actions and skips the null one, adding 1 + 10; the
		// second Dispose adds nothing, so the total is 11.
		var guard = new ScopeGuard(() => runs++, null, () => runs += 10);
		guard.Dispose();
		guard.Dispose();
		Assert.That(runs, Is.EqualTo(11));
		GameObject go = new GameObject("Temporary");
		using (new ObjectDisposer(go)) { }
		// Disposing destroys the object, but Unity applies Destroy at the end of a frame, so a
		// step comes before the check.
		EngineLoop.Step();
		Assert.That(go == null);
	}

	static IEnumerator Count(List<int> seen)
	{
		// Adds one number and yields once per iteration, so three steps see 0, 1 and 2.
		for (int i = 0; i < 3; i++) { seen.Add(i); yield return null; }
	}

	[Test]
	public void CoroutineProxyRunsACoroutineAndCancelsItById()
	{
		var seen = new List<int>();
		CoroutineProxy.Execution(Count(seen));
		EngineLoop.Step(3);
		Assert.That(seen, Is.EqualTo(new[] { 0, 1, 2 }));
		var other = new List<int>();
		bool cancelled = false;
		// The first iteration runs at once and adds 0; Cancel by id then stops the coroutine and
		// calls the cancel callback, so the steps add nothing more.
		CoroutineProxy.ExecutionBeyondScene(Count(other), "counting", () => cancelled = true);
		CoroutineProxy.Cancel("counting");
		EngineLoop.Step(3);
		Assert.That(other, Is.EqualTo(new[] { 0 }));
		Assert.That(cancelled);
	}

	[Test]
	public void DataSourceNotifiesItsObserversOnEverySet()
	{
		var value = new Value();
		var counter = new Counter();
		value.AddObserver(counter);
		value.Set(1);
		// Setting the same value again still notifies, so there are two counts; the set after
		// RemoveObserver is not counted.
		value.Set(1);
		value.RemoveObserver(counter);
		value.Set(2);
		Assert.That(counter.count, Is.EqualTo(2));
		Assert.That(value.currentValue, Is.EqualTo(2));
	}
}

/// <summary>Native plugin bridges through the device stand-in.</summary>
[TestFixture]
public class NativePluginTests : SceneTest
{
	[Test]
	public void BridgesMakeTheirDeviceCalls()
	{
		// Answer makes the device return this value for that call path, and the version property
		// reads it.
		AndroidJavaObject.Answer("lib.Util.getVersionName", "2.3.0");
		Assert.That(BundleVersion.getBundleVersion, Is.EqualTo("2.3.0"));
		// The SIM lookup also makes the GetIMEI call checked below.
		Dictionary<AndroidSimInfo.SimInfoKey, string> info = AndroidSimInfo.GetSimInfo();
		Assert.That(info.Count, Is.EqualTo(7));
		Binding.AlertView("title", "message");
		ClipBoard.SendClipBoard("copied");
		Assert.That(AndroidJavaObject.calls, Has.Some.Contains("CallAlertViewWithTitle").And.Some.Contains("SendTextToClipBoard").And.Some.Contains("GetIMEI"));
		Assert.That(FacebookPlugin.FacebookStart("posted"));
		Assert.That(FB.feeds.Count, Is.GreaterThan(0));
	}

	[Test]
	public void BundleVersionFallsBackWhenTheDeviceGivesNone()
	{
		// With no answer set, the device gives no version and the property returns this fixed
		// string.
		Assert.That(BundleVersion.getBundleVersion, Is.EqualTo("999.1.6.0"));
	}

	[Test]
	public void LinePluginOpensTheShareUrl()
	{
		Assert.That(LinePlugin.LineStart("a b&c"));
		// The text is form-encoded into the share URL: the space becomes + and & becomes %26.
		Assert.That(Application.openedURLs, Is.EqualTo(new[] { "http://line.me/R/msg/text/?a+b%26c" }));
	}

	[Test]
	public void PermissionResultSentByTheDeviceReachesTheCallbacks()
	{
		string granted = null, denied = null;
		// CheckPermission records the request call and makes a receiver named
		// PermissionController__ for the device's answer; result 0 passes the permission name to
		// the granted callback.
		PermissionController.CheckPermission(PermissionController.PermissionCode.READ_PHONE_STATE, p => granted = p, p => denied = p);
		Assert.That(AndroidJavaObject.calls, Has.Some.Contains("requestPermission(android.permission.READ_PHONE_STATE)"));
		GameObject receiver = GameObject.Find("PermissionController__");
		receiver.SendMessage("PermissionResult", "{\"result\":0,\"permission\":\"android.permission.READ_PHONE_STATE\"}");
		Assert.That(granted, Is.EqualTo("android.permission.READ_PHONE_STATE"));
		// A negative result and an empty message both go to the denied callback, and the empty one
		// passes the text checked below.
		receiver.SendMessage("PermissionResult", "{\"result\":-1,\"permission\":\"x\"}");
		receiver.SendMessage("PermissionResult", "");
		Assert.That(denied, Is.EqualTo("PermissionResult Empty"));
	}

	[Test]
	public void AGrantedPermissionAnswersAtOnce()
	{
		// When isPermissionGranted answers true, the granted callback runs inside CheckPermission,
		// without any message to the receiver.
		AndroidJavaObject.Answer("com.quaverio.permission.RuntimePermission.getInstance.isPermissionGranted", true);
		string granted = null;
		PermissionController.CheckPermission(PermissionController.PermissionCode.GET_ACCOUNTS, p => granted = p, p => { });
		Assert.That(granted, Is.EqualTo("android.permission.GET_ACCOUNTS"));
	}
}
