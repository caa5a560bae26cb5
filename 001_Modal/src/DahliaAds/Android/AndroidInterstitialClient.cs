/*
 * Android interstitial client: the constructor builds the Java Interstitial wrapper with the
 * current Unity activity and a callback proxy for the listener, and Show forwards the placement
 * ID.
 */
using DahliaAds.Common;
using UnityEngine;

namespace DahliaAds.Android
{
    internal class AndroidInterstitialClient : IDahliaAdsInterstitialClient
    {
        private AndroidJavaObject interstitial;

        public AndroidInterstitialClient(IAdListener listener)
        {
            AndroidJavaClass unityPlayer_ = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity_ = unityPlayer_.GetStatic<AndroidJavaObject>("currentActivity");
            this.interstitial = new AndroidJavaObject("co.cyberz.dahlia.wrapper.unity.Interstitial", activity_, new DahliaInterstitialListener(listener));
        }

        public void Show(string placementId)
        {
            // The Java method is looked up by name at run time, so a spelling change on either
            // side only shows up when it is called.
            this.interstitial.Call("show", placementId);
        }
    }
}
