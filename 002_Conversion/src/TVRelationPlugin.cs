/*
 * Calls Android Java classes from Unity to keep the screen awake, record audio and run sound
 * recognition. Java class handles and the current activity are looked up on first use and cached
 * in static fields. The recorder and analyzer objects exist only between their init calls and
 * Finalize, so the public methods are meant to run in order: init, start recording, read the level
 * or analyze, stop, then finalize.
 */
using UnityEngine;
using System;

public class TVRelationPlugin
{
	private static AndroidJavaClass keepScreenFlagClass = null;
	/// <summary>
	/// Created on first access and kept for the life of the process; this class never disposes it.
	/// </summary>
	private static AndroidJavaClass KeepScreenFlagClass {
		get {
			if (keepScreenFlagClass == null) {
				keepScreenFlagClass = new AndroidJavaClass ("jp.co.rendarel.crayonshinchanrun.lib.SetKeepScreenFlag");
			}
			return keepScreenFlagClass;
		}
	}

	private static AndroidJavaClass soundAnalyzerClass = null;
	private static AndroidJavaClass SoundAnalyzerClass {
		get {
			if (soundAnalyzerClass == null) {
				soundAnalyzerClass = new AndroidJavaClass ("jp.co.rendarel.crayonshinchanrun.SoundAnalyzer");
			}
			return soundAnalyzerClass;
		}
	}
	private static AndroidJavaObject soundAnalyzer = null;

	private static AndroidJavaClass audioRecorderClass = null;
	private static AndroidJavaClass AudioRecorderClass {
		get {
			if (audioRecorderClass == null) {
				audioRecorderClass = new AndroidJavaClass ("jp.co.rendarel.crayonshinchanrun.AudioRecorder");
			}
			return audioRecorderClass;
		}
	}
	private static AndroidJavaObject audioRecorder = null;
	
	private static AndroidJavaObject activity = null;
	private static AndroidJavaObject Activity {
		get {
			if (activity == null) {
				AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				// Reads the current activity once; the temporary UnityPlayer handle is disposed,
				// while the activity reference stays cached.
				activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				unityPlayer.Dispose ();
			}
			return activity;
		}
	}
	
	private static string SetScreenNoSleep ()
	{
		// Passes the activity to the static Java method On; the public wrapper ignores the
		// returned string.
		return KeepScreenFlagClass.CallStatic<string> ("On", Activity);
	}
	private static string ReleaseScreenNoSleep ()
	{
		return KeepScreenFlagClass.CallStatic<string> ("Off", Activity);
	}


	private static int[] hTprz = null;

	/// <summary>
	/// filePathsSize is not forwarded; the Java side gets the array itself.
	/// </summary>
	private static string InitAnalyze (String userId, String serverCode, String[] filePaths, int filePathsSize)
	{
		// 解析クラスの生成
		if (soundAnalyzer == null) {
			// Reuses one instance until Finalize clears the field, so repeated init calls only
			// reload the files.
			soundAnalyzer = SoundAnalyzerClass.CallStatic<AndroidJavaObject> ("getInstance");
		}
		// TPRZファイルの初期化
		soundAnalyzer.Call ("ReadTprzOnMemory", userId, serverCode, filePaths);

		return null;
	}

	private static string InitRecording ()
	{
		// 録音する前のパラメータ設定
		if (audioRecorder == null) {
			audioRecorder = AudioRecorderClass.CallStatic<AndroidJavaObject> ("getInstance");
		}
		audioRecorder.Call ("AudioSetting");
		return null;
	}

	/// <summary>
	/// Needs InitRecording first, because audioRecorder stays null until then.
	/// </summary>
	private static bool StartRecording ()
	{
		// 録音開始
		return audioRecorder.Call<bool> ("StartRecording");
	}

	private static string StopRecording ()
	{
		// 録音停止
		audioRecorder.Call ("StopRecording");
		return null;
	}

	private static float GetInputLevel ()
	{
		// 録音レベルを取得
		return audioRecorder.Call<float> ("GetInputLevel");
	}

	private static string StartAnalyze ()
	{
		// Acrのする
		return soundAnalyzer.Call<string> ("SoundRecognition");
	}

	/// <summary>
	/// Releases the Java-side resources before disposing the proxies; clearing both fields makes
	/// the next init fetch fresh instances through getInstance.
	/// </summary>
	private static string Finalize ()
	{
		//録音の後処理
		audioRecorder.Call ("recordingFinalize");
		//Acrの後処理
		soundAnalyzer.Call ("ReferenceHandleFinalize");

		// オブジェクトの削除
		audioRecorder.Dispose ();
		audioRecorder = null;

		soundAnalyzer.Dispose ();
		soundAnalyzer = null;

		return null;
	}


	// 画面を消さない
	public static bool TVRelationSetScreenNoSleep ()
	{
		SetScreenNoSleep ();
		return true;
	}
	public static bool TVRelationReleaseScreenNoSleep ()
	{
		ReleaseScreenNoSleep ();
		return true;
	}
	public static bool TVRelationInitAnalyze (string userId, string serverCode, string[] filePaths)
	{
		// The length is read here, so a null filePaths throws before any Java call.
		InitAnalyze (userId, serverCode, filePaths, filePaths.Length); 
		return true;
	}

	public static bool TVRelationInitRecording ()
	{
		InitRecording ();
		return true;
	}

	public static bool TVRelationStartRecording ()
	{
		return StartRecording ();
	}

	public static bool TVRelationStopRecording ()
	{
		StopRecording ();
		return true;
	}

	public static float TVRelationGetInputLevel ()
	{
		return GetInputLevel ();
	}

	/// <summary>
	/// Returns the recognition result string from Java unchanged.
	/// </summary>
	public static string TVRelationAnalyze ()
	{
		return StartAnalyze ();
	}

	public static bool TVRelationFinalize ()
	{
		Finalize ();
		return true;
	}

}
