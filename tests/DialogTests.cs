/*
 * Checks two dialog paths in a SceneTest scene. One is a prefab dialog that DialogController opens
 * under a parent panel and that its own button closes. The other is the error modal raised through
 * a Publisher topic, which must hold the back key while it runs and let it through once closed.
 */
using Kuchen;
using Modal;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[TestFixture]
public class DialogTests : SceneTest
{
    [Test]
    public void DialogOpensUnderItsParentAboveItsPanelAndGoesOnItsCloseButton()
    {
        UIPanel parent = Make<UIPanel>("PanelMain");
        // Depth 4 is the baseline; the dialog's own panel must sort above its parent, so any depth
        // greater than 4 passes.
        parent.depth = 4;

        GameObject dialog = DialogController.Open(parent.gameObject, "Option/RalbenorTakeOver");

        Assert.That(dialog.transform.parent, Is.EqualTo(parent.transform));
        Assert.That(dialog.GetComponent<UIPanel>().depth, Is.GreaterThan(4));
        Assert.That(dialog.transform.Find("DialogChild/BG/Label1").GetComponent<UILabel>().text, Is.EqualTo("「データひきつぎ」をする前に必ず読んで下さい。"));
        Tap(dialog.transform.Find("DialogChild/BG/Button/closeButton").gameObject);
        // The dialog is only gone after a step; Unity's overloaded == is what lets the destroyed
        // reference compare equal to null.
        EngineLoop.Step();
        Assert.That(dialog == null);
        Assert.That(parent.transform.childCount, Is.EqualTo(0));
    }

    [Test]
    public void ErrorMessageOpensTheErrorModalWhichHoldsTheBackKeyUntilClosed()
    {
        // While the modal is open the back key must leave the scene at Title; after closing, the
        // same key moves it to Menu, which shows the key was held only while the modal ran.
        SceneManager.SetFirstScene("Title");
        Make<ModalController>("ModalController");
        Make<ErrorModalController>("ErrorModalController");
        bool closeEnd = false;
        // The probe records the close-end topic, so the test can tell the modal finished its close
        // rather than simply vanishing.
        new GameObject("Probe").Subscribe("Modal.ErrorCloseEnd", () => closeEnd = true);

        Publisher.Publish("Error.WithMessage", "通信エラーが発生しました");
        GameObject modal = GameObject.Find("ModalInformationForError");
        Assert.That(modal.transform.Find("Message").GetComponent<Text>().text, Is.EqualTo("通信エラーが発生しました"));
        Assert.That(ErrorModalController.isRunning);

        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step();
        Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Title"));

        modal.transform.Find("ButtonClose").GetComponent<Button>().Press();
        EngineLoop.Step();
        Assert.That(closeEnd);
        Assert.That(modal == null);
        Assert.That(ErrorModalController.isRunning, Is.False);

        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step();
        Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Menu"));
    }
}
