/*
 * Routes rewarded video ad requests for two zones to provider implementations and reports one
 * combined outcome. SetAdTypeList sets an ordered provider list per zone, GetAdClass turns a
 * provider value into an IAdVideo, and the initialize, availability, close and cancel methods pass
 * each call on to those implementations. AdShow hands the zone's list to the nested AdManager,
 * whose coroutine tries providers in order until one plays without failing, logs the attempt, and
 * then calls back with Finished or Failed. That result passes through AdResultCallback, which
 * records the provider used so that the zone-only Close, IsClose and Cancel overloads act on it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AdVideoManager
{
    /// <summary>
    /// ビデオ広告ID
    /// </summary>
    public enum AdType
    //広告プロバイダはLogと合わせる事
    {
        //共通
        None,
        //アンドロイド/iOS
        UnityAds = 1,
        AdColony,
        //アンドロイド
        AdfurikunMovie,
        
        GoogleMobileAds,
        
        //管理外設定広告用
        Other = 9
    }
    
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }
    
    public enum Zone
    {
        Menu = 1,
        Run,
    }

    /// <summary>
    /// Provider reported for the last AdShow; AdShow resets it to None, and it is set only after
    /// the caller's callback has run, so Close(zone), IsClose and Cancel(zone) see it only after
    /// that callback returns.
    /// </summary>
    private static AdType currentAdType = AdType.None;
    private static Action<AdType,ShowResult> showResultCallback = null;
    
    /// <summary>
    /// Both zones are seeded with empty lists so the indexer in the methods below always finds a
    /// key; the order of a list is the order in which AdManager tries providers.
    /// </summary>
    private static Dictionary<Zone, List<AdType>> adTypes = new Dictionary<Zone, List<AdType>>()
    {
        { Zone.Menu, new List<AdType>() },
        { Zone.Run, new List<AdType>() },
    };
    
    public static void SetAdTypeList(Zone zone, List<object> adList)
    {
        // An empty list leaves the zone's previous list in place instead of clearing it; a
        // non-empty one replaces it whole.
        if (adList.Count > 0) {
            // Each entry goes through ToInt and is cast to AdType, so a number with no enum member
            // is kept as is; GetAdClass returns null for it and the loops skip it.
            adTypes[zone] = adList.ConvertAll((object o) => {
                return (AdType)o.ToInt ();
            });
        }
    }
    
    //
    // 個別処理
    //

    private static IAdVideo GetAdClass (AdType adType)
    {
        // Only AdfurikunMovie maps to an implementation; every other value, including UnityAds,
        // AdColony and GoogleMobileAds, yields null, and each caller treats null as nothing to do.
        switch (adType) {
        case AdType.AdfurikunMovie:
            return AdfurikunMovieVideo.getVideo ();
        default:
            break;
        }
        return null;
    }
    
    //
    //  初期化処理
    //
        
    /// <summary>
    /// ビデオ広告の初期化を行います。
    /// アプリ開始時、ログイン時
    /// </summary>
    public static void InitializeAd (AdType adType)
    {
        IAdVideo adVideo = GetAdClass (adType);
        if (adVideo != null) {
            adVideo.Initialize ();
        }
    }
        
    /// <summary>
    /// ビデオ広告の初期化を行います。
    /// アプリ開始時、ログイン時
    /// </summary>
    public static void Initialize ()
    {
        // None and Other are skipped, leaving UnityAds, AdColony, AdfurikunMovie and
        // GoogleMobileAds, of which only AdfurikunMovie reaches an implementation through
        // GetAdClass.
        foreach (AdType adType in Enum.GetValues(typeof(AdType))) {
            if (adType == AdType.None || adType == AdType.Other) {
                continue;
            }
            InitializeAd(adType);
        }
    }
        
    /// <summary>
    /// ビデオ広告の初期化を行います。
    /// </summary>
    /// <param name="adType">広告プロバイダ</param>
    /// <param name="zone">ゾーン</param>
    public static void InitializeAdZone (AdType adType, Zone zone)
    {
        IAdVideo adVideo = GetAdClass (adType);
        if (adVideo != null) {
            adVideo.InitializeZone (zone);
        }
    }
    
    /// <summary>
    /// ビデオ広告の初期化を行います。
    /// </summary>
    /// <param name="zone">ゾーン</param>
    public static void InitializeZone (Zone zone)
    {
        foreach (AdType ad in adTypes[zone]) {
            InitializeAdZone(ad, zone);
        }
    }
    
    //
    //  個別広告再生
    //
    
    /// <summary>
    /// 指定ゾーンで広告が再生可能かチェックします。
    /// </summary>
    public static bool IsAvailableZone (Zone zone)
    {
        // Returns true at the first listed provider that reports ready; an empty list, or one with
        // no mapped provider, gives false.
        foreach (AdType ad in adTypes[zone]) {
            IAdVideo adVideo = GetAdClass (ad);
            if (adVideo != null && adVideo.IsAvailable (zone)) {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// 広告を再生します。広告プロバイダ/ゾーン単位で保持しているならばこちらを使用。
    /// </summary>
    public static void AdShow (Zone zone, Action<AdType,ShowResult> resultCallback)
    {
        //初期化
        currentAdType = AdType.None;
        // The callback is kept in a static field, so a second AdShow before the first ends
        // replaces it, and also resets the AdManager state the running coroutine reads.
        showResultCallback = resultCallback;
        //広告再生
        AdManager.AdShow(adTypes[zone], zone, AdResultCallback);
    }
    
    /// <summary>
    /// 結果コールバック
    /// </summary>
    private static void AdResultCallback (AdType adType, ShowResult showResult)
    {
        // Forwards first, then records the provider, so inside the caller's callback currentAdType
        // is still None and Close(zone) or IsClose called there finds no provider. adType is None
        // when no provider played through.
        if (showResultCallback != null) {
            showResultCallback.Invoke (adType, showResult);
        }
        currentAdType = adType;
    }
    
    /// <summary>
    /// 広告の再生終了処理を行います。
    /// </summary>
    public static void Close (AdType adType, Zone zone)
    {
        IAdVideo adVideo = GetAdClass (adType);
        if (adVideo == null) {
            return;
        }
        adVideo.Close (zone);
    }

    /// <summary>
    /// 広告の再生終了処理を行います。
    /// </summary>
    public static void Close (Zone zone)
    {
        // Uses the provider recorded by the last completed AdShow; before any, or after a failed
        // one, this is None and nothing happens.
        IAdVideo adVideo = GetAdClass (currentAdType);
        if (adVideo != null) {
            adVideo.Close (zone);
        }
    }
    
    /// <summary>
    /// 直前の広告を終了したかをチェックします。
    /// </summary>
    public static bool IsClose (Zone zone)
    {
        IAdVideo adVideo = GetAdClass (currentAdType);
        if (adVideo != null) {
            return adVideo.IsClose (zone);
        }
        return false;
    }
    
    /// <summary>
    /// 広告を表示する前に解除する処理を行います。
    /// </summary>
    /// <param name="adType">広告プロバイダ</param>
    public static void Cancel (AdType adType, Zone zone)
    {
        IAdVideo adVideo = GetAdClass (adType);
        if (adVideo == null) {
            return;
        }
        adVideo.Cancel (zone);
    }

    public static void Cancel (Zone zone)
    {
        IAdVideo adVideo = GetAdClass (currentAdType);
        if (adVideo != null) {
            adVideo.Cancel (zone);
        }
    }


    //
    //　内部クラス
    //

    /// <summary>
    /// 広告マネージャー
    /// </summary>
    private class AdManager
    {
        /// <summary>
        /// State for one play lives in these static fields, filled by AdShow and read by the
        /// coroutine, its callback, AdRequestLog and AdEnd.
        /// </summary>
        private static AdType loadAdType = AdType.None;
        private static Zone loadZone = Zone.Menu;
        
        /// <summary>
        /// コールバック処理
        /// </summary>
        private static Action<AdType,ShowResult> showResult = null;
        
        /// <summary>
        /// 広告の状態
        /// </summary>
        private static bool isAdOpened = false;
        private static bool isAdSucceed = false;
        private static bool isAdFailed = false;
        
        
        /// <summary>
        /// 広告の再生
        /// </summary>
        public static void AdShow (List<AdType> adTypes, Zone zone, Action<AdType,ShowResult> resultCallback)
        {
            //情報の初期化
            loadAdType = AdType.None;
            loadZone = zone;
            showResult = resultCallback;
            //広告の状態
            isAdOpened = false;
            isAdSucceed = false;
            isAdFailed = false;
            
            //再生
            CoroutineProxy.Execution (AdShowStart(adTypes));
        }
        
        /// <summary>
        /// 広告の流れ
        /// </summary>
        private static IEnumerator AdShowStart (List<AdType> adTypes)
        {
            // Waits one frame, so the first provider is queried only after AdShow and its caller
            // have returned.
            yield return null;
            
            // One wait object is reused for every 0.5 second poll and for the pause after a failed
            // provider.
            WaitForSeconds wait = new WaitForSeconds (0.5f);
            
            foreach (AdType adType in adTypes) {
                    
                //個別広告再生
                IAdVideo adVideo = GetAdClass (adType);
                if (adVideo == null) {
                    continue;
                }
                
                //広告準備チェック
                if (!adVideo.IsAvailable (loadZone)) {
                    continue;
                }
                
                // Flags are reset per provider so a failure from the previous one does not carry
                // over.
                isAdOpened = true;
                isAdSucceed = false;
                isAdFailed = false;
                
                //広告再生
                adVideo.Show (loadZone, AdResultCallback);
                
                //終了チェック
                while (isAdOpened) {
                    // Polls every 0.5 seconds until the provider's result arrives through
                    // AdResultCallback; if the provider reports before Show returns, as
                    // AdfurikunMovieVideo does when no ad is ready, the loop does not wait at all.
                    yield return wait;
                }
                
                //終了処理
                adVideo.Close (loadZone);
                
                // Skipped and failed plays both move on to the next provider after another 0.5
                // seconds; with the list [AdfurikunMovie] and a skip, the loop ends and AdEnd
                // reports (None, Failed).
                if (isAdFailed) {
                    yield return wait;
                    continue;
                }
                
                //処理
                loadAdType = adType;
                isAdSucceed = true;
                break;
            }
            
            //リクエストログ
            AdRequestLog ();
            
            //終了処理
            AdEnd ();
        }
        
        /// <summary>
        /// 広告の状態を変更
        /// </summary>
        /// <param name="showResult">Show result.</param>
        private static void AdResultCallback (ShowResult showResult)
        {
            // Skipped is handled exactly like Failed, so the outer caller never receives Skipped.
            switch (showResult) {
            case ShowResult.Finished:
                isAdSucceed = true;
                break;
            
            case ShowResult.Skipped:
                isAdFailed = true;
                break;

            case ShowResult.Failed:
                isAdFailed = true;
                break;
            }
            // Cleared last so the polling loop already sees the outcome flags when it wakes.
            isAdOpened = false;
        }

        /// <summary>
        /// 広告の終了
        /// </summary>
        private static void AdEnd ()
        {
            // With no successful provider loadAdType is still None, so the caller gets (None,
            // Failed).
            if (showResult != null) {
                if (isAdSucceed) {
                    showResult.Invoke (loadAdType, ShowResult.Finished);
                } else {
                    showResult.Invoke (loadAdType, ShowResult.Failed);
                }
            }
        }
        
        public static void AdRequestLog ()
        {
            // Sent once per AdShow, before AdEnd, whether or not an ad played; a finished
            // AdfurikunMovie play in Run sends param1 "2" and param2 "3", a failure in Menu sends
            // "1" and "0".
            var parameters = new Dictionary<string, string> () {
                { "category", "1" },
                { "param1", ((int) loadZone).ToString () },
                { "param2", ((int) loadAdType).ToString () },
                { "param3", "1" },//cnt
            };
            RequestController.SendOnly (Api.RequestApi.ResearchLog, parameters);
        }
    }
}
