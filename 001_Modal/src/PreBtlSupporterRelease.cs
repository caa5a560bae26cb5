/*
 * Shows a confirmation dialog for spending coins to unlock a supporter. Draw fills in the price
 * and the user's coin total, then wires cancel to Close and confirm to OnClickUnLock, which checks
 * the coins and hands the request to the clickUnLock delegate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreBtlSupporterRelease : DialogBase {
    public ClickUnLockPreBtlSupporter clickUnLock;
    public SupporterBase supporterBase;
    public GameObject parentObj;
    public bool unlockCondition;

    /// <summary>
    /// Set on the first confirm click and reset only on a coin shortage, so once a request has been
    /// handed off, later clicks are ignored.
    /// </summary>
    private bool isUnLockExec = false;

    // 解放ダイアログ表示
    public void Draw() {
        GameObject Amount = transform.FindChild ("string1_2").gameObject;
        GameObject goldAmount = transform.FindChild ("pos_gball/goldAmount").gameObject;
        Amount.GetComponent<UILabel> ().text = this.supporterBase.coin_price.ToString();
        // The format groups thousands, so 12345 coins show as 12,345.
        goldAmount.GetComponent<UILabel> ().text = string.Format ("{0:#,0}", GameData.userData.Get<int> (Api.Key.CoinSum));

        var btnCancel = transform.FindChild("button1");
        UIEventListener.Get(btnCancel.gameObject).onClick = Close;

        var btnUnLock = transform.FindChild("button2");
        UIEventListener.Get(btnUnLock.gameObject).onClick = OnClickUnLock;
    }

    /**
     * サポーター解放
     */
    public void OnClickUnLock(GameObject go) {
        if(isUnLockExec) {
            return;
        }
        isUnLockExec = true;

        // 所持確認
        if(unlockCondition) {
            this.Close(this.gameObject);

            return;
        }

        int coinAmount = GameData.userData.Get<int> (Api.Key.CoinSum);
        if( coinAmount >= supporterBase.coin_price  ) {
            // do request.
            this.clickUnLock(this.supporterBase, unlockCondition, parentObj);
        }else{
            DialogController.Open(this.gameObject, "Gold/GoldShortage");
            isUnLockExec = false;
        }
    }
}
