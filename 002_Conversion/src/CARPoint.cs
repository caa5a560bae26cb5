using UnityEngine;

public class CARPoint : CARWall {

	/// <summary>
	/// ポイント付与処理 
	/// </summary>
	/// <param name = "val">ポイントの増減値</param>
	public static void addPoint(string val) {
#if UNITY_IPHONE && !UNITY_EDITOR
		addPointWall(val);
#else
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject unityActivity = unityPlayer.GetStatic < AndroidJavaObject > ("currentActivity");
		AndroidJavaClass jc =  new AndroidJavaClass (ANDROID_CARCONTROLLER);
		jc.CallStatic("addPoint", unityActivity, val);
		jc.Dispose();
		unityActivity.Dispose();
		unityPlayer.Dispose();
#endif
	}
	/// <summary>
	/// ポイント付与/確認完了時のコールバックを送るゲームオブジェクト名 
	/// </summary>
	/// <param name = "val">ゲームオブジェクト名</param>
	public static void setCallback(string val) {
#if UNITY_IPHONE && !UNITY_EDITOR
		setCallbackWall(val);
#else
		setString(ANDROID_PARAM, "setGameObject", val);
#endif
	}
	/// <summary>
	/// ポイント付与完了確認処理（androidのみ）
	/// </summary>
	public static void proceedUserPointTransaction() {
		AndroidJavaClass jc =  new AndroidJavaClass(ANDROID_CARCONTROLLER);
		jc.CallStatic("proceedUserPointTransaction");
		jc.Dispose();
	}
	/// <summary>
	/// ポイント付与を受け取ったことを登録して サーバーサイドと同期させます
	/// </summary>
	public static void commitUserPointTransaction() {
#if UNITY_IPHONE && !UNITY_EDITOR
		commitUserPointTransactionWall();
#else
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject unityActivity = unityPlayer.GetStatic < AndroidJavaObject > ("currentActivity");
		AndroidJavaClass jc =  new AndroidJavaClass(ANDROID_CARCONTROLLER);
		jc.CallStatic("commitUserPointTransaction", unityActivity);
		jc.Dispose();
		unityActivity.Dispose();
		unityPlayer.Dispose();
#endif
	}
	/// <summary>
	/// ポイント付与キャンセル処理（適切なタイミングでコールすることで 課金詐欺を防げます）
	/// </summary>
	public static void rollbackUserPointTransaction() {
#if UNITY_IPHONE && !UNITY_EDITOR
		rollbackUserPointTransactionWall();
#else
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject unityActivity = unityPlayer.GetStatic < AndroidJavaObject > ("currentActivity");
		AndroidJavaClass jc =  new AndroidJavaClass(ANDROID_CARCONTROLLER);
		jc.CallStatic("rollbackUserPointTransaction", unityActivity);
		jc.Dispose();
		unityActivity.Dispose();
		unityPlayer.Dispose();
#endif
	}
	/// <summary>
	/// ニックネーム設定 
	/// </summary>
	/// <param name = "val">ニックネーム</param> 
	public static void setUserNickName(string val) {
#if UNITY_IPHONE && !UNITY_EDITOR
		setUserNickNameWall(val);
#else
		setString(ANDROID_CARCONTROLLER, "setUserNickName", val);
#endif
	}
	/// <summary>
	/// ユーザー識別文字列設定
	/// </summary>
	/// <param name = "val">ユーザー識別文字列</param>
	public static void setMediaAccessToken(string val) {
#if UNITY_IPHONE && !UNITY_EDITOR
		setMediaAccessTokenWall(val);
#else
		setString(ANDROID_CARCONTROLLER, "setMediaAccessToken", val);
#endif
	}
	/// <summary>
	/// ポイント管理開始処理（適切なタイミングで 定期的にコールすることで 課金詐欺を防げます）
	/// </summary>
	public static void startUserPointManager() {
#if UNITY_IPHONE && !UNITY_EDITOR
		startUserPointManagerWall();
#else
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject unityActivity = unityPlayer.GetStatic < AndroidJavaObject > ("currentActivity");
		AndroidJavaClass jc =  new AndroidJavaClass ("jp.co.careward.point.UnityBridge");
		jc.CallStatic<bool>("startUserPointManager", unityActivity);
		jc.Dispose();
		unityActivity.Dispose();
		unityPlayer.Dispose();
#endif
	}
}
