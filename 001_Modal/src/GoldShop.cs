/*
 * Runs the gold-ball shop panel. Start lays out the tab buttons, fills one button per payment_coin
 * record with its name, price and any bonus, and wires five pack buttons to OpenConfirm. Update
 * shows the tab buttons once isButtonView is false, and while a bonus campaign runs it refreshes
 * the remaining-time label, clearing the bonus marks once the campaign flag is gone. A pack tap
 * runs PurchaseStatusCheck, which asks the server for the purchase maintenance status and then
 * opens age verification or a maintenance message. isOnClick gates closing, tab switching and
 * confirmation; it stays false until Start finishes and during each status check.
 */
using Metaps;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoldShop : DialogBase
{
	/// <summary>
	/// When false, the next Update shows the tab buttons once; openers such as GoldShortage set it
	/// false.
	/// </summary>
	public bool isButtonView;
	/// <summary>
	/// Set in Start when the free-item button should appear; SetViewButton then reveals it.
	/// </summary>
	public bool freeItemGetButtonView;
	private GameObject freeItemGetButtonObj;
	/// <summary>
	/// Mutated mode hides all tab buttons, suppresses the free-item button and moves opened dialogs
	/// to the NGUIPanel layer.
	/// </summary>
	public bool isMutated;
	/// <summary>
	/// Invoked by Close before closing, but not by the tab switches, which call base.Close
	/// directly.
	/// </summary>
	public ClickCloseEvent clickCloseEvent;

	private UILabel uiRemaintime;
	private bool isCoinAddition;
	/// <summary>
	/// Tap gate: false until Start completes and while PurchaseStatusCheck is running.
	/// </summary>
	private bool isOnClick;

	protected override void Awake()
	{
	}

	protected override void Start()
	{
		// Shows the maintenance board first if purchasing is already known to be under
		// maintenance.
		MaintePurchase();

		// Without an active starter set, the three remaining tabs are re-spaced to x -230, 0 and
		// 230 and the set tab is hidden.
		if(!GameData.userData.additionalStore.ContainsKey("isStarterSet") || !bool.Parse(GameData.userData.additionalStore["isStarterSet"].ToString()))
		{
			this.transform.Find("goldButton").transform.localPosition = new Vector3(-230, 178, 0);
			this.transform.Find("medalButton").transform.localPosition = new Vector3(0, 178, 0);
			this.transform.Find("bagButton").transform.localPosition = new Vector3(230, 178, 0);
			this.transform.Find("setButton").gameObject.SetActive(false);
		}
		// おまけ
		if(!GameData.userData.additionalStore.ContainsKey("isCoinAddition") || !bool.Parse(GameData.userData.additionalStore["isCoinAddition"].ToString()))
		{
			this.transform.FindChild("Remaintime").gameObject.SetActive(false);
		}
		else
		{
			this.uiRemaintime = this.transform.FindChild("Remaintime/Label").gameObject.GetComponent<UILabel>();
			this.isCoinAddition = true;
		}

		UILabel uiLabelDescription, uiLabelTitle, uiLabelPrice;
		foreach(PaymentCoin record in GameData.masterData.GetList("payment_coin"))
		{
			// Each record needs a child named button plus its id, with label, description, price
			// and addition children; for example, record 3 uses button3/price.
			uiLabelTitle = this.transform.FindChild(string.Format("button{0}/label", record.id)).gameObject.GetComponent<UILabel>();
			uiLabelDescription = this.transform.FindChild(string.Format("button{0}/description", record.id)).gameObject.GetComponent<UILabel>();
			uiLabelPrice = this.transform.FindChild(string.Format("button{0}/price", record.id)).gameObject.GetComponent<UILabel>();

			uiLabelTitle.text = record.name;
			uiLabelDescription.text = string.Empty;
			uiLabelPrice.text = record.price;

			// おまけ
			if(!this.isCoinAddition)
			{
				this.transform.FindChild(string.Format("button{0}/addition", record.id)).gameObject.SetActive(false);
			}
			else
			{
				bool isAddition = false;
				var listAdditional = GameData.userData.additionalStore["CoinAdditionAmount"] as List<object>;
				// If several bonus entries match one record, the last amount written wins; a
				// record with no match has its addition mark hidden.
				foreach(Dictionary<string, object> data in listAdditional)
				{
					if(int.Parse(data["payment_coin_id"].ToString()) == record.id)
					{
						isAddition = true;
						uiLabelDescription.text = L10n.Format("(+{0}こ)", data["amount"].ToString());
					}
				}

				if(!isAddition) this.transform.FindChild(string.Format("button{0}/addition", record.id)).gameObject.SetActive(false);
			}
		}

		this.freeItemGetButtonObj = this.transform.FindChild("freeItemGet").gameObject;
		// The free-item button is hidden here even when enabled; SetViewButton shows it later, and
		// it never appears in mutated mode.
		if(GameData.adData.free_item_metaps && this.freeItemGetButtonObj && !this.isMutated)
		{
			this.freeItemGetButtonView = true;
			this.freeItemGetButtonObj.SetActive(false);
		}

		GameObject Bg = this.transform.FindChild("BG/Button").gameObject;
		GameObject button1 = this.transform.FindChild("button1").gameObject;
		GameObject button2 = this.transform.FindChild("button2").gameObject;
		GameObject button3 = this.transform.FindChild("button3").gameObject;
		GameObject button4 = this.transform.FindChild("button4").gameObject;
		GameObject button5 = this.transform.FindChild("button5").gameObject;

		// Only buttons 1 to 5 are wired, whatever the number of payment_coin records.
		UIEventListener.Get(Bg).onClick = this.Close;
		UIEventListener.Get(button1).onClick = OnClickButton1;
		UIEventListener.Get(button2).onClick = OnClickButton2;
		UIEventListener.Get(button3).onClick = OnClickButton3;
		UIEventListener.Get(button4).onClick = OnClickButton4;
		UIEventListener.Get(button5).onClick = OnClickButton5;

		this.isOnClick = true;
	}

	private void SetViewButton()
	{
		// Runs once, from Update, after isButtonView has been reset.
		if(this.freeItemGetButtonView) this.freeItemGetButtonObj.SetActive(true);

		GameObject goldButton = this.transform.FindChild("goldButton").gameObject;
		GameObject medalButton = this.transform.FindChild("medalButton").gameObject;
		GameObject bagButton = this.transform.FindChild("bagButton").gameObject;
		GameObject setButton = this.transform.FindChild("setButton").gameObject;

		if(this.isMutated)
		{
			goldButton.SetActive(false);
			medalButton.SetActive(false);
			bagButton.SetActive(false);
			setButton.SetActive(false);
		}
		else
		{
			goldButton.SetActive(true);
			medalButton.SetActive(true);
			bagButton.SetActive(true);
			// The set tab is shown only while the starter set flag is true.
			if(GameData.userData.additionalStore.ContainsKey("isStarterSet") && bool.Parse(GameData.userData.additionalStore["isStarterSet"].ToString()))
			{
				setButton.SetActive(true);
			}
		}
	}

	protected override void Update()
	{
		if(this.isButtonView == false)
		{
			this.isButtonView = true;
			this.SetViewButton();
		}

		// おまけ
		if(this.isCoinAddition)
		{
			// When the campaign flag disappears mid-view, all bonus text and marks are cleared
			// once, and isCoinAddition is set false to stop further checks.
			if(!GameData.userData.additionalStore.ContainsKey("isCoinAddition") || !bool.Parse(GameData.userData.additionalStore["isCoinAddition"].ToString()))
			{
				this.transform.FindChild("Remaintime").gameObject.SetActive(false);
				foreach(PaymentCoin record in GameData.masterData.GetList("payment_coin"))
				{
					this.transform.FindChild(string.Format("button{0}/description", record.id)).gameObject.GetComponent<UILabel>().text = string.Empty;
					this.transform.FindChild(string.Format("button{0}/addition", record.id)).gameObject.SetActive(false);
				}
				this.isCoinAddition = false;
			}
			else
			{
				// CoinAdditionLimit is parsed as an int every frame and formatted as remaining
				// time.
				this.uiRemaintime.text = Util.LastTimestampText(int.Parse(GameData.userData.additionalStore["CoinAdditionLimit"].ToString()));
			}
		}
	}

	private void OnDestroy()
	{
	}

	public override void Close(GameObject go)
	{
		// Closing is refused while a status check is running or before Start ends.
		if(!this.isOnClick) return;
		if(this.clickCloseEvent != null) this.clickCloseEvent();

		AudioUtil.RandomPlaySingleVoice(AudioUtil.Words.Close);
		base.Close(go);
	}

	public void OnClickButton1(GameObject go)
	{
		OpenConfirm(1);
	}

	public void OnClickButton2(GameObject go)
	{
		OpenConfirm(2);
	}

	public void OnClickButton3(GameObject go)
	{
		OpenConfirm(3);
	}
	
	public void OnClickButton4(GameObject go)
	{
		OpenConfirm(4);
	}

	public void OnClickButton5(GameObject go)
	{
		OpenConfirm(5);
	}

	public void OnClickButton6()
	{
	}

	public void OnClickButton7()
	{
	}

	public void OnClickFreeItemGetButton()
	{
		ShowAndroidOfferWall();
	}

	private void ShowAndroidOfferWall()
	{
		// Util.CheckRatioCaReward picks which offer wall opens.
		if ( Util.CheckRatioCaReward() ) {
			ShowCaRewardWall();
		} else {
			ShowMetapsWall();
		}
	}

	private void ShowMetapsWall()
	{
		// The offer wall is keyed by the player's user id as a string.
		MetapsSDK.ViewWall(GameData.acountData.userId.ToString());
	}

	private void ShowCaRewardWall()
	{
		CAReward.Show();
	}

	/// <summary>
	/// Falls back from PanelMenu to LoginPanel; if neither exists, it closes this shop and returns
	/// null.
	/// </summary>
	private GameObject GetModalParent()
	{
		if(this.isMutated)
		{
			return GameObject.Find("MutateMode");
		}

		GameObject modalParent = GameObject.Find("PanelMenu");
		if(modalParent == null) modalParent = GameObject.Find("LoginPanel");
		if(modalParent == null) this.Close(gameObject);

		return modalParent;
	}

	public void OnClickMedalButton()
	{
		if(!this.isOnClick) return;

		AudioUtil.RandomPlaySingleVoice(AudioUtil.Words.Medal);

		GameObject modalParent = this.GetModalParent();
		DialogController.Open(modalParent, "Medal/MedalShop", false);
		// base.Close skips this class's Close, so no close voice plays and clickCloseEvent is not
		// invoked.
		base.Close(this.gameObject);
	}

	public void OnClickBagButton()
	{
		if(!this.isOnClick) return;

		AudioUtil.RandomPlaySingleVoice(AudioUtil.Words.Bag);

		GameObject modalParent = this.GetModalParent();
		DialogController.Open(modalParent, "Bag/BagShop", false);
		base.Close(this.gameObject);
	}

	public void OnClickSetButton()
	{
		if(!this.isOnClick) return;

		// セットボタンが表示されている状態なら実行
		if(GameData.userData.additionalStore.ContainsKey("isStarterSet") && bool.Parse(GameData.userData.additionalStore["isStarterSet"].ToString()))
		{
			GameObject modalParent = this.GetModalParent();
			DialogController.Open(modalParent, "Set/SetShop", false);
			base.Close(this.gameObject);
		}
	}

	private void OpenConfirm(int num)
	{
		StartCoroutine(PurchaseStatusCheck(num));
	}

	private IEnumerator PurchaseStatusCheck(int num)
	{
		if(!this.isOnClick) yield break;
		// Blocks further taps until the check finishes.
		this.isOnClick = false;

		Dictionary<string, string> data = new Dictionary<string, string>();
		data["pattern"] = ((int)GameData.MaintePattern.Purchase).ToString();
		RequestController req = RequestController.Create(Api.RequestApi.MaintenanceStatus, data);
		req.errorDialogParent = this.gameObject;
		// Automatic error dialogs are off; on error it shows one explicitly, re-enables taps and
		// stops.
		req.openErrorDialogHttp = false;
		req.openErrorDialogApi = false;
		yield return StartCoroutine(req.SendRequest());
		if(req.error)
		{
			req.OpenErrorDailog();
			this.isOnClick = true;
			yield break;
		}

		// An empty message means purchasing is open; any text is a maintenance notice.
		string mainteMessage = req.apiResult["message"].ToString();
		yield return null;

		GameObject openDialog = null;
		// 購入停止中でないなら成人確認ダイアログへ
		if(string.IsNullOrEmpty(mainteMessage))
		{
			foreach(PaymentCoin record in GameData.masterData.GetList("payment_coin"))
			{
				// Age verification opens only if num matches a record; otherwise openDialog stays
				// null and nothing opens.
				if(record.id == num)
				{
					openDialog = DialogController.Open(this.gameObject, "AgeVerification", false);
					AgeVerification panelScript = openDialog.transform.Find(DialogBase.childName).GetComponent<AgeVerification>();
					panelScript.num = num;
					panelScript.isMutated = this.isMutated;
					break;
				}
			}
		}
		else
		{
			openDialog = DialogController.Open(this.gameObject, "Common", false);
			openDialog.transform.FindChild(DialogBase.childName).GetComponent<DialogCommon>().Display(mainteMessage);
			// Stores the notice globally and reruns MaintePurchase, so the maintenance board can
			// appear on this shop.
			GameData.mainteMessagePurchase = mainteMessage;
			this.MaintePurchase();
		}

		yield return null;
		// Re-layering waits one frame after opening the dialog.
		if(this.isMutated && openDialog != null) Util.ChangeLayersRecursively(openDialog.transform, "NGUIPanel");
		yield return null;

		// A short extra delay passes before taps are accepted again.
		yield return new WaitForSeconds(0.1f);
		this.isOnClick = true;
	}

	public void regal()
	{
		AudioPlayer.PlaySingleSE("Select");	
		// Opens the Houritu dialog as a child of this shop and re-layers it in mutated mode.
		GameObject child = DialogController.Open(gameObject, "Houritu", false);
		if(isMutated)
		{
			Util.ChangeLayersRecursively(child.transform, "NGUIPanel");
		}
	}

	private void MaintePurchase()
	{
		// Shows the board and its label only when purchase maintenance is active; it never hides
		// them.
		if(GameData.IsMaintenance(GameData.MaintePattern.Purchase))
		{
			GameObject maintenactMessageBoad = this.transform.FindChild("BG/InnerOn").gameObject;
			GameObject maintenactMessage = this.transform.FindChild("BG/InnerOnLabel").gameObject;
			maintenactMessage.GetComponent<UILabel>().text = GameData.MainteMessase(GameData.MaintePattern.Purchase);
			maintenactMessageBoad.SetActive(true);
			maintenactMessage.SetActive(true);
		}
	}
}
