using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Cosplay state.
/// </summary>
public class CosplayStatus : MonoBehaviour
{
	/// <summary>
	/// The user cosplay status. map
	/// </summary>
	private Dictionary<string, object> userCosplayStatus;

	/// <summary>
	/// The cosplay identifier.
	/// </summary>
	public int cosplayId = 0;
	
	/// <summary>
	/// The view effect.
	/// マイページなどで表示するかどうか
	/// </summary>
	public bool viewEffect = false;
	
	/// <summary>
	/// The view effect diff.
	/// </summary>
	public bool viewEffectDiff = false;
	
	/// <summary>
	/// The another effect diff.
	/// フレンドバトルのエフェクトを見るかどうか
	/// </summary>
	public bool anotherEffectDiff = false;
	
	/// <summary>
	/// The have cosplay.
	/// 装備状態
	/// </summary>
	public bool haveCosplay = false;
	
	/// <summary>
	/// The come cosplay detail.
	/// </summary>
	public bool comeCosplayDetail = false;
	
	/// <summary>
	/// The cosplay data list.
	/// </summary>
	public CosplayBase cosplayDataList;
	
	
	/// <summary>
	/// The cosplay image.
	/// </summary>
	private GameObject cosplayImage;
	
	/// <summary>
	/// The rarity image.
	/// </summary>
	private GameObject rarityImage;
	
	/// <summary>
	/// The level 10 object.
	/// </summary>
	private GameObject level10Obj;
	
	/// <summary>
	/// The level G.
	/// </summary>
	private GameObject levelBG;
	
	/// <summary>
	/// The new flg.
	/// </summary>
	private GameObject newFlg;
	
	/// <summary>
	/// The rare.
	/// </summary>
	private UISprite rare;
	
	/// <summary>
	/// The name first.
	/// </summary>
	private UILabel nameFirst;
	
	/// <summary>
	/// The name last.
	/// </summary>
	private UILabel nameLast;
	
	/// <summary>
	/// The name of the player.
	/// </summary>
	private UILabel playerName;
	
	/// <summary>
	/// The player detail.
	/// </summary>
	private UILabel playerDetail;
	
	/// <summary>
	/// The level 1.
	/// </summary>
	private UISprite level1;
	
	/// <summary>
	/// The level 10.
	/// </summary>
	private UISprite level10;
	
	/// <summary>
	/// The back ground.
	/// </summary>
	private UISprite backGround;

	/// <summary>
	/// The mc.
	/// </summary>
	private MenuController mc = null;

	/// <summary>
	/// The dict effect object.
	/// </summary>
	private Dictionary<int, GameObject> dictEffectObj
		= new Dictionary<int, GameObject>();
	
	/// <summary>
	/// The dict effect diff object.
	/// </summary>
	private Dictionary<int, GameObject> dictEffectDiffObj
		= new Dictionary<int, GameObject>();

	// Use this for initialization
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// 水着画像
		cosplayImage = this.gameObject.transform.FindChild("CosplayImage").gameObject;

		// レア度画像
		rarityImage = this.gameObject.transform.FindChild("RareImage").gameObject;
		
		// 10レベ画像
		level10Obj = this.gameObject.transform.FindChild("LevelBG/Level10").gameObject;
		
		// 名前B
		nameFirst = this.gameObject.transform.FindChild("NameFirst").gameObject.GetComponent<UILabel>();
		
		// 名前A
		nameLast = this.gameObject.transform.FindChild("NameLast").gameObject.GetComponent<UILabel>();
		
		// レベル背景
		levelBG = this.gameObject.transform.FindChild("LevelBG").gameObject;
		
		// レベル(1の位)
		level1 = this.gameObject.transform.FindChild("LevelBG/Level1").gameObject.GetComponent<UISprite>();

		// レベル(10の位)
		level10 = this.gameObject.transform.FindChild("LevelBG/Level10").gameObject.GetComponent<UISprite>();
		
