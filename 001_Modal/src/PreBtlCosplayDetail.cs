/*
 * Dialog that shows one cosplay card in detail. SetCosplayID looks up the card in "cosplay_base",
 * instantiates a card tile and an effect panel under the hidden BG object, draws both, and fills
 * in the name and description. When the player owns the card, it also sets up the equip button
 * before showing BG. The equip and mutate handlers rewrite the equipped and mutate card ids and
 * levels in user data, swapping them when the shown card already held the other role, and then
 * refresh the button and the tile frame through SetChangeButton. Each handler sets isChangeCosplay
 * while it runs and returns early if the flag is already set.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class PreBtlCosplayDetail : DialogBase
{
    public GameObject cosplayBoxPrefab;
    /// <summary>
    /// Kept so that SetChangeButton can refresh this tile's frame after the equipped card changes.
    /// </summary>
    private PreBtlCosplayBox cosplayBox;
    
    public GameObject cosplayBoxEffectPrefab;
    
    public Vector3 cosplayBoxPosition       = new Vector3(0,0,0);
    public Vector3 cosplayBoxEffectPosition = new Vector3(0,0,0);
    public ClickClosePreBtlCosplayDetail  clickClosePreBtlCosplayDetail;
    
    // 選択しているコスプレの情報欄
    public GameObject SelectedCosplayDetailObj;
    
    // コスプレのデータ
    private int  cosplayId;
    
    // 整備するボタン用
    private bool  isChangeCosplay;
    private GameObject buttonCosplay;
    private GameObject buttonCosplayBgOn;
    private GameObject buttonCosplayBgOff;
    /// <summary>
    /// The button fields are assigned only when the player owns the shown card, and SetChangeButton
    /// relies on them being set.
    /// </summary>
    private UIButton   buttonCosplayUB;
    
	// 終了イベント
	protected override void Start()
	{
		GameObject buttonClose = gameObject.transform.FindChild("BG/ButtonClose").gameObject;
        // The close button goes through the Close override below.
        UIEventListener.Get(buttonClose).onClick = Close;
	}
	
	// プレイ選択時のコスプレ情報の遷移
    private void SetSelectedCosplay( int cosplayId )
    {
        CosplayStatus statusComponent = SelectedCosplayDetailObj.GetComponent<CosplayStatus>();
        statusComponent.viewEffect = true;
        statusComponent.SetCosplayEquip(cosplayId);
    }
	
	/// <summary>
	/// 画面描画
	/// </summary>
    public void SetCosplayID(int cosplay_id)
    {
        cosplayId = cosplay_id;
		// The master row is cast to CosplayBase, and its fields are read below.
		CosplayBase cosplayBase = (CosplayBase)GameData.masterData.GetList("cosplay_base").Find(d=>d["card_id"] == cosplayId.ToString());

		// 表示オブジェクト取得
		GameObject detailBG           = transform.FindChild("BG").gameObject;
		// BG stays hidden while the children are built and drawn, and it is shown at the end of
		// this method.
		detailBG.SetActive(false);	// 非表示から始める

        // cosplay box 初期化
		GameObject newCosplayBox      = Instantiate(cosplayBoxPrefab);
		// After reparenting, local position, rotation and scale are reset, so the prefab sits at
		// the configured offset in BG's space.
		newCosplayBox.transform.parent =  detailBG.transform;
		newCosplayBox.transform.localPosition = cosplayBoxPosition;
		newCosplayBox.transform.localRotation = Quaternion.identity;
		newCosplayBox.transform.localScale    = new Vector3(1,1,1);
		
		cosplayBox = newCosplayBox.GetComponent<PreBtlCosplayBox>();
		cosplayBox.SetCosplayBase(cosplayBase);
		// Passing true draws the image with the enabled atlas even when the card is not owned.
		cosplayBox.Draw(true);

        // cosplayBox Effect 初期化
		GameObject newCosplayBoxEffect      = Instantiate(cosplayBoxEffectPrefab);
		newCosplayBoxEffect.transform.parent =  detailBG.transform;
		newCosplayBoxEffect.transform.localPosition = cosplayBoxEffectPosition;
		newCosplayBoxEffect.transform.localRotation = Quaternion.identity;
		newCosplayBoxEffect.transform.localScale    = new Vector3(1,1,1);
		
		PreBtlCosplayBoxEffect cosplayBoxEffect = newCosplayBoxEffect.GetComponent<PreBtlCosplayBoxEffect>();
		cosplayBoxEffect.SetCosplayBase(cosplayBase);
		cosplayBoxEffect.Draw();
		
		// コスプレ情報
		detailBG.transform.FindChild("Player_Name").GetComponent<UILabel>().text      = cosplayBase.name;
		detailBG.transform.FindChild("Player_Comment").GetComponent<UILabel>().text   = cosplayBase.text;
        
        // 整備情報
		Dictionary<string, object> userCosplay = GameData.userData.GetListValue(Api.Key.Card, "id", cosplayId.ToString());
		if( userCosplay != null )
		{
	        // 整備ボタンのセッティング
	        buttonCosplay           = transform.FindChild("BG/ButtonCosplay").gameObject;
	        buttonCosplay.transform.localPosition = new Vector3(0,-200,0);
	        buttonCosplayBgOn       = buttonCosplay.transform.FindChild("On").gameObject;
	        buttonCosplayBgOff      = buttonCosplay.transform.FindChild("Off").gameObject;
	        buttonCosplayUB         = buttonCosplay.GetComponent<UIButton>();
	        
	        SetChangeButton();
		}

		detailBG.SetActive(true);
    }
    
    private void SetChangeButton()
    {
        UIEventListener uiEventListener;
        GameObject enableObj;
        GameObject disableObj;

		string equipCosplayId = GameData.userData.Get<string>(Api.Key.EquipCardID);
        // The equipped id is read as a string and parsed. If the shown card is equipped, the On
        // background is used, the button is disabled and its listener is removed. Otherwise the
        // Off background is used, the button is enabled, and clicks go to OnClickChangeCosplay.
        if( cosplayId == int.Parse(equipCosplayId))
        {
            // 整備済み-未使用状態
            enableObj   = buttonCosplayBgOn;
            disableObj  = buttonCosplayBgOff;
            buttonCosplayUB.enabled = false;
            
            // イベント取得しておく
            uiEventListener = buttonCosplay.GetComponent<UIEventListener>();
            if( uiEventListener )
            {
                Destroy(uiEventListener); 
            }
        }
        else
        {
            // 未整備
            enableObj   = buttonCosplayBgOff;
            disableObj  = buttonCosplayBgOn;
            buttonCosplayUB.enabled = true; 
            buttonCosplayUB.enabled = true; 
            UIEventListener.Get(buttonCosplay).onClick = OnClickChangeCosplay;
        }
        // The button's tween acts on whichever background is visible.
        buttonCosplayUB.tweenTarget   = enableObj;

        enableObj.SetActive(true);
        disableObj.SetActive(false);
        buttonCosplay.SetActive(true);
        
        // 全体で共通化しているCosplay表示を変更
        if( cosplayBox != null ) cosplayBox.SetBackground();
    }
    
    /// <summary>
    /// 終了
    /// </summary>
    public override void Close(GameObject go)
    {
        if(clickClosePreBtlCosplayDetail != null)
        {
        	// The close callback runs before the voice line and the base close.
        	clickClosePreBtlCosplayDetail();
        }
    	VoicePlay("say_close");
    	base.Close(go);
    }

    /// <summary>
    /// 整備のクリックイベント
    /// </summary>
    public void OnClickChangeCosplay(GameObject go)
    {
        if(isChangeCosplay) return;
        isChangeCosplay = true;
        
        int equipCosplayId = GameData.userData.Get<int>(Api.Key.EquipCardID);
        int mutateCosplayId = GameData.userData.Get<int>(Api.Key.MutateCardID);
        
        List<Dictionary<string, object>> userCosplayList = GameData.userData.GetList(Api.Key.Card);
        
        // 表示中のコスプレ
        Dictionary<string, object> displayCosplay = userCosplayList.FirstOrDefault(d=>d["id"].ToString() == cosplayId.ToString() );
        
        // 整備しているコスプレ
        Dictionary<string, object> equipCosplay = userCosplayList.FirstOrDefault(d=>d["id"].ToString() == equipCosplayId.ToString() );
        
        if( displayCosplay != null )
        {
	        // userDataのequipを書き換える
	        GameData.userData.Set( Api.Key.EquipCardID, displayCosplay["id"]);
	        GameData.userData.Set( Api.Key.EquipCardLevel, displayCosplay["lv"]);
	        
	        // 表示中のコスプレが変身後コスプレの場合
	        if( cosplayId == mutateCosplayId )
	        {
	            GameData.userData.Set( Api.Key.MutateCardID , equipCosplay["id"]);
	            GameData.userData.Set( Api.Key.MutateCardLevel, equipCosplay["lv"]);
	        }
		}
		
		// 整備したことボイスを発する
		switch (Time.frameCount % 3)
		{
		case 0:
			VoicePlay("say_change_cosplay_a");
			break;
		case 1:
			VoicePlay("say_change_cosplay_b");
			break;
		case 2:
			VoicePlay("say_change_cosplay_c");
			break;
		}
        
        // 整備中のスプレ変更
        SetChangeButton();
        isChangeCosplay = false;
    }
    
    /// <summary>
    /// 変身コスプレの変更クリックイベント
    /// </summary>
    public void OnClickChangeMutate(GameObject go)
    {
        if(isChangeCosplay) return;
        isChangeCosplay = true;
        
    	int equipCosplayId = GameData.userData.Get<int>(Api.Key.EquipCardID);
        int mutateCosplayId = GameData.userData.Get<int>(Api.Key.MutateCardID);
        
        List<Dictionary<string, object>> userCosplayList = GameData.userData.GetList(Api.Key.Card);
        
        // 表示中のコスプレ
        Dictionary<string, object> displayCosplay = userCosplayList.FirstOrDefault(d=>d["id"].ToString() == cosplayId.ToString() );
        
        // 変身するコスプレ
        Dictionary<string, object> mutateCosplay = userCosplayList.FirstOrDefault(d=>d["id"].ToString() == mutateCosplayId.ToString() );
        
        if( displayCosplay != null )
        {
	        // userDataのMutateを書き換える
	        GameData.userData.Set( Api.Key.MutateCardID, displayCosplay["id"]);
	        GameData.userData.Set( Api.Key.MutateCardLevel, displayCosplay["lv"]);
	        
	        // 表示中のコスプレが整備しているコスプレの場合
	        if( cosplayId == equipCosplayId && mutateCosplay != null )
	        {
	            GameData.userData.Set( Api.Key.EquipCardID , mutateCosplay["id"]);
	            GameData.userData.Set( Api.Key.EquipCardLevel, mutateCosplay["lv"]);
	        }
		}
        
        // 整備中のスプレ変更
        SetChangeButton();
        isChangeCosplay = false;
    }
    
    /// <summary>
    /// 変身コスプレ一覧遷移イベント
    /// </summary>
    public void OnClickMutateDetail(GameObject go)
    {
		// Returns at once when the user data reports that the user is mutated.
		if( GameData.userData.isMutate() ) return;
        if(isChangeCosplay) return;
        
        isChangeCosplay = true;
        
        // The flag is set and cleared around Open within this same call.
        DialogController.Open(gameObject, "Mutate/MutateDetail");
        
        isChangeCosplay = false;
    }
}
