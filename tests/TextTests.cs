/*
 * Checks three label behaviours. A prefab's button label takes the text for the system language
 * when the prefab is instantiated. BlinkUILabel fades a UILabel's alpha out and back over time.
 * CenteringText moves its own object by the label's width and font size, together with its offset.
 */
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;

[TestFixture]
public class TextTests : SceneTest
{
    [Test]
    public void TextConversionToL10nReplacesTheTextWithItsL10nText()
    {
        Application.systemLanguage = SystemLanguage.Spanish;

        GameObject modal = Object.Instantiate(Resources.Load<GameObject>("Prefab/ModalInformationForError"));

        Assert.That(modal.transform.Find("ButtonClose/Label").GetComponent<Text>().text, Is.EqualTo("Cerrar"));
    }

    [Test]
    public void BlinkUILabelBlinksItsLabelOverFrames()
    {
        UILabel label = Make<UILabel>("Label");
        label.gameObject.AddComponent<BlinkUILabel>();

        // Alpha is above 0.9 at 0.4 s, exactly 0 at 1.0 s and above 0.9 again at 1.95 s in all.
        EngineLoop.Run(0.4f);
        Assert.That(label.alpha, Is.GreaterThan(0.9f));
        EngineLoop.Run(0.6f);
        Assert.That(label.alpha, Is.EqualTo(0f));
        EngineLoop.Run(0.95f);
        Assert.That(label.alpha, Is.GreaterThan(0.9f));
    }

    [Test]
    public void CenteringTextCentresItsLabelOnItsParent()
    {
        CenteringText centering = Make<CenteringText>("Price");
        centering.uiLabel = centering.gameObject.AddComponent<UILabel>();
        centering.uiLabel.text = "1,200";
        centering.uiLabel.fontSize = 40;
        centering.offsetX = 20f;

        centering.Refresh();

        Assert.That(centering.transform.localPosition.x, Is.EqualTo(-110f));
        Assert.That(centering.gameObject.activeSelf);
    }
}
