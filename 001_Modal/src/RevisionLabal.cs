/*
 * Shows Revision.version in the UILabel, or destroys the whole GameObject when the version is null
 * or empty.
 */
using UnityEngine;

/// <summary>
/// リビションをラベルに表示するクラス
/// </summary>
public class RevisionLabal : MonoBehaviour {
    private void Start() {
        if (string.IsNullOrEmpty(Revision.version)) {
            Destroy(base.gameObject);
        } else {
            base.GetComponent<UILabel>().text = Revision.version;
        }
    }
}
