using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads asset bundles from the CDN (url + "/" + bundle name) and keeps them loaded until
/// Unload. A bundle already loaded is handed back without a new download.
/// </summary>
public static class AssetLoader
{
	private static Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>();
	/// <summary>
	/// Bundle name to the version held in the download cache.
	/// </summary>
	private static Dictionary<string, int> cached = new Dictionary<string, int>();

	/// <summary>
	/// ok gets the bundle and whether it came from the cache; the loader waits for the routine it
	/// returns.
	/// </summary>
	public static void LoadAsync(string url, string bundleName, int version, int checksum, Func<AssetBundle, bool, IEnumerator> ok, Action<string> fail)
	{
		CoroutineProxy.ExecutionBeyondScene(Load(url, bundleName, version, (uint)checksum, ok, fail));
	}

	public static void LoadAsync(string url, string bundleName, int version, Action<AssetBundle> ok, Action<string> fail)
	{
		CoroutineProxy.ExecutionBeyondScene(Load(url, bundleName, version, 0, (bundle, fromCache) => { ok(bundle); return null; }, fail));
	}

	public static bool Cached(string bundleName, int version)
	{
		int held;
		return cached.TryGetValue(bundleName, out held) && held == version;
	}

	public static void Unload(string bundleName)
	{
		AssetBundle bundle;
		if (loaded.TryGetValue(bundleName, out bundle)) {
			loaded.Remove(bundleName);
			if (bundle != null) {
				bundle.Unload(false);
			}
		}
	}

	public static void UnloadAll()
	{
		foreach (string bundleName in new List<string>(loaded.Keys)) {
			Unload(bundleName);
		}
	}

	public static void ClearDiskCache()
	{
		Caching.ClearCache();
		cached.Clear();
	}

	private static IEnumerator Load(string url, string bundleName, int version, uint checksum, Func<AssetBundle, bool, IEnumerator> ok, Action<string> fail)
	{
		AssetBundle bundle;
		bool fromCache = true;
		if (!loaded.TryGetValue(bundleName, out bundle) || bundle == null) {
			fromCache = Cached(bundleName, version);
			WWW www = WWW.LoadFromCacheOrDownload(url + "/" + bundleName, version, checksum);
			yield return www;
			if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null) {
				fail(string.IsNullOrEmpty(www.error) ? "No asset bundle at " + www.url : www.error);
				yield break;
			}
			bundle = www.assetBundle;
			loaded[bundleName] = bundle;
			cached[bundleName] = version;
		}
		IEnumerator after = ok(bundle, fromCache);
		if (after != null) {
			yield return after;
		}
	}
}
