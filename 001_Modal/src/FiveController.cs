/*
 * Wraps three FiveAd slots, an interstitial, an in-feed view and a 320x180 view, behind static
 * calls for the rest of the game. Initialize builds one persistent GameObject carrying this
 * component, configures the SDK and starts loading all three ads. The SetHandler methods then
 * attach closed, success and failure actions, and the Show methods display an ad only when its
 * state is Loaded. SDK callbacks arrive on the single FiveController instance, which dispatches
 * them by the ad type last shown. The Set and Show calls do nothing until Initialize has run.
 */
using UnityEngine;
using System;

public class FiveController : MonoBehaviour, FiveAdListener
{
	/// <summary>
	/// The one component instance that receives every SDK callback and holds the handler actions;
	/// the static methods reach the handlers only through it.
	/// </summary>
	private static FiveController fiveController;
    /// <summary>
    /// Guards Initialize against running twice and makes the Set and Show methods return early;
    /// UnInitialize resets it so Initialize can rebuild everything.
    /// </summary>
    private static bool isInitialize = false;

	/// <summary>
	/// The ad objects are static; UnInitialize leaves them in place, and the next Initialize
	/// replaces them.
	/// </summary>
	private static FiveAdInterstitial interstitial;
	private static FiveAdInFeed inFeed;
    private static FiveAdW320H180 w320h180;

	public enum AdType {
		Interstitial,
		InFeed,
		W320H180,
	}
	/// <summary>
	/// Every callback is routed by this value rather than by the FiveAdInterface argument, so it
	/// goes to the handlers of the type last passed to a Show method. Before any Show call it holds
	/// Interstitial, the enum default.
	/// </summary>
	private AdType loadAdType;

	/// <summary>
	/// Handler actions are optional; each one is null-checked before it runs.
	/// </summary>
	private Action interstitialClosed;
	private Action interstitialSuccess;
	private Action interstitialFailed;

	private Action inFeedClosed;
	private Action inFeedSuccess;
	private Action inFeedFailed;

	private Action w320h180Closed;
	private Action w320h180Success;
	private Action w320h180Failed;

    private static GameObject self = null;

    #region FiveAdListener
	/// <summary>
	/// Load completion needs no action here, since each Show method checks GetState instead.
	/// </summary>
	void FiveAdListener.OnFiveAdLoad(FiveAdInterface f)
	{
	}

	/// <summary>
	/// For the two view formats the view is removed before the failure handler runs, so the handler
	/// sees it already gone.
	/// </summary>
	void FiveAdListener.OnFiveAdError(FiveAdInterface f, FiveAdErrorCode errorCode)
    {
		switch (loadAdType) {
		case AdType.Interstitial:
			if (interstitialFailed != null) {
				interstitialFailed ();
			}
			break;
		case AdType.InFeed:
			if (inFeed != null) {
				inFeed.Remove ();
			}
			if (inFeedFailed != null) {
				inFeedFailed ();
			}
			break;
		case AdType.W320H180:
			if (w320h180 != null) {
				w320h180.Remove ();
			}
			if (w320h180Failed != null) {
				w320h180Failed ();
			}
			break;
		}
    }

	void FiveAdListener.OnFiveAdClick(FiveAdInterface f)
    {
    }

	/// <summary>
	/// Close follows the same pattern as errors: views are removed first, then the closed handler
	/// runs.
	/// </summary>
	void FiveAdListener.OnFiveAdClose(FiveAdInterface f)
    {
        switch (loadAdType)
        {
            case AdType.Interstitial:
                if (interstitialClosed != null)
                {
                    interstitialClosed();
                }
                break;
            case AdType.InFeed:
                if (inFeed != null)
                {
                    inFeed.Remove();
                }
                if (inFeedClosed != null)
                {
                    inFeedClosed();
                }
                break;
            case AdType.W320H180:
                if (w320h180 != null)
                {
                    w320h180.Remove();
                }
                if (w320h180Closed != null)
                {
                    w320h180Closed();
                }
                break;
        }
    }

