/*
 * Handles the Android back key on the menu scene and acts on the most specific open layer in turn.
 * A request in progress, an interstitial background, child dialogs and the right-hand menu panel
 * are each checked in order; the first match is handled and the key is locked for half a second by
 * UpdateExecQuit. Only when none applies does it open the Quit dialog, which keeps the lock until
 * its postClose callback, PostClose, runs. Pressing back again while the Quit dialog is open
 * closes it, unless that dialog reports an interstitial as open.
 */
using UnityEngine;
using System.Collections;

public class MenuSceneQuit : MonoBehaviour {
    // ==================================================
    // Variables

    public bool execQuit = false;
    /// <summary>
    /// When set, the back key is ignored entirely.
    /// </summary>
    public bool quitStop = false;
    /// <summary>
    /// Set after the interstitial check throws once; the check is then skipped until PostClose
    /// clears the flag.
    /// </summary>
    private bool execException = false;

    private GameObject quitDailog;
    private Quit quit;
    private MenuController menuController;
    private GameObject requestController; // リクエストを検知して閉じにいかないように
    private GameObject intersBG; // インタースティシャル表示を見て閉じるかを判別

    // ==================================================
    void Update () {
        if(Application.platform == RuntimePlatform.Android &&
           Input.GetKeyDown(KeyCode.Escape)
        ){
            // 途中で遷移チェック
            if (quitStop) return;

            // すでに押された後チェック
            if(execQuit){
                // Daialogが残ってる場合はDestroyしてWaitを移行
                if(quitDailog != null &&
                   quit != null
                ){
                    if(quit.isOpenInters()) {
                        return;
                    } else {
                        Destroy(quitDailog);
                        PostClose();
                    }
                }
                return;
            }

            execQuit = true;
            requestController = GameObject.Find("RequestController");
            // While a request object exists nothing is closed; the lock is only released after
            // half a second.
            if (requestController != null) {
                StartCoroutine("UpdateExecQuit");
                return;
            }

            // 何か押されてる画面の場合は、そちらの処理を優先
            if(menuController == null) {
                // Looked up only on the first press and kept for later presses.
                GameObject menuControllerObject = GameObject.Find("MenuController").gameObject;
                menuController = menuControllerObject.GetComponent<MenuController>();
            }

            // 表示に不具合があるため、たまに強制終了してしまっているのを回避する
            if (!execException) {
                try {
                    if(menuController.adfurikun != null) {
                        intersBG = GameObject.Find("UI Root/Camera/Anchor/PanelMenu/IntersBG");
                        // An active IntersBG means an interstitial is on screen, so the back key
                        // cancels that ad instead of going further down the list.
                        if (intersBG != null && intersBG.activeSelf) {
                            menuController.adfurikun.cancelIntersAd();
                            StartCoroutine("UpdateExecQuit");
                            return;
                        }
                    }
                } catch {
                    // Any exception in the ad check skips the rest of this press and turns the
                    // check off until PostClose.
                    execException = true;
                    StartCoroutine("UpdateExecQuit");
                    return;
                }
            }

            // 下位Dialogを閉じる処理
            DialogBase[] dialogBases = transform.GetComponentsInChildren<DialogBase>();
            if (dialogBases.Length > 0) {
                foreach (DialogBase dialog in dialogBases) {
                    try {
                        // Each dialog is closed separately with its exceptions swallowed, so one
                        // failure does not stop the others from closing.
                        dialog.CloseAllWindow();
                    } catch {}
                }
                StartCoroutine("UpdateExecQuit");
                return;
            }

            // 右側のStateが表示されていたら閉じる
            // フレンド一覧とかが表示されていたら戻す
            if(menuController.menuPanelRight) {
                menuController.OnClickToBack();
                StartCoroutine("UpdateExecQuit");
                return;
            }

            // ゲームを終了
            quitDailog = DialogController.Open(gameObject, "Quit", false);
            quit = quitDailog.transform.FindChild(DialogBase.childName).GetComponent<Quit>();
            quit.postClose = PostClose;
        }
    }

    IEnumerator UpdateExecQuit(){
        yield return new WaitForSeconds(0.5f);
        execQuit = false;
    }

    /// <summary>
    /// Clears the dialog references and the exception flag, then releases the lock after the usual
    /// half second.
    /// </summary>
    public void PostClose() {
        execException = false;
        quitDailog = null;
        quit = null;
        StartCoroutine("UpdateExecQuit");
    }
}
