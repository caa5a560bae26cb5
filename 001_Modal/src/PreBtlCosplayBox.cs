/*
 * Draws one cosplay card tile. A CosplayBase is either stored through SetCosplayBase or looked up
 * from the "cosplay_base" master list by DrawCosplayId, and Draw then fills the child image, name
 * labels, rarity sprite, new marker and level digits, ending with SetBackground. Ownership is
 * checked against the user's Card list: owned cards and detail views get the enabled image atlas,
 * and only owned cards show a level. SetBackground chooses the frame sprite by comparing the card
 * id with the user's equipped and mutate card ids, and it can be called on its own to refresh the
 * frame after those ids change.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreBtlCosplayBox : MonoBehaviour
{
    /// <summary>
    /// Set by SetCosplayBase or DrawCosplayId. While it is null, Draw does nothing and GetCosplayId
    /// returns 1000.
    /// </summary>
    private CosplayBase	cosplayBase;

	/// <summary>
	/// cosplayBase を設定します
	/// </summary>
	/// <param name="cb">コスプレデータ</param>
	public void SetCosplayBase(CosplayBase cb)
	{
		cosplayBase = cb;
	}
	
	/// <summary>
	/// cosplayIdを取得します
	/// </summary>
	/// <returns>The cosplay id.</returns>
	public int GetCosplayId()
	{
		// With no card set, 1000 is returned, and SetBackground still compares that value against
		// the equipped and mutate ids.
		if( cosplayBase == null ) return 1000;
		return cosplayBase.card_id;
	}
	
	
	/// <summary>
	/// 描画します
	/// </summary>
	/// <param name="viewDetail">If set to <c>true</c> view detail.</param>
	public void Draw(bool viewDetail = false)
	{
		if( cosplayBase == null ) return;
		
		// Child objects are found by name under this tile on every call, so the prefab has to
		// contain these exact paths, including LevelBG/Level1, LevelBG/Level10 and Background/New.
		GameObject cosplayImageObj = transform.FindChild("CosplayImage").gameObject;
		GameObject rareImageObj    = transform.FindChild("RareImage").gameObject;
		UILabel nameFirstObj       = transform.FindChild("NameFirst").gameObject.GetComponent<UILabel>();
		UILabel nameLastObj        = transform.FindChild("NameLast").gameObject.GetComponent<UILabel>();
		GameObject levelObj        = transform.FindChild("LevelBG").gameObject;
		GameObject level1Obj       = levelObj.transform.FindChild("Level1").gameObject;
		GameObject level10Obj      = levelObj.transform.FindChild("Level10").gameObject;
		GameObject cosplayNew      = transform.FindChild("Background/New").gameObject;
		
		// This is null when the player does not own the card. The result drives both the atlas
		// choice and whether a level is drawn.
		Dictionary<string, object> userCosplay = GameData.userData.GetListValue(Api.Key.Card, "id", cosplayBase.card_id.ToString());
		
		AtlasChangeCosplay.TYPE cosplayAltasType = AtlasChangeCosplay.TYPE.Disable;
		// For example, an unowned card in a list gets Disable, while the same card opened with
		// viewDetail true gets Enable.
		if (userCosplay != null || viewDetail)
        {
            cosplayAltasType = AtlasChangeCosplay.TYPE.Enable;
		}
		
        AtlasChangeCosplay.Draw(cosplayImageObj, cosplayBase, cosplayAltasType);
		cosplayImageObj.SetActive(true);
		
		
		// 新規チェック
		if( cosplayBase.new_flg > 0 )
		{
			cosplayNew.SetActive(true);
		}
		
		nameFirstObj.text = cosplayBase.name1;
		nameLastObj.text  = cosplayBase.name2;
		
		// RareImage
		rareImageObj.GetComponent<UISprite>().spriteName = cosplayBase.imgRare;
		rareImageObj.SetActive(true);
		
		// Level
		if( userCosplay != null )
		{
			level10Obj.SetActive(false);
			
			// Two-digit levels are split into one sprite per digit. For lv 12, Level10 gets
			// "score_num_1" and Level1 gets "score_num_2". Levels below 10 use only Level1, with
			// Level10 already hidden above.
			if (int.Parse(userCosplay["lv"].ToString()) >= 10)
			{
				level10Obj.GetComponent<UISprite>().spriteName = "score_num_" + userCosplay["lv"].ToString().Substring(0,1);
				level1Obj.GetComponent<UISprite>().spriteName  = "score_num_" + userCosplay["lv"].ToString().Substring(1,1);
				level10Obj.SetActive(true);
			}
			else
			{
				level1Obj.GetComponent<UISprite>().spriteName = "score_num_" + userCosplay["lv"].ToString();
			}
			level1Obj.SetActive(true);
			levelObj.SetActive(true);
		}
		
		// 背景
		SetBackground();
	}
	
	/// <summary>
	/// Draw the specified cosplayId.
	/// </summary>
	/// <param name="cosplayId">コスプレID</param>
	public void DrawCosplayId(int cosplayId, bool viewDetail = false)
	{
		// Master rows are string dictionaries, so the id is compared as text. If no row matches,
		// the method returns and the tile keeps whatever it showed before.
		Dictionary<string,string> dictionaryCosplay = GameData.masterData.GetList("cosplay_base").Find(d=>d["card_id"] == cosplayId.ToString());
		if( dictionaryCosplay == null ) return;
		
		SetCosplayBase((CosplayBase)dictionaryCosplay);
		Draw(viewDetail);
	}
	
	/// <summary>
	/// 背景をセットする
	/// </summary>
	public void SetBackground()
	{
		int cosplayId = GetCosplayId();
		UISprite background = transform.FindChild("Background").gameObject.GetComponent<UISprite>();
		
		// The equipped check runs first, so a card id that matches both the equipped and the
		// mutate id gets the selected frame.
		if( cosplayId == GameData.userData.Get<int>(Api.Key.EquipCardID) )
		{
			background.spriteName = "costumebox_selected";	// 整備しているコスプレ
		}
		else if( cosplayId == GameData.userData.Get<int>(Api.Key.MutateCardID) )
		{
			background.spriteName = "costumebox2";			// あとで変身するコスプレ
		}
		else
		{
			background.spriteName = "costumebox";			// その他のコスプレ
		}
	}
}
