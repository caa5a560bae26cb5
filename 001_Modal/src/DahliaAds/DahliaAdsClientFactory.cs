/*
 * Chooses the platform client for each ad kind; both methods construct the Android clients,
 * handing each one the listener that receives its callbacks.
 */
using UnityEngine;
using DahliaAds.Common;
using DahliaAds.Android;

namespace DahliaAds
{
    internal class DahliaAdsClientFactory
    {
        internal static IDahliaAdsBannerClient GetDahliaAdsBannerClient(IAdListener listener)
        {
            return new AndroidBannerClient(listener);
        }

        internal static IDahliaAdsInterstitialClient GetDahliaAdsInterstitialClient(IAdListener listener)
        {
            return new AndroidInterstitialClient(listener);
        }
    }
}
