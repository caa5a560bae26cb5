/*
 * Sets the back-key checks for the pre-battle scene: no request in progress, no open dialog and no
 * round in progress, checked in that order. When all pass, it starts the battle teardown on a new
 * SessionDisConnect object.
 */
using UnityEngine;

public class PreBattleSceneQuit : QuitBase {
    // ==================================================
    protected override bool CheckQuit() {
        // Requestをチェック
        if (!CheckRequest()) {
            return false;
        }

        // Dialogチェック
        if (!CheckDialog()) {
            return false;
        }

        // セッションの状態をチェック
        if (!CheckSession()) {
            return false;
        }
        return true;
    }

    private bool CheckSession() {
        GameObject sessionControllerObj = GameObject.Find("SessionController");
        if (sessionControllerObj) {
            SessionController controller = sessionControllerObj.GetComponent<SessionController>();
            // Quitting is blocked only while the session status is InRound; if no
            // SessionController exists, quitting is allowed.
            return (controller.status != SessionStatus.InRound);
        }
        return true;
    }

    protected override void QuitFinal() {
        GameObject sessionDisConnectObj = new GameObject("SessionDisConnect");
        SessionDisConnect sessionDisConnect = sessionDisConnectObj.AddComponent<SessionDisConnect>();
        sessionDisConnect.EndBattle();
    }
}
