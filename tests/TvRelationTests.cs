using System;
using System.IO;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The TV relation scene and its dialogs.</summary>
[TestFixture]
public class TvRelationTests : SceneTest
{
    const string Recorder = "AudioRecorder.getInstance";
    const string Analyzer = "SoundAnalyzer.getInstance";

    /// <summary>
    /// The dot and the parenthesis keep a method name from matching another name that merely starts
    /// with it.
    /// </summary>
    static int Calls(string method) { return AndroidJavaObject.calls.Count(c => c.Contains("." + method + "(")); }
    static string Scene() { return SceneManager.GetActiveScene().name; }

    /// <summary>Moves the server's event to the given local times.</summary>
    static void EventAt(DateTime start, DateTime end)
    {
        var server = (GameServer)WWW.host;
        // Times are written in local time and to the whole second only.
        server.tvRelation["start_at"] = start.ToString("yyyy-MM-dd HH:mm:ss");
        server.tvRelation["end_at"] = end.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// Finds or creates each part of the path under parent and returns the last one.
    /// </summary>
    static Transform Add(Transform parent, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            if (child == null) { child = new GameObject(name).transform; child.parent = parent; }
            parent = child;
        }
        return parent;
    }

    /// <summary>A logged-in player and the objects of the TV relation scene that its controller looks up.</summary>
    static TVRelationSceneController MakeScene()
    {
        // A second MakeScene in the same test finds the GameData by name and skips the login; four
        // steps let the login requests finish.
        if (GameObject.Find("GameData") == null)
        {
            GameData gameData = Make<GameData>("GameData");
            gameData.gameObject.AddComponent<RequestTopicRelay>();
            gameData.ReLogin(false);
            EngineLoop.Step(4);
        }
        SceneManager.SetFirstScene("TVRelation");
        Make<UIPanel>("PanelMenu");
        Transform root = new GameObject("UI Root").transform;
        foreach (string path in new[] { "Loading", "Matching", "TvRelation/Lv1", "TvRelation/Lv2", "TvRelation/Lv3" })
            Add(root, path);
        for (int i = 1; i <= 6; i++)
            Add(root, "TvRelation/volume/volume_0" + i);
        foreach (string path in new[] { "Title/Title1", "Title/Title2", "TvRelation/Window/WordLabel", "Preview/Window/WordLabel" })
            Add(root, path).gameObject.AddComponent<UILabel>();
        return Make<TVRelationSceneController>("TVRelationSceneController");
    }

    static bool Shown(string path) { return GameObject.Find("UI Root/" + path) != null; }

    [Test]
    public void InTheEventItDownloadsTestRecordsThenRecordsAndAMatchRaisesTheLevel()
    {
        DateTime now = DateTime.Now;
        // Start is cut to whole seconds so the format in EventAt keeps it exact. It lies three
        // real seconds ahead, so the first 16 loop seconds must pass before it, as asserted below.
        DateTime start = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second).AddSeconds(3);
        EventAt(start, start.AddHours(1));
        string reference = Path.Combine(Application.persistentDataPath, "1_tv01_a.tprz");
        // Deleting the file first makes the existence check show a fresh download.
        File.Delete(reference);
        AndroidJavaObject.Answer(Recorder + ".StartRecording", true);
        AndroidJavaObject.Answer(Analyzer + ".SoundRecognition", "1_tv01_a.tprz");
        MakeScene();

        EngineLoop.Run(10);
        Assert.That(File.Exists(reference), "the reference file is downloaded from the CDN");
        Assert.That(Calls(Analyzer + ".ReadTprzOnMemory"), Is.EqualTo(1));
        Assert.That(Shown("TvRelation/Lv1"), "the first visit starts the relation at level 1");
        Assert.That(Calls(Recorder + ".StartRecording"), Is.EqualTo(1), "before the start only the test recording runs");
        EngineLoop.Run(6);
        Assert.That(Calls(Recorder + ".StopRecording"), Is.EqualTo(1));
        Assert.That(DateTime.Now, Is.LessThan(start), "the test recording ran before the event's start");

        // Sleeps the real time left until the start plus 50 ms, so the controller sees the event
        // as begun.
        Thread.Sleep(start - DateTime.Now + TimeSpan.FromMilliseconds(50));
        // After the start, a second recording runs and one recognition leads to Matching; 3.5 s
        // more shows the raised level.
        EngineLoop.Run(5.5f);
        Assert.That(Calls(Recorder + ".StartRecording"), Is.EqualTo(2));
        Assert.That(Calls(Analyzer + ".SoundRecognition"), Is.EqualTo(1));
        Assert.That(Shown("Matching"));
        EngineLoop.Run(3.5f);
        Assert.That(Shown("TvRelation/Lv2") && !Shown("TvRelation/Lv1"), "the server raised the level to 2");

