using UnityEngine;
using MiniJSON;

public class Maintenance : ErrorBase
{
    private bool clickExec = false;

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        // Awake does not call the base Awake; it only wires the retry and news buttons.
        GameObject goButtonRetry = this.gameObject.transform.FindChild("BG/ButtonRetry").gameObject;
        UIEventListener.Get(goButtonRetry).onClick = OnClickRetry;

        GameObject goButtonInfo = this.gameObject.transform.FindChild("BG/ButtonNews").gameObject;
        UIEventListener.Get(goButtonInfo).onClick = OnClickInfo;
    }

    /// <summary>
    /// スタート処理.
    /// </summary>
    protected override void Start()
    {
        // メンテナンス文章を更新
        UILabel goLabelInfo = this.gameObject.transform.FindChild("BG/MenteBox/Text").GetComponent<UILabel>();
        // When apiResult is null or has no "failed_mes", the label keeps the prefab text.
        if (this.apiResult != null && this.apiResult.ContainsKey("failed_mes"))
        {
            goLabelInfo.text = this.apiResult["failed_mes"].ToString();
        }
    }
    
    /// <summary>
    /// リトライボタンを押した際の処理
    /// </summary>
    /// <param name="go"></param>
    public override void OnClickRetry(GameObject go)
    {
        // The flag is cleared once clickRetry returns, so it only blocks clicks made during that
        // call.
        if (this.clickExec) return;
        this.clickExec = true;

        //クリック音
        AudioPlayer.PlaySingleSE("Select");

        //リトライ処理
        this.clickRetry();
        this.Close(go);

        this.clickExec = false;
    }

    /// <summary>
    /// お知らせボタンクリック.
    /// </summary>
    /// <param name="go">Go.</param>
    public void OnClickInfo(GameObject go)
    {
        if (this.clickExec) return;
        this.clickExec = true;

        GameObject dialog = DialogController.Open(base.gameObject, "Option/Info", false);
        // Depth 301 puts the info dialog above the error panel, which ErrorBase sets to 300.
        dialog.GetComponent<UIPanel>().depth = 301;

        this.clickExec = false;
    }
}
