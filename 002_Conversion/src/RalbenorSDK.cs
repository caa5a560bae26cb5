using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
// 部員ズ
/// </summary>
public class RalbenorSDK
{
#if UNITY_IPHONE
	[DllImport ("__Internal")]
	private static extern void Native_RalbenorLogin(string option);

	[DllImport ("__Internal")]
	private static extern void Native_RequestRalbenorId();

	[DllImport ("__Internal")]
	private static extern void Native_OpenLinkDialog();
	
	[DllImport ("__Internal")]
	private static extern void Native_RalbenorDashboard();
	
	[DllImport ("__Internal")]
	private static extern void Native_RalbenorCustomerInfo();
	
	[DllImport ("__Internal")]
	private static extern void Native_SetCustomerInfo(string playerId, string appliVersion, string playerName);

#elif UNITY_ANDROID
	private static void Native_RalbenorLogin(string option)
	{
		Debug.Log("RalbenorSDK::Native_RalbenorLogin");
		using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(AndroidJavaClass plugin = new AndroidJavaClass("jp.co.rendarel.SolvoNorPluginActivity"))
		{
			plugin.CallStatic("CallRalbenorSDKLogin", unityActivity, option);
		}
	}
	
	private static void Native_RequestRalbenorId()
	{
		Debug.Log("RalbenorSDK::Native_RequestRalbenorId");
		using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(AndroidJavaClass plugin = new AndroidJavaClass("jp.co.rendarel.SolvoNorPluginActivity"))
		{
			plugin.CallStatic("CallRequestRalbenorId", unityActivity);
		}
	}
	
	private static void Native_RalbenorDashboard()
	{
		Debug.Log("RalbenorSDK::Native_RalbenorDashboard");
		using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(AndroidJavaClass plugin = new AndroidJavaClass("jp.co.rendarel.SolvoNorPluginActivity"))
		{
			plugin.CallStatic("CallRalbenorDashboard", unityActivity);
		}
	}
	
	private static void Native_RalbenorCustomerInfo()
	{
		Debug.Log("RalbenorSDK::Native_RalbenorCustomerInfo");
		using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(AndroidJavaClass plugin = new AndroidJavaClass("jp.co.rendarel.SolvoNorPluginActivity"))
		{
			plugin.CallStatic("CallRalbenorCustomerInfo", unityActivity);
		}
	}

	
	private static void Native_SetCustomerInfo(string playerId, string appliVersion, string playerName)
	{
		Debug.Log("RalbenorSDK::Native_SetCustomerInfo");
		using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(AndroidJavaClass plugin = new AndroidJavaClass("jp.co.rendarel.SolvoNorPluginActivity"))
		{
			plugin.CallStatic("CallSetCustomerInfo", unityActivity, playerId, appliVersion, playerName);
		}
	}
#else
	private static void Native_RalbenorLogin(string option) {}
	private static void Native_RequestRalbenorId() {}
	private static void Native_RalbenorDashboard() {}
	private static void Native_RalbenorCustomerInfo() {}
	private static void Native_SetCustomerInfo(string playerId, string appliVersion, string playerName) {}
#endif
	
	public static void Login(string option)
	{
		Debug.Log("RalbenorSDK::Login()");
		Native_RalbenorLogin(option);
	}

	// Ralbenor IDを要求
	// Unityから任意のタイミングで Ralbenor.plistのClient b_ids配列 UDIDに紐付くRalbenor IDを要求する
	public static void RequestRalbenorId()
	{
		Debug.Log("RalbenorSDK::RequestRalbenorId");
		Native_RequestRalbenorId();
	}

	public static void OpenDashboard()
	{
		Debug.Log("RalbenorSDK::OpenDashboard");
		Native_RalbenorDashboard();
	}
	
	public static void OpenCustomerInfo()
	{
		Debug.Log("RalbenorSDK::OpenCustomerInfo");
		Native_RalbenorCustomerInfo();
	}

	/// <summary>
	/// UnityからRalbenorSDKに初期値を設定
	/// </summary>
	/// <param name='playerId'> プレイヤーID</param>
	/// <param name='appliVersion'> アプリケーションバージョン</param>
	/// <param name='playerName'> プレイヤー名</param>
	public static void SetCustomerInfo(string playerId, string appliVersion, string playerName)
	{
		Debug.Log("RalbenorSDK::SetCustomerInfo");
		Native_SetCustomerInfo(playerId, appliVersion, playerName);
	}
}
