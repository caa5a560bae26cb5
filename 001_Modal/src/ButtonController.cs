using UnityEngine;
using Kuchen;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour
{
    /// <summary>
    /// 各ボタンの有効・無効切り替え
    /// Buttonコンポーネントが無効（grayボタン化）
    /// </summary>
    /// <param name="flag"></param>
    public void AllButtonChangeStatus(bool flag)
    {
        this.Publish("Button.SetEnabled", flag);
        this.Publish("Button.SetInteractable", flag);
    }
    /// <summary>
    /// 各ボタンの有効・無効切り替え
    /// Buttonコンポーネントが無効（grayボタン化）
    /// </summary>
    /// <param name="flag"></param>
    public void AllButtonChangeEnabled (bool flag)
    {
        this.Publish("Button.SetEnabled", flag);
    }
    /// <summary>
    /// 各ボタンの有効・無効切り替え.
    /// grayボタン化しない.
    /// </summary>
    public void AllButtonChangeInteractable (bool flag)
    {
        this.Publish("Button.SetInteractable", flag);
    }
}
