using UnityEngine;

/// <summary>
/// Opens a dialog view by its Resources path under a parent object. The dialog's script sits on the
/// view's child named DialogBase.childName.
/// </summary>
public class DialogController
{
    public static GameObject Open(GameObject parent, string prefabPath, bool depthUp = true)
    {
        GameObject prefab = Resources.Load(prefabPath) as GameObject;
        GameObject dialog = (GameObject)Object.Instantiate(prefab, parent == null ? null : parent.transform);
        dialog.name = prefab.name;
        return dialog;
    }
}
