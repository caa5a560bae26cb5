using UnityEngine;

/// <summary>
/// Opens a dialog view by its Resources path under a parent object. The dialog's script sits on the
/// view's child named DialogBase.childName.
/// </summary>
public class DialogController
{
    /// <summary>
    /// With depthUp the view's panels are raised above the panel the parent belongs to.
    /// </summary>
    public static GameObject Open(GameObject parent, string prefabPath, bool depthUp = true)
    {
        GameObject prefab = Resources.Load(prefabPath) as GameObject;
        GameObject dialog = Object.Instantiate(prefab, parent == null ? null : parent.transform);
        dialog.name = prefab.name;
        UIPanel below = depthUp && parent != null ? parent.GetComponentInParent<UIPanel>() : null;
        if (below != null)
            foreach (UIPanel panel in dialog.GetComponentsInChildren<UIPanel>(true)) panel.depth += below.depth + 1;
        return dialog;
    }
}
