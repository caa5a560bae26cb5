/*
 * Static front for interstitial ads that keeps an ordered list of ad providers for each zone and
 * shows the first one that works. SetAdTypeList fills the lists, and Initialize and InitializeZone
 * prepare the providers. AdShow hands the zone's list to the nested AdManager, whose coroutine
 * tries the providers in order and reports a single Finished or Failed result through
 * AdResultCallback. That callback stores the provider that played in currentAdType, and the
 * zone-only Close, Cancel and IsClose overloads act on that provider. Provider objects come from
 * GetAdClass as per-provider singletons, or null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AdInterstitialManager
{
	public enum Zone
	{
		Menu = 1,
		Run,
		Battle,
	}

	public enum AdType
	{
		None = 0,
		Adfurikun = 1,
		Fox = 2,
		GoogleMobileAds = 3,
		Five = 4,
		AdfurikunMovie = 5,
		Other = 9,
	}
	
	public enum ShowResult
	{
		Failed = 0,
		Skipped,
		Finished
	}

	/// <summary>
	/// Provider whose ad last played. AdShow resets it to None, and it stays None after a run where
	/// every provider failed.
	/// </summary>
	private static AdType currentAdType = AdType.None;

	/// <summary>
	/// The caller's callback runs before currentAdType is updated. Close(zone), Cancel(zone) or
	/// IsClose(zone) called from inside it still see None, so IsClose returns false there.
	/// </summary>
	private static void AdResultCallback(AdType adType, ShowResult showResult)
	{
		if (showResultCallback != null)
		{
			showResultCallback(showResult);
		}
		
		currentAdType = adType;
	}

	private static Action<ShowResult> showResultCallback;

	/// <summary>
	/// All three lists start empty. AdShow on a zone that was never set reports Failed after one
	/// frame.
	/// </summary>
	private static Dictionary<Zone, List<AdType>> adTypes = new Dictionary<Zone, List<AdType>>()
	{
		{
			Zone.Menu,
			new List<AdType>()
		},
		{
			Zone.Run,
			new List<AdType>()
		},
		{
			Zone.Battle,
			new List<AdType>()
		},
	};
	
	/// <summary>
	/// An empty list leaves the zone's current list in place rather than clearing it. Each element
	/// becomes an AdType through its integer value, e.g. 3 gives GoogleMobileAds.
	/// </summary>
	public static void SetAdTypeList(Zone zone, List<object> adList)
	{
		if (0 < adList.Count)
		{
			adTypes[zone] = adList.ConvertAll(o => (AdType)o.ToInt());
		}
	}

	/// <summary>
	/// None, Fox, Other and any unlisted value give null, and every caller skips a null provider.
	/// </summary>
	private static IAdInterstitial GetAdClass(AdType adType)
	{
		switch (adType)
		{
			case AdType.Adfurikun:
				return AdfurikunInterstitial.getInterstitial();
			case AdType.AdfurikunMovie:
				return AdfurikunMovieInterstital.getInterstitial();
			case AdType.GoogleMobileAds:
				return GoogleMobileAdsInterstitial.getInterstitial();
			case AdType.Five:
				return FiveInterstitial.getInterstitial();
			default:
				return null;
		}

	}

	public static void InitializeAd(AdType adType)
	{
		IAdInterstitial inters = GetAdClass(adType);

		if (inters != null)
		{
			inters.Initialize();
		}
	}

	public static void Initialize()
	{
		foreach (AdType adType in Enum.GetValues(typeof(AdType)))
		{
			if (adType == AdType.None || adType == AdType.Other)
			{
				continue;
			}

			InitializeAd(adType);
		}
	}

	public static void InitializeAdZone(AdType adType, Zone zone)
	{
		IAdInterstitial inters = GetAdClass(adType);

		if (inters != null)
		{
			inters.InitializeZone(zone);
		}
	}

	public static void InitializeZone(Zone zone)
	{
		foreach (AdType adType in adTypes[zone])
		{
			InitializeAdZone(adType, zone);
		}
	}

	/// <summary>
	/// The new callback replaces any earlier one, so only the latest caller is told the result.
	/// </summary>
	public static void AdShow(Zone zone, Action<ShowResult> resultCallback)
	{
		currentAdType = AdType.None;
		showResultCallback = resultCallback;
		AdManager.AdShow(adTypes[zone], zone, AdResultCallback);
	}

	public static void Close(AdType adType, Zone zone)
	{
		IAdInterstitial inters = GetAdClass(adType);

		if (inters == null)
		{
			return;
		}
		
		inters.Close(zone);
	}

	public static void Close(Zone zone)
	{
		IAdInterstitial inters = GetAdClass(currentAdType);

		if (inters != null)
		{
			inters.Close(zone);
		}
	}

	public static void CloseAll(Zone zone)
	{
		foreach (AdType adType in adTypes[zone])
		{
			IAdInterstitial inters = GetAdClass(adType);
			if (inters != null)
			{
				inters.Close(zone);
			}
		}
	}

	public static bool IsClose(Zone zone)
	{
		IAdInterstitial inters = GetAdClass(currentAdType);
		
		if (inters != null)
		{
			return inters.IsClose(zone);
		}
		
		return false;
	}

	public static void Cancel(AdType adType, Zone zone)
	{
		IAdInterstitial inters = GetAdClass(adType);

		if (inters == null)
		{
			return;
		}
		
		inters.Cancel(zone);
	}
	
	public static void Cancel(Zone zone)
	{
		IAdInterstitial inters = GetAdClass(currentAdType);

		if (inters != null)
		{
			inters.Cancel(zone);
		}
	}
	
	/// <summary>
	/// All of its state is static and reset by each AdShow, so a second AdShow before the first
	/// ends changes the flags the running coroutine polls.
	/// </summary>
	private class AdManager
	{
		static private AdType loadAdType;
		static Zone loadZone = Zone.Menu;
		static Action<AdType, ShowResult> showResult;
		private static bool isAdOpened;
		private static bool isAdSucceed;
		private static bool isAdFailed;
	
		public static void AdShow(List<AdType> adTypes, Zone zone, Action<AdType, ShowResult> resultCallback)
		{
			loadAdType = AdType.None;
			loadZone = zone;
			showResult = resultCallback;
			isAdOpened = false;
			isAdSucceed = false;
			isAdFailed = false;
			CoroutineProxy.Execution(AdShowStart(adTypes));
		}
		
		/// <summary>
		/// Waits one frame, then tries providers in list order, skipping unknown ones and ones with
		/// no ad for the zone. While an ad shows, it polls every half second until the result
		/// callback clears isAdOpened, then closes the ad. Skipped or Failed waits another half
		/// second and moves on; Finished records the provider and stops. Example: for [Five,
		/// Adfurikun], a skipped Five ad followed by a finished Adfurikun ad reports Finished with
		/// Adfurikun.
		/// </summary>
		private static IEnumerator AdShowStart(List<AdType> adTypes)
		{
			yield return null;
			WaitForSeconds wait = new WaitForSeconds(0.5f);

			foreach (var adType in adTypes)
			{
				IAdInterstitial inters = GetAdClass(adType);
								
				if (inters == null)
				{
					continue;
				}
				
				if (! inters.IsAvailable(loadZone))
				{
					continue;
				}
								
				isAdOpened = true;
				isAdSucceed = false;
				isAdFailed = false;
				inters.Show(loadZone, AdResultCallback);
				
				while (isAdOpened)
				{
				    yield return wait;
				}
				
				inters.Close(loadZone);
				
				if (isAdFailed)
				{
					yield return wait;
					continue;
				}
				
				loadAdType = adType;
				isAdSucceed = true;
				
				break;
			}
			
			AdRequestLog();
			
			AdEnd();
		}

		/// <summary>
		/// Skipped counts as Failed, so the coroutine goes on to the next provider.
		/// </summary>
		private static void AdResultCallback(ShowResult showResult)
		{			
			switch (showResult)
			{
				case ShowResult.Finished:
					isAdSucceed = true;
					break;
				case ShowResult.Skipped:
					isAdFailed = true;
					break;
				case ShowResult.Failed:
					isAdFailed = true;
					break;
			}
			
			isAdOpened = false;
		}
		
		private static void AdEnd()
		{
			if (showResult != null)
			{
				if (isAdSucceed)
				{
					showResult(loadAdType, ShowResult.Finished);
				}
				else
				{
					showResult(loadAdType, ShowResult.Failed);
				}
			}
		}
		    
	    /// <summary>
	    /// Sent after every attempt, success or not. Example: Battle with GoogleMobileAds gives
	    /// param1 "3" and param2 "3"; a run with no success sends param2 "0".
	    /// </summary>
	    public static void AdRequestLog()
	    {
	        var param = new Dictionary<string, string>();
	        param.Add("category", "2");
	        param.Add("param1", ((int)loadZone).ToString());
	        param.Add("param2", ((int)loadAdType).ToString());
	        param.Add("param3", "1");
	
	        RequestController.SendOnly(Api.RequestApi.ResearchLog, param);
	    }
	    
	}		
}
