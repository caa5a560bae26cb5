/*
 * Decides, per asset bundle, which atlas resources this screen expands. It overrides LoaderFactory
 * to build a path-to-name map for CreateLoader. A cosplay bundle whose number matches either
 * configured ID loads its full atlas and its icon atlas, while other cosplay bundles load only the
 * icon atlas. Each Adult type loads one icon atlas, and supporter bundles get an empty map.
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
public class RunAtlasSettings : AtlasLoaderBase
{
	// =============================================
	public string	equipCardAtlasID = "1";
	/// <summary>
	/// Checked by the same rule as equipCardAtlasID. Since both fields default to "1", by default
	/// only bundle number 1 gets the full atlas.
	/// </summary>
	public string	mutateCardAtlasID = "1";

	protected override Loader LoaderFactory( AssetBundleVersion abv )
	{
		switch (abv.type_id) {
		case AssetBundleVersion.TYPE.CosplayImage:
			// Compares against the text of abv.no. With equipCardAtlasID "1" and mutateCardAtlasID
			// "5", numbers 1 and 5 take this branch and 2 does not. equipCardAtlasID is tested
			// first and must not be null. mutateCardAtlasID is read only when the first test
			// fails.
			if( equipCardAtlasID.Equals( abv.no.ToString() ) || mutateCardAtlasID.Equals( abv.no.ToString() ) ){
				// 装備カードのみ別アトラス
				return CreateLoader (abv, new Dictionary<string, string> (){
					{ string.Format( "Atlas/Cosplay/Cosplay_{0}", abv.no ), string.Format( "cosplay_{0}", abv.no ) },
					{ string.Format( "Atlas/Cosplay/Cosplay_{0}_Ico", abv.no ), string.Format( "cosplay_{0}_ico", abv.no ) },
				});
			}else{
				// Any cosplay bundle that matches neither ID gets just its icon atlas.
				return CreateLoader (abv, new Dictionary<string, string> (){
					{ string.Format( "Atlas/Cosplay/Cosplay_{0}_Ico", abv.no ), string.Format( "cosplay_{0}_ico", abv.no ) },
				});
			}

		case AssetBundleVersion.TYPE.SupporterImage:
			return CreateLoader (abv, new Dictionary<string, string> (){
			});

		case AssetBundleVersion.TYPE.AdultHiroshiImage:
			// For no 2 this maps "Atlas/Adult/AdultAtlas_1000_2_Ico" to "adult_1000_2_ico". The
			// next two cases use 2000 and 3000 in the same places.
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
