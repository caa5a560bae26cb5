using System.Collections;
using UnityEngine;

// disable warnings: field is never assigned
#pragma warning disable 0649

public class AdFox : MonoBehaviour
{
	// -------------------------------------------------- //
	// Variables
	// -------------------------------------------------- //

	private static AdFox adFox = null;

	/// <summary>
	/// isInitialized is static, while the other state belongs to the single AdFox instance.
	/// </summary>
	private static bool isInitialized = false;
	private bool isAdInitialize = false;
	/// <summary>
	/// isAdEnd is never reset to false, so after the first interstitial ends, later waits finish at
	/// once.
	/// </summary>
	private bool isAdEnd = false;

	System.Action CallAdClosed = null;
	System.Action CallAdFailed = null;

	// -------------------------------------------------- //
	// Static Functions
	// -------------------------------------------------- //
	
	/// <summary>
	/// Initialize AdFox.
	/// </summary>
	static void Initialize ()
	{
		if (isInitialized) 
		{
			return;
		}
		GameObject	obj = new GameObject ("AdFox__");
		obj.AddComponent<AdFox> ();
		adFox = obj.GetComponent<AdFox> ();
		adFox.AdInitialize ();
		
		isInitialized = true;		
	}
	
	/// <summary>
	/// Show ad.
	/// </summary>
	public static void Show ()
	{
		Show (null);
	}
	
	/// <summary>
	/// Show ad.
	/// </summary>
	public static void Show (System.Action failed)
	{
		// The banner switch is checked separately from the interstitial switch.
		if (GameData.adData.resalt_banner == false) {
			return;
		}
		
		Initialize ();
		adFox.ShowBannerAd (failed);
	}
	
	/// <summary>
	/// Hide ad.
	/// </summary>
	public static void Hide ()
	{
		if (GameData.adData.resalt_banner == false) {
			return;
		}
		
		// Hide creates the ad objects if needed, even when no banner has been shown yet.
		Initialize ();
		adFox.HideBannerAd ();
	}
	
	/// <summary>
	/// Shows the interstitial.
	/// </summary>
	public static void ShowInters ()
	{
		ShowInters (null, null);
	}
	
	/// <summary>
	/// Shows the interstitial.
	/// </summary>
	public static void ShowInters (System.Action closed, System.Action failed)
	{
		if (GameData.adData.result_inters) {
			Initialize ();
			adFox.StartShowIntersAd (closed,failed);
		} else {
			// When interstitials are off, the closed callback runs at once. If there is none, the
			// player goes to the menu, and failed is never called.
			if(closed!=null){
				closed.Invoke();
			}else{
				UnInitialize ();
				SceneLoader.LoadLevel ("Menu");
			}

		}
	}
	
	/// <summary>
	/// Uninitialize.
	/// </summary>
	static void UnInitialize ()
	{
		isInitialized = false;
		adFox = null;
	}

	// -------------------------------------------------- //
	// Functions
	// -------------------------------------------------- //

	/// <summary>
	/// Initialize AdFox.
	/// </summary>
	public void AdInitialize ()
	{
		FoxController.Initialize ();
		isAdInitialize = true;
	}

	/// <summary>
	/// Shows the banner ad.
	/// </summary>
	public void ShowBannerAd (System.Action adFailed)
	{
		if (isAdInitialize == false) {
			return;
		}

		// There is no success handler, so only banner failures reach the caller. Each call
		// replaces the previous failure handler.
		FoxController.SetHandlerBanner (null, adFailed);

		FoxController.ShowBanner ();
	}

	/// <summary>
	/// Hides the banner ad.
	/// </summary>
	public void HideBannerAd ()
	{
		if (isAdInitialize == false) {
			return;
		}

		FoxController.HideBanner ();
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
		
		StartCoroutine ("ShowIntersAd");
	}
	
	/// <summary>
	/// Shows the interstitial ad.
	/// </summary>
	IEnumerator ShowIntersAd ()
	{
		// Waiting one frame lets the background activated in StartShowIntersAd render before the
		// ad is shown.
		yield return null;
		
		if (isAdInitialize) {
			FoxController.SetHandlerInterstitial (AdClosed, AdSuccess, AdFailed);

			FoxController.ShowInterstitial ();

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
		if(CallAdClosed!=null){
			CallAdClosed.Invoke();
		}else{
			// With no caller callback, closing the ad returns the player to the menu and tears
			// down both controllers.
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
		// A failure with no callback does not change the scene.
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
		UnInitialize ();
		FoxController.UnInitialize ();
	}

	// -------------------------------------------------- //
	// Events
	// -------------------------------------------------- //
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy ()
	{
		Clear ();
	}
}
