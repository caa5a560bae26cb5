/*
 * Implements the Java banner state listener in C#: Java calls onSuccess and onFailed by name, and
 * each call is forwarded to the wrapped listener.
 */
using DahliaAds.Common;
using UnityEngine;

namespace DahliaAds.Android
{
    internal class DahliaBannerListener : AndroidJavaProxy
    {
        private IAdListener listener;

        internal DahliaBannerListener(IAdListener listener) : base("co.cyberz.dahlia.wrapper.unity.Banner$OnStateListener")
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
    }
}
