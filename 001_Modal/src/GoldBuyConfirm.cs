/*
 * Shows a confirmation dialog for buying one gold-ball coin pack, then drives the store purchase
 * and the server grant. Display must run first. It caches the menu and session controllers,
 * resolves productId and coinNum from the payment_coin row matching recordId, fills the labels and
 * registers the purchase callbacks. The pay button starts ItemBuyStart, which checks the master
 * server, shows a transaction backdrop and hands productId to PurchaseController. The success
 * callback hashes the receipt and runs ItemBuy, which posts the receipt, stores the returned coin
 * totals and closes the dialog. The static pushTrigger blocks repeated taps until OnDestroy resets
 * it.
 */
using Metaps.Common;
using PurchaseManager;
using PurchaseManager.Android;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldBuyConfirm : DialogBase
{
	/// <summary>
	/// Id of the payment_coin master row to buy; it must be set before Display, which looks the row
	/// up by this id.
	/// </summary>
	public int recordId;
	/// <summary>
	/// When true, result and backdrop dialogs are parented under MutateMode and moved to the
	/// NGUIPanel layer; otherwise they go under PanelMenu.
	/// </summary>
	public bool isMutated;
	/// <summary>
	/// Coin count of the chosen pack, filled by Display; used in the prompt text and as the amount
	/// sent by the debug grant.
	/// </summary>
	private int coinNum;

	/// <summary>
	/// Store product id passed to PurchaseController.Excecution; empty until Display resolves it.
	/// </summary>
	private string productId = string.Empty;
	/// <summary>
	/// Transaction backdrop and its script are set together by OpenTransactionBackDialog and
	/// cleared together by CloseTransactionBackDialog.
	/// </summary>
	private GameObject background;
	private StoreTransactionBack storeTransactionBack;
	private MenuController menuController;
	private SessionSceneController sessionController;

	/// <summary>
	/// Static, so one flag is shared by every instance; the pay button sets it, and only OnDestroy
	/// clears it, so both buttons stay inert after a purchase starts.
	/// </summary>
	private static bool pushTrigger;

	/// <summary>
	/// Controllers are looked up only when not already cached, and either may stay null if its
	/// scene object is absent; every later use null-checks them.
	/// </summary>
	public void Display()
	{
		if(menuController == null)
		{
			GameObject target = GameObject.Find("MenuController");
			if(target != null) menuController = target.GetComponent<MenuController>();
		}
		if(sessionController == null)
		{
			GameObject target = GameObject.Find("SessionSceneController");
			if(target != null) sessionController = target.GetComponent<SessionSceneController>();
		}

		// Precondition: recordId must name an existing payment_coin row, since pc is read without
		// a null check.
		PaymentCoin pc = (PaymentCoin)GameData.masterData.GetList("payment_coin").Find(r => ((PaymentCoin)r).id == recordId);
		this.productId = pc.product_id;
		this.coinNum = pc.coin_num;

		UILabel uiLabel1 = this.transform.FindChild("string1_1").GetComponent<UILabel>();
		UILabel uiLabel4 = this.transform.FindChild("string1_4").GetComponent<UILabel>();
		uiLabel1.text = L10n.Format("きんのたま [ffd800]{0}[-]こを購入しますか？", this.coinNum);
		uiLabel4.text = L10n.Get("決済画面に移動します");

		// おまけ
		if(GameData.userData.additionalStore.ContainsKey("isCoinAddition") && bool.Parse(GameData.userData.additionalStore["isCoinAddition"].ToString()))
		{
			// Each bonus entry whose payment_coin_id equals recordId moves both main labels up 80
			// units and shows the bonus labels with its amount; if two entries matched, the labels
			// would move up 160 in total.
			var listAdditional = GameData.userData.additionalStore["CoinAdditionAmount"] as List<object>;
			foreach(Dictionary<string, object> data in listAdditional)
			{
				if(int.Parse(data["payment_coin_id"].ToString()) == recordId)
				{
					uiLabel1.transform.localPosition += new Vector3(0, 80, 0);
					uiLabel4.transform.localPosition += new Vector3(0, 80, 0);

					UILabel uiLabel5 = this.transform.FindChild("string1_5").GetComponent<UILabel>();
					UILabel uiLabel8 = this.transform.FindChild("string1_8").GetComponent<UILabel>();
					uiLabel5.text = L10n.Format("+今回はオマケ {0}こ付！", data["amount"].ToString());
					uiLabel8.text = L10n.Get("※おまけは、じゅしん箱から受け取れます。\n※おまけは「無償」に分類されます。");
					uiLabel5.gameObject.SetActive(true);
					uiLabel8.gameObject.SetActive(true);
				}
			}
		}

		//所持金額更新
		int totalNum = GameData.userData.GetInt(Api.Key.CoinSum);
		this.transform.Find("pos_gball/goldAmount").GetComponent<UILabel>().text = totalNum.ToString();
		this.transform.Find("string2").GetComponent<UILabel>().text = L10n.Get("きんのたま所持数");

		//debug
		if(Debug.isDebugBuild)
		{
			GameObject go = this.transform.FindChild("buttonDebug").gameObject;
			// The debug button is wired and shown only in debug builds.
			UIEventListener.Get(go).onClick = OnClickDebugBuy;
			go.SetActive(true);
		}

		// Registers this dialog to receive purchase results, then resumes the controller;
		// OnDestroy clears the registration.
		PurchaseController.SetCallback(CallbackPurchaseSucceed, CallbackPurchaseFailed);
		PurchaseController.Resume();
	}

	/// <summary>
	/// Returns null when the named object is not in the scene; the backdrop and debug paths fall
	/// back to LoginPanel in that case.
	/// </summary>
	private GameObject GetModalParent()
	{
		if(this.isMutated) return GameObject.Find("MutateMode");
		return GameObject.Find("PanelMenu");
	}

	public override void Close(GameObject go)
	{
		base.Close(go);
	}

	/*
	 * きんのたま購入確認ダイアログ キャンセル ボタン
	 */
	public void OnClickButton1()
	{
		// 連打防止
		if(GoldBuyConfirm.pushTrigger) return;

		// Cancel is refused once a purchase has started, because pushTrigger is checked first.
		AudioPlayer.PlaySingleSE("Cancel");
		this.Close(gameObject);
	}

	/*
	 * きんのたま購入確認ダイアログ お支払い ボタン
	 */
	public void OnClickButton2()
	{
		// 連打防止
		if(GoldBuyConfirm.pushTrigger) return;

		// If the controller reports that purchasing is unavailable, the tap is ignored without
		// setting pushTrigger, so the player can tap again.
		if(!PurchaseController.CanMakePurchase()) return;
		GoldBuyConfirm.pushTrigger = true;

		AudioPlayer.PlaySingleSE("Select");
		// Started by method name, so the coroutine name must match ItemBuyStart exactly.
		StartCoroutine("ItemBuyStart");
	}

	/// <summary>
	/// Detaches the purchase callbacks and releases the static tap guard, so the next confirmation
	/// dialog starts accepting taps.
	/// </summary>
	private void OnDestroy()
	{
		PurchaseController.ClearCallback();
		GoldBuyConfirm.pushTrigger = false;
	}

	/*
	 * 購入成功処理（コールバック）
	 */
	private void CallbackPurchaseSucceed(string receipt)
	{
		// An empty or null receipt is ignored, so no grant request is made.
		if(string.IsNullOrEmpty(receipt)) return;

		Dictionary<string, string> form = new Dictionary<string, string>();
		// Hash input is the receipt followed by a fixed suffix; its MD5 digest goes in
		// receipt_hash as a hex string next to the raw receipt.
		string check = string.Format("{0}.RECEIPT_HASH_SALT", receipt);
		form["receipt_data"] = receipt;
		form["receipt_hash"] = Util.BytesToHexString(Util.CalculateMD5(check));

		StartCoroutine(this.ItemBuy(form));
	}

	/*
	 * 購入失敗処理（コールバック）
	 */
	private void CallbackPurchaseFailed(string message)
	{
		// Failure shows the localized message, removes the backdrop and closes this dialog.
		this.OpenPurchaseResultDialog(UtilLanguage.GetTextPurchaseFailed(message));
		this.CloseTransactionBackDialog();
		this.Close(this.gameObject);
	}

	/*
	 * 購入開始
	 */
	private IEnumerator ItemBuyStart()
	{
		// プリレジアップを確認
		RequestController request = RequestController.Create(Api.RequestApi.MasterServer);
		// On request error, the player is sent back to the Menu scene and the store purchase is
		// never started.
		request.errorDialogParent = this.gameObject;
		yield return StartCoroutine(request.SendRequest());

		if(request.error)
		{
			// 購入フローに進まずTOPシーンへ戻す
			SceneLoader.LoadLevel("Menu");
			yield break;
		}

		this.OpenTransactionBackDialog();
		// One frame passes after opening the backdrop before the store purchase is executed.
		yield return null;

		PurchaseController.Excecution(productId);
	}

	/*
	 * 購入中の失敗コードからメッセージ取得
	 */
	private string GetApiFailedCodeMessage(Api.FailedCode code)
	{
		// Maps a receipt failure code to fixed English text; any code not listed gets the generic
		// text.
		switch(code)
		{
		case Api.FailedCode.ReceiptItemBuyValidationFailed :	return "Receipt Check Failed.";		// レシートチェック失敗
		case Api.FailedCode.ReceiptItemBuyNotFound :			return "Receipt Hash Not Found.";	// レシートハッシュ未検出
		case Api.FailedCode.ReceiptItemBuyRepugnant :			return "Receipt Hash Missmatch.";	// レシートハッシュ不正
		default :												return "Receipt Other Error.";		// 上記以外
		}
	}

	/*
	 * 購入実行
	 */
	private IEnumerator ItemBuy(Dictionary<string, string> form)
	{
		// Reuses the backdrop if it is still open, because OpenTransactionBackDialog returns early
		// when both fields are set.
		OpenTransactionBackDialog();

		RequestController request = null;
		bool isReceiptCheckError = false;
		bool isConnectionError = false;

		// Up to three attempts. Success breaks out of the loop. An ApiFailed error with any code
		// other than ReceiptItemBuyServerError is treated as final. Other errors wait one second
		// and retry. Example: three connection errors wait after attempts 0 and 1, and attempt 2
		// sets isConnectionError.
		for(int i = 0; i < 3; i++)
		{
			request = RequestController.Create(Api.RequestApi.ItemBuy, form);
			yield return StartCoroutine(request.SendRequest());

			if(!request.error)
			{
				break;
			}
			else if(request.errorType == RequestError.Type.ApiFailed)
			{
				// レシートチェックエラーは処理を区別する
				if(request.apiFailedCode != Api.FailedCode.ReceiptItemBuyServerError)
				{
					isReceiptCheckError = true;
					break;
				}
			}

			if(i < 2) yield return new WaitForSeconds(1.0f);
			else isConnectionError = true;
		}

		if(isReceiptCheckError || isConnectionError)
		{
			// Only receipt-check errors call OnFailedGrant; connection errors skip it. The message
			// uses the code from the last attempt.
			if(isReceiptCheckError) PurchaseController.OnFailedGrant();				// アプリ内の購入済みフラグをOFF

			this.OpenPurchaseResultDialog(UtilLanguage.GetTextPurchaseRequestFailed(request.apiFailedCode.ToString()));
			this.CloseTransactionBackDialog();
			this.Close(this.gameObject);
			yield break;
		}

		// The response must contain all three coin keys, because they are read by indexer and
		// copied into user data.
		PurchaseController.OnSucceedGrant();
		Dictionary<string, object> apiResult = request.apiResult;
		GameData.userData.Set(Api.Key.CoinPurchase, apiResult[Api.Key.CoinPurchase]);
		GameData.userData.Set(Api.Key.CoinGive, apiResult[Api.Key.CoinGive]);
		GameData.userData.Set(Api.Key.CoinSum, apiResult[Api.Key.CoinSum]);

		//確認番号
		if(apiResult.ContainsKey(Api.Key.InquiryPermit))
		{
			string inquryPermit = apiResult[Api.Key.InquiryPermit].ToString();
			// Saved only when the value differs from the stored one, which avoids a needless prefs
			// write.
			if(inquryPermit != GamePlayerPrefs.Get(GamePlayerPrefs.InquiryPermit))
				GamePlayerPrefs.Save(GamePlayerPrefs.InquiryPermit, inquryPermit);
		}

		if(menuController != null)
		{
			menuController.UserInfoUpdate();
			if(menuController.isCoinAddition) // おまけ
			{
				// The bonus refresh is awaited, so the success alert appears only after it
				// finishes.
				yield return StartCoroutine(menuController.PreUpdate());
			}
		}
		if(sessionController != null) sessionController.UserInfoUpdate();

		// きんのたま購入完了ダイアログの代用
		Dictionary<string, string> viewMessage = UtilLanguage.GetTextPurchaseSucceed();
		Binding.AlertView(viewMessage["title"], viewMessage["body"]);
		this.CloseTransactionBackDialog();

		// このダイアログを閉じる
		this.Close(this.gameObject);
	}

	/// <summary>
	/// Re-layers a dialog only in mutated mode; a null dialog is ignored.
	/// </summary>
	private void SetDialogLayer(GameObject dialog)
	{
		if(dialog == null) return;
		if(!this.isMutated) return;
		Util.ChangeLayersRecursively(dialog.transform, "NGUIPanel");
	}

	/*
	 * デバッグビルド用の金のタマ購入機能（加算のみ）
	 */
	private void OnClickDebugBuy(GameObject go)
	{
		// Repeats the debug-build check, so this handler does nothing in release builds even if
		// invoked.
		if(!Debug.isDebugBuild) return;

		Dictionary<string, object> dataObject = new Dictionary<string, object>();
		Dictionary<string, object> param = new Dictionary<string, object>();
		param["coin"] = this.coinNum;
		dataObject.Add("ptn", "add_coin_give_plus_500");
		dataObject.Add("params", param);

		// Started by name with the request data as its argument.
		StartCoroutine("DebugUpdate", dataObject);
	}

	private IEnumerator DebugUpdate(Dictionary<string, object> dataObject)
	{
		if(!Debug.isDebugBuild) yield break;

		RequestController request = RequestController.Create(Api.RequestApi.DebugUpdate, dataObject);
		request.errorDialogParent = this.gameObject;
		// Automatic API error dialogs are turned off, so an error is shown explicitly through
		// OpenErrorDailog and the coroutine stops.
		request.openErrorDialogApi = false;
		yield return StartCoroutine(request.SendRequest());

		if(request.error)
		{
			request.OpenErrorDailog();
			yield break;
		}

		Dictionary<string, object> apiResult = request.apiResult;
		GameData.userData.Set(Api.Key.CoinPurchase, apiResult[Api.Key.CoinPurchase]);
		GameData.userData.Set(Api.Key.CoinGive, apiResult[Api.Key.CoinGive]);
		GameData.userData.Set(Api.Key.CoinSum, apiResult[Api.Key.CoinSum]);

		yield return null;

		if(menuController != null)
		{
			menuController.UserInfoUpdate();
			if(menuController.isCoinAddition) // おまけ
			{
				yield return StartCoroutine(menuController.PreUpdate());
			}
		}
		if(sessionController != null) sessionController.UserInfoUpdate();

		GameObject parent = this.GetModalParent();
		// Falls back to LoginPanel when neither MutateMode nor PanelMenu is found.
		if(parent == null) parent = GameObject.Find("LoginPanel");

		GameObject child = DialogController.Open(parent, "Gold/GoldBuyComplete", false);
		this.SetDialogLayer(child);
		// Waits one frame after opening before looking up the completion dialog's script under
		// DialogChild.
		yield return null;

		GoldBuyComplete panelScript = child.transform.Find("DialogChild").GetComponent<GoldBuyComplete>();
		panelScript.Display(this.coinNum);

		// このダイアログを閉じる
		this.Close(this.gameObject);
	}

	private void OpenPurchaseResultDialog(string resultMessage)
	{
		GameObject parent = this.GetModalParent();
		// The result dialog is opened under GetModalParent's result without a LoginPanel fallback.
		GameObject outer = DialogController.Open(parent, "Common", false);
		outer.transform.FindChild(DialogBase.childName).GetComponent<DialogCommon>().Display(resultMessage);
		this.SetDialogLayer(outer);
	}

	private void OpenTransactionBackDialog()
	{
		// Opens at most one backdrop; a second call while both fields are set does nothing.
		if(this.background != null && this.storeTransactionBack != null) return;

		GameObject parent = this.GetModalParent();
		if(parent == null) parent = GameObject.Find("LoginPanel");
		this.background = DialogController.Open(parent, "StoreTransactionBack", false);
		this.storeTransactionBack = this.background.transform.FindChild(DialogBase.childName).GetComponent<StoreTransactionBack>();
		this.SetDialogLayer(this.background);
	}

	private void CloseTransactionBackDialog()
	{
		if(this.background != null && this.storeTransactionBack != null)
			this.storeTransactionBack.Close(this.background);
		// Fields are reset even if the backdrop was already gone, so the next open always creates
		// a fresh one.
		this.background = null;
		this.storeTransactionBack = null;
	}
}
