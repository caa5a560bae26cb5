using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioController : MonoBehaviour
{
	/// <summary>
	/// Equals 0.015625 seconds, the wait between checks of the done flag in PreLoadImpl while an
	/// AssetBundle load is pending.
	/// </summary>
	private const  float    PollingIntervalSeconds	= 1/64.0f;

	AudioList			audioList;
	AudioSource			sourceBgm;
	AudioSource			sourceSe;
	AudioSource			sourceSeSingle;
	AudioSource			sourceSeLoop;
	AudioSource			sourceVoice;
	AudioSource			sourceVoiceSingle;

	/// <summary>
	/// These three fields form a single slot for the pending delayed play. PlayDelayedImpl reads
	/// them only when its wait ends, so it plays whatever was stored last.
	/// </summary>
	AudioSource			delayedAudioSource;
	AudioClip			delayedAudioClip;
	bool				delayedAudioLoop;

	/// <summary>
	/// The cache is keyed by sheet name, then by audio name. The sheetName passed to CachingAudio
	/// must be one of these three keys, because indexing any other key throws KeyNotFoundException.
	/// </summary>
	Dictionary<string, Dictionary<string, AudioClip>> audioCache = new Dictionary<string, Dictionary<string, AudioClip>>() {
		{ "bgm", new Dictionary<string, AudioClip>() },
		{ "se", new Dictionary<string, AudioClip>() },
		{ "voice", new Dictionary<string, AudioClip>() }
	};

	/// <summary>
	/// Called once the requested clip is in audioCache. On a cache hit or a Resources load it runs
	/// synchronously; on an AssetBundle load it runs later.
	/// </summary>
	delegate void		Completed();

	public bool playingBGM {
		get { return sourceBgm.isPlaying; }
	}

	public bool playingSingleSE {
		get { return sourceSeSingle.isPlaying; }
	}

	public bool playingLoopSE {
		get { return sourceSeLoop.isPlaying; }
	}

	public bool playingSingleVoice {
		get { return sourceVoiceSingle.isPlaying; }
	}

	/// <summary>
	/// Unlike the single-source properties above, this checks every source for null, and it also
	/// counts the source of a pending or finished delayed play.
	/// </summary>
	public bool playingByAny {
		get {
			if (sourceBgm != null && sourceBgm.isPlaying)
				return true;
			if (sourceSe != null && sourceSe.isPlaying)
				return true;
			if (sourceSeSingle != null && sourceSeSingle.isPlaying)
				return true;
			if (sourceSeLoop != null && sourceSeLoop.isPlaying)
				return true;
			if (sourceVoice != null && sourceVoice.isPlaying)
				return true;
			if (sourceVoiceSingle != null && sourceVoiceSingle.isPlaying)
				return true;
			if (delayedAudioSource != null && delayedAudioSource.isPlaying)
				return true;
			return false;
		}
	}

	public bool muteBGM {
		get; private set;
	}

	public bool muteSE {
		get; private set;
	}

	public bool preloaded {
		get; private set;
	}

	private string baseURL {
		get { return Config.Get("Url", "AssetBundle"); }
	}

	/// <summary>
	/// All six sources are added to this same GameObject. sourceBgm must exist before the
	/// SetVolumeBGM call below.
	/// </summary>
	void Awake() {
		sourceBgm = gameObject.AddComponent<AudioSource>();
		sourceSe = gameObject.AddComponent<AudioSource>();
		sourceSeSingle = gameObject.AddComponent<AudioSource>();
		sourceSeLoop = gameObject.AddComponent<AudioSource>();
		sourceVoice = gameObject.AddComponent<AudioSource>();
		sourceVoiceSingle = gameObject.AddComponent<AudioSource>();

		// AudioList のロード
		audioList = (AudioList)Resources.Load("AudioXLS/AudioList", typeof(AudioList));
		if (audioList == null) {
			Debug.LogError("Resources.Load(\"AudioXLS/AudioList\") failed.");
		}

		SetVolumeBGM(0.60f);
	}

	void Start() {
		// If validation fails, the whole GameObject is destroyed, and OnDestroy then clears the
		// cache.
		if (AudioPlayer.Validation(this) == false) {
			Destroy(gameObject);
			return;
		}
	}

	void OnDestroy() {
		ClearCache();
	}

	/// <summary>
	/// The mute flags are checked only when a play is requested, so setting a mute does not stop
	/// audio that is already playing.
	/// </summary>
	public void PlayBGM(string audioName) {
		if (muteBGM)
			return;

		SafetyPlay(sourceBgm, "bgm", audioName, true);
	}

	public void PlayDelayedBGM(string audioName, float delayed) {
		if (muteBGM)
			return;

		SafetyPlayDelayed(sourceBgm, "bgm", audioName, true, delayed);
	}

	public void PlaySE(string audioName) {
		if (muteSE)
			return;

		SafetyPlayOneShot(sourceSe, "se", audioName);
	}

	public void PlaySingleSE(string audioName) {
		if (muteSE)
			return;

		SafetyPlay(sourceSeSingle, "se", audioName, false);
	}

	public void PlayLoopSE(string audioName) {
		if (muteSE)
			return;

		SafetyPlay(sourceSeLoop, "se", audioName, true);
	}

	/// <summary>
	/// Voice playback is gated by muteSE; there is no separate voice mute.
	/// </summary>
	public void PlayVoice(string audioName) {
		if (muteSE)
			return;

		SafetyPlayOneShot(sourceVoice, "voice", audioName);
	}

	public void PlayDelayedVoice(string audioName, float delayed) {
		if (muteSE)
			return;

		SafetyPlayDelayed(sourceVoice, "voice", audioName, false, delayed);
	}

	public void PlaySingleVoice(string audioName) {
		if (muteSE)
			return;

		SafetyPlay(sourceVoiceSingle, "voice", audioName, false);
	}

	public void StopBGM() {
		if (sourceBgm == null )
			return;

		if (playingBGM)
			sourceBgm.Stop();

		// Pending delayed coroutines are cancelled only when the delayed slot targets BGM.
		// StopCoroutine by name stops every PlayDelayedImpl started by name on this component.
		if (delayedAudioSource == sourceBgm)
			StopCoroutine("PlayDelayedImpl");
	}

	public void StopLoopSE() {
		if (sourceSeLoop == null )
			return;
		
		if (playingLoopSE)
			sourceSeLoop.Stop();
		
		if (delayedAudioSource == sourceSeLoop)
			StopCoroutine("PlayDelayedImpl");
	}

	/// <summary>
	/// A setting of 0 mutes; any other value unmutes. For example, (0, 3) mutes BGM and leaves SE
	/// and voice on.
	/// </summary>
	public void SetMuteSetting(int soundSetting, int seSetting) {
		muteBGM = (soundSetting == 0);
		muteSE = (seSetting == 0);
	}

	public void SetVolumeBGM(float volume) {
		sourceBgm.volume = volume;
	}

	public void SetVolumeSE(float volume) {
		sourceSe.volume = volume;
		sourceSeSingle.volume = volume;
		sourceSeLoop.volume = volume;
	}

	public void SetVolumeVoice(float volume) {
		sourceVoice.volume = volume;
		sourceVoiceSingle.volume = volume;
	}

	/// <summary>
	/// The preload is stopped first. Each sheet dictionary is then emptied, but the three sheet
	/// keys stay, so later indexing still works.
	/// </summary>
	public void ClearCache() {
		StopCoroutine("PreLoadImpl");
		foreach (var pair in audioCache) {
			pair.Value.Clear();
		}
	}

	/// <summary>
	/// preloaded stays false until the restarted PreLoadImpl finishes every entry.
	/// </summary>
	public void PreLoad(string xlsName) {
		preloaded = false;
		StopCoroutine("PreLoadImpl");
		StartCoroutine("PreLoadImpl", xlsName);
	}

	public void CancelPreLoad() {
		preloaded = false;
		StopCoroutine("PreLoadImpl");
	}

	#region - 各種ユーティリティメソッド -

	// 対応する名前で検索して返す
	// Audio を AssetBundle からロードした場合、ファイルパスを取得する方法がないので
	// Resources と同じネーミングスキームにより、各音源に割り当てた xls の名前と ファイルパスにより探索して返す
	private string GetAudioName(string sheetName, string filePath) {
		// This does the reverse lookup, from file path to audio name, and returns string.Empty if
		// either the sheet or the path is not found.
		AudioList.Sheet sheet = audioList.sheets.Find((s) => { return s.name.Equals(sheetName); });
		if (sheet == null) {
			Debug.LogWarning("Sheet not found : " + sheetName);
			return string.Empty;
		}

		AudioList.Param param = sheet.list.Find((p) => { return p.path.Equals(filePath); });
		if (param == null) {
			Debug.LogWarning("Audio not found : " + filePath);
			return string.Empty;
		}

		return param.name;
	}

	private string GetAudioFilePath(string sheetName, string audioName) {
		AudioList.Sheet sheet = audioList.sheets.Find((s) => { return s.name.Equals(sheetName); });
		if (sheet == null) {
			Debug.LogError("Sheet not found : " + sheetName);
		}

		AudioList.Param param = sheet.list.Find((p) => { return p.name.Equals(audioName); });
		if (param == null) {
			Debug.LogError("Audio not found : " + audioName);
		}

		return param.path;
	}

	private int GetAudioVersion(string sheetName, string audioName) {
		AudioList.Sheet sheet = audioList.sheets.Find((s) => { return s.name.Equals(sheetName); });
		if (sheet == null) {
			Debug.LogError("Sheet not found : " + sheetName);
		}

		AudioList.Param param = sheet.list.Find((p) => { return p.name.Equals(audioName); });
		if (param == null) {
			Debug.LogError("Audio not found : " + audioName);
		}

		return param.version;
	}

	// 指定された AudioClip をロードして Completed デリゲートを触発する
	// - Dictionary にデータがあれば即触発
	// - Resources があれば読み込んで触発
	// - AssetBundle (baseURL + filePath) を読み込んで触発
	private void CachingAudio(string sheetName, string audioName, Completed completed) {
		// A clip cached as null after a failed Resources.Load still counts as a hit; the Play
		// helpers then return without playing.
		if (audioCache[sheetName].ContainsKey(audioName)) {
			completed();
			return;
		}

		string filePath = GetAudioFilePath(sheetName, audioName);
		int version = GetAudioVersion(sheetName, audioName);

		// A version of 0 means the clip ships in Resources. Any other value is passed to
		// AssetLoader as the bundle version.
		if (version == 0) {
			AudioClip audio = (AudioClip)Resources.Load(filePath, typeof(AudioClip));
			if (audio == null) {
				Debug.LogError("Resources.Load(\"" + filePath + "\") failed.");
			}
			audioCache[sheetName][audioName] = audio;
			completed();
			return;
		}

		// If the load fails, only the error is logged and completed is never invoked, so the
		// requested play does not happen.
		AssetLoader.LoadAsync(baseURL, filePath, version,
			(AssetBundle bundle) => {
				Debug.LogWarning("Caching with " + audioName + " from AssetBundle(" + filePath + ").");
				audioCache[sheetName][audioName] = (AudioClip)bundle.Load(filePath, typeof(AudioClip));
				completed();
			},
			(string errorMessage) => {
				Debug.LogError("CachingAudio : " + errorMessage);
			}
		);
	}

	// 指定の AudioSource に対して、CachingAudio で用意した AudioClip で再生
	private void SafetyPlay(AudioSource source, string sheetName, string audioName, bool loop) {
		CachingAudio(sheetName, audioName, () => {
			Play(source, audioCache[sheetName][audioName], loop);
		});
	}

	private void SafetyPlayDelayed(AudioSource source, string sheetName, string audioName, bool loop, float delayed) {
		// The load time is subtracted from the delay. For example, with delayed = 2.0 and a load
		// taking 0.5 seconds, the wait is 1.5; with a 3-second load, Mathf.Max clamps the wait to
		// 0.
		float beginTime = Time.realtimeSinceStartup;
		CachingAudio(sheetName, audioName, () => {
			delayed -= (Time.realtimeSinceStartup - beginTime);
			PlayDelayed(source, audioCache[sheetName][audioName], loop, Mathf.Max(0, delayed));
		});
	}

	private void SafetyPlayOneShot(AudioSource source, string sheetName, string audioName) {
		CachingAudio(sheetName, audioName, () => {
			PlayOneShot(source, audioCache[sheetName][audioName]);
		});
	}

	private void Play(AudioSource source, AudioClip audio, bool loop) {
		if (audio == null)
			return;

		source.clip = audio;
		source.loop = loop;
		source.Play();
	}

	private void PlayDelayed(AudioSource source, AudioClip audio, bool loop, float delayed) {
		if (audio == null)
			return;

		delayedAudioSource = source;
		delayedAudioClip = audio;
		delayedAudioLoop = loop;
		StartCoroutine("PlayDelayedImpl", delayed);
	}

	private void PlayOneShot(AudioSource source, AudioClip audio) {
		if (audio == null)
			return;

		// PlayOneShot lets clips overlap on one source; the source's own volume is passed as the
		// volume scale.
		source.PlayOneShot(audio, source.volume);
	}
	#endregion

	#region - 非同期処理 -
	private IEnumerator PreLoadImpl(string xlsName) {
		AudioList list = (AudioList)Resources.Load(xlsName, typeof(AudioList));
		if (list == null) {
			Debug.LogError(xlsName + "PreLoad failed.");
			yield break;
		}

		// The sheets come from the list named by xlsName, but version and path are looked up in
		// audioList by the same sheet and audio names.
		foreach (var sheet in list.sheets) {
			foreach (var param in sheet.list) {
				int version = GetAudioVersion(sheet.name, param.name);
				if (version == 0)
					continue;

				string filePath = GetAudioFilePath(sheet.name, param.name);

				// Entries that AssetLoader.Cached reports as present are skipped without filling
				// audioCache, so CachingAudio loads them on first play.
				if (AssetLoader.Cached(filePath, version))
					continue;

				bool done = false;
				AssetLoader.LoadAsync(baseURL, filePath, version,
					(AssetBundle bundle) => {
						// The clip is taken from bundle.mainAsset here, while CachingAudio uses
						// bundle.Load(filePath).
						audioCache[sheet.name][param.name] = (AudioClip)bundle.mainAsset;
						done = true;
					},
					(string errorMessage) => {
						Debug.LogError(errorMessage);
						done = true;
					}
				);
				// Loads run one at a time: the coroutine waits on each entry's flag before
				// starting the next.
				while (!done) {
					yield return new WaitForSeconds(PollingIntervalSeconds);
				}
			}
		}

		// This is reached only if the coroutine is not stopped. Failed loads also set done, so
		// errors do not keep preloaded false.
		preloaded = true;
	}

	private IEnumerator PlayDelayedImpl(float delayed) {
		// WaitForSeconds counts scaled game time, while SafetyPlayDelayed subtracted time measured
		// with realtimeSinceStartup.
		yield return new WaitForSeconds(delayed);
		Play(delayedAudioSource, delayedAudioClip, delayedAudioLoop);
	}
	#endregion
}
