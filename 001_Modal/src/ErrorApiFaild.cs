/*
 * Sets up an API-failure dialog: Awake plays the error sound, fills the heading and message labels
 * with fixed text and routes the retry button to the inherited OnClickRetry. View copies errorCode
 * into the ErrorCode label, so errorCode must be assigned before View runs.
 */
using UnityEngine;
using MiniJSON;

public class ErrorApiFaild : ErrorBase
{
    /// <summary>
    /// Awake
    /// </summary>
    protected override void Awake()
    {
        this.SEPlay("Error");

        this.transform.FindChild("ErrorCodeTitle").GetComponent<UILabel>().text = this.textErrorTitle();
        this.transform.FindChild("ErrorString").GetComponent<UILabel>().text = this.textErrorString();

        GameObject goButtonRetry = this.gameObject.transform.FindChild("ButtonRetry").gameObject;
        UIEventListener.Get(goButtonRetry).onClick = OnClickRetry;
    }
    
    /// <summary>
    /// エラーコードの見出しを取得.
    /// </summary>
    /// <returns></returns>
    protected string textErrorTitle()
    {
        return "エラーコード：";
    }
    
    /// <summary>
    /// エラー文章を取得.
    /// </summary>
    /// <returns></returns>
    protected string textErrorString()
    {
        return "通信に失敗しました";
    }

    /// <summary>
    /// 画面更新
    /// </summary>
    public override void View()
    {
        var errCode = this.transform.FindChild("ErrorCode");
        // A prefab without an ErrorCode child is skipped rather than failing.
        if (errCode) {
            var label = errCode.GetComponent<UILabel>();
            label.text = this.errorCode;
        }
    }
}
