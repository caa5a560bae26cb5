/*
 * Checks GameData.ralbenorId once a second until it is non-empty, writes it into the UILabel on
 * the same object, then removes this component; the first check comes after one second.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ブシモIDをラベルに表示するクラス
/// </summary>
public class RalbenorIDLabel : MonoBehaviour
{
    private void Awake()
    {
        StartCoroutine(Execution());
    }

    private IEnumerator Execution()
    {
        var wait = new WaitForSeconds(1.0f);

        do
        {
            yield return wait;

        } while (string.IsNullOrEmpty(GameData.ralbenorId));

        var label = GetComponent<UILabel>();
        label.text = L10n.Format("ブシモID：{0}", GameData.ralbenorId);

        Destroy(this);
    }
}
