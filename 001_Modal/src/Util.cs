using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using LanguageSelectBase = SettingSystem.LanguageSelectBase;

/// <summary>
/// Small helpers shared by the screens.
/// </summary>
public static class Util
{
    /// <summary>
    /// The device language as one of the game's languages; any language other than Japanese and
    /// Spanish is shown in English.
    /// </summary>
    public static LanguageSelectBase.Lang L10nLangCode()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                return LanguageSelectBase.Lang.Ja;
            case SystemLanguage.Spanish:
                return LanguageSelectBase.Lang.Es;
            default:
                return LanguageSelectBase.Lang.En;
        }
    }

    private static DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// True with the given probability (0 never, 1 always).
    /// </summary>
    public static bool TrueOrFalse(float probability)
    {
        return UnityEngine.Random.value < probability;
    }

    /// <summary>
    /// Picks the CA Reward offer wall over the Metaps one, half of the time.
    /// </summary>
    public static bool CheckRatioCaReward()
    {
        return TrueOrFalse(0.5f);
    }

    /// <summary>
    /// True when any value is null or a destroyed Unity object.
    /// </summary>
    public static bool AnyNull(params object[] values)
    {
        return values.Any(v => v == null || (v is UnityEngine.Object && !(UnityEngine.Object)v));
    }

    public static byte[] CalculateSHA1(string text)
    {
        using (SHA1 sha1 = SHA1.Create()) {
            return sha1.ComputeHash(Encoding.UTF8.GetBytes(text));
        }
    }

    public static byte[] CalculateMD5(string text)
    {
        using (MD5 md5 = MD5.Create()) {
            return md5.ComputeHash(Encoding.UTF8.GetBytes(text));
        }
    }

    /// <summary>
    /// Lower-case hex, two digits a byte.
    /// </summary>
    public static string BytesToHexString(byte[] bytes)
    {
        return string.Concat(bytes.Select(b => b.ToString("x2")));
    }

    public static void ChangeLayersRecursively(Transform target, string layerName)
    {
        target.gameObject.layer = LayerMask.NameToLayer(layerName);
        foreach (Transform child in target) {
            ChangeLayersRecursively(child, layerName);
        }
    }

    public static Dictionary<string, string> ConvertDictionaryObjectToString(Dictionary<string, object> source)
    {
        return source.ToDictionary(kv => kv.Key, kv => kv.Value == null ? null : kv.Value.ToString());
    }

    public static List<Dictionary<string, object>> ConvertListObjectToDictionary(List<object> source)
    {
        return source.Select(o => o as Dictionary<string, object>).ToList();
    }

    /// <summary>
    /// Joins with commas, e.g. "3,5,8".
    /// </summary>
    public static string ConvertListToString(List<int> values)
    {
        return string.Join(",", values);
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC.
    /// </summary>
    public static int CurrentTime()
    {
        return (int)DateTimeToUnixTime(DateTime.Now);
    }

    public static long DateTimeToUnixTime(DateTime time)
    {
        return (long)(time.ToUniversalTime() - unixEpoch).TotalSeconds;
    }

    /// <summary>
    /// The time left until the given Unix time as "h:mm:ss", 0:00:00 once it has passed.
    /// </summary>
    public static string LastTimestampText(int limitTime)
    {
        TimeSpan left = TimeSpan.FromSeconds(Math.Max(0, limitTime - CurrentTime()));
        return string.Format("{0}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }

    /// <summary>
    /// Waits the given seconds, then runs the action.
    /// </summary>
    public static IEnumerator DelayProcedure(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    /// <summary>
    /// Loads an asset bundle from the CDN and answers on the GalmeNo.Topic.AssetLoader.LoadAsync
    /// topics of its name: Succeed with the bundle and whether it came from the cache, or Failed
    /// with the error.
    /// </summary>
    public static void AssetBundleLoadAsync(AssetBundleVersion abv)
    {
        AssetLoader.LoadAsync(Config.Get("Url", "AssetBundle"), abv.bundle_name, abv.version, abv.checksum,
            (bundle, fromCache) => { Kuchen.Publisher.Publish(GalmeNo.Topic.AssetLoader.LoadAsync.Succeed(abv.bundle_name), bundle, fromCache); return null; },
            error => Kuchen.Publisher.Publish(GalmeNo.Topic.AssetLoader.LoadAsync.Failed(abv.bundle_name), error));
    }

    /// <summary>
    /// Opens the game's page in the store of the device: Google Play on Android, else the App Store.
    /// </summary>
    public static void OpenStoreURL()
    {
        Application.OpenURL(Config.Get("Url", Application.platform == RuntimePlatform.Android ? "GooglePlay" : "AppStore"));
    }

    /// <summary>
    /// Trims white space at both ends, full-width spaces included.
    /// </summary>
    public static string Trim(string text)
    {
        return text == null ? string.Empty : text.Trim();
    }
}
