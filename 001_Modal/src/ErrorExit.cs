/*
 * Variant of the API-failure dialog whose Awake repeats the sound and label setup but offers
 * closing instead of retrying.
 */
using UnityEngine;

/// <summary>
/// 通信エラー.
/// </summary>
public class ErrorExit : ErrorApiFaild
{
    /// <summary>
    /// Awake
    /// </summary>
    protected override void Awake()
    {
        this.SEPlay("Error");

        this.transform.FindChild("ErrorCodeTitle").GetComponent<UILabel>().text = this.textErrorTitle();
        this.transform.FindChild("ErrorString").GetComponent<UILabel>().text = this.textErrorString();

        GameObject goButtonClose = this.transform.FindChild("ButtonClose").gameObject;
        // OnClickClose runs clickFinish, not clickRetry, before closing.
        UIEventListener.Get(goButtonClose).onClick = OnClickClose;
    }
}