		// NEW表記オブジェクト
		newFlg = this.gameObject.transform.FindChild("Background/New").gameObject;
		
		// 背景
		backGround = this.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Sets the cosplay record.
	/// </summary>
	/// <param name='cosplayBase'>
	/// Cosplay base record.
	/// </param>
	/// <param name='equip'>
	/// Equip.
	/// </param>
	private void SetCosplay(CosplayBase cosplayBase, bool equip = false)
    {
		// A null record leaves the card untouched, so whatever an earlier call drew stays on
		// screen.
		if (cosplayBase == null) {
			return;
		}
		
		cosplayId = cosplayBase.card_id;

		// GetListValue can throw when the player does not own this card; that case is treated the
		// same as a null status, meaning not owned.
		try {
			userCosplayStatus = GameData.userData.GetListValue(Api.Key.Card, "id", cosplayId.ToString());
		} catch (System.Exception e) {
			userCosplayStatus = null;
			Debug.Log("Cosplay: " + e.ToString());
		}

		if (equip) {
			// With equip set, a card the player does not own is drawn only when the friend-battle
			// effect view is on; otherwise nothing below runs.
			if (userCosplayStatus == null && !anotherEffectDiff) {
				return;
			}
			if (userCosplayStatus != null && (haveCosplay || !comeCosplayDetail)) {
				SetEquipCosplay(userCosplayStatus);
			}
		}

		// エフェクト表示
		if (anotherEffectDiff)
		{
			// haveCosplay picks between the owned view (current level and next level) and the base
			// view at level 1; both look up the Name and PlayerDetail labels here, before the name
			// block further down writes to them.
			if (haveCosplay) {
				playerName = this.gameObject.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
				playerDetail = this.gameObject.transform.FindChild("PlayerDetail").gameObject.GetComponent<UILabel>();
				AnotherEffectList(userCosplayStatus, cosplayBase);
			} else {
				SEPlay("Select");
				playerName = this.gameObject.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
				playerDetail = this.gameObject.transform.FindChild("PlayerDetail").gameObject.GetComponent<UILabel>();
				AnotherEffectListNot(userCosplayStatus);
			}
		}
		else if(viewEffectDiff)
		{
			// ViewEffectDiffList and ViewEffectList read "lv" and "id" from the status; for an
			// unowned card (null status) they only hide their slots.
			ViewEffectDiffList(userCosplayStatus);
		}
		else if(viewEffect)
		{
			ViewEffectList(userCosplayStatus);
		}

		// グレーアウトCosplayImage.Drawで行う
		if (userCosplayStatus == null) {
			if (comeCosplayDetail) {
				AtlasChangeCosplay.Draw(cosplayImage, cosplayBase, AtlasChangeCosplay.TYPE.Enable);
			} else {
				AtlasChangeCosplay.Draw(cosplayImage, cosplayBase, AtlasChangeCosplay.TYPE.Disable);
			}
			levelBG.SetActive(false);
		} else {
			AtlasChangeCosplay.Draw(cosplayImage, cosplayBase, AtlasChangeCosplay.TYPE.Enable);
			levelBG.SetActive(true);
			// The tens digit is hidden first so that a card redrawn from level 12 to level 5 does
			// not keep its old "1".
			level10Obj.SetActive(false);
			// The level is split into digit sprites; "12" gives score_num_1 for the tens and
			// score_num_2 for the ones. Only two digits are read, so a level of 100 or more would
			// show only its first two digits.
			if (int.Parse(userCosplayStatus["lv"].ToString()) >= 10) {
				level10.spriteName = "score_num_" + userCosplayStatus["lv"].ToString().Substring(0, 1);
				level1.spriteName = "score_num_" + userCosplayStatus["lv"].ToString().Substring(1, 1);
				level10Obj.SetActive(true);
			} else {
				level1.spriteName = "score_num_" + userCosplayStatus["lv"].ToString();
			}
		}
		rarityImage.GetComponent<UISprite>().spriteName = cosplayBase.imgRare;
		// 名前表示
		nameFirst.text = cosplayBase.name1;
		nameLast.text = cosplayBase.name2;

		if (anotherEffectDiff) {
			playerName.text = cosplayBase.name1 + cosplayBase.name2;
			// The master record is fetched again by card_id here, only for its text. The card_id
			// is compared as a string, not parsed.
			cosplayDataList = (CosplayBase)GameData.masterData.GetList("cosplay_base").FirstOrDefault(
				s => s["card_id"] == cosplayId.ToString());
			playerDetail.text = cosplayDataList.text;
		}

		// 表示
		cosplayImage.SetActive(true);
		rarityImage.SetActive(true);

		// New表記
		if (cosplayBase.new_flg > 0) {
			newFlg.SetActive(true);
		} else {
			newFlg.SetActive(false);
		}

		SetBackground();
    }

