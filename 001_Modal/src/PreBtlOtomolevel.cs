/*
 * Drives a dialog that shows one supporter's portrait, name, comment, rarity, level digits, price
 * and effect rows, split into release, solo and battle tab panels. DrawStart runs SetStatus once
 * to cache child objects and to fill two effect dictionaries from master data, then raises
 * viewChange so the next Update works out whether the user owns the character, lays out and opens
 * a tab, and starts the GetSupporterLevel coroutine. That coroutine requests the level data,
 * converts the raw parameters into display values, fills the solo and battle rows and finally
 * clears isLvUpExec. Close does nothing until that flag is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Api;

/// <summary>
/// ダイアログの管理クラス
/// パラメータ説明ダイアログ
/// 
/// </summary>
public class PreBtlOtomolevel : DialogBase {
	/// <summary>
	/// Overwritten in SetStatus by the master-data row whose character_id matches supporterBase, so
	/// a value assigned before DrawStart does not survive.
	/// </summary>
	public SupporterEffect supporterEffect;
	public SupporterBase supporterBase;
	/// <summary>
	/// Invoked in Close just before the base dialog closes.
	/// </summary>
	public ClickReloadSupporter clickReload;
	public ClickUnLockSupporter clickUnLock;

	/// <summary>
	/// 獲得条件を満たしたか
	/// ui上で未獲得状態で表示するか(lockedObjBeforeLimitLevel)
	///  OR gacha_medal_shopで獲得処理
	/// </summary>
	public bool unlockCondition = false;

	/// <summary>
	/// Starts true and is cleared only at the end of GetSupporterLevel, so Close is ignored while
	/// the level request is running; it stays true if the request fails and the coroutine leaves
	/// for the Title scene.
	/// </summary>
	private bool isLvUpExec = true;
	/// <summary>
	/// Raised by DrawStart and consumed on the next Update call, which moves the tab layout and the
	/// level request one frame after SetStatus.
	/// </summary>
	private bool viewChange = false;
	/// <summary>
	/// When true, the next Update shows the level-up sprites and restarts countDown.
	/// </summary>
	private bool viewLevelUp = false;
	/// <summary>
	/// True when the user's character list has no entry for this character id; Update sets it
	/// before starting the coroutine, which reads it to skip next-level values, level digits and
	/// price.
	/// </summary>
	private bool isLocked = true;
	private bool isSetTabStatus = false;
	/// <summary>
	/// Set to 300 by the level-up branch of Update and lowered by one on each Update call until it
	/// reaches 0.
	/// </summary>
	private int countDown = 0;
	/// <summary>
	/// Guards SetStatus, so a repeated DrawStart skips the child lookups and does not refill the
	/// effect dictionaries.
	/// </summary>
	private bool formated = false;

	private GameObject locked;
	private GameObject buttonLvUp;
	private GameObject buttonUnLock;
	private GameObject buttonUnLockMedal;
	private UILabel lockedPrice;
	private GameObject lvGauge;

	/// <summary>
	/// Solo effects come from effect1 to effect3 and are stored under keys 1 to 3; the battle
	/// dictionaries hold effect4 to effect6 under keys 1 to 3, so the coroutine adds 3 to a battle
	/// key to rebuild the parameter name.
	/// </summary>
	private Dictionary<int, EffectBase> listEffectBase = new Dictionary<int, EffectBase>();
	private Dictionary<int, List<EffectView>> listEffectView = new Dictionary<int, List<EffectView>>();
	private Dictionary<int, EffectBase> listEffectBaseBattle = new Dictionary<int, EffectBase>();
	private Dictionary<int, List<EffectView>> listEffectViewBattle = new Dictionary<int, List<EffectView>>();

	/// <summary>
	/// lv1 and lv10 show the ones and tens digit of the level; the flash and the five numbered
	/// sprites stay active but invisible at alpha 0 until a level-up display.
	/// </summary>
	private GameObject lvUp;
	private GameObject lv1;
	private GameObject lv10;
	private GameObject lvFlash;
	private GameObject lvStart1;
	private GameObject lvStart2;
	private GameObject lvStart3;
	private GameObject lvStart4;
	private GameObject lvStart5;

	private UILabel priceLabel;

	private UISprite selectedBG;
	private GameObject selectedStatus;
	private UISprite selectedStatusBG;

	/// <summary>
	/// EffectViewSetting resets the Before and After labels to these positions on every call,
	/// because its single-value layouts move Before onto After's position.
	/// </summary>
	private Vector3 beforeObjDefaultPosition = new Vector3(475, -2, 1);
	private Vector3 afterObjDefaultPosition = new Vector3(620, -2, 1);

	private GameObject noEffectText;

	//tab
	private bool isTabRelease = true;
	/// <summary>
	/// The three tab flags choose which tab headers SetTabPosition shows.
	/// </summary>
	private bool isTabAlone = true;
	private bool isTabBattle = false;
	/// <summary>
	/// Current tab: 1 release, 2 solo, 3 battle, 0 none yet; each click handler returns early when
	/// its tab is already open.
	/// </summary>
	private int tabNo = 0;
	private GameObject tabRelease;
	private GameObject tabAlone;
	private GameObject tabBattle;

	private GameObject tabReleaseOn;
	private GameObject tabAloneOn;
	private GameObject tabBattleOn;
	private GameObject bodyRelease;
	private GameObject bodyAlone;
	private GameObject bodyBattle;

	/// <summary>
	/// ダイアログの初期表示処理
	/// </summary>
	void SetStatus() {
		// Runs only once per dialog instance, since the flag is set at the end after every lookup
		// has succeeded.
		if (formated) {
			return;
		}

		// 現在所有のステータス反映
		GameObject otomo = transform.FindChild("BG/TargetOtomo").gameObject;
		GameObject name = transform.FindChild("BG/Name").gameObject;
		GameObject comment = transform.FindChild("BG/Otomo_comment").gameObject;
		GameObject rare = transform.FindChild("BG/CharaRare").gameObject;

		AtlasChangeSupporter.Draw(otomo, this.supporterBase, AtlasChangeSupporter.TYPE.Enable);
		name.GetComponent<UILabel>().text = supporterBase.imgCharaNameAll;
		comment.GetComponent<UILabel>().text = supporterBase.text;
		rare.GetComponent<UISprite>().spriteName = supporterBase.imgRare;

		otomo.SetActive(true);
		name.SetActive(true);
		comment.SetActive(true);
		rare.SetActive(true);

		// Filled by GetSupporterLevel with the current price, for owned supporters only.
		priceLabel = transform.FindChild("BG/Button/PriceLabel").GetComponent<UILabel>();

		// Master-data rows are string dictionaries, so the id is compared as text: character_id 12
		// matches the row whose "character_id" is "12".
		supporterEffect = (SupporterEffect)GameData.masterData.GetList("supporter_effect").Find(d => d["character_id"] == this.supporterBase.character_id.ToString());
		List<Dictionary<string, string>> effectBaseList = GameData.masterData.GetList("effect_base");

		// A slot of zero or less stores no key, so every later loop over the dictionaries simply
		// skips that slot.
		if (supporterEffect.effect1 > 0) {
			var effect_id = (int)supporterEffect.effect1;
			listEffectBase[1] = (EffectBase)effectBaseList.Find(d => d["effect_id"] == effect_id.ToString());
			listEffectView[1] = listEffectBase[1].GetListEffectView();
		}
		if (supporterEffect.effect2 > 0) {
			var effect_id = (int)supporterEffect.effect2;
			listEffectBase[2] = (EffectBase)effectBaseList.Find(d => d["effect_id"] == effect_id.ToString());
			listEffectView[2] = listEffectBase[2].GetListEffectView();
		}
		if (supporterEffect.effect3 > 0) {
			var effect_id = (int)supporterEffect.effect3;
			listEffectBase[3] = (EffectBase)effectBaseList.Find(d => d["effect_id"] == effect_id.ToString());
			listEffectView[3] = listEffectBase[3].GetListEffectView();
		}

		// Battle slots 4 to 6 go under keys 1 to 3 of the battle dictionaries.
		if (supporterEffect.effect4 > 0) {
			var effect_id = (int)supporterEffect.effect4;
			listEffectBaseBattle[1] = (EffectBase)effectBaseList.Find(d => d["effect_id"] == effect_id.ToString());
			listEffectViewBattle[1] = listEffectBaseBattle[1].GetListEffectView();
		}
		if (supporterEffect.effect5 > 0) {
			var effect_id = (int)supporterEffect.effect5;
			listEffectBaseBattle[2] = (EffectBase)effectBaseList.Find(d => d["effect_id"] == effect_id.ToString());
			listEffectViewBattle[2] = listEffectBaseBattle[2].GetListEffectView();
		}
		if (supporterEffect.effect6 > 0) {
			var effect_id = (int)supporterEffect.effect6;
			listEffectBaseBattle[3] = (EffectBase)effectBaseList.Find(d => d["effect_id"] == effect_id.ToString());
			listEffectViewBattle[3] = listEffectBaseBattle[3].GetListEffectView();
		}

		//各タブに分かれていなければ非表示
		isTabAlone = false;
		// Update sets these flags again before the first tab layout.
		isTabBattle = false;
		isTabRelease = false;

		//ダイアログを閉じる処理
		GameObject close = gameObject.transform.FindChild("BG/ButtonClose").gameObject;
		// Close refuses to act while isLvUpExec is still true.
		UIEventListener.Get(close).onClick = Close;

		// 一時UIの表示はfalse
		lvUp = transform.FindChild("BG/Lvup").gameObject;
		lv1 = lvUp.transform.FindChild("Before_1").gameObject;
		lv10 = lvUp.transform.FindChild("Before_10").gameObject;
		lvFlash = lvUp.transform.FindChild("flash").gameObject;
		lvStart1 = lvUp.transform.FindChild("1").gameObject;
		lvStart2 = lvUp.transform.FindChild("2").gameObject;
		lvStart3 = lvUp.transform.FindChild("3").gameObject;
		lvStart4 = lvUp.transform.FindChild("4").gameObject;
		lvStart5 = lvUp.transform.FindChild("5").gameObject;
		// Alpha 0 hides these sprites without deactivating them; the level-up branch of Update
		// sets alpha back to 1.
		lvFlash.GetComponent<UISprite>().alpha = 0;
		lvStart1.GetComponent<UISprite>().alpha = 0;
		lvStart2.GetComponent<UISprite>().alpha = 0;
		lvStart3.GetComponent<UISprite>().alpha = 0;
		lvStart4.GetComponent<UISprite>().alpha = 0;
		lvStart5.GetComponent<UISprite>().alpha = 0;

		// Cached here; GetSupporterLevel looks it up again if the field is null.
		noEffectText = transform.FindChild("BG/EffectTab/BodyBattle/NoEffectText").gameObject;

		Debug.Log("SupporterLevel Format Success: " + supporterBase.character_id);
		formated = true;
	}

	/// <summary>
	/// Unity calls this once per frame; the viewChange branch runs once per DrawStart and the
	/// level-up branch once per viewLevelUp.
	/// </summary>
	protected override void Update() {
		if (viewChange == true) {
			viewChange = false;

			var otomoList = GameData.userData.GetList(Api.Key.Character);
			Dictionary<string, object> supporterStatus = otomoList.FirstOrDefault(d => d["id"].ToString() == this.supporterBase.character_id.ToString());
			// FirstOrDefault yields null when no entry has this id, which is what marks the
			// supporter as locked.
			isLocked = supporterStatus == null;

			if (isLocked) {
				supporterStatus = new Dictionary<string, object>();
				supporterStatus["pid"] = 0;
				supporterStatus["user_id"] = 0;
				supporterStatus["id"] = this.supporterBase.character_id;
				supporterStatus["lv"] = "1";
				supporterStatus["num"] = "1";
				supporterStatus["created_at"] = "1970-01-01 00:00:00";
				supporterStatus["updated_at"] = "1970-01-01 00:00:00";
			}
			// The coroutine repeats the same lookup and builds the same level-1 placeholder
			// itself, because supporterStatus is not passed to it.
			if (supporterStatus != null) {
				// Started by name, so it runs up to its first yield right away and then continues
				// while the rest of this branch lays out the tabs.
				StartCoroutine("GetSupporterLevel");
			} else {
				viewChange = true;
			}

			//Tabのポジション変更処理
			// A repeat DrawStart lays the tabs out anew from this display's state.
			isTabBattle = false;
			isTabRelease = false;
			tabNo = 0;
			isTabAlone = true;
			// The battle tab appears only when battle is enabled globally.
			if (GameData.battle_enable) {
				isTabBattle = true;
			}
			// The release tab appears only for an unowned supporter whose unlock condition is not
			// yet met; locked, unmet and battle on gives all three tabs.
			if (isLocked && !this.unlockCondition) {
				isTabRelease = true;
			}
			// Called with tabNo still 0, so the guard does not return and the battle tab, or the
			// solo tab when battle is off, becomes the opening tab; the tab flags above must be set
			// before this call because SetTabPosition reads them.
			if (GameData.battle_enable) {
				OnClickTabBattle(gameObject);
			} else {
				OnClickTabAlone(gameObject);
			}
		}

		// Swaps the header sprite and makes the flash and the five numbered sprites visible in one
		// frame.
		if (viewLevelUp == true) {
			// レベルアップ演出
			lvUp.GetComponent<UISprite>().spriteName = "crew_levelup_txt";
			lvFlash.GetComponent<UISprite>().alpha = 1;
			lvStart1.GetComponent<UISprite>().alpha = 1;
			lvStart2.GetComponent<UISprite>().alpha = 1;
			lvStart3.GetComponent<UISprite>().alpha = 1;
			lvStart4.GetComponent<UISprite>().alpha = 1;
			lvStart5.GetComponent<UISprite>().alpha = 1;

			viewLevelUp = false;
			// A 300-frame countdown that Update lowers one step per call.
			countDown = 300;
		}
		if (countDown > 0) {
			countDown--;
		}
	}

	/// <summary>
	/// ダイアログの描画指示
	/// </summary>
	public void DrawStart() {
		// SetStatus must run first, because Update and the coroutine read the effect dictionaries
		// and the cached level objects it fills.
		SetStatus();
		viewChange = true;
	}

	/// <summary>
	/// ダイアログの初期表示
	/// </summary>
	/// <returns></returns>
	private IEnumerator GetSupporterLevel() {

		// Sends the level request, turns the returned raw parameters into display values, fills
		// the effect rows, then enables Close.
		Debug.Log("Get Supporter Levl Start:");
		List<Dictionary<string, object>> otomo_list = GameData.userData.GetList(Api.Key.Character);
		var supporterStatus = otomo_list.FirstOrDefault(d => d["id"].ToString() == this.supporterBase.character_id.ToString());
		// An unowned supporter is requested as level 1 through this placeholder.
		if (supporterStatus == null) {
			supporterStatus = new Dictionary<string, object>();
			supporterStatus["pid"] = 0;
			supporterStatus["user_id"] = 0;
			supporterStatus["id"] = this.supporterBase.character_id;
			supporterStatus["lv"] = "1";
			supporterStatus["num"] = "1";
			supporterStatus["created_at"] = "1970-01-01 00:00:00";
			supporterStatus["updated_at"] = "1970-01-01 00:00:00";
		}

		// The request carries the id and level as text, e.g. id "12" with level "1" for a locked
		// supporter.
		var dataSet = new Dictionary<string, string>();
		dataSet.Add("id", supporterStatus["id"].ToString());
		dataSet.Add("level", supporterStatus["lv"].ToString());

		var req = RequestController.Create(RequestApi.GetSupporterLevel, dataSet);
		req.errorDialogParent = gameObject;
		// Waits for the request to finish; an error dialog is parented to this dialog.
		yield return StartCoroutine(req.SendRequest());

		if (req.error == true) {
			// On error the Title scene is loaded and the coroutine ends, leaving isLvUpExec true.
			Application.LoadLevel("Title");
			yield break;
		}

		var apiResult = req.apiResult;
		// "current" must be present; "max" is optional, and without it no maximum values are built
		// and no maximum group is added to any row.
		var currentStatus = (Dictionary<string, object>)apiResult["current"];
		Dictionary<string, object> maxStatus = apiResult.ContainsKey("max") ? (Dictionary<string, object>)apiResult["max"] : null;

		// 数値計算済みデータ
		var beforeEffectParams = new Dictionary<int, Dictionary<string, string>>();
		var afterEffectParams = new Dictionary<int, Dictionary<string, string>>();
		var maxEffectParams = new Dictionary<int, Dictionary<string, string>>();
		var beforeEffectParamsBattle = new Dictionary<int, Dictionary<string, string>>();
		var afterEffectParamsBattle = new Dictionary<int, Dictionary<string, string>>();
		float resultEffectParam;

		// 現在のステータス
		foreach (var pair in listEffectBase) {
			// The raw value's name is built from the key, e.g. key 2 reads "effect2_param"; a
			// missing name leaves that key out of the map.
			string effectParam = "effect" + pair.Key + "_param";
			if (currentStatus.ContainsKey(effectParam)) {
				// The raw integer goes through CalcSupproterEffectIndex together with the effect
				// number, and the float it returns is stored as text.
				resultEffectParam = supporterEffect.CalcSupproterEffectIndex(pair.Key, int.Parse(currentStatus[effectParam].ToString()));
				var dictResult = new Dictionary<string, string>();
				dictResult["param"] = resultEffectParam.ToString();
				dictResult["unit"] = pair.Value.unit;
				beforeEffectParams[pair.Key] = dictResult;
			}
			// MAX 能力値
			if (maxStatus != null && maxStatus.ContainsKey(effectParam)) {
				resultEffectParam = supporterEffect.CalcSupproterEffectIndex(pair.Key, int.Parse(maxStatus[effectParam].ToString()));
				var dictResult = new Dictionary<string, string>();
				dictResult["param"] = resultEffectParam.ToString();
				dictResult["unit"] = pair.Value.unit;
				maxEffectParams[pair.Key] = dictResult;
			}
		}

		foreach (var pair in listEffectBaseBattle) {
			// Battle key 1 reads "effect4_param" and is calculated as effect 4.
			string effectParam = "effect" + (pair.Key + 3) + "_param";
			if (currentStatus.ContainsKey(effectParam)) {
				resultEffectParam = supporterEffect.CalcSupproterEffectIndex(pair.Key + 3, int.Parse(currentStatus[effectParam].ToString()));
				var dictResult = new Dictionary<string, string>();
				dictResult["param"] = resultEffectParam.ToString();
				dictResult["unit"] = pair.Value.unit;
				beforeEffectParamsBattle[pair.Key] = dictResult;
			}
		}

		// Next-level values, level digits and price apply only to a supporter the user owns.
		if (!isLocked) {
			// 次Lvのステータス
			if (apiResult.ContainsKey("next")) {
				var next = (Dictionary<string, object>)apiResult["next"];
				
				foreach (var pair in listEffectBase) {
					string effectParam = "effect" + pair.Key + "_param";
					if (next.ContainsKey(effectParam)) {
						resultEffectParam = supporterEffect.CalcSupproterEffectIndex(pair.Key, int.Parse(next[effectParam].ToString()));
						var dictResult = new Dictionary<string, string>();
						dictResult["param"] = resultEffectParam.ToString();
						dictResult["unit"] = pair.Value.unit;
						afterEffectParams[pair.Key] = dictResult;
					}
				}

				foreach (var pair in listEffectBaseBattle) {
					string effectParam = "effect" + (pair.Key + 3) + "_param";
					if (next.ContainsKey(effectParam)) {
						resultEffectParam = supporterEffect.CalcSupproterEffectIndex(pair.Key + 3, int.Parse(next[effectParam].ToString()));
						var dictResult = new Dictionary<string, string>();
						dictResult["param"] = resultEffectParam.ToString();
						dictResult["unit"] = pair.Value.unit;
						afterEffectParamsBattle[pair.Key] = dictResult;
					}
				}
			}

			//被りのカウント
			lvUp.SetActive(true);
			lv1.SetActive(true);
			// "D2" pads the level to two characters: level 7 gives "07", the tens sprite is hidden
			// and the ones sprite becomes "score_num_7"; level 23 gives "score_num_2" and
			// "score_num_3".
			var level = int.Parse(supporterStatus["lv"].ToString()).ToString("D2");
			if (int.Parse(level) < 10) {
				lv10.SetActive(false);
			} else {
				lv10.GetComponent<UISprite>().spriteName = "score_num_" + level.Substring(0, 1);
				lv10.SetActive(true);
			}
			lv1.GetComponent<UISprite>().spriteName = "score_num_" + level.Substring(1, 1);

			priceLabel.text = currentStatus["price"].ToString();
		}

		// This local hides the field of the same name and is only activated at the end of the
		// coroutine.
		GameObject tabAlone = transform.FindChild("BG/EffectTab/TabAlone").gameObject;

		// レベルアップ表示
		int cnt = 1;
		foreach (var listPair in listEffectView) {
			foreach (var effectView in listPair.Value) {
				// break leaves only the inner loop, but any later view also breaks at once, so at
				// most three rows are filled.
				if (cnt > 3) {
					break;
				}
				GameObject effectObj = transform.FindChild("BG/EffectTab/BodyAlone/Effect" + cnt).gameObject;
				// A missing entry becomes an empty map, so EffectViewSetting can test it with
				// ContainsKey.
				Dictionary<string, string> beforeParam = beforeEffectParams.ContainsKey(listPair.Key) ? beforeEffectParams[listPair.Key] : new Dictionary<string, string>();
				Dictionary<string, string> afterParam = afterEffectParams.ContainsKey(listPair.Key) ? afterEffectParams[listPair.Key] : new Dictionary<string, string>();
				Dictionary<string, string> maxParam = maxEffectParams.ContainsKey(listPair.Key) ? maxEffectParams[listPair.Key] : new Dictionary<string, string>();
				EffectViewSetting(effectObj, effectView, beforeParam, afterParam, maxParam, isLocked);
				cnt++;
			}
		}
		// The battle rows are numbered from Effect1 again, independent of the solo rows.
		cnt = 1;
		foreach (var listPair in listEffectViewBattle) {
			foreach (var effectView in listPair.Value) {
				if (cnt > 3) {
					break;
				}
				GameObject effectObj = transform.FindChild("BG/EffectTab/BodyBattle/Effect" + cnt).gameObject;
				effectObj.SetActive(true);
				// The key always exists in listEffectBaseBattle, since SetStatus fills both battle
				// dictionaries together.
				BattleEffectViewSetting(effectObj, effectView, listEffectBaseBattle[listPair.Key], isLocked);
				cnt++;
			}
		}
		if (noEffectText == null) {
			noEffectText = transform.FindChild("BG/EffectTab/BodyBattle/NoEffectText").gameObject;
		}
		// cnt still 1 means no battle row was filled, so the no-effect text is shown; otherwise it
		// is hidden, and each change is made only when the state differs.
		if (cnt == 1) {
			if (noEffectText != null && !noEffectText.activeSelf) {
				noEffectText.SetActive(true);
			}
		} else {
			if (noEffectText != null && noEffectText.activeSelf) {
				noEffectText.SetActive(false);
			}
		}
		tabAlone.SetActive(true);

		// Clearing this flag is what lets Close work from now on.
		isLvUpExec = false;
		yield return 0;
	}

	/// <summary>
	/// Fills one solo row, showing either a numeric value or a sentence, and registers the labels
	/// that ViewReplaceList alternates between.
	/// </summary>
	private void EffectViewSetting(GameObject parentEffect, EffectView effectView, Dictionary<string, string> beforeParam, Dictionary<string, string> afterParam, Dictionary<string, string> maxParam, bool isLocked) {
		// 各パーツの取得
		GameObject bgType1 = parentEffect.transform.FindChild("BgType1").gameObject;
		GameObject image = parentEffect.transform.FindChild("Image").gameObject;
		GameObject before = parentEffect.transform.FindChild("Before").gameObject;
		GameObject arrow = parentEffect.transform.FindChild("Arrow").gameObject;
		GameObject after = parentEffect.transform.FindChild("After").gameObject;
		bool viewMissingFlag = false;

		//点滅のスクリプト読み込み
		ViewReplaceList script = parentEffect.GetComponent<ViewReplaceList>();
		// Refresh comes before any AddReplaceList call, because the row is reused each time the
		// coroutine runs.
		script.Refresh();

		// hide and position reserve
		before.SetActive(false);
		arrow.SetActive(false);
		after.SetActive(false);
		before.transform.localPosition = beforeObjDefaultPosition;
		after.transform.localPosition = afterObjDefaultPosition;

		GameObject text;
		// A numeric effect uses the Text label next to values; any other effect uses TextFull with
		// only the sentence.
		if (effectView.IsViewParameter() == true) {
			// 割合パラメータ
			text = parentEffect.transform.FindChild("Text").gameObject;
			if (isLocked == true) {
				// Display value is the parsed param times ViewFactor plus the unit, e.g. param
				// "1.5", factor 2 and unit "%" give "3%".
				before.GetComponent<UILabel>().text = (float.Parse(beforeParam["param"]) * effectView.ViewFactor()) + beforeParam["unit"];
				before.transform.localPosition = after.transform.localPosition;
				before.SetActive(true);
				// Values are compared as text; when the current value differs from the maximum,
				// the label is grouped so the maximum can be shown in turn.
				if (maxParam.ContainsKey("param") && beforeParam["param"] != maxParam["param"]) {
					viewMissingFlag = true;
					script.AddReplaceList(new List<GameObject> { before });
				}
			} else {
				if (!afterParam.ContainsKey("param")) {
					// 未強化 beforeOnly赤
					UILabel label = before.GetComponent<UILabel>();
					label.color = Color.white;
					// The label colour is set to white so the [e46400] colour code in the NGUI
					// text decides the orange shown.
					label.text = "[e46400]" + (float.Parse(beforeParam["param"]) * effectView.ViewFactor()) + beforeParam["unit"];
					before.transform.localPosition = after.transform.localPosition;
					before.SetActive(true);
				} else if (beforeParam["param"] == afterParam["param"]) {
					// MAXレベルの場合 afterOnly黄色
					before.GetComponent<UILabel>().text = (float.Parse(afterParam["param"]) * effectView.ViewFactor()) + afterParam["unit"];
					before.transform.localPosition = after.transform.localPosition;
					before.SetActive(true);
					if (maxParam.ContainsKey("param") && beforeParam["param"] != maxParam["param"]) {
						viewMissingFlag = true;
						script.AddReplaceList(new List<GameObject> { before });
					}
				} else {
					// それ以外
					before.GetComponent<UILabel>().text = (float.Parse(beforeParam["param"]) * effectView.ViewFactor()) + beforeParam["unit"];
					after.GetComponent<UILabel>().text = (float.Parse(afterParam["param"]) * effectView.ViewFactor()) + afterParam["unit"];
					before.SetActive(true);
					arrow.SetActive(true);
					after.SetActive(true);
					viewMissingFlag = true;
					script.AddReplaceList(new List<GameObject> { before, arrow, after });
				}
			}
			//MAXレベルが見逃されていた場合
			if (viewMissingFlag == true && maxParam.ContainsKey("param")) {
				GameObject maxLevelText = parentEffect.transform.FindChild("MaxLevelText").gameObject;
				GameObject maxLevelScore = parentEffect.transform.FindChild("MaxLevelScore").gameObject;
				maxLevelScore.GetComponent<UILabel>().text = (float.Parse(maxParam["param"]) * effectView.ViewFactor()) + maxParam["unit"];
				script.AddReplaceList(new List<GameObject> { maxLevelText, maxLevelScore });
			}
		} else {
			// 能力文
			text = parentEffect.transform.FindChild("TextFull").gameObject;
		}
		// Sprites and comment are set for both layouts; the row is activated before BeginDraw,
		// after all groups are registered.
		parentEffect.GetComponent<UISprite>().spriteName = effectView.CategorySpriteName();
		bgType1.GetComponent<UISprite>().spriteName = effectView.BgSpriteName();
		image.GetComponent<UISprite>().spriteName = effectView.CategoryImageSpriteName();
		text.GetComponent<UILabel>().text = effectView.comment;

		//Show表示
		bgType1.SetActive(true);
		image.SetActive(true);
		text.SetActive(true);
		parentEffect.SetActive(true);
		script.BeginDraw();
	}

	/// <summary>
	/// Battle rows show only the comment2 sentence and the category image; the caller activates the
	/// row itself.
	/// </summary>
	private void BattleEffectViewSetting(GameObject parentEffect, EffectView effectView, EffectBase effectBase, bool isLocked) {
		// 各パーツの取得
		GameObject bgType1 = parentEffect.transform.FindChild("BgType1").gameObject;
		GameObject image = parentEffect.transform.FindChild("Image").gameObject;
		GameObject before = parentEffect.transform.FindChild("Before").gameObject;
		GameObject after = parentEffect.transform.FindChild("After").gameObject;
		GameObject arrow = parentEffect.transform.FindChild("Arrow").gameObject;
		GameObject text = parentEffect.transform.FindChild("Text").gameObject;

		//戦闘効果専用設定
		UILabel battleEffectLabel = text.GetComponent<UILabel>();
		// Forces a left-aligned 590x26 label, so the sentence keeps the same size as the hidden
		// value labels vary.
		battleEffectLabel.alignment = NGUIText.Alignment.Left;
		UIWidget battleEffectWidget = battleEffectLabel.GetComponent<UIWidget>();
		battleEffectWidget.width = 590;
		battleEffectWidget.height = 26;

		// 非表示
		bgType1.SetActive(false);
		before.SetActive(false);
		after.SetActive(false);
		arrow.SetActive(false);

		parentEffect.GetComponent<UISprite>().spriteName = effectView.CategorySpriteName();
		text.GetComponent<UILabel>().text = effectView.comment2;
		image.GetComponent<UISprite>().spriteName = effectView.BattleCategoryImageSpriteName();
	}

	/// <summary>
	/// ダイアログクローズ処理
	/// </summary>
	/// <param name="go"></param>
	public override void Close(GameObject go) {
		// Closing is ignored until GetSupporterLevel has cleared the flag.
		if (isLvUpExec == true) {
			return;
		}
		clickReload.Invoke();
		base.Close(go);
	}

	private void SetTabStatus()
	{
		// Looks up the tab headers, their On markers and the bodies once, on the first
		// SetTabPosition call.
		if(isSetTabStatus)
		{
			return;
		}
		tabRelease = transform.FindChild("BG/EffectTab/TabMedalGet").gameObject;
		tabAlone = transform.FindChild("BG/EffectTab/TabAlone").gameObject;
		tabBattle = transform.FindChild("BG/EffectTab/TabBattle").gameObject;

		tabReleaseOn = tabRelease.transform.FindChild("On").gameObject;
		tabAloneOn = tabAlone.transform.FindChild("On").gameObject;
		tabBattleOn = tabBattle.transform.FindChild("On").gameObject;
		//body
		bodyRelease = transform.FindChild("BG/EffectTab/BodyMedalGet").gameObject;
		bodyAlone = transform.FindChild("BG/EffectTab/BodyAlone").gameObject;
		bodyBattle = transform.FindChild("BG/EffectTab/BodyBattle").gameObject;

		isSetTabStatus = true;
	}
	
	private void SetTabPosition()
	{
		// Hides all three headers, then shows and places them from the flags: three tabs at x
		// -250, 0 and 250, two at -140 and 140, or solo alone at 0.
		SetTabStatus();
		
		tabRelease.SetActive (false);
		tabAlone.SetActive (false);
		tabBattle.SetActive (false);
		//デフォルトは中央タブを起点に
		//3タブ表示
		if (this.isTabRelease && this.isTabAlone && this.isTabBattle) {
			tabRelease.transform.localPosition = new Vector3(-250, 73, 0);
			tabAlone.transform.localPosition = new Vector3(0, 73, 0);
			tabBattle.transform.localPosition = new Vector3(250, 73, 0);
			tabRelease.SetActive (true);
			tabAlone.SetActive(true);
			tabBattle.SetActive(true);
		} else if (this.isTabRelease && this.isTabAlone) {
			tabRelease.transform.localPosition = new Vector3(-140, 73, 0);
			tabAlone.transform.localPosition = new Vector3(140, 73, 0);
			tabRelease.SetActive (true);
			tabAlone.SetActive(true);
		} else if (this.isTabAlone && this.isTabBattle) {
			tabAlone.transform.localPosition = new Vector3(-140, 73, 0);
			tabBattle.transform.localPosition = new Vector3(140, 73, 0);
			tabAlone.SetActive(true);
			tabBattle.SetActive(true);
		} else {
			tabAlone.transform.localPosition = new Vector3(0, 73, 0);
			tabAlone.SetActive(true);
		}
		// onClick is assigned rather than added, so repeated layouts keep one handler per tab.
		UIEventListener.Get(tabRelease).onClick = OnClickTabRelease;
		UIEventListener.Get(tabAlone).onClick = OnClickTabAlone;
		UIEventListener.Get(tabBattle).onClick = OnClickTabBattle;
	}

	/// <summary>
	/// Shows the On marker and body of exactly one tab: 1 release, 3 battle, any other value solo
	/// with tabNo set to 2.
	/// </summary>
	private void ViewTab(int setTabNo)
	{
		SetTabPosition ();
		
		if (setTabNo == 1) {
			//解放
			tabAloneOn.SetActive(false);
			tabBattleOn.SetActive(false);
			tabReleaseOn.SetActive(true);
			bodyAlone.SetActive(false);
			bodyBattle.SetActive(false);
			bodyRelease.SetActive(true);

			tabNo = 1;
		} else if (setTabNo == 3) {
			//戦闘
			tabReleaseOn.SetActive(false);
			tabAloneOn.SetActive(false);
			tabBattleOn.SetActive(true);
			bodyRelease.SetActive(false);
			bodyAlone.SetActive(false);
			bodyBattle.SetActive(true);

			tabNo = 3;
		} else {
			//単独
			tabReleaseOn.SetActive(false);
			tabBattleOn.SetActive(false);
			tabAloneOn.SetActive(true);
			bodyRelease.SetActive(false);
			bodyBattle.SetActive(false);
			bodyAlone.SetActive(true);

			tabNo = 2;
		}
	}

	/// <summary>
	/// Opens the release tab and fills up to three required-supporter rows with a name, the
	/// required level and the user's progress.
	/// </summary>
	public void OnClickTabRelease(GameObject go) {
		Debug.Log("OnClickRelease");

		if (tabNo == 1) {
			return;
		}
		ViewTab(1);

		GameObject effectTab = transform.FindChild("BG/EffectTab").gameObject;
		GameObject medalGet = effectTab.transform.FindChild("BodyMedalGet").gameObject;
		var otomo_list = GameData.userData.GetList(Api.Key.Character);
		var supporter_base = GameData.masterData.GetList("supporter_base");

		// Keyed by supporter id; a repeated id keeps the later required level, and id 0 marks an
		// empty slot.
		Dictionary<int, int> mix_supporter = new Dictionary<int, int>();
		mix_supporter[supporterBase.supporter_1] = supporterBase.supporter_lv_1;
		mix_supporter[supporterBase.supporter_2] = supporterBase.supporter_lv_2;
		mix_supporter[supporterBase.supporter_3] = supporterBase.supporter_lv_3;
		// key rises only for shown entries, so rows Otomo1 and up are filled without gaps.
		int key = 1;
		foreach (KeyValuePair<int, int> pair in mix_supporter)
		{
			if (pair.Key == 0) continue;

			GameObject supporter = medalGet.transform.FindChild("Otomo" + key).gameObject;
			if (supporter == null) continue;
			SupporterBase mixSupporterBase = (SupporterBase)supporter_base.Find(d => d["character_id"] == pair.Key.ToString());
			if(mixSupporterBase == null) continue;

			GameObject supporterNameLv = supporter.transform.FindChild("LabelNameLv").gameObject;

			AtlasChangeSupporter.Draw(supporter, mixSupporterBase, AtlasChangeSupporter.TYPE.Icon);
			// Shows the required level, e.g. a name followed by "Lv5".
			supporterNameLv.GetComponent<UILabel>().text = mixSupporterBase.name + "Lv" + pair.Value;
			
			Dictionary<string, object> otomoStatus = otomo_list.Find(d => int.Parse(d["id"].ToString()) == pair.Key);
			if (otomoStatus != null)
			{
				// An owned level at or above the required one shows the clear icon; a lower one,
				// e.g. owned 3 against required 5, shows "Lv3" with the extra level labels.
				if (int.Parse(otomoStatus["lv"].ToString()) >= pair.Value)
				{
					// Clear
					supporter.transform.FindChild("IconClear").gameObject.SetActive(true);
				}
				else
				{
					GameObject labelLv = supporter.transform.FindChild("LabelLv").gameObject;
					labelLv.GetComponent<UILabel>().text = "Lv" + otomoStatus["lv"].ToString();
					labelLv.SetActive(true);

					supporter.transform.FindChild("LabelLv_1").gameObject.SetActive(true);
					supporter.transform.FindChild("LabelLv_2").gameObject.SetActive(true);
				}
			}
			else
			{
				// No
				supporter.transform.FindChild("LabelNoget").gameObject.SetActive(true);
			}
			supporterNameLv.SetActive(true);
			supporter.SetActive(true);
			
			key++;
		}
	}
	/// <summary>
	/// Opens the solo tab; the transform label is shown only when one of effect1 to effect3 is
	/// Starting_Rocket and the user's Mutated value is above 0.
	/// </summary>
	public void OnClickTabAlone(GameObject go) {
		Debug.Log("OnClickTabAlone");
		if (tabNo == 2) {
			return;
		}
		ViewTab(2);

		GameObject effectTab = transform.FindChild("BG/EffectTab").gameObject;
		GameObject tabObj = effectTab.transform.FindChild("TabAlone").gameObject;
		
		bool mutated = false;
		if(supporterEffect.effect1 == EffectBase.Type.Starting_Rocket ||
		   supporterEffect.effect2 == EffectBase.Type.Starting_Rocket ||
		   supporterEffect.effect3 == EffectBase.Type.Starting_Rocket)
		{
			mutated = true;
		}
		if (GameData.userData.Get<int>(Api.Key.Mutated) > 0 && mutated)
		{
			effectTab.transform.FindChild("BodyAlone/LabelTranse").gameObject.SetActive(true);
		}
		tabObj.SetActive(true);
	}
	/// <summary>
	/// Opens the battle tab; its rows were filled earlier by GetSupporterLevel.
	/// </summary>
	public void OnClickTabBattle(GameObject go) {
		Debug.Log("OnClickTabBattle");
		if (tabNo == 3) {
			return;
		}
		ViewTab(3);
	}
}
