/*
 * Base for back-key quit handling: on Android the Escape key, on key up, runs the subclass's
 * CheckQuit and either QuitFinal or a half-second lock release. On other platforms the component
 * disables itself in Start, so Update never runs. Subclasses build CheckQuit from the shared
 * CheckRequest and CheckDialog helpers.
 */
using UnityEngine;
using System.Collections;

public abstract class QuitBase : MonoBehaviour {
    private bool enableQuit;
    /// <summary>
    /// Stays true after QuitFinal runs; only a failed CheckQuit releases it, through
    /// UpdateExecQuit.
    /// </summary>
    private bool execQuit = false;

    // ==================================================
    // Deregate

    protected abstract bool CheckQuit();
    protected abstract void QuitFinal();

    // ==================================================
    void Awake() {
        enableQuit = (Application.platform == RuntimePlatform.Android);
    }

    void Start() {
        if (!enableQuit) {
            // Disabling the component stops Update, so non-Android platforms never handle the key.
            enabled = false;
        }
    }

    void Update(){
        if( Input.GetKeyUp(KeyCode.Escape) ){
            if(execQuit) return;
            execQuit = true;

            if (CheckQuit()) {
                QuitFinal();
            } else {
                StartCoroutine("UpdateExecQuit");
            }
        }
    }

    IEnumerator UpdateExecQuit(){
        yield return new WaitForSeconds(0.5f);
        execQuit = false;
    }

    protected bool CheckRequest() {
        GameObject requestController = GameObject.Find("RequestController");
        if (requestController != null) {
            return false;
        }
        return true;
    }

    protected bool CheckDialog() {
        DialogBase[] dialogBases = transform.GetComponentsInChildren<DialogBase>();
        // Closes every open dialog as a side effect and then reports false, so that press only
        // closes dialogs and a later press is needed to quit.
        if (dialogBases.Length > 0) {
            CloseDialog(dialogBases);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Swallows each dialog's exceptions so the remaining dialogs still get closed.
    /// </summary>
    protected virtual void CloseDialog(DialogBase[] dialogBases) {
        foreach (DialogBase dialog in dialogBases) {
            try {
                dialog.CloseAllWindow();
            } catch { }
        }
    }
}
