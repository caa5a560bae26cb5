/*
 * Button handler that publishes its configured exec type on "Gacha.OpenModal.GachaConfirmMedal"
 * when clicked, and needs a Button on the same object.
 */
using UnityEngine;
using EasyMVC;
using Kuchen;
using UnityEngine.UI;

public class PartsButtonGachaMedal : MonoBehaviour {
	public GachaController.GachaTypeExec gachaTypeExec;

	void Awake () {
		Button button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}

	void OnClick() {
		this.Publish<GachaController.GachaTypeExec>("Gacha.OpenModal.GachaConfirmMedal", gachaTypeExec);
	}
}
