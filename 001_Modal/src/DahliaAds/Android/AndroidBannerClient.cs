/*
 * Android banner client that drives a Java Banner wrapper over JNI, passing it the current Unity
 * activity and a proxy that relays native callbacks to the given listener.
 */
using DahliaAds.Common;
using UnityEngine;

namespace DahliaAds.Android
{
    internal class AndroidBannerClient : IDahliaAdsBannerClient
    {
        private AndroidJavaObject banner;

        public AndroidBannerClient(IAdListener listener)
        {
            AndroidJavaClass unityPlayer_ = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity_ = unityPlayer_.GetStatic<AndroidJavaObject>("currentActivity");
            this.banner = new AndroidJavaObject("co.cyberz.dahlia.wrapper.unity.Banner", activity_, new DahliaBannerListener(listener));
        }

        public void Show(string placementId, DahliaAds.Api.AdPosition position)
        {
            // The enum crosses to Java as its int value, so the Java side must use the same
            // numbering.
            this.banner.Call("show", placementId, (int)position);
        }

        public void Hide()
        {
            this.banner.Call("hide");
        }
    }
}
