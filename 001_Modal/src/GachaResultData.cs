using System.Collections.Generic;

/// <summary>
/// One costume of a draw ("cosplayId", "level" before, "levelAfter", "isNew"); its name, rarity
/// and icon come from the cosplay_base master.
/// </summary>
public class GachaResultData
{
	public int cosplayId;
	public int level;
	public int levelAfter;
	public bool isNew;
	public CosplayBase.Rare rare;
	public string cosplayName;
	public string assetBundleName;
	public string textureName;
	public string spriteName;

	public GachaResultData(Dictionary<string, object> data)
	{
		cosplayId = data["cosplayId"].ToInt();
		level = data["level"].ToInt();
		levelAfter = data["levelAfter"].ToInt();
		isNew = data["isNew"].ToBool();
		CosplayBase cosplay = (CosplayBase)GameData.masterData.GetList("cosplay_base")
			.Find(d => d["card_id"].ToInt() == cosplayId);
		rare = (CosplayBase.Rare)cosplay.rare;
		cosplayName = cosplay.name;
		assetBundleName = cosplay.AssetBundleNameIcon();
		textureName = cosplay.TextureNameIcon();
		spriteName = cosplay.SpriteNameIcon();
	}
}
