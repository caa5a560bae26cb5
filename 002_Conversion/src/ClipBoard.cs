/*
 * Passes text, with the current Unity activity, to a static Java method, then disposes all three
 * Java handles it created.
 */
using UnityEngine;

public class ClipBoard  {

	public static void SendClipBoard(string  text){
		AndroidJavaClass clazz_ = new AndroidJavaClass("jp.co.rendarel.crayonshinchanrun.lib.SendClipBoard");
		AndroidJavaClass player_ = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity_ = player_.GetStatic<AndroidJavaObject>("currentActivity");
		
		clazz_.CallStatic("SendTextToClipBoard", new object[] {currentActivity_ ,text});
		currentActivity_.Dispose();
		player_.Dispose();
		clazz_.Dispose();
		
	}
}