	void FiveAdListener.OnFiveAdStart(FiveAdInterface f)
    {
    }

	void FiveAdListener.OnFiveAdPause(FiveAdInterface f)
    {
    }

	void FiveAdListener.OnFiveAdResume(FiveAdInterface f)
    {
    }

	/// <summary>
	/// The success handlers fire when the ad has been watched through, not when it loads.
	/// </summary>
	void FiveAdListener.OnFiveAdViewThrough(FiveAdInterface f)
    {
        switch (loadAdType)
        {
            case AdType.Interstitial:
                if (interstitialSuccess != null)
                {
                    interstitialSuccess();
                }
                break;
            case AdType.InFeed:
                if (inFeedSuccess != null)
                {
                    inFeedSuccess();
                }
                break;
            case AdType.W320H180:
                if (w320h180Success != null)
                {
                    w320h180Success();
                }
                break;
        }
    }

	void FiveAdListener.OnFiveAdReplay(FiveAdInterface f)
    {
    }
    #endregion

    #region Initialize
	/// <summary>
	/// App and slot IDs are read from the FIVE section of Config on each access.
	/// </summary>
	private static string AppID
	{
		get{
            return Config.Get("FIVE", "AppIDAndroid");
		}
	}

	private static string SlotIDInterstitial
	{
		get{
            return Config.Get("FIVE", "SlotIDAndroid");
		}
	}

	private static string SlotIDInFeed
	{
		get{
            return Config.Get("FIVE", "SlotIDInFeedAndroid");
		}
	}

    private static string SlotIDW320H180
	{
		get{
            return Config.Get("FIVE", "SlotIDW320H180Android");
		}
	}

    public static void Initialize()
    {
        // A second call returns here, so the ad objects are built once per initialization.
        if (isInitialize == true) { return; }

        // An existing object with this name is reused as found; only a newly created one gets a
        // FiveAdObject and is kept across scene loads.
        self = GameObject.Find(GameData.adFiveName__);
        if (self == null)
        {
            self = new GameObject(GameData.adFiveName__);
            self.AddComponent<FiveAdObject>();
            DontDestroyOnLoad(self);
        }

		// The controller must exist before the ads are created, because each ad takes it as
		// listener.
		fiveController = self.GetComponent<FiveController> ();
		if (fiveController == null) {
			self.AddComponent<FiveController>();
			fiveController = self.GetComponent<FiveController>();
		}

		FiveAdConfig config = new FiveAdConfig(AppID);
		// Each format that a Show method shows is enabled in the config.
		config.formats.Add(FiveAdFormat.FIVE_AD_FORMAT_INTERSTITIAL);
		config.formats.Add(FiveAdFormat.InFeed);
		config.formats.Add(FiveAdFormat.FIVE_AD_FORMAT_W320_H180);
        config.isTest = false;
		// The SDK is initialized with the host object before any ad is built or loaded.
		FiveAd.Initialize(config, self);
		FiveAd.EnableLoading(true);

		// The in-feed width is 80 percent of the shorter screen side, floored; on a 1080x1920
		// screen that is min(864, 1536) = 864.
		inFeed = new FiveAdInFeed(SlotIDInFeed, Mathf.Min(Mathf.FloorToInt(Screen.width * 0.8f), Mathf.FloorToInt(Screen.height * 0.8f)));
        inFeed.SetListener(fiveController);
		inFeed.LoadAd();
		// The interstitial and the 320x180 view are loaded up front too, for their Show methods.
		interstitial = new FiveAdInterstitial(SlotIDInterstitial);
        interstitial.SetListener(fiveController);
		interstitial.EnableSound(true);
        interstitial.LoadAd();
		// The 320x180 view takes the full shorter side: 1080 on a 1080x1920 screen.
		w320h180 = new FiveAdW320H180(SlotIDW320H180, Mathf.Min(Screen.width, Screen.height));
        w320h180.SetListener(fiveController);
        w320h180.LoadAd();

        isInitialize = true;
    }

