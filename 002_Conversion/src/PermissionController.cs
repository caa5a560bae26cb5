using UnityEngine;


#if UNITY_EDITOR
using UnityEditor;
#endif

using System;

public class PermissionController : MonoBehaviour
{
  private static string bindObjectName = "PermissionController__";

  private static GameObject self__ = null;
  private static PermissionController permission__ = null;
  private static Action<string> Granted;
  private static Action<string> Denied;
  private enum ResutlCode
  {
    Granted = 0,
    Denied = -1
  }

  // 必要に応じて増やす.
  public enum PermissionCode
  {
    GET_ACCOUNTS,
    READ_PHONE_STATE,
    WRITE_EXTERNAL_STORAGE,
    ACCESS_FINE_LOCATION
  }


  private static System.Collections.Generic.Dictionary<PermissionCode, string> permissionNames = new System.Collections.Generic.Dictionary<PermissionCode, string>()
  {
    {PermissionCode.GET_ACCOUNTS, "android.permission.GET_ACCOUNTS"},
    {PermissionCode.WRITE_EXTERNAL_STORAGE, "android.permission.WRITE_EXTERNAL_STORAGE"},
    {PermissionCode.READ_PHONE_STATE, "android.permission.READ_PHONE_STATE"},
    {PermissionCode.ACCESS_FINE_LOCATION, "android.permission.ACCESS_FINE_LOCATION"},
  };

  /// コントローラー初期化
  /// (注意) 一回のみ可能.
  private static void Initialize()
  {
    if (permission__ == null)
    {
      self__ = new GameObject(bindObjectName);
      self__.AddComponent<PermissionController>();
      permission__ = self__.GetComponent<PermissionController>();
    }
  }

  /// コントローラー非初期化
  private static void UnInitialize()
  {
    if (self__)
      Destroy(self__);
    self__ = null;
    permission__ = null;
    Granted = null;
    Denied = null;
    if (androidJavaClass != null)
      androidJavaClass.Dispose();
    if (androidJavaObject != null)
      androidJavaObject.Dispose();
    androidJavaClass = null;
    androidJavaObject = null;
  }

  /// AndroidのJavaクラス
  private static AndroidJavaClass androidJavaClass = null;
  private static AndroidJavaClass AndroidJavaClass__
  {
    get
    {
      if (androidJavaClass == null)
        androidJavaClass = new AndroidJavaClass("com.quaverio.permission.RuntimePermission");
      return androidJavaClass;
    }
  }

  /// Javaのobject実体
  private static AndroidJavaObject androidJavaObject = null;
  private static AndroidJavaObject AndroidJavaObject__
  {
    get
    {
      if (androidJavaObject == null)
        androidJavaObject = AndroidJavaClass__.CallStatic<AndroidJavaObject>("getInstance");
      return androidJavaObject;
    }
  }

  /// Androidでのパーミッション確認
  private static bool IsPermissionGranted(string permissionName)
  {

    if (AndroidJavaObject__ == null)
    {
      UnityEngine.Debug.Log("IsPermissionGranted Error : javaObj null.");
      return false;
    }
    return AndroidJavaObject__.Call<bool>("isPermissionGranted", permissionName);
  }

  /// Android用にパーミッションダイアログを表示する
  private static void RequestPermission(string permissionName)
  {
    if (AndroidJavaObject__ == null)
    {
      UnityEngine.Debug.Log("RequestPermission Error : javaObj null.");
      if (Denied != null)
        Denied(permissionName);
      return;
    }

    AndroidJavaObject__.Call("requestPermission", permissionName);
  }

  /// Android用にパーミッションダイアログを表示する(説明文付き)
  private static void RequestPermission(string permissionName, string title, string body)
  {
    if (AndroidJavaObject__ == null)
    {
      UnityEngine.Debug.Log("RequestPermission Error : javaObj null.");
      if (Denied != null)
        Denied(permissionName);
      return;
    }

    AndroidJavaObject__.Call("requestPermission", permissionName, title, body);
  }

  /// Androidの現在設定からアプリの詳細設定を表示する
  private static void OpenSettingDetail()
  {
    if (AndroidJavaObject__ == null)
    {
      UnityEngine.Debug.Log("OpenSettingDetail Error : javaObj null.");
      return;
    }

    AndroidJavaObject__.Call("openSettingDetail");
  }

  /// コードからパーミッション文字列を取得
  private static string GetPermissionName(PermissionCode code__)
  {
    if (permissionNames.ContainsKey(code__))
      return permissionNames[code__];
    return null;
  }

  /// パーミッションの有無を確認
  private static bool IsCheckPermission(string permissionName)
  {
    if (permissionName == null)
      return false;

    Initialize();

    if (permission__ == null)
    {
      UnityEngine.Debug.Log("RequestPermission Error : permission__ null.");
      return false;
    }
    if (IsPermissionGranted(permissionName))
      return false;
    else
      return true;
  }

  /// パーミッションを確認する(説明文付)
  public static void CheckPermission(PermissionCode code__, string descriptionTitle__, string descriptionBody__, Action<string> granted__, Action<string> denied__)
  {
    Granted = granted__;
    Denied = denied__;
    string permissionName = GetPermissionName(code__);
    if (!IsCheckPermission(permissionName))
      Granted(permissionName);
    else
      RequestPermission(permissionName, descriptionTitle__, descriptionBody__);
  }

  /// パーミッションを確認する
  public static void CheckPermission(PermissionCode code__, Action<string> granted__, Action<string> denied__)
  {
    Granted = granted__;
    Denied = denied__;
    string permissionName = GetPermissionName(code__);
    if (!IsCheckPermission(permissionName))
      Granted(permissionName);
    else
      RequestPermission(permissionName);
  }

  /// アプリの詳細設定を表示する
  public static void SettingDetail()
  {
    Initialize();
    OpenSettingDetail();
  }

  /// Grantedハンドラ
  private void PermissionGranted(string permissionName)
  {
    if (Granted != null)
      Granted(permissionName);
  }

  /// パーミッション要求の処理結果を受け取る
  private void PermissionResult(string result)
  {
    if (string.IsNullOrEmpty(result))
    {
      if (Denied != null)
        Denied("PermissionResult Empty");
      return;
    }

    var ret = (System.Collections.Generic.Dictionary<string, object>)Conversion.Json.Decode(result);
    var code = (ResutlCode)(ret.ContainsKey("result") ? int.Parse(ret["result"].ToString()) : -1);
    var permission = ret.ContainsKey("permission") ? ret["permission"].ToString() : string.Empty;

    if (code == ResutlCode.Granted)
    {
      //許可されている
      if (Granted != null)
        Granted(permission);
    }
    else
    {
      //許可されていない
      if (Denied != null)
        Denied(permission);
    }
  }

  /// 破棄する.
  public static void Destroy()
  {
    UnInitialize();
  }
}
