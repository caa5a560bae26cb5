/*
 * Front for the three video ad networks. Callers pick a network with SelectVideoAdsType and then
 * show through ShowAds, and each call is forwarded by AdType to the matching wrapper. Overloads
 * without a zone use Menu. Results return through the caller's callback as an AdType and a
 * ShowResult.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniLinq;

public class VideoAdsManager
{

	public enum AdType
	{
		None = 0,
		UnityAds = 1,
		AdColony = 2,
		Maio = 3,
		Other = 9
	}
	public enum ShowResult
	{
		Failed = 0, 
		Skipped = 1, 
		Finished = 2,
	}

	public enum Zone : int
	{
		Menu = 0,
		Run = 1,
	}

	public static VideoAdsManager.AdType SelectVideoAdsType(List<object> adTypeList)
	{
		return SelectVideoAdsType (adTypeList, Zone.Menu);
	}
	private static System.Collections.Generic.List<VideoAdsManager.AdType> ConvertAdTypeList(List<object> adTypeList)
	{
		// Each entry is converted to an int and cast, so a number with no named AdType is kept and
		// simply never matches a network.
		return adTypeList.ConvertAll<VideoAdsManager.AdType> (o => { return (VideoAdsManager.AdType)o.ToInt(); });
	}
	public static VideoAdsManager.AdType SelectVideoAdsType(List<object> adTypeList, Zone zone)
	{
		System.Collections.Generic.List<VideoAdsManager.AdType> typeList = ConvertAdTypeList (adTypeList);
		if (typeList.Count == 0) { return AdType.None; }

		// Picks the first type in list order whose network is ready. For [2, 1] with AdColony not
		// ready and UnityAds ready, the result is UnityAds. If none is ready, Find returns the
		// default, None.
		AdType selectedType = typeList.Find (t => {
			if(t == AdType.UnityAds && UnityAdsManager.IsAvailable(zone)){ return true; }
			if(t == AdType.AdColony && AdColonyManager.IsAvailable(zone)){ return true; }
			if(t == AdType.Maio && AdfurikunMovieManager.IsAvailable(zone)){ return true; }
			return false;
		});

		// Only the three real networks pass this check, and everything else becomes None.
		switch (selectedType) {
		case AdType.UnityAds: case AdType.AdColony: case AdType.Maio:
			return selectedType;
		}
		return AdType.None;
	}

	public static bool IsAvailable(VideoAdsManager.AdType type) { 
		return IsAvailable (type, Zone.Menu);
	}

	public static bool IsAvailable(VideoAdsManager.AdType type, Zone zone) {
		switch (type) {
		case VideoAdsManager.AdType.UnityAds: return UnityAdsManager.IsAvailable (zone);
		case VideoAdsManager.AdType.AdColony: return AdColonyManager.IsAvailable (zone);
		case VideoAdsManager.AdType.Maio: return AdfurikunMovieManager.IsAvailable (zone);
		}
		return false;
	}

	public static void ShowAds(VideoAdsManager.AdType type)
	{
		ShowAds (type, Zone.Menu, null);
	}

	public static void ShowAds(VideoAdsManager.AdType type, Action<AdType, ShowResult> showResultCallback)
	{
		ShowAds (type, Zone.Menu, showResultCallback);
	}

	public static void ShowAds(VideoAdsManager.AdType type, VideoAdsManager.Zone zone)
	{
		ShowAds (type, zone, null);
	}

	public static void ShowAds(VideoAdsManager.AdType type, VideoAdsManager.Zone zone, Action<AdType, ShowResult> showResultCallback)
	{
		// None, Other and unknown types show nothing and never invoke the callback.
		switch (type) {
		case VideoAdsManager.AdType.UnityAds: UnityAdsManager.ShowAds (zone, showResultCallback); break;
		case VideoAdsManager.AdType.AdColony: AdColonyManager.ShowAds (zone, showResultCallback); break;
		case VideoAdsManager.AdType.Maio: AdfurikunMovieManager.ShowAds (zone, showResultCallback); break;
		}
	}
		
}
