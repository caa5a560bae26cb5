/*
 * No-op client for both ad kinds: it ignores the listener and every call, so no ad appears and no
 * event fires.
 */
using DahliaAds.Api;

namespace DahliaAds.Common
{
    internal class DummyClient : IDahliaAdsBannerClient, IDahliaAdsInterstitialClient
    {
        public DummyClient(IAdListener listener) { }

        public void Show(string placementId) { }
        public void Show(string placementId, AdPosition position) { }

        public void Closed() { }
        public void Hide() { }
    }
}
