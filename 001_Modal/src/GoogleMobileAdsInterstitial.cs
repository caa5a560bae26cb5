/*
 * Adapts GoogleMobileAdsController's static interstitial calls to IAdInterstitial and exposes one
 * shared instance through getInterstitial. Show without a callback passes null, Cancel does
 * nothing and IsClose is always false.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class GoogleMobileAdsInterstitial : IAdInterstitial
{
    public GoogleMobileAdsInterstitial ()
    {
    }

    private static IAdInterstitial inters__ = null;
    
    public static IAdInterstitial getInterstitial ()
    {
        // Created on the first request and returned on every later one.
        if (inters__ == null) {
            inters__ = new GoogleMobileAdsInterstitial ();
        }
        return inters__;
    }


    #region IAdInterstitial implementation
    void IAdInterstitial.Initialize ()
    {
        GoogleMobileAdsController.Initialize ();
    }

    void IAdInterstitial.InitializeZone (AdInterstitialManager.Zone zone)
    {
        // Zone initialization calls the same FinishInterstitial as Close, so both run one
        // controller routine for the zone.
        GoogleMobileAdsController.FinishInterstitial (zone);
    }

    void IAdInterstitial.Show (AdInterstitialManager.Zone zone)
    {
        GoogleMobileAdsController.ShowInterstitial (zone, null);
    }

    void IAdInterstitial.Show (AdInterstitialManager.Zone zone, Action<AdInterstitialManager.ShowResult> showResultCallback)
    {
        GoogleMobileAdsController.ShowInterstitial (zone,showResultCallback);
    }

    bool IAdInterstitial.IsAvailable (AdInterstitialManager.Zone zone)
    {
        return GoogleMobileAdsController.IsAvailableInterstitial(zone);
    }
    
    void IAdInterstitial.Cancel (AdInterstitialManager.Zone zone)
    {
        //ノンアクション
    }
    
    void IAdInterstitial.Close (AdInterstitialManager.Zone zone)
    {
        GoogleMobileAdsController.FinishInterstitial (zone);
    }
    
    bool IAdInterstitial.IsClose (AdInterstitialManager.Zone zone)
    {
        return false;
    }
    #endregion
}
