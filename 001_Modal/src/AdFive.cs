/*
 * Shows Five ads of three kinds through one AdFive component on a GameObject that is created on
 * first use and kept in a static field. Every static Show method goes through ShowAd, which checks
 * the interstitial flag in GameData and hands the caller's callbacks to that instance. The
 * instance turns on result-screen UI, then runs a coroutine that registers its own handlers with
 * FiveController, shows the ad, and waits for AdClosed or AdFailed.
 */
using System.Collections;
using UnityEngine;

// disable warnings: field is never assigned
#pragma warning disable 0649

public class AdFive : MonoBehaviour
{
	// -------------------------------------------------- //
	// Variables
	// -------------------------------------------------- //

	private static AdFive adFive = null;

	/// <summary>
	/// Static, so it guards Initialize across calls; UnInitialize resets it so the next Show builds
	/// a fresh component.
	/// </summary>
	private static bool isInitialized = false;
	private bool isAdInitialize = false;
	/// <summary>
	/// Polled by the show coroutines; set true by AdClosed or AdFailed.
	/// </summary>
	private bool isAdEnd = false;

	/// <summary>
	/// Caller callbacks for the current show; each later show overwrites them.
	/// </summary>
	System.Action CallAdClosed = null;
	System.Action CallAdFailed = null;

	// -------------------------------------------------- //
	// Static Functions
	// -------------------------------------------------- //
	
	/// <summary>
	/// Initialize AdFive.
	/// </summary>
	static void Initialize ()
	{
		if (isInitialized) 
		{
			return;
		}
		// AddComponent followed by GetComponent yields the same new instance, which is cached so
		// static methods can start coroutines on it.
		GameObject	obj = new GameObject ("AdFive__");
		obj.AddComponent<AdFive> ();
		adFive = obj.GetComponent<AdFive> ();
		adFive.AdInitialize ();
		
		isInitialized = true;		
	}
	
	/// <summary>
	/// Show ad.
	/// </summary>
	static void ShowAd (System.Action closed, System.Action failed, FiveController.AdType loadAdType)
	{
		// When the flag is false no ad is shown: closed runs at once, or, with no closed callback,
		// static state resets and Menu loads; failed is never called here.
		if (GameData.adData.result_inters) {
			Initialize ();	
			// An AdType outside these three cases shows nothing and calls no callback.
			switch (loadAdType) {
			case FiveController.AdType.Interstitial:
				adFive.StartShowIntersAd (closed, failed);
				break;
			case FiveController.AdType.InFeed:
				adFive.StartShowInFeedAd (closed, failed);
				break;
			case FiveController.AdType.W320H180:
				adFive.StartShowW320H180Ad (closed, failed);
				break;
			}
		} else {
			if(closed!=null){
				closed.Invoke();
			}else{
				UnInitialize ();
				SceneLoader.LoadLevel ("Menu");
			}
		}

	}

    /// <summary>
    /// Show.
    /// </summary>
    public static void Show (System.Action closed, System.Action failed, FiveController.AdType loadAdType)
    {
        ShowAd (closed, failed, loadAdType);
    }    

    /// <summary>
    /// Shows the interstitial.
    /// </summary>
    public static void ShowInters (System.Action closed, System.Action failed)
    {
        ShowAd (closed, failed, FiveController.AdType.Interstitial);
    }

    /// <summary>
    /// Shows the in-feed ad.
    /// </summary>
    public static void ShowInFeed (System.Action closed, System.Action failed)
    {
        ShowAd (closed, failed, FiveController.AdType.InFeed);
    }

    /// <summary>
    /// Shows the 320x180 ad.
    /// </summary>
    public static void ShowW320H180 (System.Action closed, System.Action failed)
    {
        ShowAd (closed, failed, FiveController.AdType.W320H180);
    }
    
    /// <summary>
    /// Uninitialize.
    /// </summary>
    static void UnInitialize ()
    {
		// Only the static fields are cleared; the GameObject is not destroyed here.
		isInitialized = false;
		adFive = null;
    }

	// -------------------------------------------------- //
	// Functions
	// -------------------------------------------------- //

	/// <summary>
	/// Initialize AdFive.
	/// </summary>
	public void AdInitialize ()
	{
		FiveController.Initialize ();
		isAdInitialize = true;
	}



