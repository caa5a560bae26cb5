using GalmeNo.API;

namespace Api
{
    /// <summary>
    /// Names of the player's values in the server's replies and in GameData.userData.
    /// </summary>
    public static class Key
    {
        public const string Card = "card";
        public const string EquipCardID = "equip_card_id";
        public const string EquipCardLevel = "equip_card_lv";
        public const string MutateCardID = "mutate_card_id";
        public const string MutateCardLevel = "mutate_card_lv";
        public const string Mutated = "mutated";
        public const string Character = "character";
        public const string EquipCharacterID = "equip_character_id";
        public const string EquipCharacterLevel = "equip_character_lv";
        public const string CoinSum = "coin_sum";
        public const string CoinPurchase = "coin_purchase";
        public const string CoinGive = "coin_give";
        public const string Medal = "medal";
        public const string InquiryPermit = "inquiry_permit";
        public const string Friend = "friend";
        public const string MissionExtraOpen = "mission_extra_open";
    }

    /// <summary>
    /// The server's APIs; the name is the last part of the request URL.
    /// </summary>
    public enum RequestApi
    {
        Login,
        Register,
        NgWord,
        LocalizeTerms,
        MasterServer,
        LegalInfo,
        MaintenanceStatus,
        ItemBuy,
        ConsumeCoin,
        DebugUpdate,
        ResearchLog,
        FriendSearch,
        FriendRequest,
        FriendUpdate,
        FriendInquiry,
        GalaxyUfoPoints,
        GetSupporterLevel,
        GetTVRelationData,
        StartTVRelation,
        SetTVRelationLevel,
        GachaInfo,
        GachaDetail,
        GachaExec,
    }

    /// <summary>
    /// The result codes a request can fail with; the values are those of ErrorCode.
    /// </summary>
    public enum FailedCode : long
    {
        Success = ErrorCode.Success,
        ReceiptItemBuyServerError = ErrorCode.ReceiptItemBuyServerError,
        ReceiptItemBuyValidationFailed = ErrorCode.ReceiptItemBuyValidationFailed,
        ReceiptItemBuyNotFound = ErrorCode.ReceiptItemBuyNotFound,
        ReceiptItemBuyRepugnant = ErrorCode.ReceiptItemBuyRepugnant,
        NgWordReject = ErrorCode.NgWordReject,
    }
}
