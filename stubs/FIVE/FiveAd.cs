// Stand-in for the FIVE ad SDK (both name sets of its Unity plugin). With loading on, an ad of a
// format the SDK was initialised with loads at once; shown, it plays and tells its listener it was
// watched through and closed, or reports the error a test set in FiveAd.playError.
using System.Collections.Generic;
using UnityEngine;

public static class FiveAd
{
	internal static FiveAdConfig config;
	internal static bool loading;
	/// <summary>The error each shown ad reports instead of playing; none unless a test sets one.</summary>
	public static FiveAdErrorCode? playError;

	public static void Initialize(FiveAdConfig config, GameObject host) { FiveAd.config = config; }
	public static void EnableLoading(bool enable) { loading = enable; }
}

public class FiveAdConfig
{
	public readonly string appId;
	public List<FiveAdFormat> formats = new List<FiveAdFormat>();
	public bool isTest;
	public FiveAdConfig(string appId) { this.appId = appId; }
}

public enum FiveAdFormat { FIVE_AD_FORMAT_INTERSTITIAL, FIVE_AD_FORMAT_IN_FEED, FIVE_AD_FORMAT_W320_H180, InFeed = FIVE_AD_FORMAT_IN_FEED }
public enum FiveAdState { NotLoaded, FIVE_AD_STATE_LOAD_FINISHED, Expired, Loaded = FIVE_AD_STATE_LOAD_FINISHED }
public enum FiveAdErrorCode { PLAYER_ERROR }

/// <summary>The component on the object the SDK is initialised with.</summary>
public class FiveAdObject : MonoBehaviour { }

public interface FiveAdInterface { }

public interface FiveAdListener
{
	void OnFiveAdLoad(FiveAdInterface f);
	void OnFiveAdError(FiveAdInterface f, FiveAdErrorCode errorCode);
	void OnFiveAdClick(FiveAdInterface f);
	void OnFiveAdClose(FiveAdInterface f);
	void OnFiveAdStart(FiveAdInterface f);
	void OnFiveAdPause(FiveAdInterface f);
	void OnFiveAdResume(FiveAdInterface f);
	void OnFiveAdViewThrough(FiveAdInterface f);
	void OnFiveAdReplay(FiveAdInterface f);
}

public abstract class FiveAdBase : FiveAdInterface
{
	readonly FiveAdFormat format;
	FiveAdListener listener;
	FiveAdState state = FiveAdState.NotLoaded;

	protected FiveAdBase(FiveAdFormat format) { this.format = format; }

	public void SetListener(FiveAdListener listener) { this.listener = listener; }
	public void EnableSound(bool enable) { }
	public FiveAdState GetState() { return state; }

	public void LoadAd()
	{
		if (FiveAd.loading && FiveAd.config != null && FiveAd.config.formats.Contains(format)) state = FiveAdState.Loaded;
		if (state == FiveAdState.Loaded && listener != null) listener.OnFiveAdLoad(this);
	}

	/// <summary>A loaded ad plays to its end, or fails with FiveAd.playError.</summary>
	protected void Play()
	{
		if (state != FiveAdState.Loaded || listener == null) return;
		if (FiveAd.playError.HasValue) { listener.OnFiveAdError(this, FiveAd.playError.Value); return; }
		listener.OnFiveAdStart(this);
		listener.OnFiveAdViewThrough(this);
		listener.OnFiveAdClose(this);
	}
}

public class FiveAdInterstitial : FiveAdBase
{
	public FiveAdInterstitial(string slotId) : base(FiveAdFormat.FIVE_AD_FORMAT_INTERSTITIAL) { }
	public void Show() { Play(); }
}

/// <summary>An ad view of a given width placed on the screen.</summary>
public abstract class FiveAdView : FiveAdBase
{
	readonly int width, height;
	protected FiveAdView(FiveAdFormat format, int width, int height) : base(format) { this.width = width; this.height = height; }
	public int GetWidth() { return width; }
	public int GetHeight() { return height; }
	public void Add(int x, int y) { Play(); }
	public void Remove() { }
}

public class FiveAdInFeed : FiveAdView
{
	public FiveAdInFeed(string slotId, int width) : base(FiveAdFormat.FIVE_AD_FORMAT_IN_FEED, width, width * 9 / 16) { }
}

public class FiveAdW320H180 : FiveAdView
{
	public FiveAdW320H180(string slotId, int width) : base(FiveAdFormat.FIVE_AD_FORMAT_W320_H180, width, width * 180 / 320) { }
}
