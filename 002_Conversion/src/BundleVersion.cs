using UnityEngine;

/// <summary>
/// 強制アップデートに使用するバージョン ビルドに含まれるため
/// Androidならマニフェストのバージョン
/// iOSなら Info.plist のバージョン
/// </summary>
public class BundleVersion
{
	/// <summary>
	/// エラー時の表記
	/// プラット固有 ビルドバージョン代表
	/// 999 管理用ビルド IllegalURL Native品質版 開発評価用
	/// </summary>
	const string ERROR_BUNDLE_VERSOIN = "999.1.6.0"; // バンドルバージョン取得エラー時
	
	#region 呼び出し元
	private static AndroidJavaClass utilityClass = null;
	private static AndroidJavaObject activity;
	#endregion
	
	private static AndroidJavaClass UtilityClass
	{
		get
		{
			if (utilityClass == null)
			{
				utilityClass = new AndroidJavaClass("jp.co.rendarel.crayonsolvonorrun.lib.Util");
			}
			return utilityClass;
		}
	}
	
	private static AndroidJavaObject Activity
	{
		get
		{
			// The activity is looked up once and cached in a static for all later calls.
			if (activity == null)
			{
				using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				}
			}
			return activity;
		}
	}
	
	/// <summary>
	/// バンドルバージョン取得(読み取り専用)
	/// iOSなら Info.plistのバージョン(Bundle version)
	/// Androidなら マニフェストバージョン(Version Name)を返す
	/// </summary>
	public static string getBundleVersion
	{
		get
		{
			// Only Android has a query here; elsewhere the version stays empty and the error
			// version is returned.
			string version = string.Empty;
#if UNITY_ANDROID
			version = GetBundleVersionAndroid();
#endif
			
			// バージョン番号が取得できていなかったら ERROR表記 あり得ない番号
			if (string.IsNullOrEmpty(version))
			{
				return ERROR_BUNDLE_VERSOIN;
			}
			return version;
		}
	}
	
	/// <summary>
	/// Android固有の処理
	/// マニフェストのバージョン(Version Name)を返す
	/// 取得失敗はnull
	/// </summary>
	/// <returns>The bundle version android.</returns>
	private static string GetBundleVersionAndroid()
	{
		return UtilityClass.CallStatic<string>("getVersionName", Activity);
	}
}
