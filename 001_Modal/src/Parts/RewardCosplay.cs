/*
 * A reward whose name, rarity, new flag and icon asset names all come from the cosplay_base master
 * row whose card_id matches the converted main id. The row is looked up once, in the constructor.
 */
using Kuchen;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using GalmeNo;

namespace Parts{
	public class RewardCosplay : RewardByItemId {

		CosplayBase cosplay;

		public RewardCosplay (int itemId, int itemKind, int itemNum, int recommend) : base (itemId, itemKind, itemNum, recommend) {
			// The base constructor has already stored itemId and itemKind, so GetConvertMainId can
			// be used here.
			this.cosplay = (CosplayBase)GameData.masterData.GetList("cosplay_base")
				.Find(d => d["card_id"].ToInt() == GetConvertMainId());
		}

		public override string ItemName () {
			return cosplay.name;
		}

		public override bool IsRare () {
			return true;
		}
		public override int Rare () {
			return cosplay.rare;
		}

		public override bool IsNew () {
			return cosplay.isNew;
		}

		public override string AssetBundleName() {
			return cosplay.AssetBundleNameIcon();
		}
		public override string TextureName() {
			return cosplay.TextureNameIcon();
		}
		public override string SpriteName() {
			return cosplay.SpriteNameIcon();
		}
	}
}
