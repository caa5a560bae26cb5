/*
 * Describes one reward from raw item id, kind, count and recommend values, with virtual accessors
 * for display code to read. The base accessors give defaults: not rare, rarity 1, not new and
 * empty asset names. A subclass overrides what its item type supplies. GetInstatnce is the
 * factory.
 */
using Kuchen;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using GalmeNo;

namespace Parts{
	public abstract class RewardByItemId {

		protected int itemId;
		protected ItemType.Kind itemKind;
		protected int itemNum;
		protected int recommend;

		public RewardByItemId (int itemId, int itemKind, int itemNum, int recommend) {
			this.itemId = itemId;
			this.itemKind = (ItemType.Kind)itemKind;
			this.itemNum = itemNum;
			this.recommend = recommend;
		}

		public abstract string ItemName ();

		public static RewardByItemId GetInstatnce(int itemId, int itemKind, int itemNum) {
			return GetInstatnce (itemId, itemKind, itemNum, 0);
		}
		public static RewardByItemId GetInstatnce(int itemId, int itemKind, int itemNum, int recommend) {
			switch((ItemType.Kind)itemKind) {
			case ItemType.Kind.Cosplay:
				return new RewardCosplay (itemId, itemKind, itemNum, recommend);
			}
			// Every kind, Cosplay or not, yields a RewardCosplay.
			return new RewardCosplay (itemId, itemKind, itemNum, recommend);
		}

		protected int GetConvertMainId(){
			return ItemType.convertItemIdFromKind (itemId, (int)itemKind);
		}

		protected int GetConvertSubId(){
			// A sub id exists only for Adult items; every other kind gets 0.
			switch(itemKind){
			case ItemType.Kind.Adult:
				return ItemType.convertAdultSubIdFromItemId (itemId);
			default:
				return 0;
			}
		}

		public virtual ItemType.Kind ItemKind(){
			return itemKind;
		}

		public virtual int ItemNum(){
			return itemNum;
		}
		public virtual string ItemNumUnit(){
			// For an itemNum of 3, this gives "3" directly followed by ItemType's unit text for
			// the kind, with no space.
			return string.Format ("{0}{1}", itemNum, ItemType.UnitKindStr ((int)itemKind));
		}

		public virtual bool IsRare(){
			return false;
		}
		public virtual int Rare(){
			return 1;
		}

		public virtual bool IsNew(){
			return false;
		}

		public virtual int Recommend(){
			return recommend;
		}

		public virtual string AssetBundleName() {
			return string.Empty;
		}
		public virtual string TextureName() {
			return string.Empty;
		}
		public virtual string SpriteName() {
			return string.Empty;
		}
	}

}
