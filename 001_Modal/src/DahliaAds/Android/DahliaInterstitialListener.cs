/*
 * Implements the Java interstitial state listener in C#; Java invokes onSuccess, onFailed and
 * onClosed by name, so these method names must match the Java interface, and each one forwards to
 * the wrapped listener.
 */
using DahliaAds.Common;
using UnityEngine;

namespace DahliaAds.Android
{
    internal class DahliaInterstitialListener : AndroidJavaProxy
    {
        private IAdListener listener;

        internal DahliaInterstitialListener(IAdListener listener) : base("co.cyberz.dahlia.wrapper.unity.Interstitial$OnStateListener")
        {
            this.listener = listener;
        }

        private void onSuccess()
        {
            listener.LoadAdSuccess();
        }

        private void onFailed()
        {
            listener.LoadAdFailed();
        }

        private void onClosed()
        {
            listener.LoadAdClosed();
        }
    }
}
