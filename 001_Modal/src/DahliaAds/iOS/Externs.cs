/*
 * Declares native entry points in the app's own statically linked code ("__Internal"). The first
 * group shows and hides ads. The second lets native code call back into C#: a delegate object is
 * created around a C# handle pointer, and static C# methods are registered as its callbacks.
 */
using UnityEngine;
using DahliaAds.Common;
using DahliaAds.Api;
using System.Runtime.InteropServices;
using System;

namespace DahliaAds.iOS
{

    internal class Externs
    {
        #region "Unity Call iOS"
        [DllImport("__Internal", EntryPoint = "DLUShowInterstitial")]
        internal extern static void DLUShowInterstitial(String placementId, IntPtr adStateDelegate);

        [DllImport("__Internal", EntryPoint = "DLUShowBanner")]
        internal extern static void DLUShowBanner(String placementId, int position, IntPtr adStateDelegate);

        [DllImport("__Internal", EntryPoint = "DLUHideBanner")]
        internal extern static void DLUHideBanner();
        #endregion

        #region "iOS Call Unity"
        /// <summary>
        /// The pointer passed in comes back as the argument of each registered callback, which is
        /// how a callback finds its C# client.
        /// </summary>
        [DllImport("__Internal", EntryPoint = "DLUCreateDLAdStateDelegate")]
        internal extern static IntPtr DLUCreateDLAdStateDelegate(System.IntPtr unityDelegateImp);

        [DllImport("__Internal", EntryPoint = "DLUSetBannerCallback")]
        internal extern static void DLUSetBannerCallback(IntPtr adStatuesDelegate, IOSBannerClient.DLUOnSuccessCallback adSuccessCallback, IOSBannerClient.DLUOnFailedCallback adFailedCallback);

        [DllImport("__Internal", EntryPoint = "DLUSetInterstitialCallback")]
        internal extern static void DLUSetInterstitialCallback(IntPtr adStatuesDelegate, IOSInterstitialClient.DLUOnExitCallback adExitCallback, IOSInterstitialClient.DLUOnSuccessCallback adSuccessCallback, IOSInterstitialClient.DLUOnFailedCallback adFailedCallback);
        #endregion
    }
}
