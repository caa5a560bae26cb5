/*
 * Shows the tab only for a non-empty name and writes that name to its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartsGachaTab : MonoBehaviour {

	public GachaMaster.GachaType gachaType;
	public Text textTabName;

	public void SetTabName( string tabName )
	{
		this.gameObject.SetActive(!string.IsNullOrEmpty(tabName));
		this.textTabName.text = tabName;
	}

}
