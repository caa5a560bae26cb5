using System.Collections.Generic;

/// <summary>
/// A row of the asset_bundle_version master: one asset bundle on the CDN, its kind and number,
/// and the version and checksum to load.
/// </summary>
public class AssetBundleVersion
{
    public enum TYPE
    {
        L10nImage = 1,
        L10nLang,
        L10nLang2,
        L10nMenu,
        L10nModal,
        L10nBargainImage,
        L10nBattleImage,
        L10nEventMissionImage,
        L10nGachaImage,
        L10nItemImage,
        L10nMissionImage,
        L10nRankingImage,
        L10nResultImage,
        L10nSessionImage,
        L10nSkillImage,
        L10nYellImage,
        CosplayImage,
        AdultHiroshiImage,
        AdultMisaeImage,
        AdultActionKamenImage,
        SupporterImage,
    }

    public TYPE type_id;
    public int no;
    public string bundle_name;
    public int version;
    public int checksum;

    public static explicit operator AssetBundleVersion(Dictionary<string, string> row)
    {
        if (row == null)
        {
            return null;
        }
        return new AssetBundleVersion
        {
            type_id = (TYPE)int.Parse(row["type_id"]),
            no = int.Parse(row["no"]),
            bundle_name = row["bundle_name"],
            version = int.Parse(row["version"]),
            checksum = int.Parse(row["checksum"]),
        };
    }
}
