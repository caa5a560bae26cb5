/*
 * Fills the medal confirm dialog for a single pull. It shows both description lines, with the
 * title prompt first and a count fixed at 1 next to gachaPrice, then writes the held medal
 * balance. It writes into the ModalGachaConfirmMedal cached in Awake, so Awake must run before
 * SetView.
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
	// メダル
	[RequireComponent (typeof(ModalGachaConfirmMedal))]
	public class ModalGachaConfirmMedalOnce : MonoBehaviour {
		// 親スクリプトを取得しておく
		ModalGachaConfirmMedal parents;

		void Awake(){
			parents = GetComponent<ModalGachaConfirmMedal>();
		}

		public void SetView (GachaUserData gachaUserData) {
			// メッセージ切り替え
			parents.gachaDescriptoin1.gameObject.SetActive(true);
			parents.gachaDescriptoin2.gameObject.SetActive(true);
			parents.gachaDescriptoin1.text = L10n.Format(
			                               	"{0}を回しますか？",
			                               	gachaUserData.gachaTitle);

			parents.gachaDescriptoin2.text = L10n.Format(
			                               	"<color=#ffd605>{0}</color> かい メダル <color=#ffd605>{1}</color> 枚",
			                               	1,
			                               	gachaUserData.gachaPrice);

			parents.amountDescription.text = L10n.Get("メダル所持数");
			parents.amount.text = GameData.userData.GetMedal().ToString();
		}
	}
}
