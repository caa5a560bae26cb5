using System;
using UnityEngine;
using DahliaAds.Api;

// disable warnings: field is never assigned
#pragma warning disable 0649
#pragma warning disable 0168

public class FoxController : MonoBehaviour {

    // default == null

    private static GameObject self = null;
    /// <summary>
    /// Name of the GameObject that Initialize creates to host the single FoxController component.
    /// </summary>
    private static string bindObjectName = "FoxController__";
    private static FoxController foxController;
    /// <summary>
    /// Every public static entry point checks this flag first, so calls made before Initialize or
    /// after UnInitialize do nothing.
    /// </summary>
    private static bool isInitialize = false;

    /// <summary>
    /// These handlers are set through the static SetHandler methods. They stay null until set, and
    /// each handler below checks for null before invoking.
    /// </summary>
    private Action interstitialClosed;
    private Action interstitialSuccess;
    private Action interstitialFaild;
    private Action bannerSuccess;
    private Action bannerFaild;

    private DahliaBannerAds dBanner;
    private DahliaInterstitialAds dInterstitial;

    /// <summary>
    /// The placement IDs are read from Config on every access, so changing the config takes effect
    /// on the next show or load call.
    /// </summary>
    private static string placementIDBanner{get{return Config.Get("FOX", "PlacementIDBannerAndroid");}}
    private static string placementIDInterstitial{get{return Config.Get("FOX", "PlacementIDAndroid");}}
    

    /// <summary>
    /// クラスを利用可能状態にします。
    /// </summary>
    public static void Initialize()
    {
        // A second call does nothing while the GameObject exists, which keeps only one controller
        // and one set of ad objects.
        if (self == null)
        {
            // GameObjectを生成
            self = new GameObject(bindObjectName);

            // MonoBehaviorの継承クラスをアタッチ
            self.AddComponent<FoxController>();
            // AddComponent runs Awake at once, so dBanner and dInterstitial exist before
            // isInitialize is set to true.
            foxController = self.GetComponent<FoxController>();
            isInitialize = true;
        }
    }

    public static void SetHandlerBanner(Action success, Action failed){
        // If this is called before Initialize, the handlers are dropped without any error.
        if(!isInitialize){return;}
        foxController.bannerSuccess = success;
        foxController.bannerFaild = failed;

    }
    /// <summary>
    /// Setting handlers replaces the earlier ones, so only the last caller's callbacks receive
    /// later interstitial events.
    /// </summary>
    public static void SetHandlerInterstitial(Action closed, Action success, Action failed){
        if(!isInitialize){return;}
        foxController.interstitialClosed = closed;
        foxController.interstitialSuccess = success;
        foxController.interstitialFaild = failed;
    }



    /// <summary>
    /// クラスの利用を終了し、すべてのオブジェクトを解放します。
    /// </summary>
    public static void UnInitialize()
    {
        // 作成したGameObjectを破棄
        if (self != null)
        {
            // Destroy is deferred to the end of the frame, but the static fields are cleared right
            // away. OnDestroy then sees they no longer name this controller and leaves them, so a
            // controller made again in the same frame keeps working.
            GameObject.Destroy(self);
        }

        // 各変数を初期化
        isInitialize = false;
        self = null;
        foxController = null;
    }

    /// <summary>
    /// Show interstitial ad.
    /// </summary>
    public static void ShowInterstitial(){
        if (!isInitialize)
            return;
        
        foxController.dInterstitial.show(placementIDInterstitial);
    }

    public static void ShowBanner(){
        if (!isInitialize)
            return;
        
        // This both loads and shows the banner at the bottom. The result comes back through the
        // AdSuccess or AdFailed events.
        foxController.dBanner.load(placementIDBanner, AdPosition.BOTTOM);
    }

	public static void HideBanner(){
        if (!isInitialize)
            return;

        foxController.dBanner.hide();
    }

    // Use this for initialization
    void Awake () {
        
        // The ad objects are created and their events subscribed once per component, and the
        // events are never unsubscribed.
        dBanner = new DahliaBannerAds();
        dBanner.AdSuccess += HandleDahliaBannerAdSuccess;
        dBanner.AdFailed += HandleDahliaBannerAdFailed;
        
        dInterstitial = new DahliaInterstitialAds ();
        dInterstitial.AdClosed += HandleDahliaInterstitialClosed;
        dInterstitial.AdSuccess += HandleDahliaInterstitialAdSuccess;
        dInterstitial.AdFailed += HandleDahliaInterstitialAdFailed;

    }
    
    /// <summary>
    /// Handles when dahlia banner ad success.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    public void HandleDahliaBannerAdSuccess(object sender, EventArgs args)
    {
        if(bannerSuccess!=null){
            bannerSuccess.Invoke();
        }
    }

    /// <summary>
    /// Handles when dahlia banner ad failed.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    public void HandleDahliaBannerAdFailed(object sender, EventArgs args)
    {
        if(bannerFaild!=null){
            bannerFaild.Invoke();
        }
    }

    /// <summary>
    /// Handles when dahlia interstitial closed.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    public void HandleDahliaInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleDahliaInterstitialClosed event received.");
        if(interstitialClosed!=null){
            interstitialClosed.Invoke();
        }
    }
    
    /// <summary>
    /// Handles when dahlia interstitial success.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    public void HandleDahliaInterstitialAdSuccess(object sender, EventArgs args)
    {
        print("HandleDahliaInterstitialSuccess event received.");
        if(interstitialSuccess!=null){
            interstitialSuccess.Invoke();
        }

    }
    
    /// <summary>
    /// Handles when dahlia interstitial failed.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    public void HandleDahliaInterstitialAdFailed(object sender, EventArgs args)
    {
        print("HandleDahliaInterstitialFailed event received.");
        if(interstitialFaild!=null){
            interstitialFaild.Invoke();
        }

    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        // This clears the static state if the GameObject is destroyed by something else, such as a
        // scene change; a controller already replaced leaves its successor alone.
        if (foxController == this)
        {
            UnInitialize();
        }
    }
}
