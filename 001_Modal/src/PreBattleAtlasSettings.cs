/*
 * Selects the atlas resources this screen expands for each asset bundle. A LoaderFactory override
 * pairs each resource path under Atlas/ with a lowercase name and passes the map to CreateLoader.
 * Cosplay bundles load their base, _Gr and icon atlases, supporter bundles load their base and
 * icon atlases, and the three Adult types get empty maps.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================================
/// <summary>
/// アトラス展開設定. 
/// AtlasLoaderBaseを継承しそのクラス名の拡張子を .atlas としてリソースを生成してください. 
/// 設定外の物が入っていた場合は、AtlasLoaderComponentBaseの初期化処理時にエラーがログに表示されます.
/// 自動設定ツール( pelveno11EditorProjectの[RESOURCE_MANAGER] -> [自動設定] )の実行を行ってください.
/// </summary>
public class PreBattleAtlasSettings : AtlasLoaderBase
{
	protected override Loader LoaderFactory( AssetBundleVersion abv )
	{
		switch (abv.type_id) {
		case AssetBundleVersion.TYPE.CosplayImage:
			// Both Cosplay_{no} and Cosplay_{no}_Gr map to the name cosplay_{no}. The keys are
			// distinct, so the initializer does not throw.
			return CreateLoader (abv, new Dictionary<string, string> (){
				{ string.Format( "Atlas/Cosplay/Cosplay_{0}", abv.no ), string.Format( "cosplay_{0}", abv.no ) },
				{ string.Format( "Atlas/Cosplay/Cosplay_{0}_Gr", abv.no ), string.Format( "cosplay_{0}", abv.no ) },
				{ string.Format( "Atlas/Cosplay/Cosplay_{0}_Ico", abv.no ), string.Format( "cosplay_{0}_ico", abv.no ) },
			});

		case AssetBundleVersion.TYPE.SupporterImage:
			// For no 4 this maps "Atlas/Supporter/Supporter_4" to "supporter_4" and
			// "Atlas/Supporter/Supporter_4_Ico" to "supporter_4_ico".
			return CreateLoader (abv, new Dictionary<string, string> (){
				{ string.Format( "Atlas/Supporter/Supporter_{0}", abv.no ), string.Format( "supporter_{0}", abv.no ) },
				{ string.Format( "Atlas/Supporter/Supporter_{0}_Ico", abv.no ), string.Format( "supporter_{0}_ico", abv.no ) },
			});

		case AssetBundleVersion.TYPE.AdultHiroshiImage:
			return CreateLoader (abv, new Dictionary<string, string> (){
			});

		case AssetBundleVersion.TYPE.AdultMisaeImage:
			return CreateLoader (abv, new Dictionary<string, string> (){
			});

		case AssetBundleVersion.TYPE.AdultActionKamenImage:
			return CreateLoader (abv, new Dictionary<string, string> (){
			});
		}
		// Only a type with no case above gets null instead of a Loader.
		return null;
	}
}
