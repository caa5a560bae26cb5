/*
 * Dialog shown when the player lacks gold balls. It sets its texts on Awake, and on the first
 * Update after isButtonView is false it shows either the default button pair or, when free-item
 * ads are on and defaultButtonView is off, the free-item and shop buttons. Going to the shop opens
 * GoldShop under MutateMode, PanelMenu or LoginPanel and closes this dialog. CloseWindow also
 * re-activates ScrollView and ArrowPanel two levels up.
 */
using Metaps;
using UnityEngine;

public class GoldShortage : DialogBase
{
	public bool isButtonView;
	public bool defaultButtonView;
	public bool isMutated;
	public ClickCloseEvent clickCloseEvent;
	/// <summary>
	/// Called before the shop opens, only in non-mutated mode.
	/// </summary>
	public DelegateOnClickGoldShop clickGoldShop;

	private GameObject button1;
	private GameObject button2;
	private GameObject freeItemGet;
	private GameObject shopBtn;

	protected override void Awake()
	{
		this.button1 = this.transform.FindChild("button1").gameObject;
		this.button2 = this.transform.FindChild("button2").gameObject;
		this.freeItemGet = this.transform.FindChild("freeItemGet").gameObject;
		this.shopBtn = this.transform.FindChild("shopBtn").gameObject;

		UILabel uiLabel1 = this.transform.FindChild("string1").GetComponent<UILabel>();
		UILabel uiLabel2 = this.transform.FindChild("string2").GetComponent<UILabel>();
		UILabel uiLabel3 = this.transform.FindChild("string3").GetComponent<UILabel>();
		uiLabel1.text = L10n.Get("きんのたまが足りません。");
		uiLabel2.text = L10n.Get("きんのたまショップへ行く？");
		uiLabel3.text = L10n.Get("※13さいみまん\nゲーム内できんのたまの購入はできません。");
	}

	private void SetViewButton()
	{
		// All four buttons are hidden first, so exactly one pair ends up visible.
		this.button1.SetActive(false);
		this.button2.SetActive(false);
		this.freeItemGet.SetActive(false);
		this.shopBtn.SetActive(false);

		if(this.defaultButtonView)
		{
			this.button1.SetActive(true);
			this.button2.SetActive(true);
		}
		else if(GameData.adData.free_item_metaps)
		{
			this.freeItemGet.SetActive(true);
			this.shopBtn.SetActive(true);
		}
		else
		{
			this.button1.SetActive(true);
			this.button2.SetActive(true);
		}
	}

	protected override void Update()
	{
		if(this.isButtonView == false)
		{
			this.isButtonView = true;
			this.SetViewButton();
		}
	}

	public override void Close(GameObject go)
	{
		if(this.clickCloseEvent != null) this.clickCloseEvent();
		base.Close(go);
	}

	public void OnClickButton2()
	{
		// オンラインストアへ
		if(this.isMutated)
		{
			GameObject modalParent = GameObject.Find("MutateMode");
			GameObject child = DialogController.Open(modalParent, "Gold/GoldShop", false);
			Util.ChangeLayersRecursively(child.transform, "NGUIPanel");

			// The mutated shop gets this dialog's close event and is told to show its tabs on its
			// next Update.
			GoldShop goldShop = child.transform.FindChild(DialogBase.childName).GetComponent<GoldShop>();
			goldShop.isMutated = true;
			goldShop.isButtonView = false;
			goldShop.clickCloseEvent = this.clickCloseEvent;
		}
		else
		{
			GameObject modalParent = GameObject.Find("PanelMenu");
			if(modalParent == null) modalParent = GameObject.Find("LoginPanel");
			// Non-mutated mode does not pass clickCloseEvent to the shop.
			if(this.clickGoldShop != null) this.clickGoldShop();
			DialogController.Open(modalParent, "Gold/GoldShop", false);
		}

		// base.Close bypasses this class's Close, so clickCloseEvent is not invoked here.
		base.Close(this.gameObject);
	}

	public void OnClickFreeItemGet()
	{
		MetapsSDK.ViewWall(GameData.acountData.userId.ToString());
	}

	public override void CloseWindow()
	{
		AudioPlayer.PlaySE("Select");
		if(this.clickCloseEvent != null) this.clickCloseEvent();
		this.RefreshScrollView();
		base.CloseWindow();
	}

	private void RefreshScrollView()
	{
		// Goes two levels up from this dialog; each of ScrollView and ArrowPanel is activated only
		// if present.
		GameObject PopUpItemContent = gameObject.gameObject.transform.parent.gameObject;
		GameObject BagItemContent = PopUpItemContent.gameObject.transform.parent.gameObject;
		if(BagItemContent.transform.Find("ScrollView") != null)
		{
			GameObject ScrollView = BagItemContent.transform.Find("ScrollView").gameObject;
			ScrollView.SetActive(true);
		}
		if(BagItemContent.transform.Find("ArrowPanel") != null)
		{
			GameObject ArrowPanel = BagItemContent.transform.Find("ArrowPanel").gameObject;
			ArrowPanel.SetActive(true);
		}
	}
}
