// Stand-in for the game's server: answers in process each request that the engine's WWW hands it
// for the configured API URL (Config "Url"/"Api" followed by the API's name), from its own small
// state; the master tables, the new player's values and its word lists come from master.json
// beside this file. It is the CDN too: an asset bundle download gets a bundle of placeholder assets
// named as master.json's asset_bundles lists them, each texture with its sprites. Nothing goes on
// the network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Api;
using Conversion;
using GalmeNo.API;
using UnityEngine;

public class GameServer : IWebHost
{
    /// <summary>The message while purchases are stopped; empty means not in maintenance.</summary>
    public string purchaseMaintenance = string.Empty;
    /// <summary>While not 0, every request fails with this code and failMessage, as in maintenance
    /// (ServerMaintenacne) or when the app or the master must be updated.</summary>
    public long failCode;
    public string failMessage = string.Empty;
    /// <summary>The TV relation event (master.json's tv_relation); a test may move its dates.</summary>
    public readonly Dictionary<string, object> tvRelation;
    /// <summary>The gachas (master.json's gacha); a test may move their dates.</summary>
    public readonly List<Dictionary<string, object>> gachas;
    /// <summary>The ResearchLog entries received, each the request's parameters.</summary>
    public readonly List<Dictionary<string, object>> researchLogs = new List<Dictionary<string, object>>();
    /// <summary>The asset bundles the CDN handed out, in order.</summary>
    public readonly List<AssetBundle> bundlesServed = new List<AssetBundle>();
    /// <summary>The CDN's bundles (master.json's asset_bundles: each asset with its sprites); a test may take one away.</summary>
    public readonly Dictionary<string, object> bundles;
    /// <summary>Seconds the server's clock runs ahead of the machine's; a test may move it past a limit.</summary>
    public long clockAhead;

    static string dataText;
    readonly Dictionary<string, object> data;
    readonly Dictionary<long, Dictionary<string, object>> players = new Dictionary<long, Dictionary<string, object>>();
    readonly HashSet<string> usedOrders = new HashSet<string>();
    long nextPlayerId = 100001;
    readonly System.Random random = new System.Random();

    /// <summary>The APIs answered before the player is known.</summary>
    static readonly RequestApi[] open = { RequestApi.Login, RequestApi.Register, RequestApi.NgWord, RequestApi.LocalizeTerms,
        RequestApi.MasterServer, RequestApi.LegalInfo, RequestApi.MaintenanceStatus, RequestApi.ResearchLog };

    public GameServer()
    {
        data = Fresh();
        tvRelation = (Dictionary<string, object>)data["tv_relation"];
        gachas = ((List<object>)data["gacha"]).Cast<Dictionary<string, object>>().ToList();
        bundles = (Dictionary<string, object>)data["asset_bundles"];
    }

