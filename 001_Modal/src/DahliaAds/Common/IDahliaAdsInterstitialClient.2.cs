namespace DahliaAds.Common
{
    internal interface IDahliaAdsInterstitialClient
    {
        /// <summary>
        /// An interstitial takes only a placement ID, with no position.
        /// </summary>
        void Show(string placementId);
    }
}
