/*
 * Shows a localized update notice; OnClickReturnTitle plays a click sound and then runs
 * clickFinish.
 */
using UnityEngine;

public class MasterVersionUp : ErrorBase
{
    private bool clickExec;

    protected override void Awake()
    {
        var label = this.transform.FindChild("InfoBG/InnerBG/Label").GetComponent<UILabel>();
        label.text = L10n.Get("データが更新されました。\nタイトル画面に戻ります。");
    }

    public void OnClickReturnTitle()
    {
        if (this.clickExec) return;

        AudioPlayer.PlaySingleSE("Select");
        this.clickExec = true;

        // Called without a null check, so clickFinish must be set beforehand.
        this.clickFinish();

        this.clickExec = false;
    }
}
