/*
 * Fills the shared coin-confirm dialog for a pull paid with purchased coins, writing into the
 * public Text fields of the sibling ModalGachaConfirmCoin that Awake caches. SetView hides the
 * first two description lines and puts the whole prompt into the third. It also shows the player's
 * purchased-coin balance, so it needs Awake to have run first.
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
	// 有償きんのたま
	[RequireComponent (typeof(ModalGachaConfirmCoin))]	
	public class ModalGachaConfirmCoinPurchase : MonoBehaviour {
		// 親スクリプトを取得しておく
		ModalGachaConfirmCoin parents;

		void Awake(){
			parents = GetComponent<ModalGachaConfirmCoin>();
		}

		public void SetView (GachaUserData gachaUserData) {
			// メッセージ切り替え
			parents.gachaDescriptoin1.gameObject.SetActive(false);
			parents.gachaDescriptoin2.gameObject.SetActive(false);
			parents.gachaDescriptoin3.gameObject.SetActive(true);
			
			// The per-day count in the message is always 1, and the price shown is
			// gachaPurchasePrice rather than the single or many price.
			parents.gachaDescriptoin3.text = L10n.Format(
			                               	"有償きんのたまを消費して\n{0}を回しますか？\n1にち{1}かい 有償きんのたま {2}こ\n<color=#ffd605>※有償きんのたまとは、購入したきんのたまのことです。</color>",
			                               	gachaUserData.gachaTitle,
			                               	1,
			                               	gachaUserData.gachaPurchasePrice);

			parents.amountDescription.text = L10n.Get("有償きんのたま所持数");
			parents.amount.text = GameData.userData.GetCoinPurchase().ToString();
		}
	}
}
