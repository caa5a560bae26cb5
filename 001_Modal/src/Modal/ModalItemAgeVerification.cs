/*
 * Gates the purchase confirmation behind an age check. Start requests the stored
 * ModalItemBuyConfirm parameters, and their shop type decides the path: the coin shop shows the
 * age question, and any other shop goes straight to Item.OpenConfirm. The child panels switch
 * views by publishing a VerifyType on Item.ModalItemAgeVerification. Calc is skipped once a saved
 * flag or a past coin purchase exists. Item.OpenConfirm puts the parameters back and swaps this
 * modal for ModalItemBuyConfirm.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Kuchen;

namespace Modal
{
	public class ModalItemAgeVerification : ModalBase
	{
		public GameObject top;
		public GameObject underAge;
		public GameObject calc;
		public GameObject calcError;
		public Button buttonClose;
		private Canvas canvas;
		private VerifyType selectedType = VerifyType.Top;
		private Dictionary<string, object> confirmParam;

		public enum VerifyType
		{
			Top,
			UnderAge,
			Calc,
			CalcError
		}
		private const string AgeVerifyCulc = "AgeVerifyCulc";

		protected override void OnAwake ()
		{
			this.canvas = GetComponent<Canvas> ();
			// Everything stays hidden until SetView picks a panel, which also enables the canvas.
			this.canvas.enabled = false;
			this.top.SetActive(false);
			this.underAge.SetActive(false);
			this.calc.SetActive(false);
			this.calcError.SetActive(false);
			
			this.SetSubScribe ();
			
		}

		void Start ()
		{
			this.Publish("Topic.Temp.Request", "ModalItemBuyConfirm");
		}

		void SetSubScribe ()
		{
			this.Subscribe<Dictionary<string, object>>("Topic.Temp.Result.ModalItemBuyConfirm",
			                                       (Dictionary<string, object> param) => {
				this.confirmParam = param;
				var shopType = (ModalItemShop.ShopType)this.confirmParam ["shopType"].ToInt();
				this.NextModalJudgement(shopType);
			});

			this.Subscribe<VerifyType>("Item.ModalItemAgeVerification",
			                           (VerifyType verifyType) => {
				this.selectedType = verifyType;
				this.SetView();
			});

			this.Subscribe("Item.AgeVerifyCulcSucceed",  () =>
			{
				GamePlayerPrefs.Save(AgeVerifyCulc, "1");
			});

			this.Subscribe("Item.OpenConfirm", () =>
			{
				// Stores the parameters again under the same key, which ModalItemBuyConfirm
				// requests in its own Start.
				this.Publish("Topic.Temp.Set", "ModalItemBuyConfirm", confirmParam);
				
				StartCoroutine("OpenModal");
			});			
		}

		IEnumerator OpenModal ()
		{
			// Waits a frame so the close and open run outside the subscriber callback that started
			// this coroutine.
			yield return null;
			this.Publish("Modal.Close");
			this.Publish("Modal.Open", ButtonModalOpen.Modal.ModalItemBuyConfirm.ToString());
		}

		private bool IsNeedAgeVerification (ModalItemShop.ShopType shopType)
		{
			if (shopType == ModalItemShop.ShopType.Coin) {
				return true;
			}
			
			return false;
		}
		
		private void NextModalJudgement (ModalItemShop.ShopType shopType)
		{
			if (this.IsNeedAgeVerification (shopType)) {
				this.Publish("Item.ModalItemAgeVerification", VerifyType.Top);
				
			}  else {
				this.Publish("Item.OpenConfirm");
			}
		}

		bool IsAgeVerifyCulc ()
		{
			if (GamePlayerPrefs.KeyExists (AgeVerifyCulc) && GamePlayerPrefs.Get (AgeVerifyCulc) == "1") {
				return true;
			}

			// A recorded coin purchase counts as passing and is saved as the flag, so the next
			// check needs only the preference.
			if (GameData.userData.GetInt (Api.Key.CoinPurchase) > 0) {
				GamePlayerPrefs.Save (AgeVerifyCulc, "1");
				return true;
			}
			
			return false;
		}

		void SetView()
		{
			this.canvas.enabled = true;
			this.top.SetActive(false);
			this.underAge.SetActive(false);
			this.calc.SetActive(false);
			this.calcError.SetActive(false);
			switch (this.selectedType) {
			case VerifyType.Top:
				this.top.SetActive (true);			
				break;
			case VerifyType.UnderAge:
				this.underAge.SetActive(true);
				break;
			case VerifyType.Calc:
				if (this.IsAgeVerifyCulc ()) {
					this.Publish("Item.OpenConfirm");
				} else {
					this.calc.SetActive (true);
				}					
				break;
			case VerifyType.CalcError:
				this.calcError.SetActive(true);
				// After a wrong answer the close button's ButtonModalClose is disabled and a
				// ButtonModalCloseAll is added instead.
				this.buttonClose.gameObject.GetComponent<ButtonModalClose>().enabled = false;
				this.buttonClose.gameObject.AddComponent<ButtonModalCloseAll>();
				break;
			}
		}

	}
}
