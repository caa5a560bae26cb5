/*
 * Three interstitial providers behind IAdInterstitial, each a lazily created singleton that keeps
 * all of its state in static fields. Each class stores the caller's result callback when Show is
 * called and drops it on cancel. SDK events pass through a small listener or MonoBehaviour into
 * one end method, which forwards Finished or Failed to whatever callback is stored at that moment.
 * The two Adfurikun classes hang a child GameObject holding their callback component under an
 * existing scene object. The Five class creates its own host object if none exists and builds a
 * new ad on each availability check, unless a loaded in-feed ad is already waiting.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AdfurikunInterstitial : IAdInterstitial
{
	/// <summary>
	/// The instance has no fields of its own; every interface method forwards to a static helper.
	/// </summary>
	private static IAdInterstitial inters__;

	public static IAdInterstitial getInterstitial()
	{
		if (inters__ == null)
		{
			inters__ = new AdfurikunInterstitial();
		}
		
		return inters__;
	}
	
	/// <summary>
	/// Child object carrying AdCallback, passed to showIntersAd with each show.
	/// </summary>
	private static GameObject manager__;
	private static string gameObjectName = "AdfurikunInterstitial__";

	void IAdInterstitial.Initialize()
	{
		AdInitialize();
	}

	/// <summary>
	/// The zone is ignored; every zone triggers the same one-time setup as Initialize.
	/// </summary>
	void IAdInterstitial.InitializeZone(AdInterstitialManager.Zone zone)
	{
		AdInitialize();
	}

	void IAdInterstitial.Show(AdInterstitialManager.Zone zone)
	{
		AdShow(zone, null);
	}

	void IAdInterstitial.Show(AdInterstitialManager.Zone zone, System.Action<AdInterstitialManager.ShowResult> showResultCallback)
	{
		AdShow(zone, showResultCallback);
	}

	bool IAdInterstitial.IsAvailable(AdInterstitialManager.Zone zone)
	{
		return AdIsAvailable(zone);
	}

	/// <summary>
	/// Cancel and Close do the same thing here: drop the stored callback and cancel the SDK ad.
	/// </summary>
	void IAdInterstitial.Cancel(AdInterstitialManager.Zone zone)
	{
		AdClose(zone);
	}

	void IAdInterstitial.Close(AdInterstitialManager.Zone zone)
	{
		AdClose(zone);
	}

	/// <summary>
	/// Always true, so AdInterstitialManager.IsClose reports true whenever Adfurikun was the last
	/// provider to play.
	/// </summary>
	bool IAdInterstitial.IsClose(AdInterstitialManager.Zone zone)
	{
		return true;
	}

	/// <summary>
	/// SDK index for each zone. The numbers differ from Zone's: Zone.Menu (1) maps to 1, but
	/// Zone.Run (2) maps to 0. None marks a zone with no index.
	/// </summary>
	private enum AdInterstitialNo
	{
		Run = 0,
		Menu,
		Battle,
		None = 9
	}
	
	private static AdfurikunUtility adfurikun;
	
	/// <summary>
	/// True only once AdInitialize has found the scene object. Until then every show fails at once
	/// and closing does nothing.
	/// </summary>
	private static bool adIsInitialized
	{
		get
		{
			return adfurikun != null;
		}
	}

	/// <summary>
	/// Does nothing if the object named by GameData.adfurikunName__ is missing, so a later call
	/// tries again. Once it is found, the child object is parented under it and its AdCallback is
	/// wired to AdCallbackEnd.
	/// </summary>
	private static void AdInitialize()
	{
		if (adIsInitialized) { return; }
	
		var go = GameObject.Find(GameData.adfurikunName__);

		if (go != null)
		{
			adfurikun = go.GetComponent<AdfurikunUtility>();
		
			manager__ = new GameObject(gameObjectName);
			manager__.transform.parent = go.transform;
			var ac = manager__.AddComponent<AdCallback>();
			ac.CallBackMethod = AdCallbackEnd;
					        
			GameObject.DontDestroyOnLoad(manager__);
		}
	}
	
	/// <summary>
	/// Checks only setup and the zone mapping, not whether the SDK has an ad loaded. For the three
	/// known zones it is true as soon as setup has succeeded.
	/// </summary>
	private static bool AdIsAvailable(AdInterstitialManager.Zone zone)
	{
		if (! adIsInitialized) { return false; }
		
		if (AdZoneToIndex(zone) == (int)AdInterstitialNo.None)
		{
			return false;
		}
		
		return true;
	}
	
	private static int AdZoneToIndex(AdInterstitialManager.Zone zone)
	{
		switch (zone)
		{
			case AdInterstitialManager.Zone.Run:
				return (int)AdInterstitialNo.Run;
			case AdInterstitialManager.Zone.Menu:
				return (int)AdInterstitialNo.Menu;
			case AdInterstitialManager.Zone.Battle:
				return (int)AdInterstitialNo.Battle;
		}
		
		return (int)AdInterstitialNo.None;
	}
	
	/// <summary>
	/// An unavailable zone reports Failed at once, before any SDK call, through the callback that
	/// AdShow has just stored.
	/// </summary>
	private static void AdShow(AdInterstitialManager.Zone zone)
	{
		if (! AdIsAvailable(zone))
		{
			AdCallbackEnd(AdZoneToIndex(zone),
				AdInterstitialManager.ShowResult.Failed);
			return;
		}
 		        		
		adfurikun.showIntersAd(manager__, AdZoneToIndex(zone));
	}
	
	private static Action<AdInterstitialManager.ShowResult> showResultCallback;

	/// <summary>
	/// The callback is stored before showing because the failure path calls it synchronously.
	/// </summary>
	private static void AdShow(
		AdInterstitialManager.Zone zone, Action<AdInterstitialManager.ShowResult> showResultCallback__)
	{
		showResultCallback = showResultCallback__;
		AdShow(zone);
	}

	/// <summary>
	/// The callback is cleared before cancelIntersAd, so a close event raised during the
	/// cancellation reaches no one.
	/// </summary>
	private static void AdClose(AdInterstitialManager.Zone zone)
	{
		if (! adIsInitialized) { return; }
		
		showResultCallback = null;
		adfurikun.cancelIntersAd();
	}
	
	/// <summary>
	/// The index is not used; only the result is passed on.
	/// </summary>
	private static void AdCallbackEnd(
		int index, AdInterstitialManager.ShowResult showResult)
    {
		if (showResultCallback != null)
		{
			showResultCallback(showResult);
		}
    }

	/// <summary>
	/// Close and custom close both count as Finished, and not displayed counts as Failed. Each
	/// passes the index and result to CallBackMethod.
	/// </summary>
	class AdCallback : MonoBehaviour
	{
		public Action<int, AdInterstitialManager.ShowResult> CallBackMethod;

		private void AdfurikunIntersAdClose(int index)
		{
			AdsEnd(index, AdInterstitialManager.ShowResult.Finished);
		}

		private void AdfurikunIntersAdCustomClose(int index)
		{
			AdsEnd(index, AdInterstitialManager.ShowResult.Finished);
		}

		private void AdfurikunIntersAdNotDisplayed(int index)
		{
			AdsEnd(index, AdInterstitialManager.ShowResult.Failed);
		}

        private void AdsEnd(
			int index, AdInterstitialManager.ShowResult showResult)
        {        	
        	if (CallBackMethod != null)
        	{
        		CallBackMethod(index, showResult);
			}
		}
	}
}

/// <summary>
/// Movie variant in which only one zone ID is prepared in the SDK at a time, tracked in
/// currentZoneId. Only the zone whose ID is current can show.
/// </summary>
public class AdfurikunMovieInterstital : IAdInterstitial
{
	private static IAdInterstitial inters__;

	public static IAdInterstitial getInterstitial()
	{
		if (inters__ == null)
		{
			inters__ = new AdfurikunMovieInterstital();
		}
		
		return inters__;
	}
	
	private static GameObject manager__;
	private static string gameObjectName = "AdfurikunMovieInterstital__";

	void IAdInterstitial.Initialize()
	{
		AdInitialize();
	}
	
	/// <summary>
	/// Makes the zone's ID the prepared one. Close does the same, so closing a zone re-prepares
	/// that zone's ID.
	/// </summary>
	void IAdInterstitial.InitializeZone(AdInterstitialManager.Zone zone)
	{
		AdInitializeZoneId(zone);
	}

	void IAdInterstitial.Show(AdInterstitialManager.Zone zone)
	{
		AdShow(zone, null);
	}

	void IAdInterstitial.Show(AdInterstitialManager.Zone zone, System.Action<AdInterstitialManager.ShowResult> showResultCallback)
	{
		AdShow(zone, showResultCallback);
	}

	bool IAdInterstitial.IsAvailable(AdInterstitialManager.Zone zone)
	{
		return AdIsAvailable(zone);
	}

	/// <summary>
	/// Only drops the stored callback; no SDK call is made.
	/// </summary>
	void IAdInterstitial.Cancel(AdInterstitialManager.Zone zone)
	{
		AdCancel(zone);
	}

	/// <summary>
	/// Keeps the callback and makes the zone's ID current. The ID is re-prepared only if another
	/// zone's ID was current.
	/// </summary>
	void IAdInterstitial.Close(AdInterstitialManager.Zone zone)
	{
		AdInitializeZoneId(zone);
	}

	/// <summary>
	/// Always false, so AdInterstitialManager.IsClose is false after this provider played.
	/// </summary>
	bool IAdInterstitial.IsClose(AdInterstitialManager.Zone zone)
	{
		return false;
	}
	
	private static AdfurikunMovieInterstitialUtility adfurikun;
	
	private static bool adIsInitialized
	{
		get
		{
			return adfurikun != null;
		}
	}
	    
    /// <summary>
    /// Builds a new dictionary from Config on every access, so AdZoneId reads the three config
    /// values twice per call. All three zones are keys, but their values may be null or empty.
    /// </summary>
    private static Dictionary<AdInterstitialManager.Zone, string> adZoneIds
    {
    	get
    	{
        	var dic = new Dictionary<AdInterstitialManager.Zone, string>();
        	
        	dic.Add(AdInterstitialManager.Zone.Menu, Config.Get("AdfurikunMovieInterstitial", "ZoneIdMenuAndroid"));
        	dic.Add(AdInterstitialManager.Zone.Run, Config.Get("AdfurikunMovieInterstitial", "ZoneIdRunAndroid"));
        	dic.Add(AdInterstitialManager.Zone.Battle, Config.Get("AdfurikunMovieInterstitial", "ZoneIdBattleAndroid"));
        	
        	return dic;
		}
    }
    
    /// <summary>
    /// ID last passed to initializeMovieInterstitial; one value shared by all zones.
    /// </summary>
    private static string currentZoneId;
        
	/// <summary>
	/// Always ends by preparing the Menu ID. If the scene object is missing, that step returns
	/// early because adfurikun is still null.
	/// </summary>
	private static void AdInitialize()
	{
		if (adIsInitialized) { return; }
	
		var go = GameObject.Find(GameData.adfurikunMovieInterstitialName__);

		if (go != null)
		{
			adfurikun = go.GetComponent<AdfurikunMovieInterstitialUtility>();
		
			manager__ = new GameObject(gameObjectName);
			manager__.transform.parent = go.transform;
			var ac = manager__.AddComponent<AdCallback>();
			ac.CallBackMethod = AdCallbackEnd;
					        
			GameObject.DontDestroyOnLoad(manager__);
		
			adfurikun.setMovieInterstitialSrcObject(manager__);
		}
		
		AdInitializeZoneId(AdInterstitialManager.Zone.Menu);
	}
	
	private static bool AdIsInitialized()
	{
		return adIsInitialized;
	}
	
	/// <summary>
	/// Skips the SDK call when the ID is already current, and ignores empty IDs, leaving the
	/// previous ID current. Example: InitializeZone(Run) after setup prepares Run's ID; a second
	/// InitializeZone(Run) does nothing.
	/// </summary>
	private static void AdInitializeZoneId(AdInterstitialManager.Zone zone)
	{
		if (! adIsInitialized) { return; }
			
		string zoneId = AdZoneId(zone);
		
		if (string.IsNullOrEmpty(zoneId)) { return; }
		
		if (currentZoneId != zoneId)
		{
			currentZoneId = zoneId;
			adfurikun.initializeMovieInterstitial(currentZoneId);
		}
	}
		
	/// <summary>
	/// False when the zone's ID is not the current one, so Run cannot show while Menu's ID is
	/// prepared; two zones sharing one ID both pass. Otherwise the SDK decides whether the movie is
	/// ready.
	/// </summary>
	private static bool AdIsAvailable(AdInterstitialManager.Zone zone)
	{
		if (! adIsInitialized) { return false; }
		
		string zoneId = AdZoneId(zone);
		
		if (zoneId != currentZoneId)
		{
			return false;
		}
	
		return adfurikun.isPreparedMovieInterstitial(zoneId);
	}
	
	private static string AdZoneId(AdInterstitialManager.Zone zone)
	{
		if (adZoneIds.ContainsKey(zone))
		{
			return adZoneIds[zone];
		}
		
		return null;
	}
	
	/// <summary>
	/// Failure is reported at once through the stored callback. Success arrives later as a Finished
	/// status.
	/// </summary>
	private static void AdShow(AdInterstitialManager.Zone zone)
	{
		if (! AdIsAvailable(zone))
		{
			AdCallbackEnd(AdInterstitialManager.ShowResult.Failed);
			return;
		}
 		        		
		adfurikun.playMovieInterstitial(AdZoneId(zone));
	}
	
	private static Action<AdInterstitialManager.ShowResult> showResultCallback;

	private static void AdShow(
		AdInterstitialManager.Zone zone, Action<AdInterstitialManager.ShowResult> showResultCallback__)
	{
		showResultCallback = showResultCallback__;
		AdShow(zone);
	}

	private static void AdCancel(AdInterstitialManager.Zone zone)
	{
		if (! adIsInitialized) { return; }
		
		showResultCallback = null;
	}

	private static void AdCallbackEnd(AdInterstitialManager.ShowResult showResult)
    {
		if (showResultCallback != null)
		{
			showResultCallback(showResult);
		}
    }
	
	private void OnDestroy()
	{
		if (adfurikun != null)
		{
			adfurikun.disposeResource();
		}
	}

	class AdCallback : MonoBehaviour
	{
		public Action<AdInterstitialManager.ShowResult> CallBackMethod;
		
		/// <summary>
		/// Needs at least three entries, otherwise the call is ignored. arr[0] must be a boxed int,
		/// or the unboxing cast throws. Prepare, update-prepare and ready report nothing; Cancelled
		/// and any unknown status count as Failed.
		/// </summary>
		private void MovieInterstitialCallback(ArrayList arr)
		{
			if (arr.Count >= 3)
			{
				var status = (int)arr[0];
				
				switch ((AdfurikunMovieInterstitialUtility.ADF_MovieStatus)status)
				{
					case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.ADF_MovieStatusPrepare:
						break;
					case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.ADF_MovieStatusUpdatePrepare:
						break;
					case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.ADF_MovieStatusReady:
						break;
					case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.ADF_MovieStatusCancelled:
						AdsEnd(AdInterstitialManager.ShowResult.Failed);
						break;
					case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.ADF_MovieStatusFinished:
						AdsEnd(AdInterstitialManager.ShowResult.Finished);
						break;
					default:
						AdsEnd(AdInterstitialManager.ShowResult.Failed);
						break;
				}
			}
		}
		
        private void AdsEnd(AdInterstitialManager.ShowResult showResult)
        {        	
        	if (CallBackMethod != null)
        	{
        		CallBackMethod(showResult);
			}
		}
	}
}

public class FiveInterstitial : IAdInterstitial
{
	public enum AdFiveType
	{
		Interstitial,
		InFeed,
		W320H180
	}

	private static IAdInterstitial inters__;

	public static IAdInterstitial getInterstitial()
	{
		if (inters__ == null)
		{
			inters__ = new FiveInterstitial();
		}
		
		return inters__;
	}

	private static Action<AdInterstitialManager.ShowResult> showResultCallback;

	/// <summary>
	/// Flags choose which formats AdInitialize registers, and AdShow refuses a format whose flag is
	/// off. Only in-feed starts enabled.
	/// </summary>
	private static bool isInitialize;
	private static bool isFiveInFeed = true;
	private static bool isFiveInterstital;
	private static bool isFiveW320H180;
	
	private static FiveAdInterstitial fiveAdInterstitial;	
	private static FiveAdInFeed fiveAdInFeed;
	private static FiveAdW320H180 fiveAdW320h180;

	void IAdInterstitial.Initialize()
	{
		AdInitialize();
	}

	void IAdInterstitial.InitializeZone(AdInterstitialManager.Zone zone)
	{
		AdInitialize();
	}

	void IAdInterstitial.Show(AdInterstitialManager.Zone zone)
	{
		AdShow(zone, null);
	}

	void IAdInterstitial.Show(AdInterstitialManager.Zone zone, System.Action<AdInterstitialManager.ShowResult> showResultCallback)
	{
		AdShow(zone, showResultCallback);
	}

	bool IAdInterstitial.IsAvailable(AdInterstitialManager.Zone zone)
	{
		return AdIsAvailable(zone);
	}

	void IAdInterstitial.Cancel(AdInterstitialManager.Zone zone)
	{
		AdCancel(zone);
	}

	void IAdInterstitial.Close(AdInterstitialManager.Zone zone)
	{
		AdClose(zone);
	}

	bool IAdInterstitial.IsClose(AdInterstitialManager.Zone zone)
	{
		return false;
	}

	private static bool adIsInitialized
	{
		get
		{
			return isInitialize;
		}
	}
	
	private static string adAppID
	{
		get
		{
			return Config.Get("FIVE", "AppIDAndroid");
		}
	}
	
	private static string adSlotIDInterstitial
	{
		get
		{
			return Config.Get("FIVE", "SlotIDAndroid");
		}
	}
	
	private static string adSlotIDInFeed
	{
		get
		{
			return Config.Get("FIVE", "SlotIDInFeedAndroid");
		}
	}
	
	private static string adSlotIDW320H180
	{
		get
		{
			return Config.Get("FIVE", "SlotIDW320H180Android");
		}
	}
	
	/// <summary>
	/// Finds or creates the host object carrying FiveAdObject, registers the enabled formats with
	/// the app ID from Config, and turns loading on. isInitialize is set last, so any later call
	/// returns at once.
	/// </summary>
	private static void AdInitialize()
	{
		if (adIsInitialized) { return; }
	
		var go = GameObject.Find(GameData.adFiveName__);
		
		if (go == null)
		{
			go = new GameObject(GameData.adFiveName__);
			go.AddComponent<FiveAdObject>();
			GameObject.DontDestroyOnLoad(go);
		}
		
		var config = new FiveAdConfig(adAppID);
		
		if (isFiveInterstital)
		{		
			config.formats.Add(FiveAdFormat.FIVE_AD_FORMAT_INTERSTITIAL);
		}
		
		if (isFiveInFeed)
		{		
			config.formats.Add(FiveAdFormat.FIVE_AD_FORMAT_IN_FEED);
		}
		
		if (isFiveW320H180)
		{		
			config.formats.Add(FiveAdFormat.FIVE_AD_FORMAT_W320_H180);
		}
		
		config.isTest = false;
		FiveAd.Initialize(config, go);
		FiveAd.EnableLoading(true);
		
		isInitialize = true;
	}
	
	private static bool AdIsAvailable(AdInterstitialManager.Zone zone)
	{
		if (! adIsInitialized) { return false; }
		
		FiveAdBase ads;
		// An in-feed ad that an earlier check started and that has loaded since is kept for the
		// show. Otherwise the check builds and loads a new ad object and replaces the stored one;
		// as the state is read right after LoadAd, the new ad counts now only if its load has
		// already finished, else at a later check once it has.
		var listener = new FiveListner();
		listener.CallBackMethod = AdCallbackEnd;
		listener.CallBackFailedMethod = AdCallbackEndFaield;
		
		switch (loadFiveType(zone))
		{
			case AdFiveType.InFeed:
				if (fiveAdInFeed != null && fiveAdInFeed.GetState() == FiveAdState.FIVE_AD_STATE_LOAD_FINISHED)
				{
					return true;
				}
				// Width is 80% of the shorter screen side, floored: 1080x1920 gives min(864, 1536)
				// = 864.
				ads = new FiveAdInFeed(adSlotIDInFeed, Mathf.Min(Mathf.FloorToInt(Screen.width * 0.8f), Mathf.FloorToInt(Screen.height * 0.8f)));
				ads.SetListener(listener);
				ads.LoadAd();
				fiveAdInFeed = (FiveAdInFeed)ads;
				
				return fiveAdInFeed.GetState() == FiveAdState.FIVE_AD_STATE_LOAD_FINISHED;
			
			case AdFiveType.W320H180:			
				// Uses the full shorter side, e.g. 1080 on a 1080x1920 screen.
				ads = new FiveAdW320H180(adSlotIDW320H180, Mathf.Min(Screen.width, Screen.height));
				ads.SetListener(listener);
				ads.LoadAd();
				fiveAdW320h180 = (FiveAdW320H180)ads;

				return fiveAdW320h180.GetState() == FiveAdState.FIVE_AD_STATE_LOAD_FINISHED;
			
			case AdFiveType.Interstitial:		
				ads		= new FiveAdInterstitial(adSlotIDInterstitial);
				ads.SetListener(listener);
				ads.EnableSound(true);
				ads.LoadAd();
				fiveAdInterstitial = (FiveAdInterstitial)ads;

				return fiveAdInterstitial.GetState() == FiveAdState.FIVE_AD_STATE_LOAD_FINISHED;
		}

		return false;
	}
	
	/// <summary>
	/// Every zone, and the fallback, maps to InFeed.
	/// </summary>
	private static AdFiveType loadFiveType(AdInterstitialManager.Zone zone)
	{
		switch (zone)
		{
			case AdInterstitialManager.Zone.Menu:
				return AdFiveType.InFeed;
			case AdInterstitialManager.Zone.Run:
				return AdFiveType.InFeed;
			case AdInterstitialManager.Zone.Battle:
				return AdFiveType.InFeed;
		}

		return AdFiveType.InFeed;
	}
	
	/// <summary>
	/// Load state is not checked here; a missing ad or a disabled format reports Failed at once.
	/// Views are centred with integer division: a screen width of 1080 and an ad width of 864 give
	/// x = 540 - 432 = 108.
	/// </summary>
	private static void AdShow(AdInterstitialManager.Zone zone)
	{
		switch (loadFiveType(zone))
		{
			case AdFiveType.InFeed:	
				
				if (fiveAdInFeed == null || ! isFiveInFeed)
				{
					AdCallbackEnd(AdInterstitialManager.ShowResult.Failed);
					return;
				}
				
				int wInFeed = fiveAdInFeed.GetWidth();
				int hInFeed = fiveAdInFeed.GetHeight();
				int xInFeed = Screen.width / 2 - wInFeed / 2;
				int yInFeed = Screen.height / 2 - hInFeed / 2;
				fiveAdInFeed.Add(xInFeed, yInFeed);
			break;
						
			case AdFiveType.W320H180:
				
				if (fiveAdW320h180 == null || ! isFiveW320H180)
				{
					AdCallbackEnd(AdInterstitialManager.ShowResult.Failed);
					return;
				}

				int wW320H180 = fiveAdW320h180.GetWidth();
				int hW320H180 = fiveAdW320h180.GetHeight();
				int xW320H180 = Screen.width / 2 - wW320H180 / 2;
				int yW320H180 = Screen.height / 2 - hW320H180 / 2;
				fiveAdW320h180.Add(xW320H180, yW320H180);
			break;
			
			case AdFiveType.Interstitial:	
							
				if (fiveAdInterstitial == null || ! isFiveInterstital)
				{
					AdCallbackEnd(AdInterstitialManager.ShowResult.Failed);
					return;
				}
				
				fiveAdInterstitial.Show();
			break;
		}
	}
	
	private static void AdShow(
		AdInterstitialManager.Zone zone, Action<AdInterstitialManager.ShowResult> showResultCallback__)
	{
		showResultCallback = showResultCallback__;
		AdShow(zone);
	}
	
	/// <summary>
	/// Cancel and Close are identical. Both remove any shown view, drop all three ads so the next
	/// availability check builds new ones, and clear the callback so later events from the removed
	/// ads reach no one.
	/// </summary>
	private static void AdCancel(AdInterstitialManager.Zone zone)
	{
		if (fiveAdInFeed != null) { fiveAdInFeed.Remove(); }
		if (fiveAdW320h180 != null) { fiveAdW320h180.Remove(); }
		fiveAdInterstitial = null;
		fiveAdInFeed = null;
		fiveAdW320h180 = null;
		showResultCallback = null;
	}
	
	private static void AdClose(AdInterstitialManager.Zone zone)
	{
		if (fiveAdInFeed != null) { fiveAdInFeed.Remove(); }
		if (fiveAdW320h180 != null) { fiveAdW320h180.Remove(); }
		fiveAdInterstitial = null;
		fiveAdInFeed = null;
		fiveAdW320h180 = null;
		showResultCallback = null;
	}
	
	private static void AdCallbackEnd(AdInterstitialManager.ShowResult showResult)
    {
		if (showResultCallback != null)
		{
			showResultCallback(showResult);
		}
    }
 
	/// <summary>
	/// The error code is dropped; only Failed is passed on.
	/// </summary>
	private static void AdCallbackEndFaield(
		AdInterstitialManager.ShowResult showResult, FiveAdErrorCode fiveAdErrorCode)
    {
		if (showResultCallback != null)
		{
			showResultCallback(showResult);
		}
    }
    
    /// <summary>
    /// Closing the ad gives Finished and an error gives Failed. Load, click, start, pause, resume,
    /// view-through and replay report nothing.
    /// </summary>
    class FiveListner : FiveAdListener
	{
		public Action<AdInterstitialManager.ShowResult> CallBackMethod;
		public Action<AdInterstitialManager.ShowResult, FiveAdErrorCode> CallBackFailedMethod;

		void FiveAdListener.OnFiveAdLoad(FiveAdInterface f)
		{}

		void FiveAdListener.OnFiveAdError(FiveAdInterface f, FiveAdErrorCode errorCode)
		{
			AdsEndFaield(AdInterstitialManager.ShowResult.Failed, errorCode);
		}

		void FiveAdListener.OnFiveAdClick(FiveAdInterface f)
		{}

		void FiveAdListener.OnFiveAdClose(FiveAdInterface f)
		{
			AdsEnd(AdInterstitialManager.ShowResult.Finished);
		}

		void FiveAdListener.OnFiveAdStart(FiveAdInterface f)
		{}

		void FiveAdListener.OnFiveAdPause(FiveAdInterface f)
		{}

		void FiveAdListener.OnFiveAdResume(FiveAdInterface f)
		{}

		void FiveAdListener.OnFiveAdViewThrough(FiveAdInterface f)
		{}

		void FiveAdListener.OnFiveAdReplay(FiveAdInterface f)
		{}
		
        /// <summary>
        /// Removes whichever ads the static fields hold when the event arrives, which may be newer
        /// than the ad that raised it, before passing on the result.
        /// </summary>
        private void AdsEnd(AdInterstitialManager.ShowResult showResult)
        {
			if (FiveInterstitial.fiveAdInFeed != null)
			{
				FiveInterstitial.fiveAdInFeed.Remove();
			}
			
			if (FiveInterstitial.fiveAdW320h180 != null)
			{
				FiveInterstitial.fiveAdW320h180.Remove();
			}

        	if (CallBackMethod != null)
        	{
        		CallBackMethod(showResult);
			}
		}
		
        private void AdsEndFaield(
			AdInterstitialManager.ShowResult showResult, FiveAdErrorCode fiveAdErrorCode)
        {
			if (FiveInterstitial.fiveAdInFeed != null)
			{
				FiveInterstitial.fiveAdInFeed.Remove();
			}
			
			if (FiveInterstitial.fiveAdW320h180 != null)
			{
				FiveInterstitial.fiveAdW320h180.Remove();
			}

        	if (CallBackFailedMethod != null)
        	{
        		CallBackFailedMethod(showResult, fiveAdErrorCode);
			}
		}
	}
}
