/*
 * Bridges the shop screens to the server request topics. Each "Shop.Api.Request.X" topic is
 * republished as "Request.X". Each "Respose.X" reply is turned into "Shop.Api.Result.X". The coin
 * consumption and item purchase replies first pass through UserInfoUpdate, which copies the
 * balance, medal and inquiry fields into local state and updates bargain status. Only after that
 * is the result published, so listeners read the new values. The maintenance reply is reduced to
 * its message string before it is forwarded.
 */
using System;
using Kuchen;
using System.Collections.Generic;
using UnityEngine;

public class ShopApiController : MonoBehaviour
{   
    private void Awake()
    {
        SetSubscribe();
    }

    private void SetSubscribe()
    {
        //マスタデータ取得
        gameObject.Subscribe<Dictionary<string, object>>("Shop.Api.Request.MasterServer", 
            apiParam =>
            {
                // The incoming parameters are ignored, and an empty dictionary is sent instead.
                gameObject.Publish("Request.MasterServer", new Dictionary<string, object>
                {
                });
            }
        );


        gameObject.Subscribe<Dictionary<string, object>>("Respose.MasterServer",
            response =>
            {
                // The response body is dropped, and subscribers receive only the notification.
                gameObject.Publish("Shop.Api.Result.MasterServer");
            }
        );
        
        gameObject.Subscribe("Shop.Api.Request.LegalInfo",
            () =>
            {
                gameObject.Publish("Request.LegalInfo", new Dictionary<string, object>
                {
                });
            }
        );
        gameObject.Subscribe<Dictionary<string, object>>("Respose.LegalInfo",
            response =>
            {
                // The legal info response is passed through unchanged.
                gameObject.Publish("Shop.Api.Result.LegalInfo", response);
            }
        );


        //メダル交換
        gameObject.Subscribe<Dictionary<string, object>>("Shop.Api.Request.ModalItemBuyConfirmMedal", 
            (apiParam) =>
            {
                // The medal exchange is carried out as a coin consumption request with the
                // caller's parameters passed unchanged.
                gameObject.Publish("Request.ConsumeCoin", apiParam);
            }
        );

        gameObject.Subscribe<Dictionary<string, object>>("Respose.ConsumeCoin",
            response =>
            {
                // User data is updated before the result is published, so handlers of the result
                // see the new balances.
                UserInfoUpdate(response);
                gameObject.Publish("Shop.Api.Result.ModalItemBuyConfirmMedal");
            }
        );

        //きんのたま交換
        gameObject.Subscribe<Dictionary<string, object>>("Shop.Api.Request.ModalItemBuyConfirmCoin",
            apiParam =>
            {
                // The gold ball exchange goes out as an item buy request with the caller's
                // parameters.
                gameObject.Publish("Request.ItemBuy", apiParam);
            }
        );

        gameObject.Subscribe<Dictionary<string, object>>("Respose.ItemBuy",
            response =>
            {
                UserInfoUpdate(response);
                gameObject.Publish("Shop.Api.Result.ModalItemBuyConfirmCoin");
            }
        );

        //Maintenance Status Get
        gameObject.Subscribe<Dictionary<string,object>>("Shop.Api.Request.MaintenanceStatus",
            apiParam =>
            {
                gameObject.Publish("Request.MaintenanceStatus", apiParam);
            }
        );

        gameObject.Subscribe<Dictionary<string,object>>("Respose.MaintenanceStatus",
            response =>
            {
                // A reply without a "message" key yields an empty string, so subscribers always
                // receive a string.
                string repStr = response.ContainsKey("message") ? response["message"].ToString() : String.Empty;
                gameObject.Publish("Shop.Api.Result.MaintenanceStatus", repStr);
            }
        );
    }

    /// <summary>
    /// Copies only the keys present in the result. Absent keys leave the stored values as they
    /// were, so a partial reply never clears a balance.
    /// </summary>
    private void UserInfoUpdate(Dictionary<string, object> apiResult)
    {
        if (apiResult.ContainsKey(Api.Key.CoinPurchase))
        {
            GameData.userData.Set(Api.Key.CoinPurchase, apiResult[Api.Key.CoinPurchase]);
        }

        if (apiResult.ContainsKey(Api.Key.CoinGive))
        {
            GameData.userData.Set(Api.Key.CoinGive, apiResult[Api.Key.CoinGive]);
        }

        if (apiResult.ContainsKey(Api.Key.CoinSum))
        {
            GameData.userData.Set(Api.Key.CoinSum, apiResult[Api.Key.CoinSum]);
        }

        if (apiResult.ContainsKey(Api.Key.Medal))
        {
            GameData.userData.Set(Api.Key.Medal, apiResult[Api.Key.Medal]);
        }

        if (apiResult.ContainsKey(Api.Key.InquiryPermit))
        {
            string intquiryPermit = apiResult[Api.Key.InquiryPermit].ToString();
            // The value is compared as a string with the saved preference and written only when it
            // differs.
            if (intquiryPermit != GamePlayerPrefs.Get(GamePlayerPrefs.InquiryPermit))
            {
                GamePlayerPrefs.Save(GamePlayerPrefs.InquiryPermit, intquiryPermit);
            }
        }

        //特売情報更新
        BargainStatus.UpdateBargainStatusFromApiResult(apiResult);
    }
}
