/*
 * Sends string settings to static Java methods on Android through `AndroidJavaClass`, then starts
 * the native screen with `execute`, passing it the current Unity activity. Each setter hands a
 * Java class name and a method name to `setString`. `setString` calls that static method with the
 * single string and then releases the class handle. No values are kept on the C# side; each setter
 * only forwards its argument.
 */
using UnityEngine;

public class CARWall : MonoBehaviour {
	
	protected static string ANDROID_CARCONTROLLER = "jp.co.CAReward_Ack.CARController";
	protected static string ANDROID_CARWALL = "jp.co.careward.wall.CARWall";
	protected static string ANDROID_PARAM = "jp.co.careward.param.Params";
	
	protected static string IOS_CARMEDIAVIEWCONTROLLER = "CARMediaViewController";
	protected static string IOS_CARMEDIACOMMON = "CARMediaCommon";
	protected static string IOS_PARAM = "CARParams";
	
	public static string GRAVITY_LEFT = "2";
	public static string GRAVITY_CENTER_HORIZONTAL = "1";
	public static string GRAVITY_RIGHT = "5";
	
	// -------------------------------------------
	// Publish
	
	public static void setMediaId( string val ) {
		// This setter targets `ANDROID_CARCONTROLLER` rather than `ANDROID_CARWALL`, as do
		// `setUserKey` and `setAppKey`; every other setter goes to the wall class.
		setString( ANDROID_CARCONTROLLER, "setMediaId", val );
	}
	
	public static void setMediaOwnerId( string val ){
		setString( ANDROID_CARWALL, "setMediaOwnerId", val );
	}
	
	public static void setUrl( string val ) {
		setString( ANDROID_CARWALL, "setUrl", val );
	}
	
	public static void setApiKey( string val ) {
		setString( ANDROID_CARWALL, "setApiKey", val );
	}
	
	public static void setLoadingMsg( string val ) {
		setString( ANDROID_CARWALL, "setLoadingMsg", val );
	}
	
	public static void setFromId( string val ) {
		setString( ANDROID_CARWALL, "setFromId", val );
	}
	
	public static void setUserKey( string val ) {
		setString( ANDROID_CARCONTROLLER, "setUserKey", val );
	}
	
	public static void setBackButton( string val ) {
		setString( ANDROID_CARWALL, "setBackButton", val );
	}
	
	public static void setTitle( string val ) {
		setString( ANDROID_CARWALL, "setTitle", val );
	}
	
	public static void setBkColor( string val ) {
		setString( ANDROID_CARWALL, "setBkColor", val );
	}
	
	public static void setButtonGravity( string val ) {
		setString( ANDROID_CARWALL, "setButtonGravity", val );
	}
	
	public static void setDeltaString( string val ) {
		setString( ANDROID_CARWALL, "setDeltaString", val );
	}
	
	public static void setAppKey( string val ) {
		setString( ANDROID_CARCONTROLLER, "setAppKey", val );
	}
	
	
	
	
	// -------------------------------------------
	// Execute
	
	public static void execute() {
		
		// The current activity is read from the `currentActivity` static field of `UnityPlayer` so
		// the Java side can receive it as its only argument.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaClass cls = new AndroidJavaClass( ANDROID_CARWALL );
		// The bool returned by the Java method is discarded, so callers cannot tell whether the
		// launch succeeded.
		cls.CallStatic<bool>("execute", new object[] {jo} );
		// Each handle wraps a JNI reference, so all three are disposed once the call returns.
		cls.Dispose();
		jo.Dispose();
		jc.Dispose();
	}
	
	// -------------------------------------------
	// protected
	
	protected static void setString( string clazz, string func, string val ) {
		// Shared by every setter: opens the named Java class, calls `func` with `val` as its only
		// argument, ignores the bool result and disposes the handle.
		AndroidJavaClass cls = new AndroidJavaClass( clazz );
		cls.CallStatic<bool>(func, new object[] {val} );
		cls.Dispose();
	}
	
}
