/*
 * Public interstitial API: it registers itself as listener with a factory-made client, show passes
 * a placement ID down, and native success, failure and close callbacks are raised as the three
 * events.
 */
using DahliaAds.Common;
using System;

namespace DahliaAds.Api
{
    public class DahliaInterstitialAds : IAdListener
    {
        private IDahliaAdsInterstitialClient client;

        /// <summary>
        /// Each event starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event EventHandler<EventArgs> AdSuccess = delegate { };
        public event EventHandler<EventArgs> AdFailed = delegate { };
        public event EventHandler<EventArgs> AdClosed = delegate { };

        public DahliaInterstitialAds()
        {
            client = DahliaAdsClientFactory.GetDahliaAdsInterstitialClient(this);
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
            AdClosed(this, EventArgs.Empty);
        }

        public void show(string placementId)
        {
            client.Show(placementId);
        }
    }
}
