/*
 * Checks GameData.appPlayerId once a second until it is non-zero, writes it into the UILabel on
 * the same object, then removes this component.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// プレイヤーIDをラベルに表示するクラス
/// </summary>
public class PlayerIDLabel : MonoBehaviour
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

        } while (GameData.appPlayerId == 0);

        var label = GetComponent<UILabel>();
        label.text = L10n.Format("プレイヤーID：{0}", GameData.appPlayerId);

		Destroy(this);
    }
}
