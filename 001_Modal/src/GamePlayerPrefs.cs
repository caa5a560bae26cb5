using UnityEngine;

/// <summary>
/// The game's values kept on the device, over PlayerPrefs.
/// </summary>
public static class GamePlayerPrefs
{
    public const string DebugApiUrl = "DebugApiUrl";
    public const string InquiryPermit = "InquiryPermit";
    public const string PlayerId = "PlayerId";

    public static bool KeyExists(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    /// <summary>
    /// An absent key gives an empty string.
    /// </summary>
    public static string Get(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static void Delete(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
    }
}
