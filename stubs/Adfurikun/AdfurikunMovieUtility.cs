// Stand-in for the Adfurikun movie SDK components (reward and interstitial): an initialised ad is
// ready at once and, played, reports its states to the source object by the SDK's message, each an
// ArrayList of the status, the ad's id and an option id.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AdfurikunMovieUtility : MonoBehaviour
{
	protected GameObject source;
	readonly HashSet<string> prepared = new HashSet<string>();

	protected void Prepare(string appId, string message, int status)
	{
		prepared.Add(appId);
		Report(message, status, appId);
	}

	protected bool IsPrepared(string appId) { return prepared.Contains(appId); }

	protected void Report(string message, object value)
	{
		if (source != null) source.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	protected void Report(string message, int status, string appId) { Report(message, new ArrayList { status, appId, "" }); }

	public void disposeResource()
	{
		prepared.Clear();
		source = null;
	}
}

public class AdfurikunMovieRewardUtility : AdfurikunMovieUtility
{
	/// <summary>The SDK's older (MOVIE_*) and newer names of the same states.</summary>
	public enum ADF_MovieStatus
	{
		NONE, PREPARE_SUCCESS, PREPARE_FAILURE, PLAYING, PLAY_COMPLETE, PLAY_SKIPPED, MOVIE_IS_COMING,
		MOVIE_NONE = NONE, MOVIE_IS_PREPARED_PLAY = PREPARE_SUCCESS, MOVIE_IS_START = PLAYING,
		MOVIE_IS_FINISH = PLAY_COMPLETE, MOVIE_IS_STOP = PLAY_SKIPPED,
	}

	public void setMovieRewardSrcObject(GameObject source) { this.source = source; }
	public void initializeMovieReward(string appId) { Prepare(appId, "MovieRewardCallback", (int)ADF_MovieStatus.PREPARE_SUCCESS); }
	public void reloadMovieReward(string appId) { initializeMovieReward(appId); }
	public bool isPreparedMovieReward(string appId) { return IsPrepared(appId); }

	/// <summary>Plays to the end, then hides the ad; the next one is ready at once.</summary>
	public void playMovieReward(string appId)
	{
		if (!IsPrepared(appId)) return;
		Report("MovieRewardCallback", (int)ADF_MovieStatus.PLAYING, appId);
		Report("MovieRewardCallback", (int)ADF_MovieStatus.PLAY_COMPLETE, appId);
		Report("MovieRewardCallbackAdsDidHide", appId);
	}
}

public class AdfurikunMovieInterstitialUtility : AdfurikunMovieUtility
{
	public enum ADF_MovieStatus
	{
		ADF_MovieStatusPrepare, ADF_MovieStatusUpdatePrepare, ADF_MovieStatusReady, ADF_MovieStatusCancelled, ADF_MovieStatusFinished,
	}

	public void setMovieInterstitialSrcObject(GameObject source) { this.source = source; }
	public void initializeMovieInterstitial(string appId) { Prepare(appId, "MovieInterstitialCallback", (int)ADF_MovieStatus.ADF_MovieStatusReady); }
	public bool isPreparedMovieInterstitial(string appId) { return IsPrepared(appId); }

	public void playMovieInterstitial(string appId)
	{
		if (IsPrepared(appId)) Report("MovieInterstitialCallback", (int)ADF_MovieStatus.ADF_MovieStatusFinished, appId);
	}
}
