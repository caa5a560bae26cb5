using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dialogs shown one after another when a run ends. Push puts a dialog path on top, so the last
/// pushed shows next; ShowDialog closes the dialog that holds the given script object and opens the
/// next one in its place.
/// </summary>
public static class RunDialogController {
    private static Stack<string> dialogs = new Stack<string>();

    public static void Push(string path) {
        dialogs.Push(path);
    }

    /// <summary>
    /// current is the dialog's script object, the child named DialogBase.childName.
    /// </summary>
    public static void ShowDialog(GameObject current) {
        Transform dialog = current.transform.parent;
        GameObject parent = dialog.parent == null ? null : dialog.parent.gameObject;
        Object.Destroy(dialog.gameObject);

        if (dialogs.Count > 0) {
            DialogController.Open(parent, dialogs.Pop());
        }
    }
}
