/*
 * Chooses, for each bundle type, which Resources atlas prefabs the bundle's textures replace,
 * building both prefab paths and atlas names from the bundle's number. Types without a case here,
 * such as the L10n ones, get no loader, and the base class skips them.
 */
using System.Collections.Generic;

public class AtlasSettings : AtlasLoaderBase
{
	protected override Loader LoaderFactory(AssetBundleVersion abv)
	{
		switch (abv.type_id) {
		// For no = 5, the prefabs Cosplay_5 and Cosplay_5_Gr both map to cosplay_5, so one texture
		// fills both, and Cosplay_5_Ico maps to cosplay_5_ico.
		case AssetBundleVersion.TYPE.CosplayImage: {
			return CreateLoader(abv, new Dictionary<string, string>() {
				{ string.Format("Atlas/Cosplay/Cosplay_{0}",     abv.no),		  string.Format("cosplay_{0}", 	    abv.no)     },
				{ string.Format("Atlas/Cosplay/Cosplay_{0}_Gr",     abv.no),	  string.Format("cosplay_{0}", 	    abv.no)     },
				{ string.Format("Atlas/Cosplay/Cosplay_{0}_Ico",     abv.no),	  string.Format("cosplay_{0}_ico", 	abv.no)     },
			});
		}
		case AssetBundleVersion.TYPE.SupporterImage: {
				return CreateLoader(abv, new Dictionary<string, string>() {
				{ string.Format("Atlas/Supporter/Supporter_{0}",     abv.no),		  string.Format("supporter_{0}", 	    abv.no)     },
				{ string.Format("Atlas/Supporter/Supporter_{0}_Ico",     abv.no),	  string.Format("supporter_{0}_ico", 	abv.no)     },
			
			});
		}
		// For no = 3, AdultAtlas_1000_3_Ico and AdultAtlas_1000_3_Ico_Gr map to adult_1000_3_ico
		// and adult_1000_3_ico_gr. The other two adult types differ only in the fixed first
		// number.
		case AssetBundleVersion.TYPE.AdultHiroshiImage: {
			return CreateLoader(abv, new Dictionary<string, string>() {
				{ string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico",     1000,			  abv.no),     string.Format("adult_{0}_{1}_ico",     1000,	   abv.no)     },
				{ string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico_Gr",     1000,		abv.no),	  string.Format("adult_{0}_{1}_ico_gr",  1000,	   abv.no)     },
			
			});
		}
		case AssetBundleVersion.TYPE.AdultMisaeImage: {
				return CreateLoader(abv, new Dictionary<string, string>() {
				{ string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico",     2000,			  abv.no),     string.Format("adult_{0}_{1}_ico",     2000,	   abv.no)     },
				{ string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico_Gr",     2000,		abv.no),	  string.Format("adult_{0}_{1}_ico_gr",  2000,	   abv.no)     },
			});
		}
		case AssetBundleVersion.TYPE.AdultActionKamenImage: {
				return CreateLoader(abv, new Dictionary<string, string>() {
				{ string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico",     3000,			  abv.no),     string.Format("adult_{0}_{1}_ico",     3000,	   abv.no)     },
				{ string.Format("Atlas/Adult/AdultAtlas_{0}_{1}_Ico_Gr",     3000,		abv.no),	  string.Format("adult_{0}_{1}_ico_gr",  3000,	   abv.no)     },
			});
		}

		} // AtlasSettings switch END

		// A null loader makes the base class skip this entry without waiting a frame.
		return null;
	} // LoaderFactory END
}
