/*
 * Fills the medal confirm dialog for a multi-pull. It shows both description lines, with the title
 * prompt on the first and the remaining multi-pull count and gachaManyPrice on the second. It then
 * writes the held medal balance into the amount field of the ModalGachaConfirmMedal that Awake
 * caches.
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
	public class ModalGachaConfirmMedalMany : MonoBehaviour {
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

			// The count here is gachaManyLastCount, so the line shows how many pulls this batch
			// will run, not a fixed number.
			parents.gachaDescriptoin2.text = L10n.Format(
			                               	"<color=#ffd605>{0}</color> かい メダル <color=#ffd605>{1}</color> 枚",
			                               	gachaUserData.gachaManyLastCount,
			                               	gachaUserData.gachaManyPrice);

			parents.amountDescription.text = L10n.Get("メダル所持数");
			parents.amount.text = GameData.userData.GetMedal().ToString();
		}
	}
}
