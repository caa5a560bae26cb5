/*
 * Supplies atlas name mappings for downloaded asset bundles to the AtlasLoaderBase machinery, with
 * none defined from Resources. For each bundle version, LoaderFactory builds a dictionary from an
 * atlas path to a name, both derived from the bundle's type and number, and passes it to
 * CreateLoader.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定義した Atlas を InputAtlas にマッチさせます
/// </summary>
public class DownloadAtlasSettings : AtlasLoaderBase
{
    protected override Dictionary<string, string> GetAtlasFromResources()
    {
        // No atlas mapping is defined from Resources for this loader.
        return null;
    }
    
    /// <summary>
    /// AtlasLoader の作成
    /// </summary>
    protected override Loader LoaderFactory(AssetBundleVersion abv)
    {
        switch (abv.type_id) {
        case AssetBundleVersion.TYPE.CosplayImage:
            // A CosplayImage with no 12 maps "Atlas/Cosplay/Cosplay_12" and
            // "Atlas/Cosplay/Cosplay_12_Gr" both to "cosplay_12", and
            // "Atlas/Cosplay/Cosplay_12_Ico" to "cosplay_12_ico".
            return CreateLoader (abv, new Dictionary<string, string> {
                { "Atlas/Cosplay/Cosplay_" + abv.no, "cosplay_" + abv.no },
                { "Atlas/Cosplay/Cosplay_" + abv.no + "_Gr", "cosplay_" + abv.no },
                { "Atlas/Cosplay/Cosplay_" + abv.no + "_Ico", "cosplay_" + abv.no + "_ico" }
            });

        case AssetBundleVersion.TYPE.SupporterImage:
            return CreateLoader (abv, new Dictionary<string, string> {
                { "Atlas/Supporter/Supporter_" + abv.no, "supporter_" + abv.no },
                { "Atlas/Supporter/Supporter_" + abv.no + "_Ico", "supporter_" + abv.no + "_ico" }
            });

        case AssetBundleVersion.TYPE.AdultHiroshiImage:
            // The three adult types share one pattern and differ only in the fixed number;
            // AdultHiroshiImage no 5 maps "Atlas/Adult/AdultAtlas_1000_5_Ico" to
            // "adult_1000_5_ico" and the _Ico_Gr path to "adult_1000_5_ico_gr".
            return CreateLoader (abv, new Dictionary<string, string> {
                { string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico", 1000, abv.no), string.Format ("adult_{0}_{1}_ico", 1000, abv.no) },
                { string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico_Gr", 1000, abv.no), string.Format ("adult_{0}_{1}_ico_gr", 1000, abv.no) }
            });

        case AssetBundleVersion.TYPE.AdultMisaeImage:
            return CreateLoader (abv, new Dictionary<string, string> {
                { string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico", 2000, abv.no), string.Format ("adult_{0}_{1}_ico", 2000, abv.no) },
                { string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico_Gr", 2000, abv.no), string.Format ("adult_{0}_{1}_ico_gr", 2000, abv.no) }
            });

        case AssetBundleVersion.TYPE.AdultActionKamenImage:
            return CreateLoader (abv, new Dictionary<string, string> {
                { string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico", 3000, abv.no), string.Format ("adult_{0}_{1}_ico", 3000, abv.no) },
                { string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico_Gr", 3000, abv.no), string.Format ("adult_{0}_{1}_ico_gr", 3000, abv.no) }
            });
        }
        // Any other bundle type gets no loader.
        return null;
    }
}
