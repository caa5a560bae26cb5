using DahliaAds.Api;

namespace DahliaAds.Common
{
    internal interface IDahliaAdsBannerClient
    {
        /// <summary>
        /// The position is passed to native code as its int value.
        /// </summary>
        void Show(string placementId, AdPosition position);
        void Hide();
    }
}
