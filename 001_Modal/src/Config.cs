/*
 * Supplies settings for one environment from two-level string tables. Each nested environment
 * class fills those tables in its constructor and decides how the API, CDN, inquiry and
 * share-image values are built. A lazily created singleton picks Dev when the debug-build flag is
 * set and Prod otherwise. The static Get, GetInt, ApiUrlSet and GetDevNo methods are the only
 * public entry points. Get routes the address-style keys through the environment's overridable
 * methods, so a value can be computed at call time; Dev, for example, fills a server label chosen
 * from saved preferences into a URL template. Every other key is a plain table lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using LanguageSelectBase = SettingSystem.LanguageSelectBase;

/// <summary>
/// Public facade: all members are static and the single instance stays private.
/// </summary>
public class Config
{
    /// <summary>
    /// Holds the section tables and the lookup shared by all environments; subclasses assign dict
    /// in their constructor and implement the four address getters.
    /// </summary>
    private abstract class ConfigBase
    {
        /// <summary>
        /// Maps a section name to a table of parameter name to value. Every value is a string,
        /// numbers and flags included, so callers must convert them; GetInt, for example, parses
        /// with int.Parse.
        /// </summary>
        protected Dictionary<string, Dictionary<string, string>> dict { get; set; }

        /// <summary>
        /// Config.Get calls these four instead of reading the tables directly, so an environment
        /// can build the value when asked rather than return the stored text.
        /// </summary>
        public abstract string GetApiUrl();
        public abstract string GetCdnUrl();
        public abstract string GetInquiryUrl();
        public abstract string GetFacebookPostImagePath();

        /// <summary>
        /// Two indexer lookups with no fallback: an unknown section or parameter throws
        /// KeyNotFoundException, and a null name throws ArgumentNullException.
        /// </summary>
        public string ConfigGet(string dictionaryName, string paramName)
        {
            return dict [dictionaryName] [paramName];
        }

        /// <summary>
        /// Only Dev overrides this; every other environment reports an empty string.
        /// </summary>
        public virtual string GetDevNo()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Fixed production settings: each address getter returns its stored value unchanged.
    /// </summary>
    private class Prod : ConfigBase
    {
        public Prod() : base()
        {
            // The tables are built in a local and assigned to dict at the end. Dictionary.Add
            // throws on a repeated section name, so a duplicated section would make this
            // constructor, and with it the singleton, fail.
            var d = new Dictionary<string, Dictionary<string, string>>();

            // Server base addresses end with a slash, and relative paths such as AssetBundlePath
            // have none at the start, so Config.Get can join them by plain concatenation.
            d.Add("Url", new Dictionary<string, string>() {
                {"Api", "http://api.game.example/"},
                {"CDN", "http://cdn.game.example/"},
                {"AssetBundlePath", "unity/assetbundle"},
                {"Official", "http://www.game.example/"},
                {"AppStore", "https://itunes.apple.com/us/app/idYOUR_APP_STORE_ID?l=ja&ls=1&mt=8"},
                {"GooglePlay", "https://play.google.com/store/apps/details?id=com.example.CrayonShinchan"},
                {"FacebookPostImagePath", "img/facebook/post_image.png"},
                {"Inquiry", "http://www.game.example/contact/"}
			});

            d.Add("Application", new Dictionary<string, string>() {
                {"Version", "2.3.0"},
                {"BattleEnable", "true"}
			});

            // Read as integers through GetInt; for example GetInt("Screen", "FixedWidth") returns
            // 1136.
            d.Add("Screen", new Dictionary<string, string>() {
                {"FixedWidth", "1136"},
                {"FixedHeight", "640"},
			});

            d.Add("AES", new Dictionary<string,string>() {
				{"Iv", "YOUR_AES_IV"},
				{"Key", "YOUR_AES_KEY"}
			});

            // Both paths are read from Unity once, when the environment object is built, and not
            // on each lookup.
            d.Add("FilePath", new Dictionary<string,string>() {
				{"Persistent", Application.persistentDataPath},
				{"Temp", Application.temporaryCachePath}
			});

            d.Add("Adfurikun", new Dictionary<string, string>() {
                {"iPhoneAppId", "YOUR_ADFURIKUN_IOS_APP_ID"},
                {"androidAppId", "YOUR_ADFURIKUN_ANDROID_APP_ID"},
                {"adSizeWidth", "640"},
                {"adSizeHeight", "150"}
            });

            d.Add("AdfurikunMovie", new Dictionary<string, string>() {
                {"AdIdiOS", "YOUR_ADFURIKUN_MOVIE_IOS_ID"},
                {"AdIdAndroid", "YOUR_ADFURIKUN_MOVIE_ANDROID_ID"},
                {"ZoneIdMenuiOS", "YOUR_ADFURIKUN_MOVIE_IOS_ID"},
                {"ZoneIdRuniOS", "YOUR_ADFURIKUN_MOVIE_IOS_ID"},
                {"ZoneIdMenuAndroid", "YOUR_ADFURIKUN_MOVIE_ANDROID_ID"},
                {"ZoneIdRunAndroid", "YOUR_ADFURIKUN_MOVIE_ANDROID_ID"}
            });

            d.Add("CaReward", new Dictionary<string, string>() {
                {"publicAppKey", "YOUR_CAREWARD_PUBLIC_APP_KEY"},
                {"m_ownerID", "0"},
                {"apiKey_iOS", "YOUR_CAREWARD_IOS_API_KEY"},
                {"apiKey_Android", "YOUR_CAREWARD_ANDROID_API_KEY"},
                {"mId_iOS", "0"},
                {"mId_Android", "0"},
                {"affiliateID", "00000"}
            });

            d.Add("VideoAds", new Dictionary<string, string>() {
                {"TestMode", "false"}
            });

            d.Add("AdColony", new Dictionary<string, string>() {
                {"AdIdiOS", "YOUR_ADCOLONY_IOS_APP_ID"},
                {"AdIdAndroid", "YOUR_ADCOLONY_ANDROID_APP_ID"},
                {"ZoneIdMenuiOS", "YOUR_ADCOLONY_IOS_MENU_ZONE_ID"},
                {"ZoneIdRuniOS", "YOUR_ADCOLONY_IOS_RUN_ZONE_ID"},
                {"ZoneIdMenuAndroid", "YOUR_ADCOLONY_ANDROID_MENU_ZONE_ID"},
                {"ZoneIdRunAndroid", "YOUR_ADCOLONY_ANDROID_RUN_ZONE_ID"}
            });

            d.Add("UnityAds", new Dictionary<string, string>() {
                {"AdIdiOS", "YOUR_UNITYADS_IOS_GAME_ID"},
                {"AdIdAndroid", "YOUR_UNITYADS_ANDROID_GAME_ID"},
                {"ZoneIdMenuiOS", ""},
                {"ZoneIdRuniOS", "resultIos"},
                {"ZoneIdMenuAndroid", ""},
                {"ZoneIdRunAndroid", "resultAndroid"}
            });

            d.Add("FIVE", new Dictionary<string, string>() {
                {"AppIDAndroid", "YOUR_FIVE_ANDROID_APP_ID"},
                {"SlotIDAndroid", "YOUR_FIVE_ANDROID_INTERSTITIAL_SLOT_ID"},
                {"SlotIDInFeedAndroid", "YOUR_FIVE_ANDROID_IN_FEED_SLOT_ID"},
                {"SlotIDW320H180Android", "YOUR_FIVE_ANDROID_W320_H180_SLOT_ID"}
            });

            d.Add("FOX", new Dictionary<string, string>() {
                {"PlacementIDAndroid", "YOUR_FOX_ANDROID_INTERSTITIAL_PLACEMENT_ID"},
                {"PlacementIDBannerAndroid", "YOUR_FOX_ANDROID_BANNER_PLACEMENT_ID"}
            });

            d.Add("AdfurikunMovieInterstitial", new Dictionary<string, string>() {
                {"ZoneIdMenuAndroid", "YOUR_ADFURIKUN_MOVIE_INTERSTITIAL_ANDROID_MENU_ID"},
                {"ZoneIdRunAndroid", "YOUR_ADFURIKUN_MOVIE_INTERSTITIAL_ANDROID_RUN_ID"},
                {"ZoneIdBattleAndroid", "YOUR_ADFURIKUN_MOVIE_INTERSTITIAL_ANDROID_BATTLE_ID"}
            });

            dict = d;
        }

        public override string GetApiUrl()
        {
            return ConfigGet("Url", "Api");
        }

        public override string GetCdnUrl()
        {
            return ConfigGet("Url", "CDN");
        }

        public override string GetInquiryUrl()
        {
            return ConfigGet("Url", "Inquiry");
        }

        public override string GetFacebookPostImagePath()
        {
            return ConfigGet("Url", "FacebookPostImagePath");
        }
    }

    /// <summary>
    /// Variant whose inquiry address and share-image path depend on the current language; its
    /// sections have the same keys as Prod.
    /// </summary>
    private class ProdL10n : ConfigBase
    {
        public ProdL10n() : base()
        {
            var d = new Dictionary<string, Dictionary<string, string>>();

            d.Add("Url", new Dictionary<string, string>() {
                {"Api", "http://api-l10n.game.example/"},
                {"CDN", "http://cdn-l10n.game.example/"},
                {"AssetBundlePath", "unity/assetbundle"},
                {"Official", "http://www.game.example/"},
                {"AppStore", "https://itunes.apple.com/us/app/idYOUR_L10N_APP_STORE_ID?l=ja&ls=1&mt=8"},
                {"GooglePlay", "https://play.google.com/store/apps/details?id=com.example.CrayonShinchan.global"},
                {"FacebookPostImagePath", "img/facebook/post_image.png"},
                {"Inquiry", "http://www.game.example/contact/"}
            });

            d.Add("Application", new Dictionary<string, string>() {
                {"Version", "1.0.1"},
                {"BattleEnable", "true"}
            });

            d.Add("Screen", new Dictionary<string, string>() {
                {"FixedWidth", "1136"},
                {"FixedHeight", "640"},
            });

            d.Add("AES", new Dictionary<string,string>() {
                {"Iv", "YOUR_AES_IV"},
                {"Key", "YOUR_AES_KEY"}
            });

            d.Add("FilePath", new Dictionary<string,string>() {
                {"Persistent", Application.persistentDataPath},
                {"Temp", Application.temporaryCachePath}
            });

            d.Add("Adfurikun", new Dictionary<string, string>() {
                {"iPhoneAppId", "YOUR_ADFURIKUN_IOS_APP_ID"},
                {"androidAppId", "YOUR_ADFURIKUN_ANDROID_APP_ID"},
                {"adSizeWidth", "640"},
                {"adSizeHeight", "150"}
            });

            d.Add("AdfurikunMovie", new Dictionary<string, string>() {
                {"AdIdiOS", "YOUR_ADFURIKUN_MOVIE_L10N_IOS_ID"},
                {"AdIdAndroid", "YOUR_ADFURIKUN_MOVIE_L10N_ANDROID_ID"},
                {"ZoneIdMenuiOS", "YOUR_ADFURIKUN_MOVIE_L10N_IOS_ID"},
                {"ZoneIdRuniOS", "YOUR_ADFURIKUN_MOVIE_IOS_ID"},
                {"ZoneIdMenuAndroid", "YOUR_ADFURIKUN_MOVIE_L10N_ANDROID_ID"},
                {"ZoneIdRunAndroid", "YOUR_ADFURIKUN_MOVIE_ANDROID_ID"}
            });

            d.Add("CaReward", new Dictionary<string, string>() {
                {"publicAppKey", "YOUR_CAREWARD_PUBLIC_APP_KEY"},
                {"m_ownerID", "0"},
                {"apiKey_iOS", "YOUR_CAREWARD_IOS_API_KEY"},
                {"apiKey_Android", "YOUR_CAREWARD_ANDROID_API_KEY"},
                {"mId_iOS", "0"},
                {"mId_Android", "0"},
                {"affiliateID", "00000"}
            });

            d.Add("VideoAds", new Dictionary<string, string>() {
                {"TestMode", "false"}
            });

            d.Add("AdColony", new Dictionary<string, string>() {
                {"AdIdiOS", "YOUR_ADCOLONY_L10N_IOS_APP_ID"},
                {"AdIdAndroid", "YOUR_ADCOLONY_L10N_ANDROID_APP_ID"},
                {"ZoneIdMenuiOS", "YOUR_ADCOLONY_L10N_IOS_MENU_ZONE_ID"},
                {"ZoneIdRuniOS", "YOUR_ADCOLONY_L10N_IOS_RUN_ZONE_ID"},
                {"ZoneIdMenuAndroid", "YOUR_ADCOLONY_L10N_ANDROID_MENU_ZONE_ID"},
                {"ZoneIdRunAndroid", "YOUR_ADCOLONY_L10N_ANDROID_RUN_ZONE_ID"}
            });

            d.Add("UnityAds", new Dictionary<string, string>() {
                {"AdIdiOS", "YOUR_UNITYADS_L10N_IOS_GAME_ID"},
                {"AdIdAndroid", "YOUR_UNITYADS_L10N_ANDROID_GAME_ID"},
                {"ZoneIdMenuiOS", ""},
                {"ZoneIdRuniOS", "resultIos"},
                {"ZoneIdMenuAndroid", ""},
                {"ZoneIdRunAndroid", "resultAndroid"}
            });

            d.Add("FIVE", new Dictionary<string, string>() {
                {"AppIDAndroid", "YOUR_FIVE_L10N_ANDROID_APP_ID"},
                {"SlotIDAndroid", "YOUR_FIVE_L10N_ANDROID_INTERSTITIAL_SLOT_ID"},
                {"SlotIDInFeedAndroid", "YOUR_FIVE_L10N_ANDROID_IN_FEED_SLOT_ID"},
                {"SlotIDW320H180Android", "YOUR_FIVE_L10N_ANDROID_W320_H180_SLOT_ID"}
            });

            d.Add("FOX", new Dictionary<string, string>() {
                {"PlacementIDAndroid", "YOUR_FOX_L10N_ANDROID_INTERSTITIAL_PLACEMENT_ID"},
                {"PlacementIDBannerAndroid", "YOUR_FOX_L10N_ANDROID_BANNER_PLACEMENT_ID"}
            });

            d.Add("AdfurikunMovieInterstitial", new Dictionary<string, string>() {
                {"ZoneIdMenuAndroid", "YOUR_ADFURIKUN_MOVIE_INTERSTITIAL_L10N_ANDROID_MENU_ID"},
                {"ZoneIdRunAndroid", "YOUR_ADFURIKUN_MOVIE_INTERSTITIAL_L10N_ANDROID_RUN_ID"},
                {"ZoneIdBattleAndroid", "YOUR_ADFURIKUN_MOVIE_INTERSTITIAL_L10N_ANDROID_BATTLE_ID"}
            });

            dict = d;
        }

        public override string GetApiUrl()
        {
            return ConfigGet("Url", "Api");
        }

        public override string GetCdnUrl()
        {
            return ConfigGet("Url", "CDN");
        }

        /// <summary>
        /// Picks a base address by language: Japanese uses the table entry, Spanish has a fixed
        /// address, and English or any other language falls through default to the English address.
        /// A query holding the player id, device name, OS string and app version is then appended.
        /// </summary>
        public override string GetInquiryUrl()
        {
            string url;
            switch(Util.L10nLangCode())
            {
                case LanguageSelectBase.Lang.Ja:
                    url = ConfigGet("Url", "Inquiry");
                    break;
                case LanguageSelectBase.Lang.Es:
                    url = "http://www.game.example/contact-es";
                    break;
                case LanguageSelectBase.Lang.En:
                default:
                    url = "http://www.game.example/contact-en";
                    break;
            }
            // Each value goes in as its ToString text. With player id 42, for example, the result
            // reads base?player-id=42&device=…&os=…&develop=… .
            var query = string.Format("player-id={0}&device={1}&os={2}&develop={3}", GameData.appPlayerId, DeviceInfo.GetDeviceName(SystemInfo.deviceModel), SystemInfo.operatingSystem, GameData.appVersion);
            return string.Format("{0}?{1}", url, query);
        }

        public override string GetFacebookPostImagePath()
        {
            // Only the Japanese path comes from the table; the others are hard-coded. All of them
            // are relative, so Config.Get prefixes the result with the CDN address.
            switch(Util.L10nLangCode())
            {
                case LanguageSelectBase.Lang.Ja:
                    return ConfigGet("Url", "FacebookPostImagePath");
                case LanguageSelectBase.Lang.Es:
                    return "img_es/facebook/post_image.png";
                case LanguageSelectBase.Lang.En:
                default:
                    return "img_en/facebook/post_image.png";
            }
        }
    }
    
    /// <summary>
    /// Development settings: the API and CDN addresses are templates whose {0} is filled with a
    /// server label. The label is chosen by a number saved in player preferences, so a debug build
    /// can switch servers while running.
    /// </summary>
    private class Dev : ConfigBase
    {
        public Dev() : base()
        {
            // Keys "0" to "9" map to server labels; the key is the number saved through ApiUrlSet.
            apiDomains = new Dictionary<string, string>
            {
				{"0", "shinchan-dev"},
				{"1", "shinchan-dev1"},
				{"2", "shinchan-dev2"},
				{"3", "shinchan-dev3"},
				{"4", "shinchan-dev4"},
				{"5", "shinchan-dev5"},
				{"6", "shinchan-dev6"},
				{"7", "shinchan-dev7"},
				{"8", "shinchan-dev8"},
				{"9", "shinchan-dev9"},
			};

            var d = new Dictionary<string, Dictionary<string, string>>();

            // Api and CDN hold a {0} placeholder and are meant to be filled; Config.Get routes
            // both keys through GetApiUrl and GetCdnUrl, which substitute the label.
            d.Add("Url", new Dictionary<string, string>() {
                {"Api", "http://{0}.dev.example/"},
                {"CDN", "http://{0}.dev.example/"},
                {"AppStore", "https://itunes.apple.com/us/app/idYOUR_APP_STORE_ID?l=ja&ls=1&mt=8"},
                {"GooglePlay", "https://play.google.com/store/apps/details?id=com.example.CrayonShinchan"},
                {"AssetBundlePath", "unity/assetbundle"},
                {"Official", "http://www.game.example/"},
                {"FacebookPostImagePath", "img/facebook/post_image.png"},
                {"Inquiry", "http://www.game.example/contact/"}
            });

            d.Add("Application", new Dictionary<string, string>() {
                {"Version", "2.3.0"},
                {"BattleEnable", "true"}
            });

            d.Add("Screen", new Dictionary<string, string>() {
                {"FixedWidth", "1136"},
                {"FixedHeight", "640"},
            });

            d.Add("AES", new Dictionary<string,string>() {
                {"Iv", "YOUR_AES_IV"},
                {"Key", "YOUR_AES_KEY"}
            });

            d.Add("FilePath", new Dictionary<string,string>() {
                {"Persistent", Application.persistentDataPath},
                {"Temp", Application.temporaryCachePath}
            });

            d.Add("Adfurikun", new Dictionary<string, string>() {
                {"iPhoneAppId", "YOUR_ADFURIKUN_IOS_APP_ID"},
                {"androidAppId", "YOUR_ADFURIKUN_ANDROID_APP_ID"},
                {"adSizeWidth", "640"},
                {"adSizeHeight", "150"}
            });

            d.Add("AdfurikunMovie", new Dictionary<string, string>() {
                {"AdIdiOS", "YOUR_ADFURIKUN_MOVIE_IOS_ID"},
                {"AdIdAndroid", "YOUR_ADFURIKUN_MOVIE_ANDROID_ID"},
                {"ZoneIdMenuiOS", "YOUR_ADFURIKUN_MOVIE_IOS_ID"},
                {"ZoneIdRuniOS", "YOUR_ADFURIKUN_MOVIE_IOS_ID"},
                {"ZoneIdMenuAndroid", "YOUR_ADFURIKUN_MOVIE_ANDROID_ID"},
                {"ZoneIdRunAndroid", "YOUR_ADFURIKUN_MOVIE_ANDROID_ID"}
            });

            d.Add("CaReward", new Dictionary<string, string>() {
                {"publicAppKey", "YOUR_CAREWARD_PUBLIC_APP_KEY"},
                {"m_ownerID", "0"},
                {"apiKey_iOS", "YOUR_CAREWARD_IOS_API_KEY"},
                {"apiKey_Android", "YOUR_CAREWARD_ANDROID_API_KEY"},
                {"mId_iOS", "0"},
                {"mId_Android", "0"},
                {"affiliateID", "00000"}
            });

            d.Add("VideoAds", new Dictionary<string, string>() {
                {"TestMode", "false"}
            });

            d.Add("AdColony", new Dictionary<string, string>() {
                {"AdIdiOS", "YOUR_ADCOLONY_IOS_APP_ID"},
                {"AdIdAndroid", "YOUR_ADCOLONY_ANDROID_APP_ID"},
                {"ZoneIdMenuiOS", "YOUR_ADCOLONY_IOS_MENU_ZONE_ID"},
                {"ZoneIdRuniOS", "YOUR_ADCOLONY_IOS_RUN_ZONE_ID"},
                {"ZoneIdMenuAndroid", "YOUR_ADCOLONY_ANDROID_MENU_ZONE_ID"},
                {"ZoneIdRunAndroid", "YOUR_ADCOLONY_ANDROID_RUN_ZONE_ID"}
            });

            d.Add("UnityAds", new Dictionary<string, string>() {
                {"AdIdiOS", "YOUR_UNITYADS_IOS_GAME_ID"},
                {"AdIdAndroid", "YOUR_UNITYADS_ANDROID_GAME_ID"},
                {"ZoneIdMenuiOS", ""},
                {"ZoneIdRuniOS", "resultIos"},
                {"ZoneIdMenuAndroid", ""},
                {"ZoneIdRunAndroid", "resultAndroid"}
            });

            d.Add("FIVE", new Dictionary<string, string>() {
                {"AppIDAndroid", "YOUR_FIVE_ANDROID_APP_ID"},
                {"SlotIDAndroid", "YOUR_FIVE_ANDROID_INTERSTITIAL_SLOT_ID"},
                {"SlotIDInFeedAndroid", "YOUR_FIVE_ANDROID_IN_FEED_SLOT_ID"},
                {"SlotIDW320H180Android", "YOUR_FIVE_ANDROID_W320_H180_SLOT_ID"}
            });

            d.Add("FOX", new Dictionary<string, string>() {
                {"PlacementIDAndroid", "YOUR_FOX_ANDROID_INTERSTITIAL_PLACEMENT_ID"},
                {"PlacementIDBannerAndroid", "YOUR_FOX_ANDROID_BANNER_PLACEMENT_ID"}
            });

            d.Add("AdfurikunMovieInterstitial", new Dictionary<string, string>() {
                {"ZoneIdMenuAndroid", "YOUR_ADFURIKUN_MOVIE_INTERSTITIAL_ANDROID_MENU_ID"},
                {"ZoneIdRunAndroid", "YOUR_ADFURIKUN_MOVIE_INTERSTITIAL_ANDROID_RUN_ID"},
                {"ZoneIdBattleAndroid", "YOUR_ADFURIKUN_MOVIE_INTERSTITIAL_ANDROID_BATTLE_ID"}
            });

            dict = d;
        }

        /// <summary>
        /// Read from player preferences on every access, so a number saved with ApiUrlSet takes
        /// effect on the next address request without rebuilding the singleton.
        /// </summary>
        private string devNo
        {
            get
            {
                if(GamePlayerPrefs.KeyExists(GamePlayerPrefs.DebugApiUrl))
                {
                    return GamePlayerPrefs.Get(GamePlayerPrefs.DebugApiUrl);
                }
                else
                {
                    // With nothing saved the number is "9", which is a key in apiDomains.
                    return "9";
                }
            }
        }

        private Dictionary<string, string> apiDomains;

        /// <summary>
        /// Resolves the saved number to a label. A saved "3" selects the entry under "3", nothing
        /// saved gives the entry under "9", and a saved "12" or any other non-key text falls back
        /// to the entry under "1".
        /// </summary>
        private string GetApiDomain()
        {
            // devNo is read twice on this path, so preferences are queried twice per call.
            if (!apiDomains.ContainsKey(devNo))
            {
                return apiDomains["1"];
            }
            return apiDomains[devNo];
        }

        /// <summary>
        /// With "3" saved, for example, the template's {0} becomes the label stored under "3". API
        /// and CDN resolve through the same GetApiDomain call path, so they point at the same
        /// server.
        /// </summary>
        public override string GetApiUrl() {
            return string.Format(ConfigGet("Url", "Api"), GetApiDomain());
        }

        public override string GetCdnUrl()
        {
            return string.Format(ConfigGet("Url", "CDN"), GetApiDomain());
        }

        public override string GetInquiryUrl()
        {
            return ConfigGet("Url", "Inquiry");
        }

        public override string GetFacebookPostImagePath()
        {
            return ConfigGet("Url", "FacebookPostImagePath");
        }

        /// <summary>
        /// Returns the raw saved text, or "9", even when that text is not a key and the addresses
        /// used the "1" fallback.
        /// </summary>
        public override string GetDevNo()
        {
            return devNo;
        }
    }

    /// <summary>
    /// The environment is chosen once in the private constructor, and every static entry point
    /// reads through it.
    /// </summary>
    private ConfigBase config_;

    /// <summary>
    /// Marked volatile so that the unlocked null check sees a fully constructed instance published
    /// by another thread.
    /// </summary>
    private static volatile Config instance__;
    private static object syncRoot__ = new object();

    /// <summary>
    /// Double-checked locking: the outer test skips the lock once the instance exists, and the
    /// inner test stops two threads that both saw null from each building one.
    /// </summary>
    private static Config instance {
        get {
            if(instance__ == null) {
                lock(syncRoot__) {
                    if(instance__ == null) {
                        instance__ = new Config();
                    }
                }
            }
            return instance__;
        }
    }

    private Config()
    {
        // Debug here is the project's own static class, whose isDebugBuild field copies Unity's
        // flag; the choice is made once and kept for the life of the static instance.
        if(Debug.isDebugBuild)
        {
            config_ = new Dev();
        }
        else
        {
            config_ = new Prod();
        }
    }
    
    /// <summary>
    /// Url requests for Api, CDN, AssetBundle, FacebookPostImagePath and Inquiry go through the
    /// environment's methods; other Url parameters and all other sections are plain lookups. A null
    /// dictionaryName throws NullReferenceException at Equals, and so does a null paramName inside
    /// the Url branch.
    /// </summary>
    public static string Get (string dictionaryName, string paramName)
    {
        if(dictionaryName.Equals("Url"))
        {
            if(paramName.Equals("Api"))
            {
                return instance.config_.GetApiUrl();
            }
            else if(paramName.Equals("CDN"))
            {
                return instance.config_.GetCdnUrl();
            }
            else if(paramName.Equals("AssetBundle"))
            {
                // AssetBundle is not a stored key: it is the CDN address followed by
                // AssetBundlePath, so in Dev it follows the selected server.
                return string.Format("{0}{1}", instance.config_.GetCdnUrl(), instance.config_.ConfigGet(dictionaryName, "AssetBundlePath"));
            }
            else if(paramName.Equals("FacebookPostImagePath"))
            {
                // The image path is relative, so it is prefixed with the CDN address; in ProdL10n
                // the path itself also changes with the language.
                return string.Format("{0}{1}", instance.config_.GetCdnUrl(), instance.config_.GetFacebookPostImagePath());
            }
            else if(paramName.Equals("Inquiry"))
            {
                return instance.config_.GetInquiryUrl();
            }
            else
            {
                // Other Url keys, such as Official or AppStore, are stored complete and returned
                // unchanged.
                return instance.config_.ConfigGet(dictionaryName, paramName);
            }
        }
        else
        {
            return instance.config_.ConfigGet(dictionaryName, paramName);
        }
    }
    
    /// <summary>
    /// Parses the stored string with int.Parse: "1136" gives 1136. A non-numeric value such as
    /// "true" throws FormatException, and a missing key throws KeyNotFoundException.
    /// </summary>
    public static int GetInt (string dictionaryName, string paramName)
    {
        return int.Parse(instance.config_.ConfigGet(dictionaryName, paramName));
    }

    /// <summary>
    /// Saves the server number only in debug builds; in release builds the call does nothing. The
    /// value is not checked here, and in Dev an unknown number later falls back to key "1".
    /// </summary>
    public static void ApiUrlSet(string value)
    {
        if(Debug.isDebugBuild)
        {
            GamePlayerPrefs.Save(GamePlayerPrefs.DebugApiUrl, value);
        }
    }

    /// <summary>
    /// Release builds return an empty string without consulting the environment; debug builds
    /// return Dev's saved number, or "9".
    /// </summary>
    public static string GetDevNo()
    {
        if(!Debug.isDebugBuild)
        {
            return string.Empty;
        }
        return instance.config_.GetDevNo();
    }
}
