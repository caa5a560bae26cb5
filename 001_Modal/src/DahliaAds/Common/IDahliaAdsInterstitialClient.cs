/*
 * Interstitial clients expose one call: show the ad for a placement.
 */
namespace DahliaAds.Common
{
    internal interface IDahliaAdsInterstitialClient
    {
        void Show(string placementId);
    }
}
