/*
 * Medal-paid version of the gacha confirm dialog. IsValidatePrice compares the held medals with
 * the single or many price for the chosen mode. SetView adds the matching Once or Many component,
 * which fills this class's public Text fields, and then wires the OK button to the base class's
 * ButtonOk.
 */
using Cosplayers;
using UnityEngine;
using UnityEngine.UI;
using Kuchen;
using EasyMVC;
using EasyMVC.AppCore;
using EasyMVC.Scene;
using EasyMVC.Scene.AppCore;
using EasyMVC.Service.Wap;
using EasyMVC.UIKit;
using GalmeNo;

namespace Modal {
	public class ModalGachaConfirmMedal : ModalGachaConfirmBase {
		public Text gachaDescriptoin1;
		public Text gachaDescriptoin2;

		public Text amountDescription;
		public Text amount;

		// 所持メダルが回す値段に足りているかチェック
		protected override bool IsValidatePrice() {
			switch (gachaTypeExec) {
			case GachaController.GachaTypeExec.Once:
				return GameData.userData.GetInt(Api.Key.Medal) >= gachaUserData.gachaPrice;
			case GachaController.GachaTypeExec.Many:
				return GameData.userData.GetInt(Api.Key.Medal) >= gachaUserData.gachaManyPrice;
			}
			
			// Any mode other than Once or Many, such as Purchase, fails the price check.
			return false;
		}
		
		protected override void SetView () {		
			switch (gachaTypeExec) {
			case GachaController.GachaTypeExec.Once:
				// AddComponent runs the new component's Awake straight away on an active object,
				// so its cached parent is already set when SetView is called on it.
				gameObject.AddComponent<ModalGachaConfirmMedalOnce>().SetView(gachaUserData);
				break;
			case GachaController.GachaTypeExec.Many:
				gameObject.AddComponent<ModalGachaConfirmMedalMany>().SetView(gachaUserData);
				break;
			}

			Button button = transform.FindChild("ImageBackground/ButtonOk").GetComponent<Button>();
			button.onClick.AddListener (ButtonOk);
		}
	}
}
