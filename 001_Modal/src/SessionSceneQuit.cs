/*
 * Sets the back-key checks for the session scene: no request in progress, no active tutorial and
 * no open dialog, in that order. Quitting goes through SessionSceneController's back button when
 * that controller exists, and otherwise loads the Menu scene directly.
 */
using UnityEngine;

public class SessionSceneQuit : QuitBase {
    protected override bool CheckQuit() {
        // Requestをチェック
        if (!CheckRequest()) {
            return false;
        }

        // Tutorialチェック
        if (!CheckTutorial()) {
            return false;
        }

        // Dialogチェック
        if (!CheckDialog()) {
            return false;
        }
        return true;
    }

    protected override void QuitFinal() {
        GameObject controllerObject = GameObject.Find("SessionSceneController");
        if (controllerObject != null) {
            // 画面切り替え処理を終了してから戻る
            SessionSceneController controller = controllerObject.GetComponent<SessionSceneController>();
            controller.pushBackBtn();
        } else {
            // 強制的にメニューに遷移する(原因不明で繋がらないことがあるので)
            SceneLoader.LoadLevel("Menu");
        }
    }

    private bool CheckTutorial() {
        BattleTutorialController tutorial = transform.GetComponentInChildren<BattleTutorialController>();
        // A tutorial controller found under this object whose own object is active blocks
        // quitting.
        if (tutorial != null && tutorial.gameObject.activeSelf) {
            return false;
        }
        return true;
    }
}
