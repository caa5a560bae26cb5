using UnityEngine;

//ネイティブプラグインと連携したC#側のスクリプト
public class Binding
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
	
	public static void AlertView(string title, string message)
	{
		Debug.Log(message);
#if UNITY_ANDROID && !UNITY_EDITOR
		using ( AndroidJavaClass jc = new AndroidJavaClass( "jp.co.rendarel.crayonsolvonorrun.lib.CallAlertView" ) )
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jc.CallStatic("CallAlertViewWithTitle", unityActivity, title, message);
				}
			}
		}
#endif
		
	}
}
