/*
 * Shows one player by id as already a friend, as a candidate for a friend request, or as not
 * found, and lets the user send a request or remove the friendship. Search checks the local friend
 * list first. On a miss it sets a flag, and the next Update turns that flag into a single
 * StatusSearch coroutine that asks the server and passes any match to SetFriendDetailRecord. Draw
 * picks the buttons and labels from record and ViewResult and fills the FriendList child. It also
 * sets friendDetail and, for friends, friend, which StatusRequest and StatusRemove read later.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

public class Apply : DialogBase
{
	/// <summary>
	/// Draw only tests for Friend; any other value with a non-null record gives the request layout.
	/// </summary>
	enum ResultStatus
	{
		Friend = 1,
		New = 2,
		NotFound = 9,
	}

	/// <summary>
	/// Player being looked up; compared as text with each record's player_id.
	/// </summary>
	public int playerId = 0;
	public ClickReload clickReload;
	/// <summary>
	/// Player shown by the dialog; null makes Draw show the not-found layout.
	/// </summary>
	public Dictionary<string, object> record;

	private Dictionary<string, string> friendValue = null;

	private Friend friend = null;
	private FriendDetail friendDetail = null;
	private GameObject buttonClose;
	private GameObject buttonOk;
	private GameObject buttonRemove;
	private GameObject viewFriend;
	private UILabel highPoint;

	private UILabel label1;
	private UILabel label2;

	/// <summary>
	/// Set by Search on a local miss and cleared by Update right after it starts StatusSearch, so
	/// each miss starts one server search.
	/// </summary>
	private bool UserSearch = false;
	private ResultStatus ViewResult;

	protected override void Awake()
	{
		buttonClose = transform.FindChild("BG/ButtonClose").gameObject;
		buttonOk = transform.FindChild("BG/ButtonOk").gameObject;
		buttonRemove = transform.FindChild("BG/ButtonRemove").gameObject;
		viewFriend = transform.FindChild("BG/FriendList").gameObject;
		highPoint = viewFriend.transform.FindChild("HighPoint").GetComponent<UILabel>();
		label1 = transform.FindChild("BG/Label1").GetComponent<UILabel>();
		label2 = transform.FindChild("BG/Label2").GetComponent<UILabel>();

		// 閉じる
		UIEventListener.Get(buttonClose).onClick = Close;

		// 申請する
		UIEventListener.Get(buttonOk).onClick = Request;

		// 解除する
		UIEventListener.Get(buttonRemove).onClick = Remove;
	}

	/// <summary>
	/// 検索
	/// </summary>
	public void Search()
	{
		List<Dictionary<string, object>> userFriends = GameData.userData.GetFriendList(Api.Key.Friend);
		// Matches on the text form of both ids, so a boxed numeric 42 equals playerId 42.
		Dictionary<string, object> friendRecord = userFriends.FirstOrDefault(d => d["player_id"].ToString() == playerId.ToString());

		// フレンドを検索する
		if (friendRecord != null) {
			ViewResult = ResultStatus.Friend;
			SetFriendDetailRecord(friendRecord);
		} else {
			UserSearch = true;
		}

	}

	/// <summary>
	/// Stores the record and redraws; StatusSearch also uses this path for a server hit.
	/// </summary>
	public void SetFriendDetailRecord(Dictionary<string, object> record)
	{
		this.record = record;
		Draw();
	}

	protected override void Update()
	{
		if (!UserSearch) {
			return;
		}
		// Starting here rather than in Search means the coroutine begins on the frame after the
		// miss.
		StartCoroutine("StatusSearch");
		UserSearch = false;
	}

	/// <summary>
	/// 描画
	/// </summary>
	private void Draw()
	{
		// プレイヤーが見つからない場合
		if (record == null) {
			// プレイヤーが見つからない場合
			this.buttonOk.SetActive(false);
			this.buttonClose.SetActive(true);
			this.buttonRemove.SetActive(false);
			this.viewFriend.SetActive(false);
			this.buttonClose.transform.localPosition = new Vector3(0, -190, 0);
			this.label1.text = "このユーザーはみつかりません。";
			this.label2.text = "ともだちとはバッグをプレゼントしあえるゾ！";
			return;
		}

		// プレイヤー情報
		Dictionary<string, string> recordStringData = Util.ConvertDictionaryObjectToString(this.record);
		this.friendValue = recordStringData;
		// friendDetail is kept for StatusRequest, which sends its user_id.
		this.friendDetail = (FriendDetail)recordStringData;
		List<Dictionary<string, string>> listCosplayBase = GameData.masterData.GetList("cosplay_base");

		// ともだち ＆ 申請
		bool isFriend = (ViewResult == ResultStatus.Friend) ? true : false;
		if (isFriend) {
			// friend is only assigned here, and StatusRemove reads friend_user_id from it; the
			// remove button is also only shown in this branch.
			friend = (Friend)recordStringData;
			this.label1.text = "このユーザーとはもうともだちです。";
			this.label2.text = "ともだちとはバッグをプレゼントしあえるゾ！";
			buttonOk.SetActive(false);
			buttonClose.SetActive(true);
			buttonRemove.SetActive(true);
		} else {
			this.label1.text = "このユーザーにともだち申請しますか？";
			this.label2.text = "ともだちとはバッグをプレゼントしあえるゾ！";
			buttonOk.SetActive(true);
			buttonClose.SetActive(true);
			buttonRemove.SetActive(false);
		}

		// Hands the same record and master list to the FriendList child, which draws the player
		// card.
		FriendList list = viewFriend.GetComponent<FriendList>();
		list.record = this.record;
		list.listCosplayBase = listCosplayBase;
		list.friend = friend;
		list.friendDetail = (FriendDetail)recordStringData;
		list.isFriend = isFriend;
		list.Draw();

		// hi_point must be an integer string; for example, "1234567" shows as 1,234,567 and "0" as
		// 0.
		this.highPoint.text = String.Format("{0:#,0}", long.Parse(this.friendValue["hi_point"]));

		this.viewFriend.SetActive(true);

	}

	/// <summary>
	/// 申請
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	public void Request(GameObject go)
	{
		StartCoroutine("StatusRequest");
	}

	/// <summary>
	/// 解除
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	public void Remove(GameObject go)
	{
		StartCoroutine("StatusRemove");
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	public override void Close(GameObject go)
	{
		base.Close(go);
	}

	private IEnumerator StatusSearch()
	{
		Dictionary<string, string> dataSet = new Dictionary<string, string>();
		// Searches by player id with at most one result.
		dataSet["type"] = "player_id";
		dataSet["param"] = playerId.ToString();
		dataSet["limit"] = 1.ToString();

		RequestController req = RequestController.Create(Api.RequestApi.FriendSearch, dataSet);
		req.errorDialogParent = gameObject;
		req.openErrorDialogApi = false;
		yield return StartCoroutine(req.SendRequest());

		if (req.error)
		{
			// An API failure is only logged, and the code then still inspects apiResult.
			if (req.errorType == RequestError.Type.ApiFailed)
			{
				Debug.Log("StatusSearch: apiFailedCode: " + req.apiFailedCode);
			}
			else
			{
				//<200 ユーザーが見つからなかった
				ViewResult = ResultStatus.NotFound;
				yield break;	// 検索できなかった場合は知らせて終わり
			}
		}

		if (req.apiResult.ContainsKey("users"))
		{
			Debug.Log(req.apiResult["users"]);
			List<Dictionary<string, object>> searchUsers = Util.ConvertListObjectToDictionary(req.apiResult["users"] as List<object>);
			// The match is checked against playerId again rather than taking the first user
			// returned.
			Dictionary<string, object> searchUser = searchUsers.FirstOrDefault(d => d["player_id"].ToString() == playerId.ToString());

			if (searchUser != null)
			{
				ViewResult = ResultStatus.New;
				SetFriendDetailRecord(searchUser);
				yield break;
			}
		}

		// No matching user: if record is still null, Draw shows the not-found layout.
		ViewResult = ResultStatus.NotFound;

		Draw();

		yield break;
	}

	private IEnumerator StatusRequest()
	{
		Dictionary<string, string> dataSet = new Dictionary<string, string>();
		// The request is sent as a list even for one user; friendDetail comes from Draw, so a
		// record must have been drawn first.
		List<int> user_ids = new List<int>() { friendDetail.user_id };
		dataSet["user_ids"] = Util.ConvertListToString(user_ids);

		RequestController req = RequestController.Create(Api.RequestApi.FriendRequest, dataSet);
		req.errorDialogParent = gameObject;
		yield return StartCoroutine(req.SendRequest());

		// A failed request sends the player back to the Title scene.
		if (req.error)
		{
			UnityEngine.Application.LoadLevel("Title");

			yield break;
		}

		// ダイアログ表示
		GameObject dailog = DialogController.Open(GameObject.Find("PanelMenu"), "FriendList/Result");
		FriendResult fr = dailog.transform.FindChild(DialogBase.childName).GetComponent<FriendResult>();
		fr.ResultStatusKey = FriendResult.ResultStatus.Apply;
		if (req.apiResult.ContainsKey("user_details")) {
			fr.resultDetails = req.apiResult["user_details"] as List<object>;
		}
		fr.Draw();

		// This dialog closes after the result dialog is drawn.
		Close(gameObject);

		yield return 0;
	}

	private IEnumerator StatusRemove()
	{
		List<int> listUpdate = new List<int>();
		// Sends the friend's friend_user_id, not the user_id that StatusRequest uses.
		listUpdate.Add(friend.friend_user_id);
		Dictionary<string, string> dataSet = new Dictionary<string, string>();
		dataSet["type"] = "remove";
		dataSet["user_ids"] = Util.ConvertListToString(listUpdate);

		RequestController req = RequestController.Create(Api.RequestApi.FriendUpdate, dataSet);
		req.errorDialogParent = gameObject;
		yield return StartCoroutine(req.SendRequest());

		// フレンドの動きがDBに反映されるまでData.FriendInfoの取得は待たないと
		req = RequestController.Create(Api.RequestApi.FriendInquiry);
		req.errorDialogParent = gameObject;
		yield return StartCoroutine(req.SendRequest());

		// If the inquiry fails, the Title scene loads.
		if(req.error) {
			UnityEngine.Application.LoadLevel("Title");
			yield break;
		}

		// The fresh friend info is stored before MenuController.FriendInfoReload runs.
		GameData.userData.SetFriendInfo(req.apiResult);


		// MenuController取得
		MenuController mc = GameObject.Find("MenuController").GetComponent<MenuController>();
		// 現在選択されているメニュー取得
		mc.FriendInfoReload();

		// The dialog closes only after the friend data and the menu are refreshed.
		Close(gameObject);


		yield return 0;
	}
}
