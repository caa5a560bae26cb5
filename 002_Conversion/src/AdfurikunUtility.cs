/*
 * Wraps a Java ad bridge class for Unity on Android. Awake keeps a single persistent instance.
 * Start initializes the bridge with the test mode, registers every configured banner, interstitial
 * and wall ad, and reads the screen density. After that, the public methods forward show and hide
 * requests. Each native call first fetches the Unity player's current activity and passes it with
 * the arguments. Interstitial and wall requests remember the GameObject that asked and refuse new
 * requests while one is pending; the callback methods relay the outcome to that object with
 * SendMessage and then clear it. In the editor, Start and the pause handler return early, and
 * every Android branch is skipped on other platforms.
 */
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
	/* テスト設定 */
	public enum TestMode
	{
		TEST,
		PRODUCT
	}
	/// <summary>
	/// Sent to the native initializer in Start as its integer value, so TEST is 0 and PRODUCT is 1.
	/// </summary>
	public TestMode		testMode;

	/* 広告情報 */
	public AdfurikunBannerAd[] bannerAd;
	/// <summary>
	/// An element's array position is the index used by showIntersAd and the index the close and
	/// error callbacks report back.
	/// </summary>
	public AdfurikunIntersAd[] intersAd;
	/// <summary>
	/// Start always reads wallAd.androidAppID on Android, so this field must be assigned even when
	/// no wall ad is wanted.
	/// </summary>
	public AdfurikunWallAd wallAd;

	/* 広告表示元のオブジェクト情報 */
	GameObject intersSrcObject;
	/// <summary>
	/// A non-null value marks an outstanding interstitial or wall request; the matching callback
	/// sends its message here and resets the field to null.
	/// </summary>
	GameObject wallSrcObject;

	/* インスタンス保持用 */
	private static AdfurikunUtility mInstance = null;
	/// <summary>
	/// Stays null until the first Awake runs.
	/// </summary>
	public static AdfurikunUtility instance
	{
		get
		{
			return mInstance;
		}
	}
	
	/* Android端末の画面密度 */
	float androidDensity = 1;

	public void Awake()
	{
		// The first instance to wake becomes the singleton and survives scene loads. Later
		// duplicates destroy their whole GameObject, including any other components on it.
		if (mInstance == null) {
			mInstance = this;
			DontDestroyOnLoad(gameObject);	//Hierarchyから削除しても消えないようにする
		} else {
			Destroy(gameObject);			//重複するオブジェクトは削除する
		}
	}
	
	public void OnDestroy()
	{
		/* エディタでは非対応 */
		if (Application.isEditor) {
			return;
		}
	}
	
	public void OnApplicationPause(bool pause)
	{
		/* エディタでは非対応 */
		if (Application.isEditor) {
			return;
		}
		
		// Forwards the pause flag, true on pause and false on resume, to the native onPause
		// together with the current activity.
		if (RuntimePlatform.Android == Application.platform) {
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						adfurikunUnityBridgeClass.CallStatic("onPause", unityActivity, pause);
					}
				}
			}
		}
	}

	/* Use this for initialization */
	public void Start()
	{
		/* エディタでは非対応 */
		if (Application.isEditor) {
			return;
		}

		if (RuntimePlatform.Android == Application.platform) {
			
			//アクティビティを取得
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						
						int i;
						
						//初期化
						adfurikunUnityBridgeClass.CallStatic("adfurikunInitialize", unityActivity, (int)testMode);
						
						//Androidバナー広告
						for (i=0; i<bannerAd.Length; i++) {
							// Banners are registered in array order, so bannerAd[i] corresponds to
							// index i in hideBannerAd and showBannerAd. The position and
							// transition enums are sent as their integer values.
							adfurikunUnityBridgeClass.CallStatic("addBannerAd", unityActivity, bannerAd[i].androidAppID, (int)bannerAd[i].position, (int)bannerAd[i].transition, bannerAd[i].visible);
						}
						
						//Androidインタースティシャル広告
						for (i=0; i<intersAd.Length; i++) {
							adfurikunUnityBridgeClass.CallStatic("addIntersAdSetting", unityActivity, intersAd[i].androidAppID, intersAd[i].titleBarText, intersAd[i].frequency, intersAd[i].max, intersAd[i].intersadButtonName, intersAd[i].customButtonName);
						}
						
						//アプリケーションウォール
						if (wallAd.androidAppID.Length > 0) {
							adfurikunUnityBridgeClass.CallStatic("initializeWallAdSetting", unityActivity, wallAd.androidAppID, (int)wallAd.theme);
						}
						
						//androidのディスプレイ密度を取得する
						using (AndroidJavaObject windowManagerClass = unityActivity.Call<AndroidJavaObject>("getWindowManager")) {
							using (AndroidJavaObject windowDisplay = windowManagerClass.Call<AndroidJavaObject>("getDefaultDisplay")) {
								using (AndroidJavaObject displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics")) {
									windowDisplay.Call("getMetrics", displayMetrics);
									// androidDensity stays at its initial value of 1 until this
									// line runs, so sizes computed by addCustomSizeAd before Start
									// finishes use a scale of 1.
									androidDensity = displayMetrics.Get<float>("density");
								}
							}
						}
					}
				}
			}
		}
	}
	
	/**
	 * バナー広告
	 */
	public void hideBannerAd(int index)
	{
		// Only indexes at or beyond the number of configured banners are rejected here.
		if (index >= bannerAd.Length) {
			return;
		}
		
		if (RuntimePlatform.Android == Application.platform) {
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						adfurikunUnityBridgeClass.CallStatic("hideBannerAd", unityActivity, index);
					}
				}
			}
		}
	}
	
	public void showBannerAd(int index)
	{
		if (index >= bannerAd.Length) {
			return;
		}
		
		if (RuntimePlatform.Android == Application.platform) {
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						adfurikunUnityBridgeClass.CallStatic("showBannerAd", unityActivity, index);
					}
				}
			}
		}
	}
	
	/**
	 * 可変サイズ広告
	 */
	public enum AdSize
	{
		BANNER,		// 広告枠
		ICON		// アイコン枠
	};
	/// <summary>
	/// Converts a preset size into a width and height scaled by screen density and forwards them to
	/// the explicit-size overload. For example, with a density of 2.0 a banner becomes 640.5 by
	/// 100.5 and an icon becomes 146.5 by 150.5, still as floats. The x and y values are passed
	/// through unscaled.
	/// </summary>
	public void addCustomSizeAd(string appid, float x, float y, AdSize adsize, AdfurikunBannerAd.AndroidTransition transition, bool visible)
	{
		if (RuntimePlatform.Android == Application.platform) {
			switch (adsize) {
			case AdSize.BANNER:			// 320 x  50 Bannerのサイズ
				addCustomSizeAd(appid, x, y, (320 * androidDensity + 0.5f), (50 * androidDensity + 0.5f), transition, visible);
				break;
			case AdSize.ICON:			//  73 x  75 標準アイコン
				addCustomSizeAd(appid, x, y, ( 73 * androidDensity + 0.5f), (75 * androidDensity + 0.5f), transition, visible);
				break;
			default:
				break;
			}
		}
	}

	public void addCustomSizeAd(string appid, float x, float y, float width, float height, AdfurikunBannerAd.AndroidTransition transition, bool visible)
	{
		if (RuntimePlatform.Android == Application.platform) {
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						
						// The transition enum is sent as its integer value; x, y, width and height
						// are passed exactly as received.
						adfurikunUnityBridgeClass.CallStatic("addCustomSizeAd", unityActivity, appid, x, y, width, height, (int)transition, visible);
					}
				}
			}
		}
	}

	public void hideCustomSizeAd(int index)
	{
		if (RuntimePlatform.Android == Application.platform) {
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						
						adfurikunUnityBridgeClass.CallStatic("hideCustomSizeAd", unityActivity, index);
					}
				}
			}
		}
	}
	
	public void showCustomSizeAd(int index)
	{
		if (RuntimePlatform.Android == Application.platform) {
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						
						adfurikunUnityBridgeClass.CallStatic("showCustomSizeAd", unityActivity, index);
					}
				}
			}
		}
	}
	
	/*
	 * インタースティシャル広告
	 */
	public void cancelIntersAd()
	{
		if (RuntimePlatform.Android == Application.platform) {
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						
						adfurikunUnityBridgeClass.CallStatic("cancelIntersAd", unityActivity);
					}
				}
			}
		}
	}
	
	public void showIntersAd(GameObject intersSrcObject, int index)
	{
		/* 二重起動防止用 */
		if ((index >= intersAd.Length) || (this.intersSrcObject != null)) {
			return;
		}
		// The requester is stored before the native call, so it is already set when a callback
		// arrives. On platforms other than Android no callback clears it, and every later request
		// is refused.
		this.intersSrcObject = intersSrcObject;
		
		if (RuntimePlatform.Android == Application.platform) {
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						
						adfurikunUnityBridgeClass.CallStatic("showIntersAd", unityActivity, index);
					}
				}
			}
		}
	}

	/// <summary>
	/// Parses the index sent back as a string. For example, "2" leads to
	/// SendMessage("AdfurikunIntersAdClose", 2). If parsing fails, the index stays -1 and no
	/// message is sent, but the pending requester is still cleared.
	/// </summary>
	public void IntersAdClose(string str_index)
	{
		if (intersSrcObject != null) {
			int index = -1;
			try {
				index = int.Parse(str_index);
			} catch {
				/* 処理無し */
			}
			if (index != -1)
			{
				intersSrcObject.SendMessage("AdfurikunIntersAdClose", index);
			}
			intersSrcObject = null;
		}
	}
	
	public void IntersAdCustomClose(string str_index)
	{
		if (intersSrcObject != null) {
			int index = -1;
			try {
				index = int.Parse(str_index);
			} catch {
				/* 処理無し */
			}
			if (index != -1)
			{
				intersSrcObject.SendMessage("AdfurikunIntersAdCustomClose", index);
			}
			
			intersSrcObject = null;
		}
	}
	
	/// <summary>
	/// Errors, reaching the maximum and skips all report the same "AdfurikunIntersAdNotDisplayed"
	/// message to the requester.
	/// </summary>
	public void IntersAdError(string str_index)
	{
		if (intersSrcObject != null) {
			int index = -1;
			try {
				index = int.Parse(str_index);
			} catch {
				/* 処理無し */
			}
			if (index != -1)
			{
				intersSrcObject.SendMessage("AdfurikunIntersAdNotDisplayed", index);
			}
			
			intersSrcObject = null;
		}
	}
	
	public void IntersAdMaxEnd(string str_index)
	{
		if (intersSrcObject != null) {
			int index = -1;
			try {
				index = int.Parse(str_index);
			} catch {
				/* 処理無し */
			}
			if (index != -1)
			{
				intersSrcObject.SendMessage("AdfurikunIntersAdNotDisplayed", index);
			}
			
			intersSrcObject = null;
		}
	}
	
	public void IntersAdSkip(string str_index)
	{
		if (intersSrcObject != null) {
			int index = -1;
			try {
				index = int.Parse(str_index);
			} catch {
				/* 処理無し */
			}
			if (index != -1)
			{
				intersSrcObject.SendMessage("AdfurikunIntersAdNotDisplayed", index);
			}
			
			intersSrcObject = null;
		}
	}
	
	/*
	 * アプリケーションウォール
	 */
	public void showWallAd(GameObject wallSrcObject)
	{
		/* 二重起動防止用 */
		if (this.wallSrcObject != null) {
			// A second wall request is ignored until WallAdClose or WallAdError clears the stored
			// requester.
			return;
		}
		this.wallSrcObject = wallSrcObject;
		
		if (RuntimePlatform.Android == Application.platform) {
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						
						adfurikunUnityBridgeClass.CallStatic("showWallAd", unityActivity);
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike the interstitial callbacks, the wall callbacks take no index and always send their
	/// message when a requester is pending.
	/// </summary>
	public void WallAdClose()
	{
		if (wallSrcObject != null) {
			wallSrcObject.SendMessage("AdfurikunWallAdClose");
			wallSrcObject = null;
		}
	}
	
	public void WallAdError()
	{
		if (wallSrcObject != null) {
			wallSrcObject.SendMessage("AdfurikunWallAdNotDisplayed");
			wallSrcObject = null;
		}
	}
	
	/*
	 * 自然成果報告の呼び出し
	 */
	public static void doConversionReport(int no=1, int sleepsec=1)
	{
		// This method is static, so it works without an instance. The defaults no=1 and sleepsec=1
		// are passed to the native call unchanged.
		if (RuntimePlatform.Android == Application.platform) {
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						
						adfurikunUnityBridgeClass.CallStatic("doConversionReport", unityActivity, no, sleepsec);
					}
				}
			}
		}
	}

	public static bool isReceivedRef()
	{
		if (RuntimePlatform.Android == Application.platform) {
			
			using (AndroidJavaClass adfurikunUnityBridgeClass = new AndroidJavaClass("jp.tjkapp.adfurikunsdk.AdfurikunController")) {
				using (AndroidJavaClass uniyPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject unityActivity = uniyPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						// Returns the native result on Android; every other platform reaches the
						// false below.
						return adfurikunUnityBridgeClass.CallStatic<bool>("isReceivedRef", unityActivity);
					}
				}
			}
		}
		
		return false;
	}
}
