/*
 * Opens an offer wall whenever the Ad.Open.FreeItemGet topic is published. Awake subscribes, and
 * each message runs FreeItemGet, which shows ShowCaRewardWall's wall when Util.CheckRatioCaReward
 * returns true and ShowMetapsWall's otherwise. IsFreeItemGet is a static check that only reads the
 * free-item flag from GameData.adData; nothing in this class calls it.
 */
using UnityEngine;
using Kuchen;
using System;

/// <summary>
/// 広告を開くボタンのクラス
/// </summary>
public class AdWallOpenManager : MonoBehaviour
{
    void Awake()
    {
        SetSubsbribe();
    }

    private void SetSubsbribe()
    {
        this.Subscribe("Ad.Open.FreeItemGet", () => { FreeItemGet(); });
    }

    //----------------------------------------------------------------------------
    #region フリーアイテム広告
    private void FreeItemGet ()
    {
        ShowAndroidOfferWall();
    }
    /// <summary>
    /// アンドロイドのオファーウォールを表示
    /// </summary>
    private void ShowAndroidOfferWall()
    {
        bool isCARewardCondition = Util.CheckRatioCaReward();

        if (isCARewardCondition)
        {
            ShowCaRewardWall();
        }
        else
        {
            ShowMetapsWall();
        }
    }
    private void ShowMetapsWall()
    {
        // The wall is handed the account's user id converted to a string.
        MetapsSDK.ViewWall(GameData.acountData.userId.ToString());        
    }
    private void ShowCaRewardWall()
    {
        CAReward.Show();
    }

    /// <summary>
    /// 現在フリーアイテム広告が見られるかどうか
    /// </summary>
    public static bool IsFreeItemGet()
    {
        return (GameData.adData.free_item_metaps);
    }
    #endregion
    //----------------------------------------------------------------------------
}