        GameObject.Find("TVRelationSceneController").SendMessage("OnClickBack");
        EngineLoop.Step();
        Assert.That(Scene(), Is.EqualTo("Menu"));
        Assert.That(Calls(Recorder + ".recordingFinalize"), Is.EqualTo(1));
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void AMatchWithoutTheAnimationBundleRaisesTheLevelToTheMaxAndEndsThePlugin()
    {
        var server = (GameServer)WWW.host;
        // With no tvrelation_1 bundle and a maximum level of 2 in an event already running, a
        // match reaches the maximum with no animation bundle to show.
        server.bundles.Remove("tvrelation_1");
        server.tvRelation["max_relate_level"] = 2;
        EventAt(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
        AndroidJavaObject.Answer(Recorder + ".StartRecording", true);
        AndroidJavaObject.Answer(Analyzer + ".SoundRecognition", "1_tv01_a.tprz");
        MakeScene();

        EngineLoop.Run(14.5f);
        Assert.That(EngineLoop.errors, Is.Empty);
        Assert.That(Shown("Matching"));
        Assert.That(Calls(Recorder + ".recordingFinalize"), Is.EqualTo(1), "the max level ends the session's plugin");
        EngineLoop.Run(3.5f);
        Assert.That(Shown("TvRelation/Lv2"));

        GameObject.Find("TVRelationSceneController").SendMessage("OnClickBack");
        EngineLoop.Step();
        // Back after the maximum still counts one finalize, so the plugin is not ended twice.
        Assert.That(Calls(Recorder + ".recordingFinalize"), Is.EqualTo(1));
    }

    [Test]
    public void AfterTheEventTheSceneGoesBackToMenuAndBackBeforeSetUpLeavesThePluginAlone()
    {
        EventAt(DateTime.Now.AddHours(-2), DateTime.Now.AddHours(-1));
        TVRelationSceneController scene = MakeScene();
        EngineLoop.Step();
        // Back before the controller has set up the plugin leads to Menu with no finalize call.
        scene.OnClickBack();
        EngineLoop.Step();
        Assert.That(Scene(), Is.EqualTo("Menu"));
        Assert.That(Calls(Recorder + ".recordingFinalize"), Is.EqualTo(0));
        Assert.That(EngineLoop.errors, Is.Empty, "a plugin never set up is not finalised");

        // A fresh scene after the event ends returns to Menu by itself within 3 s, finalizing once
        // without recording.
        MakeScene();
        EngineLoop.Run(3);
        Assert.That(Scene(), Is.EqualTo("Menu"));
        Assert.That(Calls(Recorder + ".StartRecording"), Is.EqualTo(0));
        Assert.That(Calls(Recorder + ".recordingFinalize"), Is.EqualTo(1));
    }

    [Test]
    public void RecorderFailureOpensTheErrorWhoseButtonGoesBackToMenu()
    {
        // Unlike the tests where recording succeeds, no StartRecording answer is set here, and the
        // failure opens TvRelationError under PanelMenu.
        EventAt(DateTime.Now.AddHours(1), DateTime.Now.AddHours(2));
        MakeScene();
        EngineLoop.Run(10);

        Transform error = GameObject.Find("PanelMenu").transform.Find("TvRelationError");
        Assert.That(error, Is.Not.Null);
        Tap(error.Find("DialogChild/ButtonRetry").gameObject);
        EngineLoop.Step();
        Assert.That(Scene(), Is.EqualTo("Menu"));
        Assert.That(Calls(Recorder + ".recordingFinalize"), Is.EqualTo(1), "the plugin set up before the failure is ended");
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void HelpGoesOnToTheTvRelationFromTheMenuAndOnlyClosesInTheScene()
    {
        SceneManager.SetFirstScene("Menu");
        MenuController menu = Make<MenuController>("MenuController");
        GameObject help = DialogController.Open(Make<UIPanel>("PanelMenu").gameObject, "TvRelation/TvRelationHelp");
        EngineLoop.Step();
        help.transform.Find("DialogChild/ButtonRun").gameObject.SendMessage("OnClick");
        EngineLoop.Step();
        // The destroyed menu's C# object keeps its fields, so dialogStatus is still readable while
        // Unity's equality calls menu null.
        Assert.That(menu.dialogStatus, Is.EqualTo(10));
        Assert.That(menu == null && help == null);
        Assert.That(Scene(), Is.EqualTo("TVRelation"));

        MakeScene().OnClickHelpButton();
        help = GameObject.Find("PanelMenu/TvRelationHelp");
        // Opened from the scene itself, the help hides Run, and Close leaves the scene as it is.
        Assert.That(help.transform.Find("DialogChild/ButtonRun").gameObject.activeSelf, Is.False);
        EngineLoop.Step();
        help.transform.Find("DialogChild/ButtonClose").gameObject.SendMessage("OnClick");
        EngineLoop.Step();
        Assert.That(help == null);
        Assert.That(Scene(), Is.EqualTo("TVRelation"));
    }
}
