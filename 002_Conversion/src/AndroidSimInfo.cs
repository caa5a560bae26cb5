/*
 * Reads the Android ID, SIM and device identifiers, MAC address, locale and time zone from a Java
 * helper into a dictionary keyed by SimInfoKey. The helper class and the Unity activity are each
 * looked up once, on first use, and cached in statics for all later calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class AndroidSimInfo
{
	#region 呼び出し元
	/// <summary>
	/// Cached after the first lookup and held for the life of the process.
	/// </summary>
	private static AndroidJavaObject currentActivity = null;
	private static AndroidJavaClass androidJavaClass = null;
	private static AndroidJavaClass AndroidJavaClass__
	{
		get
		{
			if (androidJavaClass == null)
			{
				androidJavaClass = new AndroidJavaClass("jp.co.rendarel.androidsiminfo.AndroidSimInfo");
			}
			return androidJavaClass;
		}
	}
	private static AndroidJavaObject CurrentActivity__
	{
		get
		{
			if (currentActivity == null)
			{
				using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				}
			}
			return currentActivity;
		}
	}
	#endregion

	/// <summary>
	/// 端末情報一覧取得
	/// </summary>
	/// <returns>端末情報一覧</returns>
	public static Dictionary<SimInfoKey, string> GetSimInfo()
	{
		// Every key starts as an empty string, so the dictionary always holds all seven keys. Each
		// value is then replaced by the Java return value, which may be null.
		Dictionary<SimInfoKey, string> dictionary = new Dictionary<SimInfoKey, string>()
		{
			{ SimInfoKey.AndroidId, string.Empty },
			{ SimInfoKey.ICCID, string.Empty },
			{ SimInfoKey.IMEI, string.Empty },
			{ SimInfoKey.IMSI, string.Empty },
			{ SimInfoKey.MacAddress, string.Empty },
			{ SimInfoKey.Locale, string.Empty },
			{ SimInfoKey.TimeZone, string.Empty }
		};

		// A fresh helper instance is fetched with the cached activity on each call and disposed
		// after the seven reads.
		AndroidJavaObject instance = AndroidJavaClass__.CallStatic<AndroidJavaObject>("GetInstance"
																					   , CurrentActivity__
																						);
		dictionary[SimInfoKey.AndroidId] = instance.Call<string>("GetAndroidId");
		dictionary[SimInfoKey.ICCID] = instance.Call<string>("GetICCID");
		dictionary[SimInfoKey.IMEI] = instance.Call<string>("GetIMEI");
		dictionary[SimInfoKey.IMSI] = instance.Call<string>("GetIMSI");
		dictionary[SimInfoKey.MacAddress] = instance.Call<string>("GetMacAddress");
		dictionary[SimInfoKey.Locale] = instance.Call<string>("GetLocale");
		dictionary[SimInfoKey.TimeZone] = instance.Call<string>("GetTimeZone");
		instance.Dispose();

		return dictionary;
	}

	/// <summary>
	/// SIM情報
	/// </summary>
	public enum SimInfoKey
	{
		AndroidId,
		ICCID,
		IMEI,
		IMSI,
		MacAddress,
		Locale,
		TimeZone
	}
}
