/*
 * Tells the loader which atlas resources to expand for each asset bundle on this screen.
 * LoaderFactory builds a dictionary from resource path to lowercase atlas name and hands it, with
 * the bundle, to CreateLoader. Only icon atlases are listed: one for cosplay bundles and one for
 * each Adult type, while supporter bundles get an empty map.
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
public class LanguageSelectAtlasSettings : AtlasLoaderBase
{
	protected override Loader LoaderFactory( AssetBundleVersion abv )
	{
		switch (abv.type_id) {
		case AssetBundleVersion.TYPE.CosplayImage:
			// For bundle no 3 the single entry maps "Atlas/Cosplay/Cosplay_3_Ico" to
			// "cosplay_3_ico".
			return CreateLoader (abv, new Dictionary<string, string> (){
				{ string.Format( "Atlas/Cosplay/Cosplay_{0}_Ico", abv.no ), string.Format( "cosplay_{0}_ico", abv.no ) },
			});

		case AssetBundleVersion.TYPE.SupporterImage:
			// An empty map still produces a Loader, unlike the null returned below for types that
			// are not listed.
			return CreateLoader (abv, new Dictionary<string, string> (){
			});

		case AssetBundleVersion.TYPE.AdultHiroshiImage:
			// The number 1000 goes into both the path and the name. This keeps these entries apart
			// from the 2000 and 3000 cases for the same abv.no.
			return CreateLoader (abv, new Dictionary<string, string> (){
				{ string.Format( "Atlas/Adult/AdultAtlas_{0}_{1}_Ico", 1000, abv.no ), string.Format( "adult_{0}_{1}_ico", 1000, abv.no ) },
			});

		case AssetBundleVersion.TYPE.AdultMisaeImage:
			return CreateLoader (abv, new Dictionary<string, string> (){
				{ string.Format( "Atlas/Adult/AdultAtlas_{0}_{1}_Ico", 2000, abv.no ), string.Format( "adult_{0}_{1}_ico", 2000, abv.no ) },
			});

		case AssetBundleVersion.TYPE.AdultActionKamenImage:
			return CreateLoader (abv, new Dictionary<string, string> (){
				{ string.Format( "Atlas/Adult/AdultAtlas_{0}_{1}_Ico", 3000, abv.no ), string.Format( "adult_{0}_{1}_ico", 3000, abv.no ) },
			});
		}
		return null;
	}
}
