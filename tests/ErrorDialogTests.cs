/*
 * Drives the error dialogs that RequestController opens when the server answers a request with a
 * failure code, dialogs built by hand for scripts no request opens, and the error log. SetUp
 * starts in Menu with GameData and a UIPanel named PanelMenu, and takes the host behind WWW as a
 * GameServer so each test can set a fail code and message. FailedRequest sends a master request
 * that fails, steps two frames and clears the fail code so a retry succeeds. It then takes the
 * dialog's script from the panel's newest child. SceneDialog builds a bare dialog holding just the
 * labels a script looks up.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The error, maintenance, version and cache dialogs, and the error log.</summary>
[TestFixture]
public class ErrorDialogTests : SceneTest
{
    GameObject panel;
    GameServer server;

    [SetUp]
    public void MenuScene()
    {
        SceneManager.SetFirstScene("Menu");
        Make<GameData>("GameData");
        panel = Make<UIPanel>("PanelMenu").gameObject;
        server = (GameServer)WWW.host;
    }

    /// <summary>Asks for the master, with the error dialog under the panel; gives the dialog's script.</summary>
    T FailedRequest<T>(long code) where T : ErrorBase
    {
        // A nonzero code makes the server fail requests; the message is the text the maintenance
        // dialog is expected to show.
        server.failCode = code;
        server.failMessage = "ただいまメンテナンス中です。";
        RequestController req = RequestController.Create(Api.RequestApi.MasterServer);
        req.errorDialogParent = panel;
        // Two steps let the coroutine receive the failure and open the dialog under
        // errorDialogParent.
        req.StartCoroutine(req.SendRequest());
        EngineLoop.Step(2);
        // Cleared at once, so whatever the dialog does next, such as a retry, reaches a working
        // server.
        server.failCode = 0;
        // Taking the panel's last child relies on each new dialog being appended after earlier
        // ones; the child named DialogBase.childName carries the script.
        return panel.transform.GetChild(panel.transform.childCount - 1).Find(DialogBase.childName).GetComponent<T>();
    }

    /// <summary>A dialog the scene holds: a panel, and the script on its child over the given labels.</summary>
    static T SceneDialog<T>(params string[] paths) where T : DialogBase
    {
        var child = new GameObject(DialogBase.childName);
        child.transform.SetParent(Make<UIPanel>("Dialog").transform, false);
        foreach (string path in paths)
        {
            Transform parent = child.transform;
            // Each path is split on '/' and walked from the child, creating only missing steps, so
            // BG/Label and BG/Label2 share one BG; every created node gets a UILabel, intermediate
            // ones included.
            foreach (string name in path.Split('/'))
            {
                Transform next = parent.Find(name);
                if (next == null)
                {
                    next = new GameObject(name).AddComponent<UILabel>().transform;
                    next.SetParent(parent, false);
                }
                parent = next;
            }
        }
        // The script is added after its labels, so anything it looks up in Awake already exists.
        return child.AddComponent<T>();
    }

    [Test]
    public void ApiFailureOpensErrorApiFaildWhoseRetrySendsTheRequestAgain()
    {
        ErrorApiFaild error = FailedRequest<ErrorApiFaild>(GalmeNo.API.ErrorCode.InternalServerError);
        // The extra step lets the dialog fill its labels; its panel must sit at depth 300, and the
        // master list must still be empty because the request never succeeded.
        EngineLoop.Step();
        Assert.That(error.transform.Find("ErrorCode").GetComponent<UILabel>().text, Is.EqualTo("9"));
        Assert.That(error.transform.Find("ErrorString").GetComponent<UILabel>().text, Is.EqualTo("通信に失敗しました"));
        Assert.That(error.transform.parent.GetComponent<UIPanel>().depth, Is.EqualTo(300));
        Assert.That(GameData.masterData.GetList("payment_coin"), Is.Empty);

        // Retry sends the master request again; with the fail code already cleared it succeeds,
        // the dialog closes and the master list fills.
        Tap(error.transform.Find("ButtonRetry").gameObject);
        EngineLoop.Step(2);
        Assert.That(error == null);
        Assert.That(GameData.masterData.GetList("payment_coin"), Is.Not.Empty);

        // A second failure checks the other button: close dismisses the dialog and the scene stays
        // Menu.
        error = FailedRequest<ErrorApiFaild>(GalmeNo.API.ErrorCode.InternalServerError);
        Tap(error.transform.Find("ButtonClose").gameObject);
        EngineLoop.Step();
        Assert.That(error == null);
        Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Menu"));
    }

    [Test]
    public void ErrorExitAndUnrecoverableErrorSendTheGameToTitle()
    {
        // UnrecoverableError needs no opener; its close button alone moves the game to Title.
        UnrecoverableError unrecoverable = SceneDialog<UnrecoverableError>("Text", "ButtonClose");
        Tap(unrecoverable.transform.Find("ButtonClose").gameObject);
        EngineLoop.Step();
        Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Title"));

        // Reset to Menu so the second move to Title can be seen.
        SceneManager.SetFirstScene("Menu");
        ErrorExit exit = SceneDialog<ErrorExit>("ErrorCodeTitle", "ErrorString", "ButtonClose");
        // Nothing in the game opens it; its opener gives what finishing does.
        exit.clickFinish = () => SceneLoader.LoadLevel("Title");
        Tap(exit.transform.Find("ButtonClose").gameObject);
        EngineLoop.Step();
        Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Title"));
    }

    [Test]
    public void MaintenanceShowsTheMessageAndItsNewsAndRetries()
    {
        // Maintenance shows the server's message, not a fixed text, which is why FailedRequest
        // sets failMessage.
        Maintenance maintenance = FailedRequest<Maintenance>(GalmeNo.API.ErrorCode.ServerMaintenacne);
        EngineLoop.Step();
        Assert.That(maintenance.transform.Find("BG/MenteBox/Text").GetComponent<UILabel>().text, Is.EqualTo("ただいまメンテナンス中です。"));

        Tap(maintenance.transform.Find("BG/ButtonNews").gameObject);
        Transform news = maintenance.transform.Find("Info");
        // The news panel opens inside the maintenance dialog at depth 301, one above the error
        // dialog's 300, and its own close removes only the news.
        Assert.That(news.GetComponent<UIPanel>().depth, Is.EqualTo(301));
        Tap(news.Find("DialogChild/ButtonClose").gameObject);
        EngineLoop.Step();
        Assert.That(news == null);

        // Retried while still in maintenance, it closes and one new dialog opens; recovered, that closes.
        server.failCode = GalmeNo.API.ErrorCode.ServerMaintenacne;
        Tap(maintenance.transform.Find("BG/ButtonRetry").gameObject);
        EngineLoop.Step(2);
        Assert.That(maintenance == null);
        // Single() throws if the retry left the old dialog behind or opened two.
        maintenance = panel.GetComponentsInChildren<Maintenance>().Single();
        server.failCode = 0;
        Tap(maintenance.transform.Find("BG/ButtonRetry").gameObject);
        EngineLoop.Step(2);
        Assert.That(maintenance == null);
        Assert.That(panel.GetComponentsInChildren<Maintenance>(), Is.Empty);
        Assert.That(GameData.masterData.GetList("payment_coin"), Is.Not.Empty);
    }

    [Test]
    public void VersionUpOpensTheStorePage()
    {
        VersionUp versionUp = FailedRequest<VersionUp>(GalmeNo.API.ErrorCode.AppVersionUp);
        EngineLoop.Step();
        GameObject store = versionUp.transform.Find("InfoBG/ButtonStore").gameObject;
        Assert.That(store.activeSelf);

        Tap(store);
        // Exactly one URL must be opened, the store entry read from Config.
        Assert.That(Application.openedURLs, Is.EqualTo(new[] { Config.Get("Url", "GooglePlay") }));
    }

    [Test]
    public void MasterVersionUpReturnsToTitle()
    {
        MasterVersionUp masterVersionUp = FailedRequest<MasterVersionUp>(GalmeNo.API.ErrorCode.MasterVersionUp);
        Assert.That(masterVersionUp.transform.Find("InfoBG/InnerBG/Label").GetComponent<UILabel>().text, Is.EqualTo("データが更新されました。\nタイトル画面に戻ります。"));

        Tap(masterVersionUp.transform.Find("InfoBG/ButtonReturnTitle").gameObject);
        EngineLoop.Step();
        Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Title"));
    }

    /// <summary>Hands out an empty asset bundle for any address.</summary>
    class BundleHost : IWebHost
    {
        /// <summary>
        /// Every answer is an empty bundle, which is enough for AssetLoader to record a cache
        /// entry.
        /// </summary>
        public void Answer(WWW request) { request.assetBundle = new AssetBundle("bundle"); }
    }

    [Test]
    public void CacheClearClearsTheDiskCacheAndReturnsToTitle()
    {
        WWW.host = new BundleHost();
        // Cached is asked with the same name and version 3 that the load used.
        AssetLoader.LoadAsync("http://cdn", "cache_clear_test", 3, b => { }, e => { });
        EngineLoop.Step(2);
        Assert.That(AssetLoader.Cached("cache_clear_test", 3));

        // Its button is bound in the editor; a tap calls this.
        SceneDialog<CacheClear>("BG/Label", "BG/Label2").OnClickCacheClear();
        EngineLoop.Step();

        Assert.That(AssetLoader.Cached("cache_clear_test", 3), Is.False);
        Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Title"));
    }

    [Test]
    public void ErrorLoggerWritesAnEncryptedLogAndReadsItBack()
    {
        // Deleting first keeps entries from earlier runs out of the read-back.
        ErrorLogger.Delete();
        ErrorLogger.Write("NullReferenceException", "at GoldShop.Start ()", LogType.Exception);
        // Both writes share one stack trace, so only the first may reach the log.
        ErrorLogger.Write("again", "at GoldShop.Start ()", LogType.Exception);

        // The file must be base64 whose decoded length is a multiple of 32 bytes, with none of the
        // plain stack trace visible.
        string file = File.ReadAllText(Path.Combine(Application.temporaryCachePath, "error.log"));
        Assert.That(file, Does.Not.Contain("GoldShop"));
        Assert.That(Convert.FromBase64String(file).Length % 32, Is.EqualTo(0), "256-bit blocks");
        // Read gives the decrypted text, fields joined by '|:', ending with type, message and
        // stack trace.
        string log = ErrorLogger.Read();
        Assert.That(log, Does.Contain("|:2.3.0|:"));
        Assert.That(log, Does.EndWith("|:Exception|:NullReferenceException|:at GoldShop.Start ()"));
        Assert.That(log, Does.Not.Contain("again"), "a stack trace already logged is not logged twice");
    }
}
