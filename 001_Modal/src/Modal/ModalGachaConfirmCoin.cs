/*
 * Fills the coin draw's confirm and decides whether the player can pay for it. The base class
 * subscribes once to the draw's data and then calls SetView. SetView also wires OK to the base's
 * ButtonOk, which checks IsValidatePrice and, on a shortage, opens the notice for shortageKind.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Modal {
	/// <summary>
	/// The coin draw's confirm: a single or many draw pays coins, a purchase draw
	/// (ModalGachaConfirmCoinPurchase) purchased coins only.
	/// </summary>
	public class ModalGachaConfirmCoin : ModalGachaConfirmBase {
		public Text gachaDescriptoin1;
		public Text gachaDescriptoin2;
		public Text gachaDescriptoin3;

		public Text amountDescription;
		public Text amount;

		/// <summary>
		/// Once and Many compare the price with all the player's coins, and Purchase with purchased
		/// coins only. Any other exec type counts as unpayable.
		/// </summary>
		protected override bool IsValidatePrice() {
			switch (gachaTypeExec) {
			case GachaController.GachaTypeExec.Once:
				return GameData.userData.GetCoinFull() >= gachaUserData.gachaPrice;
			case GachaController.GachaTypeExec.Many:
				return GameData.userData.GetCoinFull() >= gachaUserData.gachaManyPrice;
			case GachaController.GachaTypeExec.Purchase:
				return GameData.userData.GetCoinPurchase() >= gachaUserData.gachaPurchasePrice;
			}
			return false;
		}

		protected override ModalItemShortage.ShortageKind shortageKind {
			get {
				return gachaTypeExec == GachaController.GachaTypeExec.Purchase
					? ModalItemShortage.ShortageKind.CoinPurchase : ModalItemShortage.ShortageKind.Coin;
			}
		}

		protected override void SetView() {
			if (gachaTypeExec == GachaController.GachaTypeExec.Purchase) {
				gameObject.AddComponent<ModalGachaConfirmCoinPurchase>().SetView(gachaUserData);
			} else {
				// A single draw shows 1 draw for gachaPrice, and a many draw shows
				// gachaManyLastCount draws for gachaManyPrice.
				bool once = gachaTypeExec == GachaController.GachaTypeExec.Once;
				gachaDescriptoin1.gameObject.SetActive(true);
				gachaDescriptoin2.gameObject.SetActive(true);
				gachaDescriptoin3.gameObject.SetActive(false);
				gachaDescriptoin1.text = L10n.Format("{0}を回しますか？", gachaUserData.gachaTitle);
				gachaDescriptoin2.text = L10n.Format(
					"<color=#ffd605>{0}</color> かい きんのたま <color=#ffd605>{1}</color> こ",
					once ? 1 : gachaUserData.gachaManyLastCount,
					once ? gachaUserData.gachaPrice : gachaUserData.gachaManyPrice);
				amountDescription.text = L10n.Get("きんのたま所持数");
				amount.text = GameData.userData.GetCoinFull().ToString();
			}

			// Both the purchase and the plain path reach this line, so OK is wired however the
			// view was filled.
			Button button = transform.FindChild("ImageBackground/ButtonOk").GetComponent<Button>();
			button.onClick.AddListener(ButtonOk);
		}
	}
}