	/// <summary>
	/// Sets the background.
	/// </summary>
	public void SetBackground() {
		// The equipped check runs first, so a card that is both equipped and the exchange
		// candidate shows as equipped.
		if (cosplayId == GameData.userData.Get<int>(Api.Key.EquipCardID)) {		// 装備中
			backGround.spriteName = "costumebox_selected";
		} else if (cosplayId == GameData.userData.Get<int>(Api.Key.MutateCardID)) {		// 交換候補に上がっている
			backGround.spriteName = "costumebox2";
		} else {		// 未所持も含む
			backGround.spriteName = "costumebox";
		}
	}

	/// <summary>
	/// Sets the cosplay equip.
	/// </summary>
	/// <param name='cosplayId'>
	/// Cosplay identifier.
	/// </param>
	public void SetCosplayEquip(int cosplayId)
	{
		List<Dictionary<string, string>> listCosplayBase = GameData.masterData.GetList("cosplay_base");
		// FirstOrDefault returns null for an unknown id, and SetCosplay then returns without
		// drawing anything.
		CosplayBase cosplayBase = (CosplayBase)listCosplayBase.FirstOrDefault(d => int.Parse(d["card_id"]) == cosplayId);
		SetCosplay(cosplayBase, true);
	}

	/// <summary>
	/// Sets the cosplay base record.
	/// </summary>
	/// <param name='record'>
	/// Record.
	/// </param>
	public void SetCosplayBaseRecord(CosplayBase record)
	{
		SetCosplay(record);
	}
	
	/// <summary>
	/// SEs the play.
	/// </summary>
	/// <param name='seName'>
	/// Se name.
	/// </param>
	public void SEPlay(string seName) {
		AudioPlayer.PlaySE(seName);
	}
	
	/// <summary>
	/// Voices the play.
	/// </summary>
	/// <param name='voiceName'>
	/// Voice name.
	/// </param>
	public void VoicePlay(string voiceName) {
		AudioPlayer.PlayVoice(voiceName);
	}

	/// <summary>
	/// Sets the equip cosplay.
	/// </summary>
	/// <param name='userCosplayStatus'>
	/// User cosplay status.
	/// </param>
	private void SetEquipCosplay(Dictionary<string, object> userCosplayStatus)
	{
		int cosplayId = int.Parse(userCosplayStatus["id"].ToString());
		int equipCardId = GameData.userData.Get<int>(Api.Key.EquipCardID);
		// This only compares the ids; nothing else is changed either way.
		if (equipCardId == cosplayId) {
			return;
		}
	}