	/// <summary>
	/// Handlers can only be set after Initialize, and calls before it are dropped. Each call
	/// replaces all three actions, so passing null clears one.
	/// </summary>
	public static void SetHandlerInterstitial(Action closed, Action success, Action failed) {
		if (isInitialize == false) { return; }
		fiveController.interstitialClosed = closed;
		fiveController.interstitialSuccess = success;
		fiveController.interstitialFailed = failed;
	}

	public static void SetHandlerInFeed(Action closed, Action success, Action failed) {
		if (isInitialize == false) { return; }
		fiveController.inFeedClosed = closed;
		fiveController.inFeedSuccess = success;
		fiveController.inFeedFailed = failed;
	}

	public static void SetHandlerW320H180(Action closed, Action success, Action failed) {
		if (isInitialize == false) { return; }
		fiveController.w320h180Closed = closed;
		fiveController.w320h180Success = success;
		fiveController.w320h180Failed = failed;
	}

    /// <summary>
    /// Destroy takes effect at the end of the frame; this component's OnDestroy then calls
    /// UnInitialize again and finds self already null.
    /// </summary>
    public static void UnInitialize()
    {
        if (self != null)
        {
            UnityEngine.Object.Destroy (self);
        }
		
        isInitialize = false;
        self = null;
		fiveController = null;
    }
    #endregion

    #region ShowAd
    /// <summary>
    /// Shows the ad loaded up front. If it is not Loaded, the failure handler runs now; an expired
    /// ad triggers a fresh load first, for the next call.
    /// </summary>
    public static void ShowInterstitial()
    {
        if (isInitialize == false) { return; }
		// The type is set before the state check so that the failure path and any later callback
		// go to the interstitial handlers.
		fiveController.loadAdType = AdType.Interstitial;

		if (interstitial.GetState () == FiveAdState.Loaded) {
			interstitial.Show ();
		} else {
			if (interstitial.GetState () == FiveAdState.Expired) {
				interstitial = new FiveAdInterstitial(SlotIDInterstitial);
				// The new instance gets the same listener and sound setting as in Initialize.
				interstitial.SetListener(fiveController);
				interstitial.EnableSound(true);
				interstitial.LoadAd();
			}
			if (fiveController.interstitialFailed != null) {
				fiveController.interstitialFailed();
			}
		}
    }

	public static void ShowInFeed() {
		// Without Initialize or a Loaded view, the code falls through to the failure handler;
		// unlike the interstitial path, an expired view is not reloaded here.
		if (isInitialize && inFeed != null) {
			fiveController.loadAdType = AdType.InFeed;

			if (inFeed.GetState () == FiveAdState.Loaded) {
				int width = inFeed.GetWidth ();
				int height = inFeed.GetHeight ();
				// Integer division centres the view: on a 1080x1920 screen with an 864x486 view, x
				// = 540 - 432 = 108 and y = 960 - 243 = 717.
				int x = Screen.width / 2 - width / 2;
				int y = Screen.height / 2 - height / 2;
				inFeed.Add (x, y);
				return;
			}
		}
		// fiveController is null before Initialize and after UnInitialize, so in those cases no
		// handler runs.
		if (fiveController != null && fiveController.inFeedFailed != null) {
			fiveController.inFeedFailed ();
		}
	}

    public static void ShowW320H180()
    {
        // Same flow as ShowInFeed, with the 320x180 view and its own handlers.
        if (isInitialize && w320h180 != null)
        {
            fiveController.loadAdType = AdType.W320H180;

            if (w320h180.GetState() == FiveAdState.Loaded)
            {
                int width = w320h180.GetWidth();
                int height = w320h180.GetHeight();
                int x = Screen.width / 2 - width / 2;
                int y = Screen.height / 2 - height / 2;
                w320h180.Add(x, y);
                return;
            }
        }
        if (fiveController != null && fiveController.w320h180Failed != null)
        {
            fiveController.w320h180Failed();
        }
    }
    #endregion

	/// <summary>
	/// Destroying the host object by any route clears the static state, so Initialize can run
	/// again.
	/// </summary>
	void OnDestroy ()
	{
		UnInitialize ();
	}
}
