/*
 * iOS banner client that links a native ad-state delegate to this C# object. The constructor only
 * stores the listener. setup must run before Show, because Show and the callbacks depend on the
 * delegate pointer it sets. Native code reports results through static callbacks that carry the
 * handle pointer, and each callback turns that pointer back into this client to reach its
 * listener.
 */
using UnityEngine;
using DahliaAds.Common;
using DahliaAds.Api;
using System;
using System.Runtime.InteropServices;

namespace DahliaAds.iOS
{
    internal class IOSBannerClient : IDahliaAdsBannerClient
    {
        internal delegate void DLUOnSuccessCallback(IntPtr unityClientPtr);
        internal delegate void DLUOnFailedCallback(IntPtr unityClientPtr);
        public struct AdBound
        {
            public float x;
            public float y;
            public float width;
            public float height;
        }

        private IAdListener listener;
        private IntPtr adStateDelegateImp;

        internal IOSBannerClient(IAdListener listener)
        {
            this.listener = listener;
        }

        internal void setup()
        {
            // The GCHandle keeps this object reachable and gives native code a stable pointer to
            // it.
            var selfPtr = (IntPtr)GCHandle.Alloc(this);
            adStateDelegateImp = Externs.DLUCreateDLAdStateDelegate(selfPtr);
            Externs.DLUSetBannerCallback(adStateDelegateImp, onBannerSuccessCallback, onBannerFailedCallback);
        }

        public void Show(string placementId, AdPosition position) {
            Externs.DLUShowBanner(placementId, (int)position, adStateDelegateImp);
        }

        public void Hide() {
            Externs.DLUHideBanner();
        }

        /// <summary>
        /// Callbacks from native code are static and carry this attribute, as AOT compilation on
        /// iOS requires.
        /// </summary>
        [MonoPInvokeCallback(typeof(DLUOnSuccessCallback))]
        static void onBannerSuccessCallback(IntPtr unityClientPtr)
        {
            IntPtrToBannerClient(unityClientPtr).listener.LoadAdSuccess();
        }

        [MonoPInvokeCallback(typeof(DLUOnFailedCallback))]
        static void onBannerFailedCallback(IntPtr unityClientPtr)
        {
            IntPtrToBannerClient(unityClientPtr).listener.LoadAdFailed();
        }

        private static IOSBannerClient IntPtrToBannerClient(IntPtr unityClientPtr)
        {
            return (GCHandle.FromIntPtr(unityClientPtr).Target as IOSBannerClient);
        }
    }
}
