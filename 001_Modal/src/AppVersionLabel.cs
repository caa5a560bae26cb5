/*
 * Waits until GameData.appVersion is set, checking once a second, then writes the localized
 * version text into the UILabel on the same object and removes only this component.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// アプリケーションバージョンをラベルに表示するクラス
/// </summary>
public class AppVersionLabel : MonoBehaviour
{
    private void Awake()
    {
        StartCoroutine(Execution());
    }

    private IEnumerator Execution()
	{
		var wait = new WaitForSeconds(1.0f);

        // Being a do-while, the first check comes after one second even if the version is already
        // known.
        do
        {
            yield return wait;

        } while (string.IsNullOrEmpty(GameData.appVersion));

        var label = GetComponent<UILabel>();
        label.text = L10n.Format("バージョン：{0}", GameData.appVersion);

        Destroy (this);
    }
}
