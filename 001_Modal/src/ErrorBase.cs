using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class ErrorBase : DialogBase
{
    /// <summary>
    /// コールバック用
    /// </summary>
    public ClickRetry clickRetry;

    /// <summary>
    /// エラーダイアログ上がった際に終了する場合
    /// </summary>
    public ClickFinish clickFinish;

    /// <summary>
    /// APIリトライ用URL.
    /// </summary>
    public string sendUrl;

    /// <summary>
    /// APIリトライ用パラメタ.
    /// </summary>
    public Dictionary<string, string> sendParams;

    /// <summary>
    /// レスポンス用.
    /// </summary>
    public Dictionary<string, object> apiResult;
    
    /// <summary>
    /// エラーコード.
    /// </summary>
    public string errorCode;

    /// <summary>
    /// ダイアログの深度を設定済みか.
    /// </summary>
    private bool setDepth = false;

    /// <summary>
    /// ダイアログの深度を設定.
    /// </summary>
    /// <param name="depth">Depth.</param>
    protected void SetDialogDepth(int depth = 300)
    {
        // This requires a parent with a UIPanel; the depth goes on that parent panel, not on this
        // object.
        var parent = this.gameObject.transform.parent.gameObject;
        parent.GetComponent<UIPanel>().depth = depth;
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    protected override void Update()
    {
        // The depth is set once, on the first Update, so later changes to the parent depth are
        // kept.
        if (!this.setDepth) {
            this.SetDialogDepth(300);
            this.setDepth = true;
        }
    }

    /// <summary>
    /// リトライボタンを押した際の処理.
    /// </summary>
    /// <param name="go"></param>
    public virtual void OnClickRetry(GameObject go)
    {
        // The callback runs before the sound and the close; a null callback is skipped.
        if (this.clickRetry != null) {
            this.clickRetry();
        }

        //クリック音
        AudioPlayer.PlaySingleSE("Select");

        this.Close(go);
    }

    /// <summary>
    /// 閉じるボタンを押した際の処理.
    /// </summary>
    /// <param name="go"></param>
    public virtual void OnClickClose(GameObject go)
    {
        if (this.clickFinish != null) {
            this.clickFinish();
        }

        //クリック音
        AudioPlayer.PlaySingleSE("Select");

        this.Close(go);
    }

    /// <summary>
    /// 画面更新
    /// </summary>
    public virtual void View()
    {
    }
}
