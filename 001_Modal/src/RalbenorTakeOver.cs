/*
 * Shows a data-takeover notice dialog. Awake fills four notice labels and an inquiry label with
 * text from L10n and wires four click targets. The register button plays a sound effect and passes
 * RalbenorSDK.Login a string made from the user id, device model and OS. The detail button opens
 * the "Option/RalbenorDetail1" dialog under PanelMain. The inquiry label calls
 * RalbenorSDK.OpenCustomerInfo. Closing plays a random close voice before the base close runs.
 */
using UnityEngine;

public class RalbenorTakeOver : DialogBase
{
    protected override void Awake()
    {
        // The prefab must contain each of these child paths, or FindChild returns null and the
        // GetComponent call throws.
        UILabel label1 = transform.FindChild("BG/Label1").GetComponent<UILabel>();
        UILabel label2 = transform.FindChild("BG/Label2").GetComponent<UILabel>();
        UILabel label3 = transform.FindChild("BG/Label3").GetComponent<UILabel>();
        UILabel label4 = transform.FindChild("BG/Label4").GetComponent<UILabel>();
        label1.text = L10n.Get("「データひきつぎ」をする前に必ず読んで下さい。");
        label2.text = L10n.Get("「データひきつぎ」を行うユーザー様は、以前使用していた\n端末と同じメールアドレス・パスワードでログインして下さい。");
        label3.text = L10n.Get("一度行ったブシモれんけいを解除する事は、仕様上対応しかねます。");
        label4.text = L10n.Get("※データひきつぎの詳しい方法は、右下「くわしく」ボタンを\nご確認下さい。不明点・ブシモ連携失敗などがありましたら、\nブシモ新規登録は行わずに\nよりお問い合わせ下さい。");

        GameObject closeButton = transform.FindChild("BG/Button/closeButton").gameObject;
        // This binds to the Close override below, so the button plays the voice before the dialog
        // closes.
        UIEventListener.Get(closeButton).onClick = new UIEventListener.VoidDelegate(this.Close);
        GameObject registButton = transform.FindChild("BG/Button/registButton").gameObject;
        UIEventListener.Get(registButton).onClick = new UIEventListener.VoidDelegate(OnClickRalbenorTakeOver);
        GameObject detailButton = transform.FindChild("BG/Button/Detail").gameObject;
        UIEventListener.Get(detailButton).onClick = new UIEventListener.VoidDelegate(OnClickDetailTakeOver);

        UILabel inquiryLabel = transform.FindChild("BG/Inquiry").GetComponent<UILabel>();
        inquiryLabel.text = L10n.Get("[u]こちらのお問い合わせフォーム");
        // The same child as inquiryLabel is used, so the whole underlined label is the click
        // target. "[u]" is NGUI's underline markup.
        GameObject inquiry = transform.FindChild("BG/Inquiry").gameObject;
        UIEventListener.Get(inquiry).onClick = new UIEventListener.VoidDelegate(OnClickInquiry);
    }

    public override void Close(GameObject go)
    {
        AudioUtil.RandomPlaySingleVoice(AudioUtil.Words.Close);
        base.Close(go);
    }

    public void OnClickRalbenorTakeOver(GameObject go)
    {
        AudioPlayer.PlaySE("Select");
        // Login receives the "id [device] (os)" string built below.
        RalbenorSDK.Login(GetRalbenorOptionValue());
    }

    public void OnClickDetailTakeOver(GameObject go)
    {
        AudioPlayer.PlaySE("Select");
        GameObject panelMain = GameObject.Find("PanelMain");
        DialogController.Open(panelMain, "Option/RalbenorDetail1", false);
    }

    public void OnClickInquiry(GameObject go)
    {
        RalbenorSDK.OpenCustomerInfo();
    }

    private string GetRalbenorOptionValue()
    {
        // With no account data loaded, the user id part is "0". For example, user id 123, model
        // "M" and OS "O" give "123 [M] (O)".
        string userId = GameData.acountData != null ? GameData.acountData.userId.ToString() : "0";
        string os = SystemInfo.operatingSystem;
        string device = GetDevice();
        return string.Format("{0} [{1}] ({2})", userId, device, os);
    }

    private string GetDevice()
    {
        return SystemInfo.deviceModel;
    }
}
