/*
 * Downloads asset bundles listed in the master data and swaps their textures into UIAtlas objects
 * loaded from Resources. Awake keeps the entries whose type has a priority, sorts them and queues
 * them. LoadAtlasAsync then runs two workers that take from the same queue, so up to two bundles
 * load at once. A subclass decides through LoaderFactory which atlases each bundle feeds. Each
 * Loader moves from start to waiting to clean-up as a worker polls its Downloading method. The
 * static isFinishLoad stays false until the run ends or the component is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;

public abstract class AtlasLoaderBase : MonoBehaviour
{

	public int waitFrames;

	private string baseURL { get { return Config.Get("Url", "AssetBundle"); } }
	private Queue<AssetBundleVersion> queue { get; set; }
	private List<AssetBundleVersion> list { get; set; }

	public static bool isFinishLoad { get; private set; }

	/// <summary>
	/// This map both filters and orders the bundles. Types missing here are never loaded, and lower
	/// numbers load first, so every L10n type (0 to 15) comes before CosplayImage (16) and
	/// SupporterImage (20).
	/// </summary>
	private static Dictionary<AssetBundleVersion.TYPE, int> priority = new Dictionary<AssetBundleVersion.TYPE, int> {
		{ AssetBundleVersion.TYPE.L10nImage,	 		 0 },
		{ AssetBundleVersion.TYPE.L10nLang,  			 1 },
		{ AssetBundleVersion.TYPE.L10nLang2,  			 2 },
		{ AssetBundleVersion.TYPE.L10nMenu,  			 3 },
		{ AssetBundleVersion.TYPE.L10nModal,  			 4 },
		{ AssetBundleVersion.TYPE.L10nBargainImage,      5 },
		{ AssetBundleVersion.TYPE.L10nBattleImage,       6 },
		{ AssetBundleVersion.TYPE.L10nEventMissionImage, 7 },
		{ AssetBundleVersion.TYPE.L10nGachaImage,        8 },
		{ AssetBundleVersion.TYPE.L10nItemImage,         9 },
		{ AssetBundleVersion.TYPE.L10nMissionImage,      10 },
		{ AssetBundleVersion.TYPE.L10nRankingImage,      11 },
		{ AssetBundleVersion.TYPE.L10nResultImage,       12 },
		{ AssetBundleVersion.TYPE.L10nSessionImage,      13 },
		{ AssetBundleVersion.TYPE.L10nSkillImage,        14 },
		{ AssetBundleVersion.TYPE.L10nYellImage,         15 },
		{ AssetBundleVersion.TYPE.CosplayImage,			 16 },
		{ AssetBundleVersion.TYPE.AdultHiroshiImage,     17 },
		{ AssetBundleVersion.TYPE.AdultMisaeImage,		 18 },
		{ AssetBundleVersion.TYPE.AdultActionKamenImage, 19 },
		{ AssetBundleVersion.TYPE.SupporterImage,		 20 },
	};

	void Awake()
	{
		list = GameData.masterData.GetList("asset_bundle_version")
			.ConvertAll<AssetBundleVersion>(o => { return (AssetBundleVersion)o; })
			.Where(abv => {
				return priority.ContainsKey(abv.type_id);
			})
			.OrderBy(abv => { return GetPriority(abv);		 })
			.ToList();

		// The workers drain the queue, while list keeps every entry so that OnDestroy can unload
		// each bundle, whether it was loaded or not.
		queue = new Queue<AssetBundleVersion>(list);

		// Reset before the coroutine starts because the flag is static and shared by every loader.
		isFinishLoad = false;
		// アトラス読み込みをします。
		StartCoroutine("LoadAtlasAsync", waitFrames);
	}

	void OnDestroy()
	{
		// Stopping by name works because the coroutine was started by name.
		StopCoroutine("LoadAtlasAsync");
		isFinishLoad = true;
		foreach (AssetBundleVersion abv in list) {
			AssetLoader.Unload(abv.bundle_name);
		}
	}

	protected abstract Loader LoaderFactory(AssetBundleVersion abv);
	protected virtual Dictionary<string, string> GetAtlasFromResources() { return null; }

	private IEnumerator LoadAtlasAsync(int wait)
	{
		using (new ObjectDisposer(this)) {
		// The guard sets isFinishLoad when this block is left.
		using (new ScopeGuard(() => { isFinishLoad = true; })) {

		// wait 分の空フレームを生成します。
		for (int i = 0; i < wait; i++) {
			yield return null;
		}

		IEnumerator<object> coroutine0 = LoadAtlasAsyncCoroutine();	
		IEnumerator<object> coroutine1 = LoadAtlasAsyncCoroutine();	
		yield return null;

		bool isRunning0 = true;
		bool isRunning1 = true;
		// Both workers advance once per frame. The loop ends only when neither has work left, so
		// while one waits on a slow download the other keeps taking entries from the queue.
		do {
			isRunning0 = coroutine0.MoveNext();
			isRunning1 = coroutine1.MoveNext();
			yield return null;
		} while (isRunning0 || isRunning1);

		coroutine0.Dispose();
		coroutine1.Dispose();
		coroutine0 = null;
		coroutine1 = null;

		// 待機
		yield return null;

		// 使わなくなったメモリを消しておく。
		AssetSweeper.UnloadUnusedAssets();

		// The run counts as finished only after the sweep ends, because the guard fires after this
		// loop.
		while (AssetSweeper.isRunning) {
			yield return null;
		}

		} }
		yield break;

	}

	private IEnumerator<object> LoadAtlasAsyncCoroutine() {
		while (queue.Count > 0) {
			Loader loader = LoaderFactory(queue.Dequeue());
			// No yield happens here, so a type the factory does not handle costs no frame.
			if (loader == null) { continue; }
			yield return null;

			// The first call starts the load. Later calls return true until the result has arrived
			// and the loader has cleaned up.
			while (loader.Downloading()) {
				yield return null;
			}
		}
	}

	private int GetPriority(AssetBundleVersion abv)
	{
		// Throws for an unlisted type, which is why Awake filters before it orders.
		return priority[abv.type_id];
	}

	protected Loader CreateLoader(AssetBundleVersion abv, Dictionary<string, string> loadAtlas)
	{
		return new Loader(baseURL, abv.bundle_name, abv.version, abv.checksum, loadAtlas);
	}

	/// <summary>
	/// Calls to these two methods are compiled out unless ATLAS_LOADER_BASE_LOGOUT is defined.
	/// </summary>
	[Conditional("ATLAS_LOADER_BASE_LOGOUT")]
	private static void Logout(object message)
	{
	}
	[Conditional("ATLAS_LOADER_BASE_LOGOUT")]
	private static void Logout(object message, UnityEngine.Object context)
	{
	}

	protected class Loader
	{

		private string url = string.Empty;
		private string bundleName = string.Empty;

		private int version;
		private int checksum;
		private bool complete;
		private bool downloading;

		private Dictionary<string, List<UIAtlas>> atlasCache = new Dictionary<string, List<UIAtlas>>();
		public int errorCount { get; private set; }

		public Loader(string baseURL, string bundle, int versionNo, int checksum, Dictionary<string , string> loadAtlas)
		{
			url = baseURL;
			bundleName = bundle;
			version = versionNo;
			this.checksum = checksum;
			downloading = false;
			// With no atlases to fill there is nothing to download, so the first Downloading call
			// cleans up and returns false.
			complete = loadAtlas.Count == 0;
			errorCount = 0;

			foreach (KeyValuePair<string, string> kvp in loadAtlas) {
				GameObject prefab = Resources.Load<GameObject>(kvp.Key);
				UIAtlas atlas = prefab.GetComponent<UIAtlas>();
				// Several prefabs may share one lowercased atlas name, so one bundle texture can
				// update all of them.
				string atlasName = kvp.Value.ToLower();
				RefCache.Set(kvp.Key, atlas);
				if (!atlasCache.ContainsKey(atlasName)) {
					atlasCache[atlasName] = new List<UIAtlas>();
				}
				atlasCache[atlasName].Add(atlas);
			}
		}

		/// <summary>ダウンロード中なら true を返します。</summary>
		public bool Downloading()
		{
			// Call order: downloading returns true, complete cleans up and returns false, and
			// otherwise the load starts. OnSucceed or OnFailed later flips the flags.
			if (downloading) {
				return true;
			}
			if (complete) {
				Clear();
				return false;
			}
			AssetLoader.LoadAsync(url, bundleName, version, checksum, OnSucceed, OnFailed);
			downloading = true;
			return true;
		}

		private void Clear()
		{
			foreach (var kvp in atlasCache) {
				kvp.Value.Clear();
			}
			atlasCache.Clear();
			atlasCache = null;
			AssetLoader.Unload(bundleName);
		}

		private IEnumerator SetTexture(AssetBundle bundle)
		{
			// Each bundle asset is matched by its file name without extension against the atlas
			// names. Unmatched assets and loads that yield no texture are skipped.
			foreach (string path in bundle.GetAllAssetNames()) {
				yield return null;
				string assetName = Path.GetFileNameWithoutExtension(path);
				if (!atlasCache.ContainsKey(assetName)) {
					continue;
				}
				AssetBundleRequest request = bundle.LoadAssetAsync<Texture2D>(assetName);
				yield return request;
				Texture2D newTexture = request.asset as Texture2D;
				request = null;
				if (newTexture == null) {
					continue;
				}
				foreach (UIAtlas atlas in atlasCache[assetName]) {
					Texture oldTexture = atlas.spriteMaterial.mainTexture;
					atlas.spriteMaterial.mainTexture = newTexture;
					atlas.MarkAsChanged();
					if (oldTexture == null) {
						continue;
					}
					// The previous texture is unloaded unless it is missing or is the texture
					// named atlas_dummy.
					if (oldTexture.name.Equals("atlas_dummy")) {
						continue;
					}
					Resources.UnloadAsset(oldTexture);
					yield return null;
				}
				yield return null;
			}

		}

		private IEnumerator OnSucceed(AssetBundle bundle, bool fromCache)
		{
			yield return CoroutineProxy.ExecutionBeyondScene(SetTexture(bundle));
			complete = true;
			downloading = false;
		}

		private void OnFailed(string errorMessage)
		{
			// A failure also counts as complete, so the worker moves on without retrying, and only
			// errorCount records it.
			complete = true;
			downloading = false;
			errorCount++;
		}

	}  // Loader_class

}
