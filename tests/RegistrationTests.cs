/*
 * Walks the sign-up flow on a scene built by hand. UserRegistController shows the terms and
 * reveals the agree button only after they are scrolled far enough, then switches to name entry. A
 * blocked or blank name gets an alert; on confirm the player is registered and Tutorial loads.
 * Other tests cover the takeover dialog, whose buttons make Android plugin calls, and the labels
 * that show version, player id, account id and revision once these are known. The TearDown clears
 * the static account id and revision so that they do not carry from one test to the next.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Sign-up, account takeover and the account labels.</summary>
[TestFixture]
public class RegistrationTests : SceneTest
{
    [TearDown]
    public void ClearAccount()
    {
        GameData.ralbenorId = string.Empty;
        Revision.version = string.Empty;
    }

    /// <summary>
    /// The sign-up scene: the terms (a body twice the height of its 300 high view) and the name
    /// entry under PanelMain, the persistent GameData, and the controller.
    /// </summary>
    static UserRegistController MakeRegistScene()
    {
        // GameData is looked up by name later to check the login.
        Make<GameData>("GameData");
        GameObject panelMain = At(new GameObject("UI Root"), "Camera/Anchor/PanelMain");
        panelMain.AddComponent<UIPanel>();
        At(panelMain, "Sprite");
        GameObject kiyaku = At(panelMain, "Kiyaku");
        GameObject view = At(kiyaku, "BG/2D Sprite/ScrollView");
        // The view clips to 400 by 300 while the body label is 600 high, so part of the body lies
        // outside the view until it is dragged.
        view.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 400, 300);
        view.AddComponent<UIScrollView>();
        view.AddComponent<ScrollViewController>();
        At(view, "LabelTitle").AddComponent<UILabel>();
        GameObject body = At(view, "LabelBody");
        body.AddComponent<BoxCollider>();
        body.AddComponent<UILabel>().height = 600;
        body.transform.localPosition = new Vector3(0, -150, 0);
        At(kiyaku, "BG/ButtonAgree");
        At(kiyaku, "BG/ButtonNonAgree");
        GameObject regist = At(panelMain, "Regist");
        At(regist, "BG/2D Sprite/InputName").AddComponent<UIInput>();
        At(regist, "BG/2D Sprite/InputName/Label").AddComponent<UILabel>();
        At(regist, "BG/Label").AddComponent<UILabel>();
        At(regist, "BG/NgWordAlert").AddComponent<UILabel>();

        // The three panels are handed to the controller through its fields.
        UserRegistController controller = Make<UserRegistController>("UserRegistController");
        controller.panelMain = panelMain;
        controller.Kiyaku = kiyaku;
        controller.Regist = regist;
        return controller;
    }

    /// <summary>Drags the terms up by the distance and lets go.</summary>
    static void Drag(float distance)
    {
        // Setting the clip offset to minus the distance stands for dragging the terms up.
        // onDragFinished then runs the scroll check, and a frame lets its result show.
        GameObject view = GameObject.Find("ScrollView");
        view.GetComponent<UIPanel>().clipOffset = new Vector2(0, -distance);
        view.GetComponent<UIScrollView>().onDragFinished();
        EngineLoop.Step();
    }

    static void SubmitName(UserRegistController controller, string name)
    {
        // Writes the name into the input's value, then submits; three frames let the check and any
        // dialog it opens settle.
        controller.Regist.transform.Find("BG/2D Sprite/InputName").GetComponent<UIInput>().value = name;
        controller.OnSubmitRegist();
        EngineLoop.Step(3);
    }

    [Test]
    public void NewPlayerReadsTheTermsChoosesANameAndIsRegisteredIntoTheTutorial()
    {
        UserRegistController controller = MakeRegistScene();
        // Three frames let the controller fill LabelBody with the terms text.
        EngineLoop.Step(3);
        Transform kiyaku = controller.Kiyaku.transform;
        Assert.That(kiyaku.Find("BG/2D Sprite/ScrollView/LabelBody").GetComponent<UILabel>().text, Does.Contain("この規約を読んでください"));
        Assert.That(controller.Regist.activeSelf, Is.False);

        // A 200 drag leaves the agree button hidden, while 320 shows it and hides the disagree
        // button, so the threshold lies between the two.
        Drag(200);
        Assert.That(kiyaku.Find("BG/ButtonAgree").gameObject.activeSelf, Is.False);
        Drag(320);
        Assert.That(kiyaku.Find("BG/ButtonAgree").gameObject.activeSelf);
        Assert.That(kiyaku.Find("BG/ButtonNonAgree").gameObject.activeSelf, Is.False);

        controller.OnClickAgree();
        Assert.That(controller.Regist.activeSelf && !controller.Kiyaku.activeSelf);
        GameObject alert = controller.Regist.transform.Find("BG/NgWordAlert").gameObject;
        // The first name draws one alert text, and a lone full-width space draws the empty-name
        // text; neither opens the Confirm dialog.
        SubmitName(controller, "ばかたろう");
        Assert.That(alert.activeSelf);
        Assert.That(alert.GetComponent<UILabel>().text, Is.EqualTo("※そのなまえはつかえないゾ！"));
        SubmitName(controller, "　");
        Assert.That(alert.GetComponent<UILabel>().text, Is.EqualTo("※なまえがはいってないゾ！"));
        Assert.That(controller.panelMain.transform.Find("Confirm"), Is.Null);

        // A valid name hides the alert and opens Confirm showing it; the dialog's close button
        // destroys it within a frame.
        SubmitName(controller, "たろう");
        Assert.That(alert.activeSelf, Is.False);
        Transform confirm = controller.panelMain.transform.Find("Confirm/DialogChild");
        Assert.That(confirm.Find("BG/LabelInputName").GetComponent<UILabel>().text, Is.EqualTo("たろう"));
        Tap(confirm.Find("ButtonClose").gameObject);
        EngineLoop.Step();
        Assert.That(confirm == null);

        // Confirming on a fresh dialog registers the player; over eight frames the login succeeds
        // and Tutorial loads, with no errors logged.
        SubmitName(controller, "たろう");
        Tap(controller.panelMain.transform.Find("Confirm/DialogChild/ButtonOk").gameObject);
        EngineLoop.Step(8);
        GameData gameData = GameObject.Find("GameData").GetComponent<GameData>();
        Assert.That(gameData.loginSuccess);
        Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Tutorial"));
        Assert.That(EngineLoop.errors, Is.Empty);

        // A friend search by the new appPlayerId shows that the server stored the chosen name: the
        // first user returned carries it.
        RequestController search = RequestController.Create(Api.RequestApi.FriendSearch,
            new Dictionary<string, string> { { "type", "player_id" }, { "param", GameData.appPlayerId.ToString() }, { "limit", "1" } });
        gameData.StartCoroutine(search.SendRequest());
        EngineLoop.Step(2);
        Assert.That(((Dictionary<string, object>)((List<object>)search.apiResult["users"])[0])["name"], Is.EqualTo("たろう"));
    }

    [Test]
    public void TakeOverStartsTheAccountLoginWithThePlayerAndDeviceAndLinksToTheCustomerPage()
    {
        UserRegistController controller = MakeRegistScene();
        EngineLoop.Step(3);
        // With ralbenorId still empty, the button opens the RalbenorTakeOver dialog under
        // PanelMain.
        controller.OnClickRalbenorLoginButton();
        Transform bg = controller.panelMain.transform.Find("RalbenorTakeOver/DialogChild/BG");

        Tap(bg.Find("Button/registButton").gameObject);
        // The SDK login call ends with "0", then the device model in brackets and the operating
        // system in parentheses, both taken from SystemInfo.
        string option = string.Format("0 [{0}] ({1})", SystemInfo.deviceModel, SystemInfo.operatingSystem);
        Assert.That(AndroidJavaObject.calls.Last(), Does.Contain("PluginActivity.CallRalbenorSDKLogin(").And.EndWith(", " + option + ")"));
        Tap(bg.Find("Inquiry").gameObject);
        Assert.That(AndroidJavaObject.calls.Last(), Does.Contain("PluginActivity.CallRalbenorCustomerInfo("));
        // Detail opens RalbenorDetail1, and its close button destroys it within a frame.
        Tap(bg.Find("Button/Detail").gameObject);
        Transform detail = controller.panelMain.transform.Find("RalbenorDetail1");
        Tap(detail.Find("DialogChild/BG/ButtonClose").gameObject);
        EngineLoop.Step();
        Assert.That(detail == null);

        // With an account id set, a second press adds no other takeover dialog: PanelMain holds
        // exactly one.
        GameData.ralbenorId = "RB0001";
        controller.OnClickRalbenorLoginButton();
        Assert.That(controller.panelMain.transform.Cast<Transform>().Count(t => t.name == "RalbenorTakeOver"), Is.EqualTo(1));
    }

    [Test]
    public void LabelsShowTheVersionPlayerIdAccountIdAndRevisionOnceKnown()
    {
        GameData gameData = Make<GameData>("GameData");
        UILabel version = Make<UILabel>("AppVersion");
        version.gameObject.AddComponent<AppVersionLabel>();
        UILabel player = Make<UILabel>("PlayerID");
        player.gameObject.AddComponent<PlayerIDLabel>();
        UILabel account = Make<UILabel>("RalbenorID");
        account.gameObject.AddComponent<RalbenorIDLabel>();
        // With no revision known, this RevisionLabal destroys its own object within the 1.1 s run.
        GameObject noRevision = Make<RevisionLabal>("NoRevision").gameObject;
        // Within 1.1 s the version label is filled, while the player and account labels stay empty
        // because nobody has logged in.
        EngineLoop.Run(1.1f);
        Assert.That(version.text, Is.EqualTo("バージョン：" + GameData.appVersion));
        Assert.That(player.text + account.text, Is.Empty);
        Assert.That(noRevision == null);

        // Registering and then calling ReLogin(false) gives GameData a player id; the account
        // label afterwards ends with RB0001.
        RequestController register = RequestController.Create(Api.RequestApi.Register, new Dictionary<string, string> { { "userName", "たろう" } });
        gameData.StartCoroutine(register.SendRequest());
        EngineLoop.Step(2);
        gameData.ReLogin(false);
        EngineLoop.Step(4);
        Revision.version = "r1234";
        UILabel revision = Make<UILabel>("Revision");
        // This revision label is made after Revision.version is set, so it shows the value.
        revision.gameObject.AddComponent<RevisionLabal>();
        EngineLoop.Run(1.1f);
        Assert.That(player.text, Is.EqualTo("プレイヤーID：" + GameData.appPlayerId));
        Assert.That(account.text, Does.EndWith("：RB0001"));
        Assert.That(revision.text, Is.EqualTo("r1234"));
        // Once the player id is shown, PlayerIDLabel removes itself from its object.
        Assert.That(player.GetComponent<PlayerIDLabel>(), Is.Null);
    }
}
