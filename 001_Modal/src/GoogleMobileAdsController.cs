using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

/// <summary>
/// Google Mobile Ads interstitials, one loaded ahead for each zone. A shown ad reports Finished when
/// it closes; finishing a zone replaces its ad with a new load.
/// </summary>
public static class GoogleMobileAdsController
{
    private static Dictionary<AdInterstitialManager.Zone, string> adUnitIds = new Dictionary<AdInterstitialManager.Zone, string> () {
        { AdInterstitialManager.Zone.Menu, "YOUR_ADMOB_ANDROID_MENU_INTERSTITIAL_ID" },
        { AdInterstitialManager.Zone.Run, "YOUR_ADMOB_ANDROID_RUN_INTERSTITIAL_ID" },
        { AdInterstitialManager.Zone.Battle, "YOUR_ADMOB_ANDROID_BATTLE_INTERSTITIAL_ID" },
    };

    private static Dictionary<AdInterstitialManager.Zone, InterstitialAd> interstitials = new Dictionary<AdInterstitialManager.Zone, InterstitialAd> ();
    private static Action<AdInterstitialManager.ShowResult> showResultCallback;

    /// <summary>
    /// Loads an ad for each zone that has none yet.
    /// </summary>
    public static void Initialize ()
    {
        foreach (AdInterstitialManager.Zone zone in adUnitIds.Keys) {
            if (!interstitials.ContainsKey (zone)) {
                FinishInterstitial (zone);
            }
        }
    }

    public static void FinishInterstitial (AdInterstitialManager.Zone zone)
    {
        if (interstitials.ContainsKey (zone)) {
            interstitials[zone].Destroy ();
        }
        InterstitialAd ad = new InterstitialAd (adUnitIds[zone]);
        ad.OnAdClosed += (sender, args) => {
            if (showResultCallback != null) {
                showResultCallback (AdInterstitialManager.ShowResult.Finished);
            }
        };
        ad.LoadAd (new AdRequest.Builder ().Build ());
        interstitials[zone] = ad;
    }

    public static bool IsAvailableInterstitial (AdInterstitialManager.Zone zone)
    {
        return interstitials.ContainsKey (zone) && interstitials[zone].IsLoaded ();
    }

    /// <summary>
    /// Without a loaded ad the callback gets Failed at once.
    /// </summary>
    public static void ShowInterstitial (AdInterstitialManager.Zone zone, Action<AdInterstitialManager.ShowResult> resultCallback)
    {
        showResultCallback = resultCallback;
        if (!IsAvailableInterstitial (zone)) {
            if (showResultCallback != null) {
                showResultCallback (AdInterstitialManager.ShowResult.Failed);
            }
            return;
        }
        interstitials[zone].Show ();
    }
}
