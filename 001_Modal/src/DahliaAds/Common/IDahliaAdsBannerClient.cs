using DahliaAds.Api;

namespace DahliaAds.Common
{
    internal interface IDahliaAdsBannerClient
    {
        /// <summary>
        /// The caller passes both the placement ID and the screen position.
        /// The position is passed to native code as its int value.
        /// </summary>
        void Show(string placementId, AdPosition position);
        void Hide();
    }
}
