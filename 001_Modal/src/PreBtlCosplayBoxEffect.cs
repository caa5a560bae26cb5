/*
 * Builds the effect panel for one cosplay card, split into a solo tab and a battle tab.
 * SetCosplayBase loads the card's rows from "cosplay_effect" and derives the current and next
 * levels from the user's Card data, using 0 when the card is not owned; SetLevel can override both
 * afterwards. Draw resolves each row to its "effect_base" entry, sorts rows into solo and battle
 * groups, and precomputes before, after and max values per row. It then fills up to three slots
 * per tab through SetEffectView and shows the remembered tab. Tab objects are looked up once and
 * cached by SetTabStatus, and the click handlers switch tabs through ViewTab, which records the
 * choice in tabNo.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreBtlCosplayBoxEffect : MonoBehaviour
{
    private CosplayBase cosplayBase;
	
    // 画面に渡すレベル
    private int level                = 1;
    /// <summary>
    /// This is the level whose effect value is shown as the "after" figure; it is normally level +
    /// 1.
    /// </summary>
    private int levelAfter           = 1;

    // 変身後効果を表示するか
    private bool isViewTrans         = true;
    
    // CosplayEffect
    private List<Dictionary<string, string>> dictCosplayEffect = new List<Dictionary<string, string>>();
    
    /// <summary>
    /// Before and After labels are reset to these local positions on every slot draw, because the
    /// single-value layouts move Before onto After's position.
    /// </summary>
    private Vector3 beforeObjDefaultPosition = new Vector3(475.0f,-2.0f,1.0f);
    private Vector3 afterObjDefaultPosition  = new Vector3(620.0f,-2.0f,1.0f);
    
	/// <summary>
	/// cosplayBase を設定します
	/// </summary>
	/// <param name="cb">コスプレデータ</param>
	public void SetCosplayBase(CosplayBase cb)
	{
		cosplayBase = cb;

		// FindAll collects every effect row for this card id, matched as text. An empty result
		// leaves both tabs with no filled slots.
		dictCosplayEffect = GameData.masterData.GetList("cosplay_effect").FindAll(
			d=>d["card_id"] == cosplayBase.card_id.ToString());
        
        Dictionary<string, object> userCosplay = GameData.userData.GetListValue(Api.Key.Card, "id", cb.card_id.ToString());
        if( userCosplay == null || userCosplay == null  ) {
            // With level 0, levelAfter becomes 1, so an unowned card previews its level-1 values.
            level = 0;  // 未所持は計算値にゼロを代入する
        } else {
            // For example, an owned card at lv 3 shows before values at level 3 and after values
            // at level 4.
            level  = int.Parse(userCosplay["lv"].ToString());
        }
        levelAfter = level + 1;
    }
    
    /// <summary>
    /// 画面描画に渡すレベルをセットする。選択状態で使用
    /// </summary>
    /// <param name="lv">現在のレベル</param>
    /// <param name="lvAfter">強化後のレベル</param>
    public void SetLevel( int lv, int lvAfter=0 )
    {
        level      = lv;
        // For example, SetLevel(5) gives an after level of 6, and SetLevel(5, 8) gives 8. Any
        // lvAfter of 0 or below falls back to lv + 1.
        levelAfter = lvAfter > 0 ? lvAfter : level+1;
    }
    
    /// <summary>
    /// 変身後効果を表示するか
    /// </summary>
    /// <param name="flg">表示する場合は true</param>
    public void IsViewTrans( bool flg )
    {
        // SetEffectView reads this when it decides whether to show LabelTranse, so it has to be
        // set before Draw.
        isViewTrans = flg;
    }

	/// <summary>
	/// cosplayIdを取得します
	/// </summary>
	/// <returns>The cosplay id.</returns>
	public int GetCosplayId()
	{
		if( cosplayBase == null ) return 1000;
		return cosplayBase.card_id;
	}
	
	/// <summary>
	/// 描画します
	/// </summary>
	public void Draw()
	{
		if( cosplayBase == null ) return;
		
		// 能力リスト
		List<Dictionary<string, string>> baseEffectList  = GameData.masterData.GetList("effect_base");
		
		// 単独
		Dictionary<int,EffectBase> listCosplayEffect       = new Dictionary<int, EffectBase>();
		// 戦闘
		Dictionary<int,EffectBase> listCosplayBattleEffect = new Dictionary<int, EffectBase>();

		// 単独、戦闘共通変数
		Dictionary<int,Dictionary<string, string>> dictCalcEffect = new Dictionary<int, Dictionary<string, string>>();
		
		// Each master row is cast to CosplayEffect. Rows whose effect_id parses to 0 carry no
		// effect and are skipped.
		foreach(CosplayEffect ce in dictCosplayEffect)
		{
			if( int.Parse(ce.effect_id.ToString()) == 0 ) continue;
			
			// The row's effect_id is matched as text against the effect_base list.
			EffectBase eb = (EffectBase)baseEffectList.Find(d=>d["effect_id"] == ce.effect_id.ToString());
			
			if( ce.isBattleEffect() ) {
				// Both groups are keyed by the effect row's id, the same key used in
				// dictCalcEffect, so SetEffectView can find each entry's computed values.
				listCosplayBattleEffect[ce.id] = eb;
			}
			else
			{
				listCosplayEffect[ce.id] = eb;
			}
			
            Dictionary<string, string> calcEffectParam = new Dictionary<string, string>();
            // Values are stored as strings. EffectViewSetting parses them back and compares them
            // as text to choose its layout.
            calcEffectParam["before"] = (ce.CalcCosplayEffect(level)).ToString();
            calcEffectParam["after"]  = (ce.CalcCosplayEffect(levelAfter)).ToString();
            calcEffectParam["max"]    = (ce.CalcCosplayEffect(cosplayBase.GetMaxLevel())).ToString();
            calcEffectParam["unit"]   = eb.unit;

            dictCalcEffect[ce.id] = calcEffectParam;
		}

		// 描画
		SetEffectView(transform.FindChild("EffectTab/BodyAlone").gameObject,listCosplayEffect,dictCalcEffect);

		// 描画
		SetEffectView(transform.FindChild("EffectTab/BodyBattle").gameObject,listCosplayBattleEffect,dictCalcEffect);

		// A redraw passes the stored tabNo, so the tab the player last selected stays selected.
		ViewTab(tabNo);
	}
	
	private void SetEffectView(
		GameObject parentEffect
		,Dictionary<int,EffectBase> listCosplayEffect
		,Dictionary<int,Dictionary<string, string>> listCalcEffect)
	{
		List<EffectView> effectViews = new List<EffectView>();
		// This is the next slot index to fill, from 1 to 3; after the loops, putCounter - 1 is the
		// number of slots filled.
		int putCounter		         = 1;
		bool isTrance                = false;

        foreach(KeyValuePair<int,EffectBase> ceBase in listCosplayEffect)
        {
            effectViews = ceBase.Value.GetListEffectView();

            // 表示準備
            foreach(EffectView ev in effectViews)
            {
                // Only Effect1 to Effect3 exist. The break leaves only the inner loop, so each
                // later effect still reaches this check and adds nothing. For example, with two
                // effects of two views each, the first fills slots 1 and 2, and the second fills
                // slot 3 and then stops.
                if(putCounter > 3) break;
                GameObject parentEffectObj = parentEffect.transform.FindChild("Effect"+putCounter).gameObject;
                // The panel's name decides the layout. BodyBattle slots get skill text without
                // numbers.
                if(parentEffect.name.Equals("BodyBattle", System.StringComparison.Ordinal)){
                    BattleEffectViewSetting(parentEffectObj, ev, ceBase.Value, listCalcEffect[ceBase.Key]);
                }else{
                    EffectViewSetting(parentEffectObj, ev, listCalcEffect[ceBase.Key] );
                }

                ++putCounter;
            }
            // isTrance is set when any effect in this group is Starting_Rocket, even if none of
            // its views got a slot.
            if(ceBase.Value.effect_id == EffectBase.Type.Starting_Rocket) isTrance = true;
        }
        // Slots left over from an earlier, longer draw are hidden.
        for(int i = putCounter; i <= 3; i++) parentEffect.transform.FindChild("Effect"+i).gameObject.SetActive(false);
        if(parentEffect.name.Equals("BodyBattle", System.StringComparison.Ordinal)){
            GameObject noEffectText = parentEffect.transform.FindChild("NoEffectText").gameObject;
            // If putCounter is still 1, no battle slot was filled, so NoEffectText is shown
            // instead.
            if(putCounter==1){
                noEffectText.SetActive(true);
            }else{
                noEffectText.SetActive(false);
            }
        }
        // 選択状態表示 変身後スキルがセットされてない場合は表示しない
        if( isViewTrans && GameData.userData.Get<int>(Api.Key.Mutated) > 0 && isTrance)
        {
            parentEffect.transform.FindChild("LabelTranse").gameObject.SetActive(true);
        }
        else
        {
            parentEffect.transform.FindChild("LabelTranse").gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Fills one solo slot. Parameter views use one of three layouts: at max level the current
	/// value alone, for unowned or unchanged values the after value alone, and otherwise before,
	/// arrow and after. Groups of objects are registered with the slot's ViewReplaceList, and
	/// BeginDraw is called last.
	/// </summary>
	private void EffectViewSetting(
		GameObject parentEffect
		,EffectView effectView
        ,Dictionary<string, string> calcEffectParam
		)
	{

		GameObject effBg       = parentEffect.transform.FindChild("BgType1").gameObject;
		GameObject effImg      = parentEffect.transform.FindChild("Image").gameObject;
		GameObject effBefore   = parentEffect.transform.FindChild("Before").gameObject;
		GameObject effArrow    = parentEffect.transform.FindChild("Arrow").gameObject;
		GameObject effAfter    = parentEffect.transform.FindChild("After").gameObject;
		bool isMaxPutValue     = false;
		
		ViewReplaceList viewReplaceList = parentEffect.GetComponent<ViewReplaceList>();
		viewReplaceList.Refresh();

		// All value labels start hidden and at their default positions, and each branch below
		// turns on only what it uses.
		effBefore.SetActive(false);
		effArrow.SetActive(false);
		effAfter.SetActive(false);
		
		effBefore.transform.localPosition  = beforeObjDefaultPosition;
		effAfter.transform.localPosition   = afterObjDefaultPosition;
		
		GameObject effText;
		if(effectView.IsViewParameter())
		{
			// 数値表示のエフェクト

			effText = parentEffect.transform.FindChild("Text").gameObject;
			
			// 最大レベルか？
			if (level >= cosplayBase.GetMaxLevel())
			{
				UILabel maxLabel = effBefore.GetComponent<UILabel>();
				maxLabel.color = Color.white;
				// The value is scaled by ViewFactor and prefixed with an NGUI colour tag. For
				// example, before "12", a factor of 1 and unit "%" give "[e46400]12%".
				maxLabel.text = "[e46400]" + (float.Parse(calcEffectParam["before"]) * effectView.ViewFactor()) + calcEffectParam["unit"];
				
				effBefore.transform.localPosition  = effAfter.transform.localPosition;
				effBefore.SetActive(true);
			}
			// 育成前数値と育成後のゲイン数値が同じ場合は書き換えなし
			else if (level == 0 || calcEffectParam["before"] == calcEffectParam["after"])
			{
				effBefore.GetComponent<UILabel>().text 
					= (float.Parse(calcEffectParam["after"])  * effectView.ViewFactor()) + calcEffectParam["unit"];
				effBefore.transform.localPosition  = effAfter.transform.localPosition;
				effBefore.SetActive(true);
				
				// 最大値試算処理
				if (calcEffectParam.ContainsKey("max") && calcEffectParam["before"] != calcEffectParam["max"])
				{
					isMaxPutValue = true;
					viewReplaceList.AddReplaceList( new List<GameObject>(){effBefore} );
				}
			}
			else
			{
				effBefore.GetComponent<UILabel>().text = (float.Parse(calcEffectParam["before"]) * effectView.ViewFactor()) + calcEffectParam["unit"];
				effAfter.GetComponent<UILabel>().text  = (float.Parse(calcEffectParam["after"]) * effectView.ViewFactor())  + calcEffectParam["unit"];
				effBefore.SetActive(true);
				effArrow.SetActive(true);
				effAfter.SetActive(true);
				
				isMaxPutValue = true;
				// Before, arrow and after are registered together as one group.
				viewReplaceList.AddReplaceList( new List<GameObject>(){effBefore, effArrow, effAfter});
			}

			// 最大値試算処理
			if (isMaxPutValue && calcEffectParam.ContainsKey("max"))
			{
				GameObject maxLevelText  = parentEffect.transform.FindChild("MaxLevelText").gameObject;
				GameObject maxLevelScore = parentEffect.transform.FindChild("MaxLevelScore").gameObject;

				// The max value is scaled by the same ViewFactor. MaxLevelText and MaxLevelScore
				// are added as a separate group.
				maxLevelScore.GetComponent<UILabel>().text = (float.Parse(calcEffectParam["max"]) * effectView.ViewFactor()) + calcEffectParam["unit"];
				viewReplaceList.AddReplaceList( new List<GameObject>(){maxLevelText, maxLevelScore} );
			}
		}
		else
		{
            // Non-parameter views show only the comment in the wider TextFull label.
            effText = parentEffect.transform.FindChild("TextFull").gameObject;
		}
		
		// カテゴリエフェクト描画
		parentEffect.GetComponent<UISprite>().spriteName         = effectView.CategorySpriteName();
		effBg.GetComponent<UISprite>().spriteName                = effectView.BgSpriteName();
		effImg.GetComponent<UISprite>().spriteName               = effectView.CategoryImageSpriteName();
		effText.GetComponent<UILabel>().text = effectView.comment;
		
		
		// 表示
		effBg.SetActive(true);
		effImg.SetActive(true);
		effText.SetActive(true);
		parentEffect.SetActive(true);
		
		// 出力
		viewReplaceList.BeginDraw();
	}


	/// <summary>
	/// Battle slots show comment2 in TextFull with the type2 background and no numbers. The label
	/// is re-aligned left and resized to 590 by 26 on every call.
	/// </summary>
	private void BattleEffectViewSetting(GameObject parentEffect, EffectView effectView, EffectBase effectBase, Dictionary<string, string> calcEffectParam)
	{
        GameObject effBg       = parentEffect.transform.FindChild("BgType1").gameObject;
        GameObject effImg      = parentEffect.transform.FindChild("Image").gameObject;
        GameObject effBefore   = parentEffect.transform.FindChild("Before").gameObject;
        GameObject effArrow    = parentEffect.transform.FindChild("Arrow").gameObject;
        GameObject effAfter    = parentEffect.transform.FindChild("After").gameObject;

        effImg.GetComponent<UISprite>().spriteName = effectView.BattleCategoryImageSpriteName();
        effBg.GetComponent<UISprite>().spriteName  = "skill_bg_type2";
        GameObject effFullText = parentEffect.transform.FindChild("TextFull").gameObject;

        // 表示サイズをスキル用に変更
        effFullText.GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
        UIWidget widget = effFullText.GetComponent<UIWidget>();
        widget.width = 590;
        widget.height = 26;
        effFullText.GetComponent<UILabel>().text = effectView.comment2;

		// カテゴリエフェクト描画
		parentEffect.GetComponent<UISprite>().spriteName         = effectView.CategorySpriteName();
		
		// 数値は表示しない
		effBg.SetActive(true);
		effBefore.SetActive(false);
		effAfter.SetActive(false);
		effArrow.SetActive(false);
		
		// 表示
		parentEffect.SetActive(true);
		effImg.SetActive(true);
		effFullText.SetActive(true);
	}
	
	/// <summary>
	/// タブ共通
	/// </summary>
	private bool  isSetTabStatus;
	private GameObject tabAlone;
	private GameObject tabBattle;
	
	private GameObject tabAloneOn;
	private GameObject tabBattleOn;
	
	private GameObject bodyAlone;
	private GameObject bodyBattle;
	
	/// <summary>
	/// タブをセットする必要のあるメソッド用
	/// </summary>
	private void SetTabStatus()
	{
	    // This guard makes the lookups and listener wiring happen once per component.
	    if( isSetTabStatus ) return;
	
		tabAlone      = transform.FindChild("EffectTab/TabAlone").gameObject;
		tabBattle     = transform.FindChild("EffectTab/TabBattle").gameObject;
		tabAloneOn    = tabAlone.transform.FindChild("On").gameObject;
		tabBattleOn   = tabBattle.transform.FindChild("On").gameObject;
		
		bodyAlone     = transform.FindChild("EffectTab/BodyAlone").gameObject;
		bodyBattle    = transform.FindChild("EffectTab/BodyBattle").gameObject;
		
		isSetTabStatus = true;

		UIEventListener.Get(tabAlone).onClick = OnClickTabAlone;
		UIEventListener.Get(tabBattle).onClick = OnClickTabBattle;
	}
	
	private bool isTabAlone  = true;
	/// <summary>
	/// Field initializers run when the component is created, so these read GameData.battle_enable
	/// once at that point.
	/// </summary>
	private bool isTabBattle = GameData.battle_enable;
	/// <summary>
	/// The battle tab is selected first when battle is enabled, else the solo tab; later draws keep
	/// whichever tab the player last chose.
	/// </summary>
	private int  tabNo       = GameData.battle_enable ? (int)tabType.BATTLE : (int)tabType.ALONE;

	/// <summary>
	/// タブをセットするメソッド
	/// </summary>
    private void SetTabPosition()
    {
        SetTabStatus();

        tabAlone.SetActive(false);
        tabBattle.SetActive(false);
        // When both tabs are enabled, they sit side by side. Otherwise only the solo tab is shown,
        // centred, and the battle tab stays hidden.
        if( isTabAlone && isTabBattle )
        {
            tabAlone.transform.localPosition  = new Vector3(-140,73,0);
            tabBattle.transform.localPosition = new Vector3(140,73,0);
            tabAlone.SetActive(true);
            tabBattle.SetActive(true);
        }
        else
        {
            tabAlone.transform.localPosition = new Vector3(0,73,0);
            tabAlone.SetActive(true);
        }
        
        // クリックイベント登録
        UIEventListener.Get(tabAlone).onClick = OnClickTabAlone;
        UIEventListener.Get(tabBattle).onClick = OnClickTabBattle;
    }

	private void ViewTab(int setTabNo)
	{
		SetTabPosition();
		
		// Any value other than BATTLE selects the solo tab.
		if( setTabNo == (int)tabType.BATTLE )
		{
			tabAloneOn.SetActive(false);
			tabBattleOn.SetActive(true);
			
			bodyAlone.SetActive(false);
			bodyBattle.SetActive(true);
			
			tabNo = (int)tabType.BATTLE;
		}
		else
		{
			tabBattleOn.SetActive(false);
			tabAloneOn.SetActive(true);
			
			bodyBattle.SetActive(false);
			bodyAlone.SetActive(true);
			
			tabNo = (int)tabType.ALONE;
		}
	}

	// タブクリックイベント
	public void OnClickTabAlone(GameObject go)
	{
	    Debug.Log("OnClickTabAlone");
		// Clicking the tab that is already active does nothing.
		if( tabNo == (int)tabType.ALONE ) return;

		ViewTab((int)tabType.ALONE);
		
		GameObject posObj = transform.FindChild("EffectTab/TabAlone").gameObject;
	    posObj.SetActive(true);
	}
	
	// タブクリックイベント
	public void OnClickTabBattle(GameObject go)
	{
	    Debug.Log("OnClickTabBattle");
		if( tabNo == (int)tabType.BATTLE ) return;

		ViewTab((int)tabType.BATTLE);
		
		GameObject posObj = transform.FindChild("EffectTab/TabBattle").gameObject;
	    posObj.SetActive(true);
	}
}
