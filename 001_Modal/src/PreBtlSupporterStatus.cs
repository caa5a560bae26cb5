/*
 * Renders one supporter card on the pre-battle screen as either locked or unlocked, and lets the
 * player equip or unequip it. Draw runs SetAwake to look up the user's owned record and the effect
 * masters, then SetStatus to fill the card once, then SelectedStatus to pick the selection
 * sprites, and finally ViewLocked or ViewUnLocked. Clicks are passed back to the owner through the
 * clickLevel and clickReload delegates, and equip state is kept in GameData.userData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System;

public class PreBtlSupporterStatus : MonoBehaviour
{
    public Dictionary<string, object> supporterStatus;
    public SupporterBase supporterBase;
    public SupporterEffect supporterEffect;
    public EffectBase effectBase;
    public GameObject dialogParent;
    public ClickReloadPreBtlSupporter clickReload;
    public ClickUnLockPreBtlSupporter clickUnLock;
    public ClickLevelPreBtlSupporter clickLevel;
    public bool unlockCondition;

    /// <summary>
    /// Stays true unless SetStatus finds an owned record for this supporter; it decides which view
    /// Draw shows and which buttons respond.
    /// </summary>
    private bool isLocked = true;
    /// <summary>
    /// Set at the end of SetStatus so the card is filled and its child references are cached only
    /// once, even though Draw and both views may call it.
    /// </summary>
    private bool formated = false;

    /**
     * 描画
     */
    public void Draw() {
        // マスターデータを検索
        SetAwake ();

        this.SetStatus();
        this.SelectedStatus();

        if (isLocked) {
            this.ViewLocked ();
            // The detail button is wired only for locked cards; OtomoDetail also ignores clicks
            // once the supporter is unlocked.
            UIEventListener.Get (detailButton).onClick = OtomoDetail;
            detailButton.SetActive (true);
        } else {
            this.ViewUnLocked();
        }
    }

    /**
     * マスターデータを検索
     * 
     */
    void SetAwake () {
        // The owned record is the first user character whose id equals the master character_id;
        // null means the user does not own this supporter.
        var characterList = GameData.userData.GetList (Api.Key.Character);

        // 固体データ
        this.supporterStatus = characterList.FirstOrDefault (d => int.Parse (d["id"].ToString ()) == this.supporterBase.character_id);
        
        // サポーターエフェクトマスタ
        var supporterMaster = GameData.masterData.GetList ("supporter_effect");
        this.supporterEffect = (SupporterEffect)supporterMaster.FirstOrDefault (d => int.Parse (d["character_id"]) == this.supporterBase.character_id);
        
        // エフェクトベースマスタ
        var effectMaster = GameData.masterData.GetList ("effect_base");
        // The effect base row is chosen by the first effect slot of the supporter effect, and it
        // supplies the effect sprite for both views.
        this.effectBase = (EffectBase)effectMaster.FirstOrDefault (d => int.Parse (d["effect_id"]) == (int)this.supporterEffect.effect1);

        // 詳細ボタン
        detailButton = transform.FindChild ("ButtonDetail").gameObject;
    }

    /// <summary>
    /// Child references cached by SetStatus and SetAwake and reused by the view and selection
    /// methods.
    /// </summary>
    GameObject locked;
    GameObject unlocked;
    GameObject detailButton;
    UISprite lv1;
    UISprite lv10;
    UISprite selectedBG;
    GameObject selectedStatus;
    UISprite selectedStatusBG;

    // ステータス設定
    void SetStatus()
    {
        if (formated) return;

        if (this.supporterStatus != null) {
            // Owning the supporter is the only thing that unlocks the card here; a null record
            // leaves isLocked true.
            this.isLocked = false;
        }

        // キャラ画像
        GameObject charaImage = transform.FindChild("CharaImage").gameObject;
        AtlasChangeSupporter.Draw( charaImage, this.supporterBase, AtlasChangeSupporter.TYPE.Enable );
        
        // With a first name, the card shows two lines: the first name in a smaller font raised to
        // y 160, and the name in CharaName3. Otherwise the name alone goes in CharaName2.
        if( this.supporterBase.firstname != string.Empty ) {
            transform.FindChild("CharaName2").GetComponent<UILabel>().fontSize = 24;
            transform.FindChild("CharaName2").GetComponent<UILabel>().text = this.supporterBase.firstname;
            transform.FindChild("CharaName3").GetComponent<UILabel>().text = this.supporterBase.name;
            transform.FindChild("CharaName2").transform.localPosition = new Vector3(0f, 160f, 0f);
        } else {
            transform.FindChild("CharaName2").GetComponent<UILabel>().text = this.supporterBase.name;
        }

        // レアリティ
        transform.FindChild("CharaRare").GetComponent<UISprite>().spriteName = this.supporterBase.imgRare;

        // NEW
        if( this.supporterBase.new_flg > 0 ) {
            gameObject.transform.FindChild("IconNew").gameObject.SetActive(true);
        }

        locked = transform.FindChild("Locked").gameObject;
        unlocked = transform.FindChild("UnLocked").gameObject;
        selectedBG = gameObject.GetComponent<UISprite>();
        selectedStatus = gameObject.transform.FindChild("UnLocked/Status").gameObject;
        selectedStatusBG = gameObject.transform.FindChild("UnLocked/Status/Background").GetComponent<UISprite>();
        // Tapping the status area calls Change, which toggles whether this supporter is equipped.
        UIEventListener.Get(selectedStatus).onClick = this.Change;

        formated = true;
    }

    /**
     * 解放済みの表示
     *
     */
    void ViewUnLocked() {
        if (!this.formated) this.SetStatus();

        // エフェクト
        unlocked.transform.FindChild("EffectImage").GetComponent<UISprite>().spriteName = this.effectBase.sprite;
        unlocked.transform.FindChild("EffectLabel").GetComponent<UILabel>().text = this.supporterBase.summary;

        // レベル
        GameObject lv1 = unlocked.transform.FindChild("LvGauge/Sprite1").gameObject;
        GameObject lv10 = unlocked.transform.FindChild("LvGauge/Sprite10").gameObject;
        lv10.SetActive(false);
        // The level is drawn with digit sprites. For level 12, the tens sprite becomes score_num_1
        // and the ones sprite score_num_2; a single-digit level such as 7 uses only score_num_7,
        // with the tens sprite hidden.
        string lv = this.supporterStatus["lv"].ToString();
        if (int.Parse(lv) >= 10)
        {
            lv10.GetComponent<UISprite>().spriteName = "score_num_" + lv.Substring(0, 1);
            lv1.GetComponent<UISprite>().spriteName  = "score_num_" + lv.Substring(1, 1);
            lv10.SetActive(true);
        }
        else
        {
            lv1.GetComponent<UISprite>().spriteName  = "score_num_" + lv;
        }

        // レベルボタン
        var btnLv = unlocked.transform.FindChild ("LvGauge/ButtonPlus").gameObject;
        UIEventListener.Get (btnLv).onClick = OtomoLevel;

        unlocked.SetActive(true);
    }

    /**
     * 未解放の表示
     * 
     */
    void ViewLocked()
    {
        if (!this.formated) this.SetStatus();

        locked.transform.FindChild("EffectImage").GetComponent<UISprite>().spriteName = this.effectBase.sprite;
        locked.transform.FindChild ("EffectLabel").GetComponent<UILabel> ().text = this.supporterBase.summary;

        // When the unlock condition is not yet met, the card lists the supporters and levels
        // required, and the Lock child is hidden in this branch.
        if (!unlockCondition) {
            // 未解放表示
            GameObject exchange = locked.transform.FindChild ("SPpattern").gameObject;
            GameObject keyLabel = exchange.transform.FindChild ("KeyLabel").gameObject;

            String keyLabelString = String.Empty;
            List<Dictionary<string, string>> masterSupporter = GameData.masterData.GetList ("supporter_base");
            int supporterNeedsCount = 0; // サポーター必要数

            SupporterBase masterSupporterBase;

            // Each requirement slot counts only when both its supporter id and level are positive
            // and the id is found in the supporter_base master; each found entry is appended as a
            // line.
            if ( supporterBase.supporter_1 > 0 && supporterBase.supporter_lv_1 > 0 ) {                
                masterSupporterBase = (SupporterBase)masterSupporter.FirstOrDefault (d => d["character_id"] == supporterBase.supporter_1.ToString() );
                if (masterSupporterBase != null) {
                    keyLabelString += masterSupporterBase.name + " Lv" + supporterBase.supporter_lv_1 + "以上";
                    supporterNeedsCount++;
                }
            }

            if (supporterBase.supporter_2 > 0 && supporterBase.supporter_lv_2 > 0) {                
                masterSupporterBase = (SupporterBase)masterSupporter.FirstOrDefault (d => d["character_id"] == supporterBase.supporter_2.ToString() );
                if (masterSupporterBase != null) {
                    // A newline goes in only between entries, so two requirements give two lines
                    // with no trailing break.
                    if (supporterNeedsCount > 0) {                        
                        keyLabelString += "\n";
                    }

                    keyLabelString += masterSupporterBase.name + " Lv" + supporterBase.supporter_lv_2 + "以上";
                    supporterNeedsCount++;
                }
            }

            if (supporterBase.supporter_3 > 0 && supporterBase.supporter_lv_3 > 0) {
                masterSupporterBase = (SupporterBase)masterSupporter.FirstOrDefault (d => d["character_id"] == supporterBase.supporter_3.ToString() );
                if (masterSupporterBase != null) {
                    if (supporterNeedsCount > 0) {
                        keyLabelString += "\n";
                    }

                    keyLabelString += masterSupporterBase.name + " Lv" + supporterBase.supporter_lv_3 + "以上";
                    supporterNeedsCount++;
                }
            }

            // The label is raised as lines are added: three requirements put it at y 36, two at y
            // 28, and one or none at y 17.
            if (supporterNeedsCount > 2) {
                keyLabel.transform.localPosition = new Vector3(0f, 36f, 0f);
            } else if (supporterNeedsCount > 1) {
                keyLabel.transform.localPosition = new Vector3(0f, 28f, 0f);
            } else {
                keyLabel.transform.localPosition = new Vector3(0f, 17f, 0f);
            }
            
            keyLabel.GetComponent<UILabel>().text = keyLabelString;

            locked.transform.FindChild ("Lock").gameObject.SetActive (false);
        }

        // サポーター強化画面用
        locked.SetActive(true);
    }
    /**
     * レベル変更
     */
    public void OtomoLevel(GameObject go){
        Debug.Log ("=====level");
        // Level-up is ignored while the supporter is locked.
        if (isLocked) {return;}
        clickLevel (this.supporterBase, unlockCondition);
    }

    public void OtomoDetail(GameObject go){
        Debug.Log ("=====Detail");
        if (!isLocked) {return;}
        clickLevel (this.supporterBase, unlockCondition);
    }
    
    /**
  * 変更
  */
    public void Change(GameObject go)
    {
        if (this.isLocked) return;

        // Tapping an already equipped supporter unequips it by writing 0 for id and level;
        // otherwise this supporter's id and level become the equipped ones.
        if (this.isSelected())
        {
            GameData.userData.Set (Api.Key.EquipCharacterID, 0);
            GameData.userData.Set (Api.Key.EquipCharacterLevel, 0);
        }
        else
        {
            GameData.userData.Set (Api.Key.EquipCharacterID, this.supporterStatus["id"]);
            GameData.userData.Set (Api.Key.EquipCharacterLevel, this.supporterStatus["lv"]);
        }
        Debug.Log ("Supporter ID : " + GameData.userData.Get<int> (Api.Key.EquipCharacterID));
        // The owner's reload delegate runs after every change to the equipped values.
        this.clickReload();
    }

    /// <summary>
    /// Compares as strings against the stored equipped id, so an unowned supporter with a null
    /// record is never selected.
    /// </summary>
    bool isSelected() {
        return
            this.supporterStatus != null &&
            this.supporterStatus["id"].ToString() == GameData.userData.Get<string> (Api.Key.EquipCharacterID);
    }

    /// <summary>
    /// The card background and status button switch between selected and unselected sprites
    /// according to isSelected.
    /// </summary>
    void SelectedStatus() {
        if (this.isSelected()) {
            this.selectedBG.spriteName = "crewbox_selected";
            this.selectedStatusBG.spriteName = "crew_selected_jp";
        } else {
            this.selectedBG.spriteName = "crewbox";
            this.selectedStatusBG.spriteName = "crew_select_jp";
        }
    }
}
