/*
 * Wraps the AdColony plugin for rewarded (V4VC) video in two zones, Menu and Run. Initialize
 * registers the plugin callbacks and configures the plugin once. IsAvailable and ShowAds then turn
 * a zone into its id and query the plugin. A show's result arrives later through OnV4VCResult,
 * which passes it to the callback stored by the latest ShowAds call, so only one caller can be
 * waiting for a result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class AdColonyManager
{
	private static bool isInitialized = false;
	private static System.Action<VideoAdsManager.AdType, VideoAdsManager.ShowResult> showResultCallback = null;
	private static bool isTest { get { return System.Convert.ToBoolean(Config.Get("VideoAds", "TestMode")); } }
	private static string AdID { get { return Config.Get("AdColony", "AdIdAndroid"); } }
	/// <summary>
	/// A new dictionary is built from Config on each read. GetZoneId treats a zone whose id is
	/// empty as unsupported.
	/// </summary>
	private static System.Collections.Generic.Dictionary<VideoAdsManager.Zone, string> ZoneIds { get {
		return new System.Collections.Generic.Dictionary<VideoAdsManager.Zone, string>() { 
			{ VideoAdsManager.Zone.Menu, Config.Get("AdColony", "ZoneIdMenuAndroid") }, 
			{ VideoAdsManager.Zone.Run, Config.Get("AdColony", "ZoneIdRunAndroid") }, 
		};
	}}

	public static void Initialize() {
		// In test mode the plugin is never configured, so isInitialized stays false and
		// IsAvailable answers false for every zone.
		if (isTest) { return; }
		if (isInitialized) { return; }
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult = OnV4VCResult;
		// Every configured zone id, including empty ones, goes to Configure, and the options
		// string carries the app version from Config.
		AdColony.Configure(string.Format("version:{0},store:google", Config.Get("Application", "Version")), AdID, System.Linq.Enumerable.ToArray(ZoneIds.Values));
		isInitialized = true;
	}
	public static bool IsInitialized()
	{
		return isInitialized;
	}

	public static void ShowAds() {
		ShowAds (VideoAdsManager.Zone.Menu);
	}
	public static bool IsAvailable() {
		return IsAvailable (VideoAdsManager.Zone.Menu);
	}

	private static string GetZoneId(VideoAdsManager.Zone zone__) { 
		if (ZoneIds.ContainsKey (zone__) && !string.IsNullOrEmpty(ZoneIds [zone__])) {
			return ZoneIds [zone__]; 
		}
		return null;
	}

	public static bool IsAvailable(VideoAdsManager.Zone zone__) {
		string zoneId = GetZoneId (zone__);
		// 非対応のアドタイプは指定しない
		if (zoneId == null) { return false; }
		if (!isInitialized) { return false; }

		return AdColony.IsV4VCAvailable (zoneId);
	}

	private static void Show(VideoAdsManager.Zone zone__) {
		if (!IsAvailable (zone__)) { return; }
		AdColony.ShowV4VC (false, GetZoneId (zone__));
	}

	public static void ShowAds(VideoAdsManager.Zone zone__) {
		// Clearing the stored callback keeps an earlier caller from receiving the result of this
		// show.
		showResultCallback = null;
		Show (zone__);
	}

	public static void ShowAds(VideoAdsManager.Zone zone__, System.Action<VideoAdsManager.AdType, VideoAdsManager.ShowResult> showResultCallback__) {
		showResultCallback = showResultCallback__;
		Show (zone__);
	}

	private static void OnVideoFinished(bool ad_was_shown) {
	}

	/// <summary>
	/// Only success maps to Finished and anything else becomes Failed. The reward name and amount
	/// are ignored.
	/// </summary>
	private static void OnV4VCResult(bool success, string name, int amount) {
		VideoAdsManager.ShowResult showResult = VideoAdsManager.ShowResult.Failed;
		if (success) {
			showResult = VideoAdsManager.ShowResult.Finished;
		}
		if (showResultCallback != null) {
			showResultCallback(VideoAdsManager.AdType.AdColony, showResult);
		}
	}
}
