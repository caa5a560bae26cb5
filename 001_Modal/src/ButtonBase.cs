/*
 * Base for buttons that publish a topic on click. Awake wires the Button's onClick to OnClick and
 * adds ButtonPressScaling unless turned off. It also subscribes every button to two broadcast
 * topics, so ButtonController can switch all of them at once.
 */
using Kuchen;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public abstract class ButtonBase : MonoBehaviour {
    protected Button button;
    protected abstract string onClickTopic { get; }

    /// <summary>
    /// Read only in Awake, so it has to be set in the Inspector; changing it later has no effect.
    /// </summary>
    public bool isButtonPressScaling = true;

    private void Awake() {
        button = GetComponent<Button>();
        if (button == null) {
            return;
        }
        if (isButtonPressScaling) {
            gameObject.AddComponent<ButtonPressScaling>();
        }
        button.onClick.AddListener(OnClick);
        this.Subscribe<bool>("Button.SetEnabled", (bool isEnabled) => { button.enabled = isEnabled; });
        this.Subscribe<bool>("Button.SetInteractable", (bool isInteractable) => { button.interactable = isInteractable; });
    }

    protected virtual void OnClick() {
        this.Publish(onClickTopic);
    }
}
