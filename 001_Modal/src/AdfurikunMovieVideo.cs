/*
 * Adapts one rewarded-video SDK component to IAdVideo for AdVideoManager, keeping all of its state
 * in static fields behind the single instance returned by getVideo. Initialization looks up a
 * scene object by name, takes its AdfurikunMovieRewardUtility component and attaches a child
 * object carrying the nested AdCallback, which is registered with the SDK through
 * setMovieRewardSrcObject. Zone ids come from configuration, and the SDK is prepared for a zone
 * only when its id differs from the last one. Playback results flow from AdCallback's status
 * handler through AdCallbackEnd into the callback stored by the last Show.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AdfurikunMovieVideo : IAdVideo
{
    private static IAdVideo video__ = null;
    private static GameObject manager__ = null;
    private static string gameObjectName = "AdfurikunMovieVideo__";
    
    public static IAdVideo getVideo ()
    {
        // Created on first use; later calls return the same object, whose interface methods
        // forward to static members.
        if (video__ == null) {
            video__ = new AdfurikunMovieVideo();
        }
        return video__;
    }
    
    /// <summary>
    /// Last id passed to initializeMovieReward, used to skip preparing the same id again.
    /// </summary>
    private static string currentZoneId = null;
    
    private static Dictionary<AdVideoManager.Zone,string> adZoneIds {
        get {
            // Rebuilt from Config on every read, so AdZoneId reads configuration twice per call;
            // both zones read the Android entries.
            return new Dictionary<AdVideoManager.Zone,string>() {
                {AdVideoManager.Zone.Menu,Config.Get ("AdfurikunMovie","ZoneIdMenuAndroid")},
                {AdVideoManager.Zone.Run,Config.Get ("AdfurikunMovie","ZoneIdRunAndroid")},
            };
        }
    }
    
    private static AdfurikunMovieRewardUtility adfurikun = null;

    private static bool adIsInitialized {
        // adfurikun is set only when AdInitialize finds the scene object, so a failed lookup makes
        // the other methods return early or false and lets a later Initialize try again.
        get { return adfurikun != null; }
    }
    
    private static bool isTest {
        get {
            return false;
        }
    }
    
    private static Action<AdVideoManager.ShowResult> showResultCallback = null;
    
    //----------------------------------------------------------------------------------
    // interfaceから呼び出す
    //----------------------------------------------------------------------------------

    #region IAdVideo implementation

    void IAdVideo.Initialize ()
    {
        AdInitialize ();
    }

    void IAdVideo.InitializeZone (AdVideoManager.Zone zone)
    {
        AdInitializeZoneId (zone);
    }

    void IAdVideo.Show (AdVideoManager.Zone zone, Action<AdVideoManager.ShowResult> showResultCallback)
    {
        AdShow (zone, showResultCallback);
    }

    bool IAdVideo.IsAvailable (AdVideoManager.Zone zone)
    {
        return AdIsAvailable (zone);
    }
    
    void IAdVideo.Cancel (AdVideoManager.Zone zone)
    {
        AdCancel (zone);
    }
    
    void IAdVideo.Close (AdVideoManager.Zone zone)
    {
        // Closing re-runs zone preparation, which reaches the SDK only if this zone's id differs
        // from the one prepared last.
        AdInitializeZoneId (zone);
    }
    
    bool IAdVideo.IsClose (AdVideoManager.Zone zone)
    {
        // Always false, so AdVideoManager.IsClose reports false for this provider.
        return false;
    }
    #endregion
    
    //----------------------------------------------------------------------------------
    // 初期化
    //----------------------------------------------------------------------------------

    /// <summary>
    /// 初期化
    /// </summary>
    private static void AdInitialize ()
    {
        if (isTest) {
            return;
        }
        
        if (adIsInitialized) {
            return;
        }
        
        // With no object of this name in the scene, nothing is set up and adfurikun stays null.
        GameObject go = GameObject.Find(GameData.adfurikunMovieName__);
        if (go != null) {
            adfurikun = go.GetComponent<AdfurikunMovieRewardUtility>();
            manager__ = new GameObject(gameObjectName);
            manager__.transform.parent = go.transform;
            
            AdfurikunMovieVideo.AdCallback callback = manager__.AddComponent<AdfurikunMovieVideo.AdCallback>();
            // Status changes handled by AdCallback reach AdCallbackEnd through this delegate.
            callback.CallBackMethod = AdCallbackEnd;
            
            UnityEngine.Object.DontDestroyOnLoad(manager__);
            adfurikun.setMovieRewardSrcObject (manager__);
        }
    }
    
    private static bool AdIsInitialized ()
    {
        return adIsInitialized;
    }
    
    //----------------------------------------------------------------------------------
    // ゾーンID
    //----------------------------------------------------------------------------------
    
    private static void AdInitializeZoneId (AdVideoManager.Zone zone)
    {
        if (!adIsInitialized) {
            return;
        }
        
        string zoneId = AdZoneId(zone);
        if (string.IsNullOrEmpty (zoneId)) {
            return;
        }
        
        // InitializeZone(Menu), then InitializeZone(Run), then Close(Run) prepares the SDK twice,
        // for the Menu id and then the Run id; if both config entries hold the same id, only the
        // first call reaches the SDK.
        if (currentZoneId != zoneId) {
            currentZoneId = zoneId;
            adfurikun.initializeMovieReward (currentZoneId);
        }
    }
    
    //----------------------------------------------------------------------------------
    // 広告関連処理
    //----------------------------------------------------------------------------------
    
    /// <summary>
    /// 再生可能かチェック
    /// </summary>
    private static bool AdIsAvailable (AdVideoManager.Zone zone)
    {
        if (!adIsInitialized) {
            return false;
        }
        
        string zoneId = AdZoneId (zone);
        if (string.IsNullOrEmpty (zoneId)) {
            return false;
        }
        
        return adfurikun.isPreparedMovieReward (zoneId);
    }
    
    private static string AdZoneId (AdVideoManager.Zone zone)
    {
        if (adZoneIds.ContainsKey (zone)) {
            return adZoneIds[zone];
        }
        return null;
    }
    
    //再生
    private static void AdShow (AdVideoManager.Zone zone)
    {
        // When nothing is ready the failure is reported synchronously, before Show returns,
        // through the callback the overload below has just stored.
        if (!AdIsAvailable(zone)) {
            AdCallbackEnd (AdVideoManager.ShowResult.Failed);
            return;
        }
        
        adfurikun.playMovieReward (AdZoneId (zone));
    }
    
    private static void AdShow (AdVideoManager.Zone zone, Action<AdVideoManager.ShowResult> showResultCallback__)
    {
        // Must be stored before AdShow(zone) runs, since its failure path calls the stored
        // callback at once.
        showResultCallback = showResultCallback__;
        AdShow (zone);
    }
    
    /// <summary>
    /// 広告再生中チェック
    /// </summary>
    private static void AdCancel (AdVideoManager.Zone zone)
    {
        // The callback is only cleared while no ad is ready, as while one plays; a ready ad has
        // nothing to cancel.
        if (AdIsAvailable(zone)) {
            // Returning here keeps the stored callback, so the next status from the SDK still
            // reaches it.
            return;
        }
        //広告再生完了要求状態かチェック
        showResultCallback = null;
    }

    /// <summary>
    /// リスナで受けた終了処理の通知
    /// </summary>
    private static void AdCallbackEnd (AdVideoManager.ShowResult showResult)
    {
        // With no stored callback, as after AdCancel, the result is dropped.
        if (showResultCallback != null) {
            showResultCallback (showResult);
        }
    }
    
    private void OnDestroy ()
    {
        if (adfurikun != null) {
            adfurikun.disposeResource ();
        }
    }

    //----------------------------------------------------------------------------------
    // 広告監視用
    //----------------------------------------------------------------------------------

    /// <summary>
    /// アドフリくんからのコールバックを受ける
    /// </summary>
    private class AdCallback : MonoBehaviour
    {
        /// 再生完了後の呼び出し処理
        public Action<AdVideoManager.ShowResult> CallBackMethod;
        
        // - 動画広告が
        // --- 取得出来るようになった
        // --- 取得出来なくなった
        private void MovieReward_isNotPrepared (string appId)
        {
        }
        
        // - 動画広告の状態が変更された
        private void MovieRewardCallback (ArrayList arr)
        {
            // The list needs at least three entries, read as status, app id and option id; shorter
            // lists are ignored.
            if (arr.Count >= 3)
            {
                int movieStatus = (int)arr[0];
                string appId = (string)arr[1];
                string optionId = (string)arr[2];
                
                // None, coming, prepared and start statuses change nothing; stop and any unlisted
                // status report Failed, which AdVideoManager treats like a skip by trying the next
                // provider.
                switch ((AdfurikunMovieRewardUtility.ADF_MovieStatus)movieStatus)
                {
                    // Movie 機能はありませんでした
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.MOVIE_NONE:
                    break;
                    // Movie 読み込み中
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.MOVIE_IS_COMING:
                    break;
                    // Movie 再生準備できました
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.MOVIE_IS_PREPARED_PLAY:
                    break;
                    // Movie 再生開始
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.MOVIE_IS_START:
                    break;
                    // Movie 見たかったらスキップできたよ
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.MOVIE_IS_STOP:
                    AdsEnd (AdVideoManager.ShowResult.Failed);
                    break;
                    // Movie 見終ったよ
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.MOVIE_IS_FINISH:
                    AdsEnd (AdVideoManager.ShowResult.Finished);
                    break;
                    // Movie 見れない時に呼ばれる
                default:
                    AdsEnd (AdVideoManager.ShowResult.Failed);
                    break;
                }
            }
        }
        
        private void AdsEnd (AdVideoManager.ShowResult showResult)
        {
            // Does nothing until AdInitialize assigns the delegate.
            if (CallBackMethod != null) {
                CallBackMethod (showResult);
            }
        }
    }
}
