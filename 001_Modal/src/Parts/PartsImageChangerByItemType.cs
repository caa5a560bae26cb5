/*
 * Hides the Image at Awake and shows it once SetItemType picks a sprite for Bag, Medal or
 * GoldBall; GoldBall uses the itemTypeCoin sprite.
 */
using Kuchen;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;



namespace Parts{
	[RequireComponent(typeof(Image))]
	public class PartsImageChangerByItemType : MonoBehaviour {

		public Sprite itemTypeBag;
		public Sprite itemTypeMedal;
		public Sprite itemTypeCoin;

		private Image image;

		private void Awake(){
			image = GetComponent<Image> ();
			image.enabled = false;
		}

		public void SetItemType(ItemType.Kind itemKind){
			switch (itemKind){
			case ItemType.Kind.Bag:
				image.sprite = itemTypeBag;
				break;
			case ItemType.Kind.Medal:
				image.sprite = itemTypeMedal;
				break;
			case ItemType.Kind.GoldBall:
				image.sprite = itemTypeCoin;
				break;
			// Any other kind, including an unmatched int from the overload below, leaves the Image
			// as it was.
			default:
				return;
			}
			image.enabled = true;
		}

		public void SetItemType(int itemKind){
			SetItemType ((ItemType.Kind)itemKind);
		}
	}
}
