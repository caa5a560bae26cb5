/*
 * Fills one cosplay card cell from master data and the user's card list. SetCosplayEquip (by card
 * id) and SetCosplayBaseRecord (by record) both lead into SetCosplay, which looks up the user's
 * entry for the card and draws the image, level digits, rarity, names, new badge and background.
 * The public flags viewEffect, viewEffectDiff and anotherEffectDiff, set before the call, pick at
 * most one effect panel to fill, with anotherEffectDiff checked first. Each panel method matches
 * cosplay_effect rows to the card id, resolves each row's effect_base entry and writes its sprite,
 * explanation and signed value into child objects. A null user entry means the card is not owned,
 * and that changes what is drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PreBtlCosplayStatus : MonoBehaviour
{
    /// <summary>
    /// User's entry for the current card, read through keys id and lv. It is null when the lookup
    /// fails or throws, and SetCosplay passes it on to the panel methods.
    /// </summary>
    private Dictionary<string, object> userCosplayStatus;
    /// <summary>
    /// Card id of the last record given to SetCosplay. SetBackground and AnotherEffectListNot read
    /// it, so it must be set before they run.
    /// </summary>
    public int cosplayId = 0;
    /// <summary>
    /// Mode flags read on each SetCosplay call. When several are true, only the first of
    /// anotherEffectDiff, viewEffectDiff and viewEffect in that order fills a panel.
    /// </summary>
    public bool viewEffect = false;
    public bool viewEffectDiff = false;
    public bool anotherEffectDiff = false;
    /// <summary>
    /// In anotherEffectDiff mode, true picks the current-versus-next-level list and false picks the
    /// level-1 list with a select sound. In equip mode it also lets SetEquipCosplay run for an
    /// owned card.
    /// </summary>
    public bool haveCosplay;
    /// <summary>
    /// When true, an unowned card is still drawn with the Enable image type, and in equip mode
    /// SetEquipCosplay then also needs haveCosplay.
    /// </summary>
    public bool comeCosplayDetail = false;


    /// <summary>
    /// Slots Effect1 to Effect3 keyed 1 to 3, fetched again from the hierarchy by each panel method
    /// before use.
    /// </summary>
    private Dictionary<int, GameObject> dictEffectObj = new Dictionary<int, GameObject>();
    /// <summary>
    /// Slots EffectDiff1 to EffectDiff3 keyed 1 to 3. The diff methods index this by the effect
    /// row's id, so that id must be 1, 2 or 3.
    /// </summary>
    private Dictionary<int, GameObject> dictEffectDiffObj = new Dictionary<int, GameObject>();


    /// <summary>
    /// Master cosplay_base record found again by card id in anotherEffectDiff mode; its text fills
    /// playerDetail.
    /// </summary>
    public CosplayBase cosplayDataList = null;

    private GameObject cosplayImage;
    private GameObject rarityImage;
    private GameObject level10Obj;
    private GameObject levelBG;
    private GameObject newFlg;
    private UISprite rare;
    private UILabel nameFirst;
    private UILabel nameLast;
    private UILabel playerName;
    private UILabel playerDetail;
    private UISprite level1;
    private UISprite level10;
    private UISprite backGround;
    private MenuController mc;

    /// <summary>
    /// Caches child objects by hierarchy path once. level10Obj and level10 point to the same child,
    /// one kept for toggling it and one for its sprite.
    /// </summary>
    private void Awake()
    {
        cosplayImage = gameObject.transform.FindChild("CosplayImage").gameObject;
        rarityImage = gameObject.transform.FindChild("RareImage").gameObject;
        level10Obj = gameObject.transform.FindChild("LevelBG/Level10").gameObject;
        nameFirst = gameObject.transform.FindChild("NameFirst").gameObject.GetComponent<UILabel>();
        nameLast = gameObject.transform.FindChild("NameLast").gameObject.GetComponent<UILabel>();
        levelBG = gameObject.transform.FindChild("LevelBG").gameObject;
        level1 = gameObject.transform.FindChild("LevelBG/Level1").gameObject.GetComponent<UISprite>();
        level10 = gameObject.transform.FindChild("LevelBG/Level10").gameObject.GetComponent<UISprite>();
        newFlg = gameObject.transform.FindChild("Background/New").gameObject;
        backGround = transform.FindChild("Background").gameObject.GetComponent<UISprite>();
    }

    /// <summary>
    /// Returns at once on a null record, leaving the cell unchanged; SetCosplayEquip passes null
    /// when no master row has the id.
    /// </summary>
    private void SetCosplay(CosplayBase cosplayBase, bool equip = false)
    {
        if(cosplayBase == null )
        {
            return;
        }
        cosplayId = cosplayBase.card_id;

        // Any exception from the user lookup is logged and treated as not owned, so the rest of
        // the method takes the null-entry branches.
        try
        {
            userCosplayStatus = GameData.userData.GetListValue(Api.Key.Card, "id", cosplayId.ToString());
        }
        catch (System.Exception ex)
        {
            userCosplayStatus = null;
            Debug.Log("Cosplay: " + ex.ToString());
        }


        // In equip mode an unowned card stops here, with nothing drawn, unless anotherEffectDiff
        // is set. SetEquipCosplay runs only for an owned card, and only when haveCosplay is true
        // or comeCosplayDetail is false.
        if (equip)
        {
            if (userCosplayStatus == null && !anotherEffectDiff) { return; }
            if( userCosplayStatus != null && (haveCosplay || !comeCosplayDetail) )
            {
                SetEquipCosplay(userCosplayStatus);
            }
        }


        // The Name and PlayerDetail labels are looked up in both branches because the name
        // assignment below runs under the same flag and needs them.
        if( anotherEffectDiff)
        {
            if(haveCosplay)
            {
                playerName = gameObject.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
                playerDetail = gameObject.transform.FindChild("PlayerDetail").gameObject.GetComponent<UILabel>();
                AnotherEffectList(userCosplayStatus, cosplayBase);
            }
            else
            {
                SEPlay("Select");
                playerName = gameObject.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
                playerDetail = gameObject.transform.FindChild("PlayerDetail").gameObject.GetComponent<UILabel>();
                AnotherEffectListNot(userCosplayStatus);
            }
        }
        else if (viewEffectDiff) { ViewEffectDiffList(userCosplayStatus); }
        else if (viewEffect) { ViewEffectList(userCosplayStatus); }

        // Unowned cards hide the level badge, and their image type is Enable only in detail mode.
        // Owned cards are always drawn with Enable.
        if( userCosplayStatus == null )
        {
            if (comeCosplayDetail)
            {
                AtlasChangeCosplay.Draw(cosplayImage, cosplayBase, AtlasChangeCosplay.TYPE.Enable);
            }
            else
            {
                AtlasChangeCosplay.Draw(cosplayImage, cosplayBase, AtlasChangeCosplay.TYPE.Disable);
            }
            levelBG.SetActive(false);
        }
        else
        {
            AtlasChangeCosplay.Draw(cosplayImage, cosplayBase, AtlasChangeCosplay.TYPE.Enable);
            levelBG.SetActive(true);
            level10Obj.SetActive(false);

            // Levels of 10 or more use two digit sprites. For lv 12, level10 gets score_num_1,
            // level1 gets score_num_2 and the tens child is shown. For lv 7, only level1 gets
            // score_num_7, and the tens child stays hidden from the step above.
            if ( int.Parse(userCosplayStatus["lv"].ToString()) >= 10)
            {
                level10.spriteName = "score_num_" + userCosplayStatus["lv"].ToString().Substring(0, 1);
                level1.spriteName = "score_num_" + userCosplayStatus["lv"].ToString().Substring(1, 1);
                level10Obj.SetActive(true);
            }
            else
            {
                level1.spriteName = "score_num_" + userCosplayStatus["lv"].ToString();
            }
            
        }


        rarityImage.GetComponent<UISprite>().spriteName = cosplayBase.imgRare;
        nameFirst.text = cosplayBase.name1;
        nameLast.text = cosplayBase.name2;
        if (anotherEffectDiff)
        {
            playerName.text = cosplayBase.name1 + cosplayBase.name2;
            // Compares each row's card_id with the text of cosplayId and keeps the first match in
            // cosplayDataList.
            cosplayDataList = (CosplayBase)GameData.masterData.GetList("cosplay_base").FirstOrDefault(s => s["card_id"] == cosplayId.ToString());
            playerDetail.text = cosplayDataList.text;
        }

        cosplayImage.SetActive(true);
        rarityImage.SetActive(true);

        if (cosplayBase.new_flg > 0)
        {
            newFlg.SetActive(true);
        }
        else
        {
            newFlg.SetActive(false);
        }

        // Runs last because it compares cosplayId, assigned at the top, with the user's equipped
        // and mutate card ids.
        SetBackground();
    }


    /// <summary>
    /// Checks the equipped id before the mutate id, so a card matching both gets the selected
    /// frame. Being public, it can refresh the frame without redrawing the cell.
    /// </summary>
    public void SetBackground()
    {
        if (cosplayId == GameData.userData.Get<int>(Api.Key.EquipCardID))
        {
            backGround.spriteName = "costumebox_selected";
        }
        else if (cosplayId == GameData.userData.Get<int>(Api.Key.MutateCardID))
        {
            backGround.spriteName = "costumebox2";
        }
        else
        {
            backGround.spriteName = "costumebox";
        }
    }

    /// <summary>
    /// Finds the master row whose card_id parses to the given id and draws it in equip mode. No
    /// match passes null, which SetCosplay ignores.
    /// </summary>
    public void SetCosplayEquip(int cosplayId)
    {
        var listData = GameData.masterData.GetList("cosplay_base");
        var record = (CosplayBase)listData.FirstOrDefault(d => int.Parse(d["card_id"]) == cosplayId);
        SetCosplay(record, true);
    }

    /// <summary>
    /// Draws a record without equip handling; the mode flags still choose the effect panel.
    /// </summary>
    public void SetCosplayBaseRecord(CosplayBase record)
    {
        SetCosplay(record);
    }

    //効果音を鳴らすメソッド
    public void SEPlay(string se_name)
    {
        AudioPlayer.PlaySE(se_name);
    }

    public void VoicePlay(string voicename)
    {
        AudioPlayer.PlayVoice(voicename);
    }

    private void SetEquipCosplay(Dictionary<string, object> userCosplayStatus)
    {
        var cosplayId = int.Parse(userCosplayStatus["id"].ToString());
        var userEquipCosplayId = GameData.userData.Get<int>(Api.Key.EquipCardID);
        if (userEquipCosplayId == cosplayId) { return; }
    }

    /// <summary>
    /// Fills Effect1 to Effect3 in order with the card's effects at the user's current level. All
    /// three are hidden first, so slots without a matching row stay hidden.
    /// </summary>
    private void ViewEffectList(Dictionary<string, object> userCosplayStatus)
    {
        dictEffectObj[1] = transform.FindChild("Effect1").gameObject;
        dictEffectObj[2] = transform.FindChild("Effect2").gameObject;
        dictEffectObj[3] = transform.FindChild("Effect3").gameObject;

        foreach (var keyValue in dictEffectObj)
        {
            keyValue.Value.SetActive(false);
        }
        // An unowned card (null user entry) has no level, so its slots stay hidden.
        if (userCosplayStatus == null) { return; }

        var cosplayId = userCosplayStatus["id"].ToString();

        //コスプレの効果参照
        var listData = GameData.masterData.GetList("cosplay_effect");
        //エフェクトの合成参照
        var listEffectData = GameData.masterData.GetList("effect_base");
        var countEffect = 0;

        GameObject effectObj;
        UISprite effectImage;
        UILabel effectText;
        EffectBase effectdata;

        foreach (CosplayEffect ce in listData)
        {
            if (ce.card_id.ToString() != cosplayId) { continue; }
            // Rows with effect id 0 are skipped and take no slot.
            if (int.Parse(ce.effect_id.ToString()) == 0) { continue; }
            countEffect += 1;
            
            // countEffect, not the row id, picks the slot, so the first matching row goes to
            // Effect1, the next to Effect2, and so on.
            effectdata = (EffectBase)listEffectData.FirstOrDefault(d => int.Parse(d["effect_id"]) == ce.effect_id);

            effectObj = dictEffectObj[countEffect];
            //スプライト貼る
            effectImage = effectObj.transform.FindChild("Image").GetComponent<UISprite>();
            effectImage.spriteName = effectdata.sprite;
            //効果テキスト貼る
            effectText = effectObj.transform.FindChild("Text").GetComponent<UILabel>();
            //コスプレ効果計算
            var effectBaseValue = ce.CalcCosplayEffect(int.Parse(userCosplayStatus["lv"].ToString())).ToString();
            //テキスト貼る
            effectText.text = effectdata.explain + " " + (float.Parse(effectBaseValue) > 0 ? "+" + effectBaseValue : string.Empty) + effectdata.unit;
            effectObj.SetActive(true);

            // Stops after the third slot, since dictEffectObj has only keys 1 to 3 and a fourth
            // matching row would have no slot.
            if (countEffect >= dictEffectObj.Count) { break; }

        }

    }

    /// <summary>
    /// Shows each effect as it changed from the previous level to the current one.
    /// </summary>
    private void ViewEffectDiffList(Dictionary<string, object> userCosplayStatus)
    {
        dictEffectDiffObj[1] = transform.FindChild("EffectDiff1").gameObject;
        dictEffectDiffObj[2] = transform.FindChild("EffectDiff2").gameObject;
        dictEffectDiffObj[3] = transform.FindChild("EffectDiff3").gameObject;

        dictEffectObj[1] = transform.FindChild("Effect1").gameObject;
        dictEffectObj[2] = transform.FindChild("Effect2").gameObject;
        dictEffectObj[3] = transform.FindChild("Effect3").gameObject;

        // Only the diff slots are hidden here. The null check comes after this, so an unowned card
        // leaves all three diff slots hidden.
        foreach (var keyValue in dictEffectDiffObj)
        {
            keyValue.Value.SetActive(false);
        }

        var dataEffects = GameData.masterData.GetList("cosplay_effect");
        var dataEffectBase = GameData.masterData.GetList("effect_base");

        GameObject effectObj;
        EffectBase effectdata;

        if (userCosplayStatus == null) { return; }
        var level = int.Parse(userCosplayStatus["lv"].ToString());

        foreach (CosplayEffect ce in dataEffects)
        {
            //テンプレートコスプレカードIDとユーザコスプレカードIDが合致しなければスキップ
            if (ce.card_id != int.Parse(userCosplayStatus["id"].ToString())) { continue; }
            //エフェクトIDが０ならすきっぷ
            if (int.Parse(ce.effect_id.ToString()) == 0) { continue; }

            // The slot is chosen by the effect row's own id rather than a counter, so each row
            // keeps a fixed position.
            effectObj = dictEffectDiffObj[ce.id];
            effectdata = (EffectBase)dataEffectBase.FirstOrDefault(d => int.Parse(d["effect_id"]) == ce.effect_id);

            //コスプレ効果計算
            float ValueBefore = ce.CalcCosplayEffect(level - 1);
            float ValueAfter = ce.CalcCosplayEffect(level);

            // Equal values hide Before and Arrow and show only After. For example, values of 3 at
            // the previous level and 4 now show +3, an arrow and +4.
            if( ValueBefore == ValueAfter)
            {
                effectObj.transform.FindChild("Before").gameObject.SetActive(false);
                effectObj.transform.FindChild("Arrow").gameObject.SetActive(false);
            }
            else
            {
                effectObj.transform.FindChild("Before").gameObject.SetActive(true);
                effectObj.transform.FindChild("Arrow").gameObject.SetActive(true);
                effectObj.transform.FindChild("Before").GetComponent<UILabel>().text = (ValueBefore > 0 ? "+" + ValueBefore : string.Empty) + effectdata.unit;
            }

            effectObj.transform.FindChild("After").GetComponent<UILabel>().text = (ValueAfter > 0 ? "+" + ValueAfter : string.Empty) + effectdata.unit;
            effectObj.transform.FindChild("Image").GetComponent<UISprite>().spriteName = effectdata.sprite;
            effectObj.transform.FindChild("Text").GetComponent<UILabel>().text = effectdata.explain;

            effectObj.SetActive(true);
        }
    }

    /// <summary>
    /// Previews the next level, comparing the current level with level + 1 for each non-battle
    /// effect. It reads lv and id from the user entry, so it expects an owned card.
    /// </summary>
    private void AnotherEffectList(Dictionary<string, object> userCosplayStatus, CosplayBase cosplayBase)
    {
        dictEffectDiffObj[1] = transform.FindChild("EffectDiff1").gameObject;
        dictEffectDiffObj[2] = transform.FindChild("EffectDiff2").gameObject;
        dictEffectDiffObj[3] = transform.FindChild("EffectDiff3").gameObject;

        dictEffectObj[1] = transform.FindChild("Effect1").gameObject;
        dictEffectObj[2] = transform.FindChild("Effect2").gameObject;
        dictEffectObj[3] = transform.FindChild("Effect3").gameObject;

        foreach (var keyValue in dictEffectDiffObj)
        {
            keyValue.Value.SetActive(false);
        }

        var dataEffects = GameData.masterData.GetList("cosplay_effect");
        var dataEffectBase = GameData.masterData.GetList("effect_base");

        GameObject effectObj;
        EffectBase effectdata;

        var level = int.Parse(userCosplayStatus["lv"].ToString());

        foreach (CosplayEffect ce in dataEffects)
        {
            //テンプレートコスプレカードIDとユーザコスプレカードIDが合致しなければスキップ
            if (ce.card_id != int.Parse(userCosplayStatus["id"].ToString())) { continue; }
            //エフェクトIDが０ならすきっぷ
            if (int.Parse(ce.effect_id.ToString()) == 0) { continue; }
            //もし、コスプレエフェクトが戦闘時エフェクトならスキップ
            if (ce.isBattleEffect()) { continue; }

            // Rows skipped by isBattleEffect never reach this point, so their slots stay hidden.
            effectObj = dictEffectDiffObj[ce.id];
            effectdata = (EffectBase)dataEffectBase.FirstOrDefault(d => int.Parse(d["effect_id"]) == ce.effect_id);

            //コスプレ効果計算
            float ValueBefore = ce.CalcCosplayEffect(level);
            float ValueAfter = ce.CalcCosplayEffect(level + 1);

            // At or above the card's maximum level, or when the next level adds nothing, only
            // Max_or_Min_Value shows the current value. Otherwise value, Arrow and AfterValue are
            // shown together.
            if ( level >= cosplayBase.GetMaxLevel() || ValueBefore == ValueAfter)
            {
                // 何かテキストを出す
                effectObj.transform.FindChild("Arrow").gameObject.SetActive(false);
                effectObj.transform.FindChild("value").gameObject.SetActive(false);
                effectObj.transform.FindChild("Max_or_Min_Value").gameObject.SetActive(true);
                effectObj.transform.FindChild("AfterValue").gameObject.SetActive(false);
                effectObj.transform.FindChild("Max_or_Min_Value").GetComponent<UILabel>().text = (ValueBefore > 0 ? "+" + ValueBefore : string.Empty) + effectdata.unit;
            }
            else
            {
                effectObj.transform.FindChild("Arrow").gameObject.SetActive(true);
                effectObj.transform.FindChild("value").gameObject.SetActive(true);
                effectObj.transform.FindChild("Max_or_Min_Value").gameObject.SetActive(false);
                effectObj.transform.FindChild("AfterValue").gameObject.SetActive(true);
                effectObj.transform.FindChild("value").GetComponent<UILabel>().text = (ValueBefore > 0 ? "+" + ValueBefore : string.Empty) + effectdata.unit;
                effectObj.transform.FindChild("AfterValue").GetComponent<UILabel>().text = (ValueAfter > 0 ? "+" + ValueAfter : string.Empty) + effectdata.unit;
            }
            


            effectObj.transform.FindChild("Image").GetComponent<UISprite>().spriteName = effectdata.sprite;
            effectObj.transform.FindChild("effect").GetComponent<UILabel>().text = effectdata.explain;

            effectObj.SetActive(true);
        }
    }


    /// <summary>
    /// Handles a card the user does not own. Rows are matched against the cosplayId field, since
    /// there is no user entry to read an id from.
    /// </summary>
    public void AnotherEffectListNot(Dictionary<string, object> userCosplayStatus)
    {
        dictEffectDiffObj[1] = transform.FindChild("EffectDiff1").gameObject;
        dictEffectDiffObj[2] = transform.FindChild("EffectDiff2").gameObject;
        dictEffectDiffObj[3] = transform.FindChild("EffectDiff3").gameObject;

        foreach (var keyValue in dictEffectDiffObj)
        {
            keyValue.Value.SetActive(false);
        }

        var dataEffects = GameData.masterData.GetList("cosplay_effect");
        var dataEffectBase = GameData.masterData.GetList("effect_base");

        foreach (CosplayEffect ce in dataEffects)
        {
            //テンプレートコスプレカードIDとユーザコスプレカードIDが合致しなければスキップ
            if (ce.card_id != int.Parse(cosplayId.ToString())) { continue; }
            //エフェクトIDが０ならすきっぷ
            if (int.Parse(ce.effect_id.ToString()) == 0) { continue; }
            GameObject effectObj = dictEffectDiffObj[ce.id];
            EffectBase effectdata = (EffectBase)dataEffectBase.FirstOrDefault(d => int.Parse(d["effect_id"]) == ce.effect_id);


            // With no user level, the value is computed at level 1 and shown alone in
            // Max_or_Min_Value, with Arrow, value and AfterValue hidden.
            float ValueBefore = ce.CalcCosplayEffect(1);


            effectObj.transform.FindChild("Arrow").gameObject.SetActive(false);
            effectObj.transform.FindChild("value").gameObject.SetActive(false);
            effectObj.transform.FindChild("Max_or_Min_Value").gameObject.SetActive(true);
            effectObj.transform.FindChild("AfterValue").gameObject.SetActive(false);
            effectObj.transform.FindChild("Max_or_Min_Value").GetComponent<UILabel>().text = (ValueBefore > 0 ? "+" + ValueBefore : string.Empty) + effectdata.unit;

            effectObj.transform.FindChild("Image").GetComponent<UISprite>().spriteName = effectdata.sprite;
            effectObj.transform.FindChild("effect").GetComponent<UILabel>().text = effectdata.explain;

            effectObj.SetActive(true);
        }
    }
}