	/// <summary>
	/// Views the effect list.
	/// </summary>
	/// <param name='userCosplayStatus'>
	/// User cosplay status.
	/// </param>
	private void ViewEffectList(Dictionary<string, object> userCosplayStatus)
	{
		// 初期化
		dictEffectObj[1] = this.transform.FindChild("Effect1").gameObject;
		// There are three fixed slots, keyed 1 to 3. They are all hidden first so that a card with
		// fewer effects does not keep the slots of the previous card.
		dictEffectObj[2] = this.transform.FindChild("Effect2").gameObject;
		dictEffectObj[3] = this.transform.FindChild("Effect3").gameObject;
		foreach(KeyValuePair<int, GameObject> pair in dictEffectObj) {
			pair.Value.SetActive(false);
		}
		if (userCosplayStatus == null) {
			return;
		}

		string cosplayId = userCosplayStatus["id"].ToString();

		// マスターデータ
		// コスプレエフェクトマスター リスト
		List<Dictionary<string, string>> listCosplayEffect = GameData.masterData.GetList("cosplay_effect");
		// エフェクトベース リスト
		List<Dictionary<string, string>> listEffectBase = GameData.masterData.GetList("effect_base");
		// マスターベース
		GameObject effectObj;
		UISprite sprite;
		UILabel text;
		EffectBase effectBase;

		int count = 0;
		foreach (CosplayEffect ce in listCosplayEffect) {
			if (ce.card_id.ToString() != cosplayId) {
				continue;
			} else if (int.Parse(ce.effect_id.ToString()) == 0) {
				continue;
			}

			count++;
			// effectBase is null if effect_base has no matching row, and the lines after it would
			// then throw.
			effectBase = listEffectBase.FirstOrDefault(d => int.Parse(d["effect_id"]) == ce.effect_id);
			effectObj = dictEffectObj[count];

			sprite = effectObj.transform.FindChild("Image").GetComponent<UISprite>();
			sprite.spriteName = effectBase.sprite;

			text = effectObj.transform.FindChild("Text").GetComponent<UILabel>();

			string value = ce.CalcCosplayEffect(int.Parse(userCosplayStatus["lv"].ToString())).ToString();
			// Values of 0 or below are left out, so a zero or negative effect shows only its
			// explanation and unit.
			text.text = effectBase.explain + " " + (float.Parse(value) > 0 ? "" + value : "" ) + effectBase.unit;

			effectObj.SetActive(true);

			// Stops after the third filled slot; any further effects for this card are not shown.
			if (count >= dictEffectObj.Count) {
				break;
			}

		}

	}

	/// <summary>
	/// Views the effect diff list.
	/// </summary>
	/// <param name='userCosplayStatus'>
	/// User cosplay status.
	/// </param>
	private void ViewEffectDiffList(Dictionary<string, object> userCosplayStatus)
	{
		// 初期化
		dictEffectDiffObj[1] = this.transform.FindChild("EffectDiff1").gameObject;
		dictEffectDiffObj[2] = this.transform.FindChild("EffectDiff2").gameObject;
		dictEffectDiffObj[3] = this.transform.FindChild("EffectDiff3").gameObject;
		foreach(KeyValuePair<int, GameObject> pair in dictEffectDiffObj) {
			pair.Value.SetActive(false);
		}

		// マスターデータ
		// コスプレエフェクトマスター リスト
		List<Dictionary<string, string>> listCosplayEffect = GameData.masterData.GetList("cosplay_effect");
		// エフェクトベース リスト
		List<Dictionary<string, string>> listEffectBase = GameData.masterData.GetList("effect_base");
		// マスターベース
		GameObject effectObj;
		EffectBase effectBase;

		if (userCosplayStatus == null) {
			return;
		}
		int lv = int.Parse(userCosplayStatus["lv"].ToString());
		foreach (CosplayEffect ce in listCosplayEffect) {
			if (ce.card_id != int.Parse(userCosplayStatus["id"].ToString())) {
				continue;
			} else if (int.Parse(ce.effect_id.ToString()) == 0) {
				continue;
			}

			// The slot is chosen by the effect row's own id, not by a counter, so ce.id must be 1,
			// 2 or 3 or the lookup throws KeyNotFoundException.
			effectObj = dictEffectDiffObj[ce.id];
			effectBase = listEffectBase.FirstOrDefault(d => int.Parse(d["effect_id"]) == ce.effect_id);

			// エフェクト値を算出
			float before = ce.CalcCosplayEffect(lv - 1);
			float after = ce.CalcCosplayEffect(lv);

			// 強化したときの能力値。メリットの場合は＋値、デメリットの場合は−値(ー値は表記しない)
			// 能力値が０はアップ能力値が０なのでアップできないので表記しない
			if (before == after) {
				// 0の場合に表記しない処理
				effectObj.transform.FindChild("Before").gameObject.SetActive(false);
				effectObj.transform.FindChild("Arrow").gameObject.SetActive(false);
			} else {
				effectObj.transform.FindChild("Before").gameObject.SetActive(true);
				effectObj.transform.FindChild("Arrow").gameObject.SetActive(true);
				effectObj.transform.FindChild("Before").GetComponent<UILabel>().text = (before > 0 ? "" + before : "") + effectBase.unit;
			}
			effectObj.transform.FindChild("After").GetComponent<UILabel>().text = (after > 0 ? "" + after : "") + effectBase.unit;
			effectObj.transform.FindChild("Image").GetComponent<UISprite>().spriteName = effectBase.sprite;
			effectObj.transform.FindChild("Text").GetComponent<UILabel>().text = effectBase.explain;

			effectObj.SetActive(true);

		}

	}

