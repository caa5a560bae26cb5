/*
 * iOS interstitial client: setup pins this object with a GCHandle, asks native code for a state
 * delegate built around that pointer, and registers three static callbacks for exit, success and
 * failure. Show passes the placement ID along with that delegate, so setup must come first. Each
 * callback converts the pointer back into this client and calls the matching listener method, with
 * exit mapped to LoadAdClosed.
 */
using UnityEngine;
using DahliaAds.Common;
using System;
using System.Runtime.InteropServices;

namespace DahliaAds.iOS
{
    internal class IOSInterstitialClient : IDahliaAdsInterstitialClient
    {
        internal delegate void DLUOnExitCallback(IntPtr unityClientPtr);
        internal delegate void DLUOnSuccessCallback(IntPtr unityClientPtr);
        internal delegate void DLUOnFailedCallback(IntPtr unityClientPtr);

        private IAdListener listener;
        private IntPtr adStateDelegateImp;

        internal IOSInterstitialClient(IAdListener listener)
        {
            this.listener = listener;
        }

        public void setup()
        {
            var selfPtr = (IntPtr)GCHandle.Alloc(this);
            adStateDelegateImp = Externs.DLUCreateDLAdStateDelegate(selfPtr);
            // The argument order is exit, success, failure, matching the Externs declaration.
            Externs.DLUSetInterstitialCallback(adStateDelegateImp, onInterstitialExitCallback, onInterstitialSuccessCallback, onInterstitialFailedCallback);
        }

        public void Show(string placementId)
        {
            Externs.DLUShowInterstitial(placementId, adStateDelegateImp);
        }

        [MonoPInvokeCallback(typeof(DLUOnExitCallback))]
        static void onInterstitialExitCallback(IntPtr unityClientPtr)
        {
            IntPtrToInterstitialClient(unityClientPtr).listener.LoadAdClosed();
        }

        [MonoPInvokeCallback(typeof(DLUOnSuccessCallback))]
        static void onInterstitialSuccessCallback(IntPtr unityClientPtr)
        {
            IntPtrToInterstitialClient(unityClientPtr).listener.LoadAdSuccess();
        }

        [MonoPInvokeCallback(typeof(DLUOnFailedCallback))]
        static void onInterstitialFailedCallback(IntPtr unityClientPtr)
        {
            IntPtrToInterstitialClient(unityClientPtr).listener.LoadAdFailed();
        }

        private static IOSInterstitialClient IntPtrToInterstitialClient(IntPtr unityClientPtr)
        {
            // If the handle holds another type, as yields null and the listener access that
            // follows throws.
            return (GCHandle.FromIntPtr(unityClientPtr).Target as IOSInterstitialClient);
        }
    }
}
