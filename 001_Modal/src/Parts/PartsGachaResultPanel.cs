/*
 * Reveals one gacha result card. SetParam stores the result and sets the card back's rarity.
 * ViewStart then fills in the name, New badge, rarity frame and item image, and hides the card
 * back. Without animation the view counts as done at once; otherwise a smoke effect is spawned and
 * isViewCompleted turns true 0.1 seconds later, for callers to poll.
 */
using System.Collections;
using System.Collections.Generic;
using Challenge;
using GalmeNo;
using Kuchen;
using Modal;
using UnityEngine;
using UnityEngine.UI;
using ELSARIA;

namespace Parts
{
	public class PartsGachaResultPanel : MonoBehaviour
	{		
		private GachaResultData gachaResultData;
		public bool isViewCompleted { get; private set; }
		public Image imageCosplay;
		public Image imageNew;		
		public Text textCosplayName;
		public PartsImageChangerByRare imageChangerRare;
		public PartsImageChangerByRare imageChangerCardBack;
		public GameObject cardBack;
		public GameObject imageItem;
	
        
        

		// モーダルイニシャライズ
		public void SetParam (GachaResultData gachaResultData)
		{
			//	表示データ初期化
			this.gachaResultData = gachaResultData;
            this.imageChangerCardBack.SetRare(this.gachaResultData.rare);
		}

		private void ViewParam ()
		{
			//	スキン表示

			//	New表示
			imageNew.enabled = gachaResultData.isNew;
		
			//	キャラ名表示
			textCosplayName.text = gachaResultData.cosplayName;
		
			//	レアリティ背景変更
			imageChangerRare.SetRare (gachaResultData.rare);
		
			//	アイテムテクスチャ再読み込み
			var loader = imageItem.GetComponent<ImageLoader> ();
			// The old ImageLoader is removed and a fresh one is added before the new texture loads
			// into the same object.
			Destroy (loader);
			var newLoader = imageItem.AddComponent<ImageLoader> ();
			newLoader.LoadAsync (gachaResultData.assetBundleName, gachaResultData.textureName, gachaResultData.spriteName);
			
			//	カードバック非表示
			cardBack.SetActive (false);
		}
	
		//	完了チェック初期化
		public void ViewStart (bool isAnimation)
		{
			this.isViewCompleted = false;
			this.ViewParam ();
		
			//	演出なし
			if (!isAnimation) {
				//	表示完了
				this.isViewCompleted = true;
				return;
			}
		
			//	煙表示開始
			InstantiateSmoke ();
			StartCoroutine ("CheckComp");
		}
        
	
		private IEnumerator CheckComp ()
		{
			// Completion is timed and is not tied to the length of the smoke animation.
			yield return new WaitForSeconds (0.1f);
			this.isViewCompleted = true;
		}

	
		//	煙インスタンシェイト
		void InstantiateSmoke ()
		{
			GameObject smokeCanvasRes = Resources.Load<GameObject> ("Prefab/Effect/SmokeCanvas");
		
			smokeCanvas = Instantiate (smokeCanvasRes);
			smokeAni = smokeCanvas.transform.Find ("Smoke").GetComponent<UWSpriteAnimation> ();
			// The smoke is placed at this panel's local position inside its own instantiated
			// canvas.
			smokeAni.transform.localPosition = this.transform.localPosition;
			smokeAni.enabled = true;
		}

		void DestroySmoke ()
		{
			// The smoke canvas is destroyed only here, when the panel itself is destroyed.
			Destroy (smokeCanvas);
		}
	
		private GameObject smokeCanvas;
		private UWSpriteAnimation smokeAni;
	
		void OnDestroy ()
		{
			this.DestroySmoke ();
		}
	}
}