	/// <summary>
	/// Anothers the effect list.
	/// </summary>
	/// <param name='userCosplayStatus'>
	/// User cosplay status.
	/// </param>
	private void AnotherEffectList(Dictionary<string, object> userCosplayStatus, CosplayBase cosplayBase)
	{
		// 初期化
		dictEffectDiffObj[1] = this.transform.FindChild("EffectDiff1").gameObject;
		dictEffectDiffObj[2] = this.transform.FindChild("EffectDiff2").gameObject;
		dictEffectDiffObj[3] = this.transform.FindChild("EffectDiff3").gameObject;
		foreach(KeyValuePair<int, GameObject> pair in dictEffectDiffObj) {
			pair.Value.SetActive(false);
		}

		// マスターデータ
		// コスプレエフェクトマスター リスト
		List<Dictionary<string, string>> listCosplayEffect = GameData.masterData.GetList("cosplay_effect");
		// エフェクトベース リスト
		List<Dictionary<string, string>> listEffectBase = GameData.masterData.GetList("effect_base");
		// マスターベース
		GameObject effectObj;
		EffectBase effectBase;

		int lv = int.Parse(userCosplayStatus["lv"].ToString());
		foreach (CosplayEffect ce in listCosplayEffect)
        {
			if (ce.card_id != int.Parse(userCosplayStatus["id"].ToString())) {
				continue;
			} else if (int.Parse(ce.effect_id.ToString()) == 0) {
				continue;
			} else if (ce.isBattleEffect()) {
				// Battle effects are skipped in this view, so their slots stay hidden.
				continue;
			}

			effectObj = dictEffectDiffObj[ce.id];
			effectBase = listEffectBase.FirstOrDefault(d => int.Parse(d["effect_id"]) == ce.effect_id);

			// エフェクト値を算出
			float before = ce.CalcCosplayEffect(lv);
			float after = ce.CalcCosplayEffect(lv + 1);

			// MAX_LVより低く、beforeとafterに差が。会って初めて＿ｓレベルアップに反映されるため。
			// 能力嗅の変化が０はレベルを上げても表示が変化しない、　なのでレベルアップと表記されない　で更新が来るので表記しない
			// 最大/最低強化したときの能力値。メリットの場合は＋値、デメリットの場合は−値(ー値は表記しない)
			if (lv >= cosplayBase.GetMaxLevel() || before == after) {
				effectObj.transform.FindChild("Arrow").gameObject.SetActive(false);
				effectObj.transform.FindChild("value").gameObject.SetActive(false);
				effectObj.transform.FindChild("Max_or_Min_Value").gameObject.SetActive(true);
				effectObj.transform.FindChild("AfterValue").gameObject.SetActive(false);
				effectObj.transform.FindChild("Max_or_Min_Value").GetComponent<UILabel>().text = (before > 0 ? "" + before : "" ) + effectBase.unit;
			} else {
				effectObj.transform.FindChild("Arrow").gameObject.SetActive(true);
				effectObj.transform.FindChild("value").gameObject.SetActive(true);
				effectObj.transform.FindChild("Max_or_Min_Value").gameObject.SetActive(false);
				effectObj.transform.FindChild("AfterValue").gameObject.SetActive(true);
				effectObj.transform.FindChild("value").GetComponent<UILabel>().text = (before > 0 ? "" + before : "" ) + effectBase.unit;
				effectObj.transform.FindChild("AfterValue").GetComponent<UILabel>().text = (after > 0 ? "" + after : "" ) + effectBase.unit;
			}
			effectObj.transform.FindChild("Image").GetComponent<UISprite>().spriteName = effectBase.sprite;
			effectObj.transform.FindChild("effect").GetComponent<UILabel>().text = effectBase.explain;
			effectObj.SetActive(true);

		}

	}

