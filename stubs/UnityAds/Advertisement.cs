// Stand-in for Unity Ads (UnityEngine.Advertisements): once initialised an ad is ready for every
// placement; shown, it plays to the end and the ShowOptions callback gets Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return Application.platform == RuntimePlatform.Android; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
		public static bool IsReady(string placementId) { return isInitialized; }
		public static void Show(string placementId) { Show(placementId, null); }

		public static void Show(string placementId, ShowOptions options)
		{
			if (!IsReady(placementId)) return;
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
