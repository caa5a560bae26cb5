/*
 * Broadcasts enabled and interactable flags to every ButtonBase, since each one subscribes to
 * Button.SetEnabled and Button.SetInteractable; it keeps no state of its own.
 */
using UnityEngine;
using Kuchen;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour
{
    /// <summary>
    /// 各ボタンの有効・無効切り替え
    /// Buttonコンポーネントが無効（grayボタン化）
    /// </summary>
    /// <param name="isEnabled"></param>
    public void AllButtonChangeStatus(bool isEnabled)
    {
        // Sending both flags means passing true also undoes a false sent by either of the other
        // two methods.
        this.Publish("Button.SetEnabled", isEnabled);
        this.Publish("Button.SetInteractable", isEnabled);
    }
    /// <summary>
    /// 各ボタンの有効・無効切り替え
    /// Buttonコンポーネントが無効（grayボタン化）
    /// </summary>
    /// <param name="isEnabled"></param>
    public void AllButtonChangeEnabled (bool isEnabled)
    {
        this.Publish("Button.SetEnabled", isEnabled);
    }
    /// <summary>
    /// 各ボタンの有効・無効切り替え.
    /// grayボタン化しない.
    /// </summary>
    public void AllButtonChangeInteractable (bool isInteractable)
    {
        this.Publish("Button.SetInteractable", isInteractable);
    }
}
