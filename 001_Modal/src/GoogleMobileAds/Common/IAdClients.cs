/*
 * Declares the internal client contracts behind ads: banner and native express views, an ad loader
 * for custom native templates, and access to a template ad's assets. The view clients share one
 * set of lifecycle events and matching create, load, show, hide and destroy calls. The loader
 * reports success through CustomNativeEventArgs rather than plain EventArgs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IBannerClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Failure is the only view event that carries its own argument type; the others pass plain
        /// EventArgs.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
        void LoadAd(AdRequest request);
        void ShowBannerView();
        void HideBannerView();
        void DestroyBannerView();
    }

    internal interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }

    internal interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);
        void LoadAd(AdRequest request);
        void ShowNativeExpressAdView();
        void HideNativeExpressAdView();
        void DestroyNativeExpressAdView();
    }
    
    internal interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Assets are addressed by string key: images come back as raw bytes and text as strings,
        /// and GetAvailableAssetNames lists the keys.
        /// </summary>
        String GetTemplateId();
        byte[] GetImageByteArray(String key);
        List<String> GetAvailableAssetNames();
        String GetText(String key);
        void PerformClick(String assetName);
        void RecordImpression();
    }
}