    /// <summary>A new copy of master.json's content.</summary>
    static Dictionary<string, object> Fresh()
    {
        if (dataText == null)
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null && dataText == null; d = d.Parent)
            {
                string file = Path.Combine(d.FullName, "stubs", "GameServer", "master.json");
                if (File.Exists(file)) dataText = File.ReadAllText(file);
            }
        }
        return (Dictionary<string, object>)Json.Decode(dataText);
    }

    public void Answer(WWW request)
    {
        string root = Config.Get("Url", "Api");
        string cdn = Config.Get("Url", "AssetBundle") + "/";
        if (request.url.StartsWith(cdn)) { Bundle(request, request.url.Substring(cdn.Length)); return; }
        RequestApi api = default(RequestApi);
        bool named = request.url.StartsWith(root) && Enum.TryParse(request.url.Substring(root.Length), out api);
        // The CDN's files and bundles (on the API's host in development) are blank placeholders.
        if (!named && request.url.StartsWith(Config.Get("Url", "CDN"))) { request.assetBundle = new AssetBundle(Path.GetFileName(request.url)); return; }
        if (!request.url.StartsWith(root)) { request.error = "Cannot resolve destination host"; return; }
        if (!named) { request.error = "404 Not Found"; return; }
        var param = Json.Decode(Encoding.UTF8.GetString(request.postData ?? new byte[0])) as Dictionary<string, object> ?? new Dictionary<string, object>();
        string id;
        long playerId;
        Dictionary<string, object> player = null;
        if (request.requestHeaders.TryGetValue("Player-Id", out id) && long.TryParse(id, out playerId)) players.TryGetValue(playerId, out player);
        Dictionary<string, object> reply = failCode != 0 ? new Dictionary<string, object> { { "code", failCode }, { "failed_mes", failMessage } }
            : player == null && !open.Contains(api) ? Fail(ErrorCode.UndefinedUuId) : Handle(api, param, player);
        if (!reply.ContainsKey("code")) reply["code"] = ErrorCode.Success;
        request.text = JsonSerializer.Serialize(reply);
    }

    void Bundle(WWW request, string name)
    {
        object assets;
        if (!bundles.TryGetValue(name, out assets)) { request.error = "404 Not Found"; return; }
        var listed = (Dictionary<string, object>)assets;
        request.assetBundle = new AssetBundle(name, listed.Keys.ToArray());
        foreach (var asset in listed) request.assetBundle.sprites[Path.GetFileNameWithoutExtension(asset.Key)] = ((List<object>)asset.Value).Select(s => s.ToString()).ToArray();
        bundlesServed.Add(request.assetBundle);
    }

    Dictionary<string, object> Handle(RequestApi api, Dictionary<string, object> param, Dictionary<string, object> player)
    {
        switch (api)
        {
            case RequestApi.Login:
                return LoginReply(player ?? NewPlayer(string.Empty));
            case RequestApi.Register:
                string userName = Text(param, "userName");
                if (HasNgWord(userName)) return Fail(ErrorCode.UserRegisterNgWordReject);
                if (userName.Length == 0 || userName.Length > 10) return Fail(ErrorCode.UserRegisterNameLengthOver);
                var registered = NewPlayer(userName);
                registered["ralbenor_id"] = string.Format("RB{0:D4}", registered["user_id"]);
                return new Dictionary<string, object> { { "player_id", registered["player_id"] } };
            case RequestApi.NgWord:
                return HasNgWord(Text(param, "word")) ? Fail(ErrorCode.NgWordReject) : new Dictionary<string, object>();
            case RequestApi.LocalizeTerms:
                return new Dictionary<string, object> { { "terms", data["terms"] } };
            case RequestApi.MasterServer:
                return new Dictionary<string, object> { { "master", data["master"] } };
            case RequestApi.LegalInfo:
                return new Dictionary<string, object>((Dictionary<string, object>)data["legal"]);
            case RequestApi.MaintenanceStatus:
                return new Dictionary<string, object> { { "message", Text(param, "pattern") == "1" ? purchaseMaintenance : string.Empty } };
            case RequestApi.ResearchLog:
                researchLogs.Add(param);
                return new Dictionary<string, object>();
            case RequestApi.ItemBuy:
                return ItemBuy(param, player);
            case RequestApi.ConsumeCoin:
                return ConsumeCoin(param, User(player));
            case RequestApi.FriendSearch:
                var found = players.Values.Where(p => Text(param, "type") == "player_id" && p["player_id"].ToString() == Text(param, "param"));
                return new Dictionary<string, object> { { "users", found.Take(int.Parse(Text(param, "limit"))).Select(Summary).ToList() } };
            case RequestApi.FriendRequest:
                var others = players.Values.Where(p => p != player && UserIds(param).Contains((long)p["user_id"])).ToList();
                foreach (var other in others) { SetFriend(player, other, true); SetFriend(other, player, true); }
                return new Dictionary<string, object> { { "user_details", others.Select(Summary).ToList() } };
            case RequestApi.FriendUpdate:
                if (Text(param, "type") != "remove") return Fail(ErrorCode.RequestParamIllegal);
                foreach (var other in players.Values.Where(p => UserIds(param).Contains((long)p["user_id"])).ToList()) { SetFriend(player, other, false); SetFriend(other, player, false); }
                return new Dictionary<string, object>();
            case RequestApi.FriendInquiry:
                return new Dictionary<string, object> { { Key.Friend, User(player)[Key.Friend] }, { "rival_list", Rivals(player) } };
            case RequestApi.GalaxyUfoPoints:
                return new Dictionary<string, object> { { "ufo_points", data["ufo_points"] } };
            case RequestApi.GetSupporterLevel:
                return SupporterLevel(int.Parse(Text(param, "id")), int.Parse(Text(param, "level")));
            case RequestApi.GetTVRelationData:
                var tv = new Dictionary<string, object>(tvRelation);
                tv["relate_level"] = player["relate_level"];
                return tv;
            case RequestApi.StartTVRelation:
                player["relate_level"] = Math.Max(1L, (long)player["relate_level"]);
                return new Dictionary<string, object> { { "relate_level", player["relate_level"] } };
            case RequestApi.SetTVRelationLevel:
                long max = Convert.ToInt64(tvRelation["max_relate_level"]);
                if (Text(param, "recognized_file").Length > 0) player["relate_level"] = Math.Min(max, (long)player["relate_level"] + 1);
                return new Dictionary<string, object> { { "relate_level", player["relate_level"] } };
            case RequestApi.GachaInfo:
                var shown = gachas.FirstOrDefault(g => Text(g, "gacha_type") == Text(param, "gachaType"));
                return shown == null ? Fail(ErrorCode.RequestParamIllegal) : new Dictionary<string, object> { { "gachaUserData", GachaUserData(shown, player) } };
            case RequestApi.GachaDetail:
                return new Dictionary<string, object> { { "prize", Prizes(Text(param, "gachaId")).Select(p => (object)new Dictionary<string, object> {
                    { "itemId", p["item_id"] }, { "kind", p["kind"] }, { "itemNum", p["item_num"] }, { "recommend", p["recommend"] } }).ToList() } };
            case RequestApi.GachaExec:
                return GachaExec(param, player);
        }
        return Fail(ErrorCode.ApiFormatIllegal);
    }

    static Dictionary<string, object> Fail(long code)
    {
        return new Dictionary<string, object> { { "code", code }, { "failed_mes", "error " + code } };
    }

    static string Text(Dictionary<string, object> param, string key)
    {
        object value;
        return param.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
    }

    static Dictionary<string, object> User(Dictionary<string, object> player)
    {
        return (Dictionary<string, object>)player["user"];
    }

    Dictionary<string, object> NewPlayer(string name)
    {
        var player = (Dictionary<string, object>)Fresh()["new_player"];
        long id = nextPlayerId++;
        player["player_id"] = id;
        player["user_id"] = id - 100000;
        player["name"] = name;
        player["relate_level"] = 0L;
        player["ralbenor_id"] = string.Empty;
        // The coin bonus of master.json runs three days from the player's start.
        ((Dictionary<string, object>)player["additional"])["CoinAdditionLimit"] = Now() + 3 * 24 * 3600;
        players[id] = player;
        return player;
    }

    /// <summary>The login's reply; its isCoinAddition is whether the player's coin bonus runs now.</summary>
    Dictionary<string, object> LoginReply(Dictionary<string, object> player)
    {
        var reply = new Dictionary<string, object>();
        foreach (string key in new[] { "player_id", "user_id", "ralbenor_id", "user", "event_mission", "ad" }) reply[key] = player[key];
        reply["additional"] = new Dictionary<string, object>((Dictionary<string, object>)player["additional"]) { ["isCoinAddition"] = CoinAdditionRuns(player) };
        return reply;
    }

    long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + clockAhead;
    }

    /// <summary>Whether the player's coin bonus runs: it is on and its CoinAdditionLimit has not passed.</summary>
    bool CoinAdditionRuns(Dictionary<string, object> player)
    {
        var additional = (Dictionary<string, object>)player["additional"];
        return Convert.ToBoolean(additional["isCoinAddition"]) && Now() < Convert.ToInt64(additional["CoinAdditionLimit"]);
    }

    bool HasNgWord(string text)
    {
        return ((List<object>)data["ng_words"]).Any(w => text.Contains(w.ToString()));
    }

    static void Add(Dictionary<string, object> user, string key, long amount)
    {
        user[key] = Convert.ToInt64(user[key]) + amount;
        user[Key.CoinSum] = Convert.ToInt64(user[Key.CoinPurchase]) + Convert.ToInt64(user[Key.CoinGive]);
    }

    static Dictionary<string, object> Coins(Dictionary<string, object> user)
    {
        var reply = new Dictionary<string, object>();
        foreach (string key in new[] { Key.CoinPurchase, Key.CoinGive, Key.CoinSum, Key.Medal }) reply[key] = user[key];
        return reply;
    }

    Dictionary<string, object> Row(string table, string column, string value)
    {
        return ((List<object>)((Dictionary<string, object>)data["master"])[table]).Cast<Dictionary<string, object>>()
            .FirstOrDefault(r => r[column].ToString() == value);
    }

    /// <summary>
    /// A receipt is the store's purchase data ({"productId", "orderId"}); its hash must be the MD5
    /// of the receipt and the salt, and each order is granted once. While the coin bonus runs, a
    /// pack in CoinAdditionAmount gives its amount too.
    /// </summary>
    Dictionary<string, object> ItemBuy(Dictionary<string, object> param, Dictionary<string, object> player)
    {
        var user = User(player);
        string receipt = Text(param, "receipt_data");
        string hash = string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(receipt + ".RECEIPT_HASH_SALT")).Select(b => b.ToString("x2")));
        var purchase = Json.Decode(receipt) as Dictionary<string, object>;
        if (purchase == null || !hash.Equals(Text(param, "receipt_hash"), StringComparison.OrdinalIgnoreCase)) return Fail(ErrorCode.ReceiptItemBuyValidationFailed);
        Dictionary<string, object> pack = Row("payment_coin", "product_id", Text(purchase, "productId"));
        if (pack == null) return Fail(ErrorCode.ReceiptItemBuyNotFound);
        if (!usedOrders.Add(Text(purchase, "orderId"))) return Fail(ErrorCode.ReceiptItemBuyRepugnant);
        Add(user, Key.CoinPurchase, Convert.ToInt64(pack["coin_num"]));
        if (CoinAdditionRuns(player))
        {
            Add(user, Key.CoinGive, ((List<object>)((Dictionary<string, object>)player["additional"])["CoinAdditionAmount"]).Cast<Dictionary<string, object>>()
                .Where(a => a["payment_coin_id"].ToString() == pack["id"].ToString()).Sum(a => Convert.ToInt64(a["amount"])));
        }
        return Coins(user);
    }

    /// <summary>
    /// Buys coin_item "id" with coins, the given coins spent before the bought ones.
    /// </summary>
    Dictionary<string, object> ConsumeCoin(Dictionary<string, object> param, Dictionary<string, object> user)
    {
        Dictionary<string, object> item = Row("coin_item", "id", Text(param, "id"));
        if (item == null) return Fail(ErrorCode.RequestParamIllegal);
        long price = Convert.ToInt64(item["coin_price"]);
        if (Convert.ToInt64(user[Key.CoinSum]) < price) return Fail(ErrorCode.RequestParamIllegal);
        long fromGive = Math.Min(price, Convert.ToInt64(user[Key.CoinGive]));
        Add(user, Key.CoinGive, -fromGive);
        Add(user, Key.CoinPurchase, fromGive - price);
        user[Key.Medal] = Convert.ToInt64(user[Key.Medal]) + Convert.ToInt64(item["num"]);
        return Coins(user);
    }

    List<Dictionary<string, object>> Prizes(string gachaId)
    {
        return ((List<object>)data["gacha_prize"]).Cast<Dictionary<string, object>>().Where(p => p["gacha_id"].ToString() == gachaId).ToList();
    }

    static long Drawn(Dictionary<string, object> player, Dictionary<string, object> gacha)
    {
        object drawn;
        return player.TryGetValue("gacha_drawn_" + gacha["gacha_id"], out drawn) ? (long)drawn : 0;
    }

    /// <summary>
    /// The gacha as the player sees it: the draws left of its limit, a many draw of up to
    /// many_count of them at the single price each, and whether the player's medals (a medal gacha)
    /// or coins pay a single and a many draw.
    /// </summary>
    static Dictionary<string, object> GachaUserData(Dictionary<string, object> gacha, Dictionary<string, object> player)
    {
        long price = Convert.ToInt64(gacha["price"]);
        long last = Convert.ToInt64(gacha["limit_count"]) - Drawn(player, gacha);
        long many = Math.Min(Convert.ToInt64(gacha["many_count"]), last);
        long wallet = Convert.ToInt64(User(player)[Text(gacha, "gacha_type") == "1" ? Key.Medal : Key.CoinSum]);
        return new Dictionary<string, object> {
            { "gachaId", gacha["gacha_id"] }, { "gachaTitle", gacha["title"] }, { "gachaPrice", price }, { "gachaManyPrice", price * many },
            { "gachaPurchasePrice", gacha["purchase_price"] }, { "gachaLastCount", last }, { "gachaManyLastCount", many },
            { "isGachaPriceExec", last > 0 && wallet >= price }, { "isGachaManyPriceExec", many > 1 && wallet >= price * many },
            { "startDate", gacha["start_date"] }, { "endDate", gacha["end_date"] } };
    }

    /// <summary>
    /// Draws once (gachaTypeExec 0, or 2 for a purchase draw) or the many draw's count (1), each a
    /// prize by its weight. A medal gacha takes medals; else a purchase draw takes purchased coins
    /// and the others coins, the given ones first. A drawn costume is new at level 1 or goes up a
    /// level, up to its max.
    /// </summary>
    Dictionary<string, object> GachaExec(Dictionary<string, object> param, Dictionary<string, object> player)
    {
        var gacha = gachas.FirstOrDefault(g => Text(g, "gacha_id") == Text(param, "gachaId"));
        if (gacha == null) return Fail(ErrorCode.RequestParamIllegal);
        var user = User(player);
        var shown = GachaUserData(gacha, player);
        string exec = Text(param, "gachaTypeExec");
        bool medal = Text(gacha, "gacha_type") == "1";
        long count = exec == "1" ? (long)shown["gachaManyLastCount"] : 1;
        long price = exec == "1" ? (long)shown["gachaManyPrice"] : Convert.ToInt64(gacha[exec == "2" ? "purchase_price" : "price"]);
        if (count < 1 || (long)shown["gachaLastCount"] < count) return Fail(medal ? ErrorCode.GachaMedalComplete : ErrorCode.GachaCoinComplete);
        if (Convert.ToInt64(user[medal ? Key.Medal : exec == "2" ? Key.CoinPurchase : Key.CoinSum]) < price) return Fail(medal ? ErrorCode.GachaMedalMinus : ErrorCode.GachaCoinMinus);
        if (medal)
        {
            user[Key.Medal] = Convert.ToInt64(user[Key.Medal]) - price;
        }
        else
        {
            long fromGive = exec == "2" ? 0 : Math.Min(price, Convert.ToInt64(user[Key.CoinGive]));
            Add(user, Key.CoinGive, -fromGive);
            Add(user, Key.CoinPurchase, fromGive - price);
        }
        var prizes = Prizes(gacha["gacha_id"].ToString());
        var results = new List<object>();
        for (long i = 0; i < count; i++) results.Add(Draw(user, prizes));
        player["gacha_drawn_" + gacha["gacha_id"]] = Drawn(player, gacha) + count;
        var reply = Coins(user);
        reply[Key.Card] = user[Key.Card];
        reply["gachaType"] = gacha["gacha_type"];
        reply["gachaUserData"] = GachaUserData(gacha, player);
        reply["gachaResult"] = results;
        return reply;
    }

    Dictionary<string, object> Draw(Dictionary<string, object> user, List<Dictionary<string, object>> prizes)
    {
        long roll = random.NextInt64(prizes.Sum(p => Convert.ToInt64(p["weight"])));
        var prize = prizes.First(p => (roll -= Convert.ToInt64(p["weight"])) < 0);
        var cards = (List<object>)user[Key.Card];
        var card = cards.Cast<Dictionary<string, object>>().FirstOrDefault(c => c["id"].ToString() == prize["item_id"].ToString());
        long level = card == null ? 0 : Convert.ToInt64(card["lv"]);
        if (card == null) cards.Add(card = new Dictionary<string, object> { { "id", prize["item_id"] } });
        card["lv"] = Math.Min(level + 1, Convert.ToInt64(Row("cosplay_base", "card_id", prize["item_id"].ToString())["max_lv"]));
        return new Dictionary<string, object> { { "cosplayId", prize["item_id"] }, { "level", level }, { "levelAfter", card["lv"] }, { "isNew", level == 0 } };
    }

    static List<long> UserIds(Dictionary<string, object> param)
    {
        return Regex.Matches(Text(param, "user_ids"), @"\d+").Select(m => long.Parse(m.Value)).ToList();
    }

    static Dictionary<string, object> Summary(Dictionary<string, object> player)
    {
        return new Dictionary<string, object> { { "player_id", player["player_id"] }, { "user_id", player["user_id"] },
            { "name", player["name"] }, { "equip_card_id", User(player)[Key.EquipCardID] }, { "hi_point", 0 } };
    }

    /// <summary>
    /// The player's friends as the rivals of a run: each runs in its equipped cosplay and stands at
    /// its best point.
    /// </summary>
    static List<object> Rivals(Dictionary<string, object> player)
    {
        return ((List<object>)User(player)[Key.Friend]).Cast<Dictionary<string, object>>().Select(f => (object)new Dictionary<string, object> {
            { "name", f["name"] }, { "cosplay_id", f["equip_card_id"] }, { "x", f["hi_point"] } }).ToList();
    }

    /// <summary>
    /// Puts the other player on the player's friend list, or takes them off; the stand-in's players
    /// take a friend request at once.
    /// </summary>
    static void SetFriend(Dictionary<string, object> player, Dictionary<string, object> other, bool friends)
    {
        var list = (List<object>)User(player)[Key.Friend];
        list.RemoveAll(f => ((Dictionary<string, object>)f)["friend_user_id"].Equals(other["user_id"]));
        if (!friends) return;
        var entry = Summary(other);
        entry["friend_user_id"] = other["user_id"];
        list.Add(entry);
    }

    /// <summary>
    /// The effect parameters of a supporter at a level: each effect slot the supporter has gets
    /// the level as its parameter, and a level costs 100 medals a level.
    /// </summary>
    Dictionary<string, object> SupporterLevel(int characterId, int level)
    {
        Dictionary<string, object> supporter = Row("supporter_base", "character_id", characterId.ToString());
        Dictionary<string, object> effect = Row("supporter_effect", "character_id", characterId.ToString());
        if (supporter == null || effect == null) return Fail(ErrorCode.OtomoLvNotFound);
        int max = Convert.ToInt32(supporter["max_lv"]);
        Func<int, Dictionary<string, object>> status = lv => {
            var s = new Dictionary<string, object> { { "price", lv * 100 } };
            for (int i = 1; i <= 6; i++) if (Convert.ToInt32(effect["effect" + i]) > 0) s["effect" + i + "_param"] = lv;
            return s;
        };
        var reply = new Dictionary<string, object> { { "current", status(level) }, { "max", status(max) } };
        if (level < max) reply["next"] = status(level + 1);
        return reply;
    }
}
