/*
 * Wraps Unity Ads for the Menu and Run zones, with placement ids read from Config. Initialization
 * and readiness are read from the Advertisement API rather than kept here. When ShowAds gets a
 * callback, the library's result is translated into a VideoAdsManager.ShowResult and passed on
 * under AdType.UnityAds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class UnityAdsManager
{

	private static bool isTest { get { return System.Convert.ToBoolean(Config.Get("VideoAds", "TestMode")); } }
	private static string AdID { get { return Config.Get("UnityAds", "AdIdAndroid"); } }
	private static System.Collections.Generic.Dictionary<VideoAdsManager.Zone, string> ZoneIds { get {
		return new System.Collections.Generic.Dictionary<VideoAdsManager.Zone, string>() { 
			{ VideoAdsManager.Zone.Menu, Config.Get("UnityAds", "ZoneIdMenuAndroid") }, 
			{ VideoAdsManager.Zone.Run, Config.Get("UnityAds", "ZoneIdRunAndroid") }, 
		};
	}}

	public static void Initialize() {
		if (!Advertisement.isSupported) { return; }
		if (Advertisement.isInitialized) { return; }
		// isTest comes from the shared VideoAds TestMode setting and is passed as the library's
		// test flag.
		Advertisement.Initialize (AdID, isTest);
	}

	public static bool IsInitialized()
	{
		return Advertisement.isInitialized;
	}

	public static bool IsAvailable() {
		return IsAvailable (VideoAdsManager.Zone.Menu);
	}

	public static void ShowAds() {
		ShowAds (VideoAdsManager.Zone.Menu);
	}

	private static string GetZoneId(VideoAdsManager.Zone zone__) { 
		if (ZoneIds.ContainsKey (zone__) && !string.IsNullOrEmpty(ZoneIds [zone__])) {
			return ZoneIds [zone__]; 
		}
		return null;
	}

	public static bool IsAvailable(VideoAdsManager.Zone zone__) { 
		if (!Advertisement.isSupported) { return false; }
		if (!Advertisement.isInitialized) { return false; }
		// A zone whose id is missing or empty passes null as the placement id.
		return Advertisement.IsReady(GetZoneId(zone__)); 
	}

	private static void Show(VideoAdsManager.Zone zone__, System.Action<VideoAdsManager.AdType, VideoAdsManager.ShowResult> showResultCallback__) {
		if (!IsAvailable (zone__)) { return; }
		// With no callback, the ad is shown without options and its result is not observed.
		if (showResultCallback__ != null) {
			string zoneId = GetZoneId(zone__);  
			ShowOptions option = new ShowOptions ();
			option.resultCallback = (result) => {
				// Any result other than Skipped or Finished, including a failed show, is reported
				// as Failed.
				VideoAdsManager.ShowResult showResult = VideoAdsManager.ShowResult.Failed;
				switch(result) {
				case ShowResult.Skipped: showResult = VideoAdsManager.ShowResult.Skipped; break;
				case ShowResult.Finished: showResult = VideoAdsManager.ShowResult.Finished; break;
				}
				showResultCallback__(VideoAdsManager.AdType.UnityAds, showResult);
			};
			Advertisement.Show(zoneId, option);
		} else {
			Advertisement.Show(GetZoneId(zone__));
		}
	}

	public static void ShowAds(VideoAdsManager.Zone zone__) {
		Show (zone__, null);
	}

	public static void ShowAds(VideoAdsManager.Zone zone__, System.Action<VideoAdsManager.AdType, VideoAdsManager.ShowResult> showResultCallback__) {
		Show (zone__, showResultCallback__);
	}
}