	/// <summary>
	/// Anothers the effect list not.
	/// </summary>
	/// <param name='userCosplayStatus'>
	/// User cosplay status.
	/// </param>
	public void AnotherEffectListNot(Dictionary<string, object> userCosplayStatus)
	{
		// 初期化
		dictEffectDiffObj[1] = this.transform.FindChild("EffectDiff1").gameObject;
		dictEffectDiffObj[2] = this.transform.FindChild("EffectDiff2").gameObject;
		dictEffectDiffObj[3] = this.transform.FindChild("EffectDiff3").gameObject;
		foreach(KeyValuePair<int, GameObject> pair in dictEffectDiffObj) {
			pair.Value.SetActive(false);
		}

		// マスターデータ
		// コスプレエフェクトマスター リスト
		List<Dictionary<string, string>> listCosplayEffect = GameData.masterData.GetList("cosplay_effect");
		// エフェクトベース リスト
		List<Dictionary<string, string>> listEffectBase = GameData.masterData.GetList("effect_base");
		// マスターベース
		foreach (CosplayEffect ce in listCosplayEffect) {
			// This matches on the cosplayId field, not the status, because userCosplayStatus can
			// be null for an unowned card.
			if (ce.card_id != int.Parse(this.cosplayId.ToString())) {
				continue;
			} else if (int.Parse(ce.effect_id.ToString()) == 0) {
				continue;
			}

			GameObject effectObj = this.dictEffectDiffObj[ce.id];
			EffectBase effectBase = listEffectBase.FirstOrDefault(d => int.Parse(d["effect_id"]) == ce.effect_id);
			// Without an owned level, the base value at level 1 is shown.
			float before = ce.CalcCosplayEffect(1);

			effectObj.transform.FindChild("Arrow").gameObject.SetActive(false);
			effectObj.transform.FindChild("value").gameObject.SetActive(false);
			effectObj.transform.FindChild("Max_or_Min_Value").gameObject.SetActive(true);
			effectObj.transform.FindChild("AfterValue").gameObject.SetActive(false);
			effectObj.transform.FindChild("Max_or_Min_Value").GetComponent<UILabel>().text = (before > 0 ? "" + before : "" ) + effectBase.unit;
			effectObj.transform.FindChild("Image").GetComponent<UISprite>().spriteName = effectBase.sprite;
			effectObj.transform.FindChild("effect").GetComponent<UILabel>().text = effectBase.explain;
			effectObj.SetActive(true);

		}

	}
}
