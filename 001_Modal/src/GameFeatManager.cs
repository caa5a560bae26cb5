/*
 * Opens an SDK's in-app ad screen by creating its Java controller through JNI and calling show
 * with the current Unity activity, which works only in an Android player.
 */
using UnityEngine;

public class GameFeatManager
{
    public GameFeatManager ()
    {
    }

    /// <summary>
    /// アプリ内広告表示
    /// </summary>
    public static void Show ()
    {
        AndroidJavaObject appController = new AndroidJavaObject ("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
        AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject objActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
        appController.Call ("show", objActivity);
    }
}
