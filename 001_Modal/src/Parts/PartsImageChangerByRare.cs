/*
 * Hides the Image at Awake. When SetRare is given one of the five named rarities, it shows that
 * rarity's sprite at its native size.
 */
using Kuchen;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using GalmeNo;

namespace Parts{
	[RequireComponent(typeof(Image))]
	public class PartsImageChangerByRare : MonoBehaviour {

		public Sprite spirteRareN;
		public Sprite spirteRareR;
		public Sprite spirteRareSR;
		public Sprite spirteRareSSR;
		public Sprite spirteRareSP;

		private Image image;

		private void Awake(){
			image = GetComponent<Image> ();
			image.enabled = false;
		}

		/// <summary>
		/// The int is cast without a range check; a value that names no rarity reaches the default
		/// case, which leaves the Image and its sprite unchanged.
		/// </summary>
		public void SetRare(int rare){
			SetRare ((CosplayBase.Rare)rare);
		}

		public void SetRare(CosplayBase.Rare rare){
			switch (rare){
			case CosplayBase.Rare.N:
				image.sprite = spirteRareN;
				break;
			case CosplayBase.Rare.R:
				image.sprite = spirteRareR;
				break;
			case CosplayBase.Rare.SR:
				image.sprite = spirteRareSR;
				break;
			case CosplayBase.Rare.SSR:
				image.sprite = spirteRareSSR;
				break;
			case CosplayBase.Rare.SP:
				image.sprite = spirteRareSP;
				break;
			default:
				return;
			}
			image.enabled = true;
			image.SetNativeSize ();
		}
	}
}