	/// <summary>
	/// Shows the interstitial ad.
	/// </summary>
	public void StartShowIntersAd (System.Action adClosed, System.Action adFailed)
	{
		CallAdClosed = adClosed;
		CallAdFailed = adFailed;

		GameObject background = RefCache.Get<GameObject> ("runResultIntersBG");
		if (background != null) {
			background.SetActive(true);
		}
		
		// Started by name, so renaming ShowIntersAd would stop it without a compile error.
		StartCoroutine ("ShowIntersAd");
	}
	
	/// <summary>
	/// Shows the interstitial ad.
	/// </summary>
	IEnumerator ShowIntersAd ()
	{
		// Waits one frame after the background is activated before requesting the ad.
		yield return null;
		
		if (isAdInitialize) {	
			FiveController.SetHandlerInterstitial (AdClosed, AdSuccess, AdFailed);

			FiveController.ShowInterstitial ();

			while (isAdEnd == false) {
				yield return null;
			}
		}
	}

    /// <summary>
    /// Shows the in-feed ad.
    /// </summary>
    public void StartShowInFeedAd (System.Action adClosed, System.Action adFailed)
    {
        CallAdClosed = adClosed;
        CallAdFailed = adFailed;

        GameObject background = RefCache.Get<GameObject> ("runResultIntersBG");
        if (background != null) {
            background.SetActive (true);
        }

        // Only in-feed ads turn on this close button.
        GameObject fiveInFeedCloseButton = RefCache.Get<GameObject> ("runResultFiveInFeedClose");
        if (fiveInFeedCloseButton != null) {
            fiveInFeedCloseButton.SetActive (true);
        }

        StartCoroutine ("ShowInFeedAd");
    }

    /// <summary>
    /// Shows the in-feed ad.
    /// </summary>
    IEnumerator ShowInFeedAd ()
    {
        yield return null;

        // If AdInitialize never ran, the coroutine ends at once and no callback fires.
        if (isAdInitialize) {   
            FiveController.SetHandlerInFeed (AdClosed, AdSuccess, AdFailed);

            FiveController.ShowInFeed ();

            while (isAdEnd == false) {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Shows the 320x180 ad.
    /// </summary>
    public void StartShowW320H180Ad (System.Action adClosed, System.Action adFailed)
    {
        CallAdClosed = adClosed;
        CallAdFailed = adFailed;

        GameObject background = RefCache.Get<GameObject> ("runResultIntersBG");
        if (background != null) {
            background.SetActive (true);
        }
        
        StartCoroutine ("ShowW320H180Ad");
    }
    
    /// <summary>
    /// Shows the 320x180 ad.
    /// </summary>
    IEnumerator ShowW320H180Ad ()
    {
        yield return null;
        
        if (isAdInitialize) {   
            // Registers this instance's handlers, which forward to the stored caller callbacks.
            FiveController.SetHandlerW320H180 (AdClosed, AdSuccess, AdFailed);
            
            FiveController.ShowW320H180 ();
            
            while (isAdEnd == false) {
                yield return null;
            }
        }
    }

	/// <summary>
	/// AdClosed
	/// </summary>
	void AdClosed()
	{
		// With no closed callback, closing tears down this wrapper and FiveController, then
		// returns to Menu.
		if(CallAdClosed!=null){
			CallAdClosed.Invoke();
		}else{
			Clear();
			SceneLoader.LoadLevel ("Menu");
		}

		isAdEnd = true;
	}

	/// <summary>
	/// Ads the success.
	/// </summary>
	void AdSuccess()
	{
	}

	/// <summary>
	/// AdFailed
	/// </summary>
	void AdFailed()
	{
		// Unlike AdClosed, a null failed callback leaves state and scene unchanged.
		if(CallAdFailed!=null){
			CallAdFailed.Invoke();
		}
		
		isAdEnd = true;
	}

	/// <summary>
	/// Clear.
	/// </summary>
	void Clear ()
	{
		// Resets the static reference first, so the next Show creates a new AdFive object.
		UnInitialize ();
		FiveController.UnInitialize ();
	}

	// -------------------------------------------------- //
	// Events
	// -------------------------------------------------- //
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy ()
	{
		// Runs Clear when the object is destroyed by other means, such as a scene change.
		Clear ();
	}
}
