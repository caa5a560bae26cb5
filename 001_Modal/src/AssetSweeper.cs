using System.Collections;
using UnityEngine;

/// <summary>
/// Frees assets nothing uses any more; isRunning stays true until the sweep is done, and a sweep
/// asked for while one runs is dropped.
/// </summary>
public static class AssetSweeper
{
	public static bool isRunning { get; private set; }

	public static void UnloadUnusedAssets()
	{
		if (isRunning) {
			return;
		}
		isRunning = true;
		CoroutineProxy.ExecutionBeyondScene(Sweep());
	}

	private static IEnumerator Sweep()
	{
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		isRunning = false;
	}
}
