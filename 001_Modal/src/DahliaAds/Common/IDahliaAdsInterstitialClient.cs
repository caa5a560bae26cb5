namespace DahliaAds.Common
{
    /// <summary>
    /// Platform side of an interstitial; its results come back through IAdListener.
    /// </summary>
    internal interface IDahliaAdsInterstitialClient
    {
        void Show(string placementId);
    }
}
