/*
 * Public banner API: the constructor gets a platform client from the factory with itself as
 * listener, load shows a banner, hide removes it, and native success or failure surfaces as the
 * AdSuccess and AdFailed events.
 */
using DahliaAds.Common;
using DahliaAds.Api;
using System;

namespace DahliaAds.Api
{
    public class DahliaBannerAds : IAdListener
    {
        private IDahliaAdsBannerClient client;

        /// <summary>
        /// Empty default handlers let the events be raised without a null check.
        /// </summary>
        public event EventHandler<EventArgs> AdSuccess = delegate { };
        public event EventHandler<EventArgs> AdFailed = delegate { };

        public DahliaBannerAds()
        {
            client = DahliaAdsClientFactory.GetDahliaAdsBannerClient(this);
        }

        void IAdListener.LoadAdSuccess()
        {
            AdSuccess(this, EventArgs.Empty);
        }

        void IAdListener.LoadAdFailed()
        {
            AdFailed(this, EventArgs.Empty);
        }

        void IAdListener.LoadAdClosed()
        {

        }

        public void load(string placementId, AdPosition position)
        {
            client.Show(placementId, position);
        }

        public void hide()
        {
            client.Hide();
        }
    }
}
