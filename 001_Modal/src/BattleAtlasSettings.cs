/*
 * Chooses which atlas resources this screen expands for each asset bundle. It overrides
 * LoaderFactory to build a dictionary from a resource path under Atlas/ to a lowercase atlas name,
 * then passes that dictionary with the bundle to CreateLoader. A cosplay bundle whose number
 * matches equipCardAtlasID gets both its full atlas and its icon atlas. Every other cosplay
 * bundle, and each supporter bundle, gets only an icon atlas.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================================
/// <summary>
/// アトラス展開設定. 
/// AtlasLoaderBaseを継承しそのクラス名の拡張子を .atlas としてリソースを生成してください. 
/// 設定外の物が入っていた場合は、AtlasLoaderComponentBaseの初期化処理時にエラーがログに表示されます.
/// 自動設定ツール(pelveno11EditorProjectの[RESOURCE_MANAGER] -> [自動設定])の実行を行ってください.
/// </summary>
public class BattleAtlasSettings : AtlasLoaderBase
{
	// =============================================
	public string	equipCardAtlasID = "1";

	/// <summary>
	/// Returns one Loader per call. The three Adult types get an empty map, which still goes
	/// through CreateLoader, while any type not listed returns null.
	/// </summary>
	protected override Loader LoaderFactory( AssetBundleVersion abv )
	{
		switch (abv.type_id) {
		case AssetBundleVersion.TYPE.CosplayImage:
			// The comparison is between strings, so abv.no is turned to text first. With the
			// default "1", only bundle number 1 takes this branch, mapping
			// "Atlas/Cosplay/Cosplay_1" to "cosplay_1". equipCardAtlasID must not be null, or
			// calling Equals on it throws.
			if( equipCardAtlasID.Equals( abv.no.ToString() ) ){
				// 装備カードのみ別アトラス
				return CreateLoader (abv, new Dictionary<string, string> (){
					{ string.Format( "Atlas/Cosplay/Cosplay_{0}", abv.no ), string.Format( "cosplay_{0}", abv.no ) },
					{ string.Format( "Atlas/Cosplay/Cosplay_{0}_Ico", abv.no ), string.Format( "cosplay_{0}_ico", abv.no ) },
				});
			}else{
				return CreateLoader (abv, new Dictionary<string, string> (){
					{ string.Format( "Atlas/Cosplay/Cosplay_{0}_Ico", abv.no ), string.Format( "cosplay_{0}_ico", abv.no ) },
				});
			}

		case AssetBundleVersion.TYPE.SupporterImage:
			return CreateLoader (abv, new Dictionary<string, string> (){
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
		return null;
	}
}
