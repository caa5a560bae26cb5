/*
 * Shows the buy confirmation and runs the purchase. The modal requests its stored parameters in
 * Start, then attaches a coin or medal component that reads shopType and shopItemNo, writes the
 * prompt and wires the OK button. Both flows disable OK and the HUD buttons, publish
 * Shop.Api.Request.MasterServer, and continue when the matching result arrives. Coins go through
 * PurchaseController and a receipt request, and medals through a server request by id. Each flow
 * ends by re-enabling the buttons, publishing Item.Event.Result and replacing this modal with
 * ModalItemBuyComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Kuchen;
using System.Collections.Generic;
using Api;

namespace Modal
{
	public class ModalItemBuyConfirm : ModalBase
	{				
		/// <summary>
		/// Set only from the Temp result, and read by the attached coin or medal component and by
		/// OpenComplete.
		/// </summary>
		public ModalItemShop.ShopType shopType { get; private set; }
		public int shopItemNo { get; private set; }

        public Text textConfirm;
        public Button buttonOk;
        public Button buttonDebugBuy;

		public Text textAmountDescription;
		public Text textAmount;
		public GameObject main;
		public GameObject purchaseTransactionBack;
		
		protected override void OnAwake()
		{		
			
			this.Subscribe<Dictionary<string, object>>("Topic.Temp.Result.ModalItemBuyConfirm",
			                                           (Dictionary<string, object> param) => {
				this.shopType = (ModalItemShop.ShopType)param ["shopType"].ToInt();
				this.shopItemNo = param ["shopItemNo"].ToInt();
				this.SetView();
				
			});
			
			// Release builds destroy the debug button and null the field, so the coin view's null
			// check skips wiring it.
			if (!Debug.isDebugBuild) {
				Destroy(this.buttonDebugBuy.gameObject);
				this.buttonDebugBuy = null;
			}
		
		}
	
		void Start ()
		{
			this.Publish("Topic.Temp.Request", "ModalItemBuyConfirm");

		}

		void SetView ()
		{
			// Bag and any other type get no component, so no prompt text is written and OK gets no
			// listener.
			switch (shopType) {
			case ModalItemShop.ShopType.Coin:
				this.gameObject.AddComponent<ModalItemBuyConfirmCoin>();
				break;
			case ModalItemShop.ShopType.Medal:
				this.gameObject.AddComponent<ModalItemBuyConfirmMedal>();
				break;
			}
			this.textAmountDescription.text = L10n.Get("きんのたま所持数");
			this.textAmount.text = GameData.userData.GetCoinFull().ToString();
		}

		
	}

	[RequireComponent (typeof(ModalItemBuyConfirm))]
	public abstract class ModalItemBuyConfirmBase : MonoBehaviour {

		protected ModalItemBuyConfirm confirm;
		
		/// <summary>
		/// Awake precedes Start, so confirm is set before the subclass Start reads shopItemNo from
		/// it.
		/// </summary>
		void Awake ()
		{
			this.confirm = this.GetComponent<ModalItemBuyConfirm>();
		}
		
		protected void ReflectParameter()
		{
			this.Publish("Item.Event.Result");
		}
		
		protected void OpenComplete ()
		{
			// shopType goes in as an int, matching the ToInt cast that ModalItemBuyComplete
			// applies when reading it back.
			var parameter = new Dictionary<string, object> {
				{"shopType", (int)this.confirm.shopType}, {"shopItemNo", this.confirm.shopItemNo}
			};
			
			this.Publish("Topic.Temp.Set", "ModalItemBuyComplete", parameter);
			this.Publish("Modal.Close");
			this.Publish("Modal.Open", ButtonModalOpen.Modal.ModalItemBuyComplete.ToString());
		}
		
		protected void OnClickDebugBuy()
		{
		}

		
		protected IEnumerator DebugUpdate (Dictionary<string, object> dataObject)
		{
			if (!Debug.isDebugBuild) {
				yield break;
			}


			
			// Runs only in debug builds. Errors are shown by the explicit OpenErrorDailog call,
			// because openErrorDialogApi is turned off.
			var request = RequestController.Create (	Api.RequestApi.DebugUpdate, dataObject);
			request.errorDialogParent =	this.gameObject;
			request.openErrorDialogApi = false;
			yield return StartCoroutine (request.SendRequest ());
			if (request.error) {
				request.OpenErrorDailog ();
				yield break;
			}
			
			var apiResult = request.apiResult;
			// Copies the three coin totals the server returns into the local user data before
			// announcing completion.
			GameData.userData.Set(Key.CoinPurchase, apiResult[Key.CoinPurchase]);
			GameData.userData.Set(Key.CoinGive, apiResult[Key.CoinGive]);
			GameData.userData.Set(Key.CoinSum, apiResult[Key.CoinSum]);
			
			yield return null;
			
			this.Publish("Item.Event.Result.Complete");
			
			yield return new WaitForSeconds(1);
		}

	}
	
	[RequireComponent (typeof(ModalItemBuyConfirm))]
	public class ModalItemBuyConfirmCoin : ModalItemBuyConfirmBase
	{		
		private PaymentCoin paymentCoin;

		/// <summary>
		/// The product row is looked up by shopItemNo first, because SetView reads its coin_num and
		/// ItemBuyStart reads its product_id.
		/// </summary>
		void Start ()
		{
			var paymentCoinList = GameData.masterData.GetList("payment_coin");
			var paymentCoinDictionary = paymentCoinList.Find(d => d["id"].ToInt() == this.confirm.shopItemNo);
			this.paymentCoin = (PaymentCoin)paymentCoinDictionary;
		
			this.SetSubscribe ();
			this.SetView();
		}
		
		void SetView ()
		{
            this.confirm.textConfirm.text = L10n.Format ("きんのたま <color=#ffd800>{0}</color>こを購入しますか？", this.paymentCoin.coin_num);
            this.confirm.textConfirm.text += "\n";
            this.confirm.textConfirm.text += L10n.Get("決済画面に移動します");
			if (this.confirm.buttonDebugBuy != null) {
				this.confirm.buttonDebugBuy.onClick.AddListener(this.OnClickDebugBuy);
				this.confirm.buttonDebugBuy.enabled = true;
			}

			// Callbacks are registered before Resume and cleared again in OnDestroy.
			PurchaseController.SetCallback(CallbackPurchaseSucceed, CallbackPurchaseFailed);
			PurchaseController.Resume();

			this.confirm.buttonOk.onClick.AddListener(this.OnClickOk);
		}

		void OnClickOk()
		{
			// The HUD buttons come back on in ItemBuyComplete or CallbackPurchaseFailed, but OK
			// comes back only in ItemBuyComplete.
			this.confirm.buttonOk.enabled = false;
			this.Publish<bool>("Button.SetEnabled", false);
			this.Publish("Shop.Api.Request.MasterServer");
		}

		void CallbackPurchaseSucceed (string receipt)
		{	
			this.OpenTransactionBackDialog();

			// With an empty receipt the wait overlay stays shown and no grant request is sent.
			if (string.IsNullOrEmpty(receipt)) {
				return;
			}

			var parameter = new Dictionary<string, object>();
			// The hash is the MD5 of the receipt followed by a fixed suffix, sent as hex next to
			// the receipt.
			var str = string.Format("{0}.RECEIPT_HASH_SALT", receipt);
			parameter["receipt_data"] = receipt;
			parameter["receipt_hash"] = Util.BytesToHexString(Util.CalculateMD5(str));
			this.Publish<Dictionary<string, object>>("Shop.Api.Request.ModalItemBuyConfirmCoin", parameter);
		}

		void CallbackPurchaseFailed(string message)
		{
			//	購入失敗の場合 購入モーダルを閉じる
			this.Publish("Modal.Close");
			
			this.Publish<string>("Error.WithMessage", UtilLanguage.GetTextPurchaseFailed(message));

			//	HUDのきんのたまボタンのタップ有効化
			this.Publish<bool>("Button.SetEnabled", true);
		}

		void SetSubscribe()
		{
			// Each MasterServer result starts a new store purchase. Because of Once, only the
			// first coin result is handled.
			this.Subscribe("Shop.Api.Result.MasterServer", () => {
				StartCoroutine("ItemBuyStart");
			});

			this.Subscribe("Shop.Api.Result.ModalItemBuyConfirmCoin", () => {
				StartCoroutine("ItemBuyComplete");
			}).Once();

		}
		IEnumerator ItemBuyStart ()
		{
			this.OpenTransactionBackDialog();

			yield return null;

			// The store purchase starts one frame after the wait overlay is switched on.
			PurchaseController.Excecution(this.paymentCoin.product_id);


		}

		IEnumerator ItemBuyComplete ()
		{
			// The grant is acknowledged to PurchaseController before completion is announced and
			// the success alert is shown.
			PurchaseController.OnSucceedGrant();

			yield return null;
			
			this.Publish("Item.Event.Result.Complete");
			
			yield return null;

			var viewMessage = UtilLanguage.GetTextPurchaseSucceed();			
			Binding.AlertView(viewMessage["title"], viewMessage["body"]);
			
			//	購入トランザクション待ちダイアログを閉じる
			this.CloseTransactionBackDialog();
			
			//	完了リクエストボタンタップイベント有効化
			this.confirm.buttonOk.enabled = true;
			
			//	HUDのきんのたまボタンのタップ有効化
			this.Publish<bool>("Button.SetEnabled", true);
			
			//	スコア反映 -> 購入完了モーダルオープン
			this.ReflectParameter();
			this.OpenComplete ();
			
			yield break;
		}

		void OpenTransactionBackDialog()
		{
			this.confirm.purchaseTransactionBack.SetActive(true);
		}

		void CloseTransactionBackDialog()
		{
			this.confirm.purchaseTransactionBack.SetActive(false);
		}

		void OnDestroy()
		{
			PurchaseController.ClearCallback();
		}
	}
	
	[RequireComponent (typeof(ModalItemBuyConfirm))]
	public class ModalItemBuyConfirmMedal : ModalItemBuyConfirmBase
	{		
		private CoinItem masterData;

		void Start()
		{
			var list = GameData.masterData.GetList("coin_item");
			// Medals are the coin_item rows with shop_id 1000, and shopItemNo picks one of them by
			// id.
			var fileteredList = list.FindAll(d => d["shop_id"].ToInt() == 1000);
			var itemDictionary = fileteredList.Find(d => d["id"].ToInt() == this.confirm.shopItemNo);	
			this.SetSubscribe();
			this.masterData = (CoinItem)itemDictionary;
			this.SetView();
		}

		void SetSubscribe ()
		{
			// The master-server result triggers the medal purchase request, which carries only the
			// row id.
			this.Subscribe("Shop.Api.Result.MasterServer", () => {
				this.Publish("Shop.Api.Request.ModalItemBuyConfirmMedal",
			             new Dictionary<string, object> { {"id", this.masterData.id } });
			});
			
			this.Subscribe("Shop.Api.Result.ModalItemBuyConfirmMedal", () => {
				StartCoroutine("RequestComplete");
			}).Once();
		}

		//	セットアップ
		void SetView()
		{
            this.confirm.textConfirm.text = L10n.Format("きんのたま <color=#ffd800>{0}</color>こで\nメダル <color=#ffd800>{1}</color>枚を購入しますか？", this.masterData.coin_price, this.masterData.num);
			this.confirm.buttonOk.onClick.AddListener(this.OnClickOk);
		}

		//	ショップ購入マスターデータバリデート
		bool IsValidate()
		{
			// For example, CoinSum 50 against coin_price 60 fails, so OnClickOk returns without a
			// message and OK stays enabled.
			if (GameData.userData.GetInt(Key.CoinSum) >= this.masterData.coin_price) {
				return true;
			}
			return false;
		}

		void OnClickOk ()
		{
			if (!this.IsValidate ()) {
				return;
			}			
			this.confirm.buttonOk.enabled = false;
			this.Publish<bool>("Button.SetEnabled", false);
			this.Publish("Shop.Api.Request.MasterServer");
		}

		
		/// <summary>
		/// Unlike the coin flow there is no store step or alert; completion only re-enables the
		/// buttons and opens the result modal.
		/// </summary>
		IEnumerator RequestComplete ()
		{
			this.Publish("Item.Event.Result.Complete");
			yield return null;
			
			this.confirm.buttonOk.enabled = true;
			this.Publish<bool>("Button.SetEnabled", true);
			
			this.ReflectParameter();
			this.OpenComplete();
			
			
			yield break;

		}

	}
}
