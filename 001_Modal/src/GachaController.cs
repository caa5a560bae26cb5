using System.Collections;
using System.Collections.Generic;
using Kuchen;
using UnityEngine;

/// <summary>
/// The gacha scene's controller. It loads the scene's gacha of its type from the server, answers
/// the draw buttons with the coin or medal confirm (its payload kept as "ModalGachaConfirm"), and
/// draws through the server when a confirm hands the draw on; the result goes to ModalGachaResult
/// as "GachaTypeResult". The requests go through the request topic relay. Each PartsGachaTab is
/// named from the server's gacha of its type, and a tapped tab shows the gacha of its type.
/// </summary>
public class GachaController : MonoBehaviour
{
	public enum GachaTypeExec {
		Once,
		Many,
		Purchase,
	}

	public GachaMaster.GachaType gachaType;

	GachaUserData gachaUserData;
	GachaTypeExec gachaTypeExec;
	PartsGachaTab[] tabs;

	void Awake() {
		this.Subscribe<Dictionary<string, object>>("Respose.GachaInfo", SetGachaUserData);
		this.Subscribe<GachaTypeExec>("Gacha.OpenModal.GachaConfirmCoin", (exec) => {
			OpenConfirm(exec, ButtonModalOpen.Modal.ModalGachaConfirmCoin);
		});
		this.Subscribe<GachaTypeExec>("Gacha.OpenModal.GachaConfirmMedal", (exec) => {
			OpenConfirm(exec, ButtonModalOpen.Modal.ModalGachaConfirmMedal);
		});
		this.Subscribe<Dictionary<string, object>>("Gacha.Api.Request.GachaDetail", (param) => {
			this.Publish("Request.GachaDetail", param);
		});
		this.Subscribe<Dictionary<string, object>>("Respose.GachaDetail", (response) => {
			this.Publish("Gacha.Api.Result.GachaDetail", response);
		});
		this.Subscribe<Dictionary<string, object>>("Gacha.Api.Request.GachaExec", Exec);
		this.Subscribe<Dictionary<string, object>>("Respose.GachaExec", ViewResult);
		tabs = FindObjectsOfType<PartsGachaTab>();
		foreach (PartsGachaTab tab in tabs) {
			StartCoroutine(NameTab(tab));
		}
		this.Subscribe<ButtonTab.TabNo>("Tab", (tabNo) => {
			gachaType = System.Array.Find(tabs, tab => tab.GetComponent<ButtonTab>().tabNo == tabNo).gachaType;
			Start();
		});
	}

	void Start() {
		this.Publish("Request.GachaInfo", new Dictionary<string, object> { { "gachaType", (int)gachaType } });
	}

	/// <summary>
	/// A type with no gacha on the server gets an empty name, which hides its tab.
	/// </summary>
	IEnumerator NameTab(PartsGachaTab tab) {
		RequestController req = RequestController.Create(Api.RequestApi.GachaInfo, new Dictionary<string, object> { { "gachaType", (int)tab.gachaType } });
		req.openErrorDialogApi = false;
		yield return StartCoroutine(req.SendRequest());
		tab.SetTabName(req.error ? string.Empty : new GachaUserData((Dictionary<string, object>)req.apiResult["gachaUserData"]).gachaTitle);
	}

	/// <summary>
	/// Keeps the gacha of the reply, also for the prize list.
	/// </summary>
	void SetGachaUserData(Dictionary<string, object> response) {
		gachaUserData = new GachaUserData((Dictionary<string, object>)response["gachaUserData"]);
		this.Publish<string, GachaUserData>("Topic.Temp.Set", "ModalGachaDetail", gachaUserData);
	}

	/// <summary>
	/// Missing or out-of-date gacha data opens the data update instead of the confirm.
	/// </summary>
	void OpenConfirm(GachaTypeExec exec, ButtonModalOpen.Modal modal) {
		if (gachaUserData == null || !gachaUserData.IsDateEnable()) {
			this.Publish("Modal.CloseAll");
			this.Publish<string>("Modal.Open", ButtonModalOpen.Modal.ModalGachaDataUpdate.ToString());
			return;
		}
		Dictionary<string, object> param = new Dictionary<string, object> {
			{ "gachaTypeExec", (int)exec },
			{ "gachaUserData", gachaUserData }
		};
		this.Publish<string, Dictionary<string, object>>("Topic.Temp.Set", "ModalGachaConfirm", param);
		this.Publish<string>("Modal.Open", modal.ToString());
	}

	void Exec(Dictionary<string, object> param) {
		gachaTypeExec = (GachaTypeExec)param["gachaTypeExec"].ToInt();
		this.Publish("Request.GachaExec", new Dictionary<string, object> {
			{ "gachaId", ((GachaUserData)param["gachaUserData"]).gachaId },
			{ "gachaTypeExec", (int)gachaTypeExec }
		});
	}

	/// <summary>
	/// Stores the player's new coins, medals and costumes, then shows the draw.
	/// </summary>
	void ViewResult(Dictionary<string, object> response) {
		foreach (string key in new[] { Api.Key.CoinPurchase, Api.Key.CoinGive, Api.Key.CoinSum, Api.Key.Medal, Api.Key.Card }) {
			GameData.userData.Set(key, response[key]);
		}
		SetGachaUserData(response);
		Dictionary<string, object> param = new Dictionary<string, object> {
			{ "gachaUserData", response["gachaUserData"] },
			{ "gachaType", response["gachaType"] },
			{ "gachaTypeExec", (int)gachaTypeExec },
			{ "gachaResult", Util.ConvertListObjectToDictionary((List<object>)response["gachaResult"]) }
		};
		this.Publish<string, Dictionary<string, object>>("Topic.Temp.Set", "GachaTypeResult", param);
		this.Publish("Modal.CloseAll");
		this.Publish<string>("Modal.Open", ButtonModalOpen.Modal.ModalGachaResult.ToString());
	}
}
