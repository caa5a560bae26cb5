using Kuchen;
using UnityEngine;
using Topic = GalmeNo.Topic.Audio;

/// <summary>
/// Static front of the one AudioController kept across scenes. The first controller to start is
/// kept and answers the "Audio.*" topics; calls made while none is alive are dropped.
/// </summary>
public static class AudioPlayer
{
	private static AudioController controller;

	public static bool muteBGM {
		get { return controller && controller.muteBGM; }
		set { if (controller) controller.SetMuteSetting(value ? 0 : 1, controller.muteSE ? 0 : 1); }
	}

	public static bool muteSE {
		get { return controller && controller.muteSE; }
		set { if (controller) controller.SetMuteSetting(controller.muteBGM ? 0 : 1, value ? 0 : 1); }
	}

	/// <summary>
	/// Voices are also held back by muteSE inside AudioController.
	/// </summary>
	public static bool muteVOICE { get; set; }

	/// <summary>
	/// True for the controller kept; a later one is refused and destroys itself.
	/// </summary>
	public static bool Validation(AudioController candidate)
	{
		if (controller) {
			return controller == candidate;
		}
		controller = candidate;
		muteVOICE = false;
		Object.DontDestroyOnLoad(candidate.gameObject);
		Subscribe(candidate);
		return true;
	}

	public static void PlayBGM(string audioName) { if (controller) controller.PlayBGM(audioName); }
	public static void PlaySE(string audioName) { if (controller) controller.PlaySE(audioName); }
	public static void PlaySingleSE(string audioName) { if (controller) controller.PlaySingleSE(audioName); }
	public static void PlayVoice(string audioName) { PlayVOICE(audioName); }
	public static void PlayVOICE(string audioName) { if (controller && !muteVOICE) controller.PlayVoice(audioName); }
	public static void PlaySingleVOICE(string audioName) { if (controller && !muteVOICE) controller.PlaySingleVoice(audioName); }
	public static void PlayDelayedVOICE(string audioName, float delayed) { if (controller && !muteVOICE) controller.PlayDelayedVoice(audioName, delayed); }
	public static void StopBGM() { if (controller) controller.StopBGM(); }
	public static void StopLoopSE() { if (controller) controller.StopLoopSE(); }
	public static void SetMuteSetting(int soundSetting, int seSetting) { if (controller) controller.SetMuteSetting(soundSetting, seSetting); }
	public static void ClearCache() { if (controller) controller.ClearCache(); }

	/// <summary>
	/// The topics end with the controller that owns them.
	/// </summary>
	private static void Subscribe(AudioController c)
	{
		c.Subscribe<bool>(Topic.Set.Mute.BGM, mute => muteBGM = mute);
		c.Subscribe<bool>(Topic.Set.Mute.SE, mute => muteSE = mute);
		c.Subscribe<bool>(Topic.Set.Mute.VOICE, mute => muteVOICE = mute);
		c.Subscribe<float>(Topic.Set.Volume.BGM, c.SetVolumeBGM);
		c.Subscribe<float>(Topic.Set.Volume.SE, c.SetVolumeSE);
		c.Subscribe<float>(Topic.Set.Volume.VOICE, c.SetVolumeVoice);
		c.Subscribe<string>(Topic.Play.OneShot.BGM, PlayBGM);
		c.Subscribe<string>(Topic.Play.OneShot.SE, PlaySE);
		c.Subscribe<string>(Topic.Play.OneShot.VOICE, PlayVOICE);
		c.Subscribe<string>(Topic.Play.Single.SE, PlaySingleSE);
		c.Subscribe<string>(Topic.Play.Single.VOICE, PlaySingleVOICE);
		c.Subscribe<string>(Topic.Play.Loop.BGM, PlayBGM);
		c.Subscribe<string>(Topic.Play.Loop.SE, c.PlayLoopSE);
		c.Subscribe<string, float>(Topic.Play.Delayed.BGM, c.PlayDelayedBGM);
		c.Subscribe<string, float>(Topic.Play.Delayed.SE, (audioName, delayed) => c.StartCoroutine(Util.DelayProcedure(delayed, () => PlaySE(audioName))));
		c.Subscribe<string, float>(Topic.Play.Delayed.VOICE, PlayDelayedVOICE);
		c.Subscribe(Topic.Stop.BGM, StopBGM);
		c.Subscribe(Topic.Stop.SE, StopLoopSE);
	}
}
