using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's values and the master tables, kept across scenes on the persistent "GameData"
/// object. A new GameData starts with empty data; ReLogin fills userData from the server.
/// </summary>
public class GameData : MonoBehaviour
{
    public enum MaintePattern
    {
        Purchase = 1,
    }

    /// <summary>
    /// The player's values by Api.Key, as the login reply gave them.
    /// </summary>
    public class UserData
    {
        private Dictionary<string, object> values = new Dictionary<string, object>();
        public Dictionary<string, object> additionalStore = new Dictionary<string, object>();
        public EventMissionData eventMissionData = new EventMissionData();

        public void Load(Dictionary<string, object> user)
        {
            values = user;
        }

        public T Get<T>(string key)
        {
            return (T)Convert.ChangeType(values[key], typeof(T), CultureInfo.InvariantCulture);
        }

        public int GetInt(string key)
        {
            return Get<int>(key);
        }

        public void Set(string key, object value)
        {
            values[key] = value;
        }

        /// <summary>
        /// The rows of a list value; an absent list gives an empty one.
        /// </summary>
        public List<Dictionary<string, object>> GetList(string key)
        {
            object list;
            if (!values.TryGetValue(key, out list) || list == null)
            {
                return new List<Dictionary<string, object>>();
            }
            return ((List<object>)list).Cast<Dictionary<string, object>>().ToList();
        }

        /// <summary>
        /// The first row of the list whose field reads as value, or null.
        /// </summary>
        public Dictionary<string, object> GetListValue(string list, string field, string value)
        {
            return GetList(list).FirstOrDefault(d => d[field].ToString() == value);
        }

        public List<Dictionary<string, object>> GetFriendList(string key)
        {
            return GetList(key);
        }

        /// <summary>
        /// Takes the friend list from a FriendInquiry reply.
        /// </summary>
        public void SetFriendInfo(Dictionary<string, object> info)
        {
            values[Api.Key.Friend] = info[Api.Key.Friend];
        }

        public int GetCoinFull()
        {
            return GetInt(Api.Key.CoinSum);
        }

        public int GetCoinPurchase()
        {
            return GetInt(Api.Key.CoinPurchase);
        }

        public int GetMedal()
        {
            return GetInt(Api.Key.Medal);
        }

        public bool isMutate()
        {
            return GetInt(Api.Key.Mutated) > 0;
        }
    }

    public class EventMissionData
    {
        public Dictionary<string, object> missionBingo = new Dictionary<string, object>();
        public Dictionary<string, object> missionCategory = new Dictionary<string, object>();
        public Dictionary<string, object> missionCleared = new Dictionary<string, object>();
        public Dictionary<string, object> missionExtra = new Dictionary<string, object>();
        public bool isExtraOpen;
        public int extraCategory;
    }

    /// <summary>
    /// The master tables by name, each row a column-to-text dictionary.
    /// </summary>
    public class MasterData
    {
        private Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();

        public void Load(Dictionary<string, object> master)
        {
            tables = master.ToDictionary(t => t.Key, t => ((List<object>)t.Value)
                .Select(row => ((Dictionary<string, object>)row).ToDictionary(c => c.Key, c => Convert.ToString(c.Value, CultureInfo.InvariantCulture)))
                .ToList());
        }

        /// <summary>
        /// A table not yet loaded gives no rows.
        /// </summary>
        public List<Dictionary<string, string>> GetList(string table)
        {
            List<Dictionary<string, string>> rows;
            return tables.TryGetValue(table, out rows) ? rows : new List<Dictionary<string, string>>();
        }

        public AssetBundleVersion GetAssetBundleVersion(string bundleName)
        {
            return (AssetBundleVersion)GetList("asset_bundle_version").Find(d => d["bundle_name"] == bundleName);
        }
    }

    /// <summary>
    /// Which ads the server lets the game show.
    /// </summary>
    public class AdData
    {
        public bool result_inters;
        public bool resalt_banner;
        public bool free_item_metaps;
    }

    public class AcountData
    {
        public long userId;
    }

    public static UserData userData = new UserData();
    public static MasterData masterData = new MasterData();
    public static AdData adData = new AdData();
    /// <summary>
    /// Null until the player has logged in.
    /// </summary>
    public static AcountData acountData;

    public static string adfurikunName__ = "GameData/AdfurikunUtility";
    public static string adfurikunMovieInterstitialName__ = "GameData/AdfurikunMovieInterstitialUtility";
    public static string adfurikunMovieName__ = "GameData/AdfurikunMovieRewardUtility";
    public static string adFiveName__ = "FiveAdObject";

    public static string appVersion;
    public static long appPlayerId;
    public static string ralbenorId = string.Empty;
    public static int soundSetting = 1;
    public static int seSetting = 1;
    public static int voiceSetting = 1;
    public static bool battle_enable;

    /// <summary>
    /// The server's message while purchases are stopped; empty when they are not.
    /// </summary>
    public static string mainteMessagePurchase = string.Empty;

    public bool loginSuccess;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        userData = new UserData();
        masterData = new MasterData();
        adData = new AdData();
        acountData = null;
        appPlayerId = 0;
        mainteMessagePurchase = string.Empty;
        appVersion = Config.Get("Application", "Version");
        battle_enable = bool.Parse(Config.Get("Application", "BattleEnable"));
    }

    public static bool IsMaintenance(MaintePattern pattern)
    {
        return !string.IsNullOrEmpty(MainteMessase(pattern));
    }

    public static string MainteMessase(MaintePattern pattern)
    {
        return mainteMessagePurchase;
    }

    /// <summary>
    /// Logs the player in again and fills userData; with withMaster the master tables are fetched
    /// too. loginSuccess turns true when all has arrived, and stays false after a failed request.
    /// </summary>
    public void ReLogin(bool withMaster)
    {
        loginSuccess = false;
        StartCoroutine(Login(withMaster));
    }

    private IEnumerator Login(bool withMaster)
    {
        RequestController req = RequestController.Create(Api.RequestApi.Login);
        yield return StartCoroutine(req.SendRequest());
        if (req.error)
        {
            yield break;
        }
        Dictionary<string, object> result = req.apiResult;
        userData.Load((Dictionary<string, object>)result["user"]);
        userData.additionalStore = (Dictionary<string, object>)result["additional"];
        var mission = (Dictionary<string, object>)result["event_mission"];
        userData.eventMissionData = new EventMissionData
        {
            missionBingo = (Dictionary<string, object>)mission["bingo"],
            missionCategory = (Dictionary<string, object>)mission["category"],
            missionCleared = (Dictionary<string, object>)mission["cleared"],
            missionExtra = (Dictionary<string, object>)mission["extra"],
            isExtraOpen = (bool)mission["extra_open"],
            extraCategory = Convert.ToInt32(mission["extra_category"]),
        };
        var ad = (Dictionary<string, object>)result["ad"];
        adData = new AdData
        {
            result_inters = (bool)ad["result_inters"],
            resalt_banner = (bool)ad["result_banner"],
            free_item_metaps = (bool)ad["free_item_metaps"],
        };
        appPlayerId = Convert.ToInt64(result["player_id"]);
        acountData = new AcountData { userId = Convert.ToInt64(result["user_id"]) };
        ralbenorId = result["ralbenor_id"].ToString();

        if (withMaster)
        {
            req = RequestController.Create(Api.RequestApi.MasterServer);
            yield return StartCoroutine(req.SendRequest());
            if (req.error)
            {
                yield break;
            }
        }
        loginSuccess = true;
    }
}
