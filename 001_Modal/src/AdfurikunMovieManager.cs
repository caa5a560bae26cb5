/*
 * Plays rewarded movies from the Adfurikun plugin for one bound zone at a time and reports results
 * under AdType.Maio. InitializeZoneId binds a zone's id, starts the movie reward for it and
 * requests a load. The plugin's status callback then sets isPrepared, which is the only thing
 * IsAvailable checks for the bound zone. Show plays the movie and clears isPrepared. AdsEnd
 * requests the next load and passes the outcome to the callback stored by the latest ShowAds call.
 */
using UnityEngine;
using System.Collections;

public class AdfurikunMovieManager : MonoBehaviour
{
	private static bool isInitialized = false;
	private static VideoAdsManager.Zone initializedZone = VideoAdsManager.Zone.Menu;
	private static string initializedZoneId = null;
	private static bool isPrepared;

	private static AdfurikunMovieRewardUtility adfurikun;
	private static System.Action<VideoAdsManager.AdType, VideoAdsManager.ShowResult> showResultCallback = null;

	private static bool isTest { get { return System.Convert.ToBoolean(Config.Get("VideoAds", "TestMode")); } }
	private static string AdID { get { return Config.Get("AdfurikunMovie", "AdIdAndroid"); } }
	private static System.Collections.Generic.Dictionary<VideoAdsManager.Zone, string> ZoneIds { get {
		return new System.Collections.Generic.Dictionary<VideoAdsManager.Zone, string>() { 
			{ VideoAdsManager.Zone.Menu, Config.Get("AdfurikunMovie", "ZoneIdMenuAndroid") }, 
			{ VideoAdsManager.Zone.Run, Config.Get("AdfurikunMovie", "ZoneIdRunAndroid") }, 
		};
	}}

	public static void Initialize() {
	}

	public static void UnInitialize() {
		if (adfurikun != null) {
			adfurikun = null;
		}
		isInitialized = false;
	}

	/// <summary>
	/// Re-binding happens only when the zone's id changes. Because initializedZoneId is set before
	/// PreAvailable runs, the nested InitializeZoneId call sees equal ids and returns, so the
	/// recursion stops after one level. A missing plugin object or an empty id leaves the manager
	/// uninitialized.
	/// </summary>
	public static void InitializeZoneId(VideoAdsManager.Zone zone__) {
		if (!isInitialized) { Initialize(); }
		if (adfurikun == null) { isInitialized = false; return; }
		string zoneId = GetZoneId(zone__);
		if (string.IsNullOrEmpty(zoneId)) { isInitialized = false; return; }
		if (initializedZoneId != zoneId) {
			initializedZone = zone__;
			initializedZoneId = zoneId;
			adfurikun.initializeMovieReward(initializedZoneId);
			PreAvailable (zone__);
		}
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

	private static void PreAvailable(VideoAdsManager.Zone zone__) {
		InitializeZoneId (zone__);
		ReloadPrepared ();
	}
	/// <summary>
	/// Only the zone last bound can be available. For example, after Menu is bound, asking for Run
	/// returns false even while a movie is prepared.
	/// </summary>
	public static bool IsAvailable(VideoAdsManager.Zone zone__) {
		if (zone__ != initializedZone) { return false; }
		return isPrepared;
	}

	private static void Show(VideoAdsManager.Zone zone__) {
		if (!IsAvailable (zone__)) { return; }
		adfurikun.playMovieReward(GetZoneId(zone__)); 
		// Cleared at once so that IsAvailable answers false, and a second ShowAds plays nothing,
		// until a new PREPARE_SUCCESS arrives.
		isPrepared = false;
	}

	public static void ShowAds(VideoAdsManager.Zone zone__) {
		showResultCallback = null;
		Show (zone__);
	}

	public static void ShowAds(VideoAdsManager.Zone zone__, System.Action<VideoAdsManager.AdType, VideoAdsManager.ShowResult> showResultCallback__) {
		showResultCallback = showResultCallback__;
		Show (zone__);
	}

	private static void ReloadPrepared()
	{
		// Nothing loads before initialization, and a movie that is already prepared is not
		// reloaded.
		if (!isInitialized) { return; }
		if (!isPrepared) {
			adfurikun.reloadMovieReward(initializedZoneId);
		}
	}

	private void MovieReward_isNotPrepared(string appId) {

	}

	private void MovieRewardCallback(ArrayList arr) {
		// Messages with fewer than three entries are ignored. The first entry holds the status.
		if (arr.Count >= 3) {
			switch ((AdfurikunMovieRewardUtility.ADF_MovieStatus)arr[0]) {
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.NONE:
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARE_SUCCESS:
				// This is the only status that makes a movie available again.
				isPrepared = true;
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARE_FAILURE:
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAYING:
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_COMPLETE:
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_SKIPPED:
				// A skip is reported as Failed, not Skipped, and drops the callback, so the hide that
				// follows reports nothing.
				AdsEnd(VideoAdsManager.ShowResult.Failed);
				showResultCallback = null;
				break;
			default:
				return;
			}

		}
	}

	/// <summary>
	/// Hiding the ad counts as finished; after a skip the callback is already dropped, so a skipped
	/// ad is reported once, as Failed.
	/// </summary>
	private void MovieRewardCallbackAdsDidHide(string statusName) {
		AdsEnd(VideoAdsManager.ShowResult.Finished);
	}

	/// <summary>
	/// The reload is requested before the callback runs, so preparing the next movie does not
	/// depend on what the caller does.
	/// </summary>
	private void AdsEnd(VideoAdsManager.ShowResult showResult) {
		ReloadPrepared();
		if (showResultCallback != null) {
			showResultCallback(VideoAdsManager.AdType.Maio, showResult);
		}
	}
		
}
