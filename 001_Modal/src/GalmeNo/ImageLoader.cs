/*
 * Fills the attached Image with a sprite taken from an asset bundle and keeps the Image hidden
 * until a matching sprite arrives. Awake starts a load only when all three serialized names are
 * set; otherwise a caller passes them to LoadAsync. The result comes back over topics. On success,
 * a coroutine loads the texture's sub-asset sprites and picks one by name. Either outcome then
 * destroys this component.
 */
using System.Collections;
using Kuchen;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace GalmeNo{
	[RequireComponent(typeof(Image))]
	public class ImageLoader : MonoBehaviour{
		[SerializeField]
		private string assetBundleName;
		[SerializeField]
		private string textureName;
		[SerializeField]
		private string spriteName;

		private Image image;

		private void Awake(){
			image = GetComponent<Image> ();
			image.enabled = false;

			if(string.IsNullOrEmpty(assetBundleName)) return;
			if(string.IsNullOrEmpty(textureName)) return;
			if(string.IsNullOrEmpty(spriteName)) return;

			LoadAsync(assetBundleName, textureName, spriteName);
		}

		public void LoadAsync(string assetBundleName, string textureName, string spriteName){
			this.assetBundleName = assetBundleName.ToLower();
			this.textureName = textureName;
			this.spriteName = spriteName;
			AssetBundleVersion abv = GameData.masterData.GetAssetBundleVersion(assetBundleName);
			var succeedTopic = GalmeNo.Topic.AssetLoader.LoadAsync.Succeed(this.assetBundleName);
			var failedTopic = GalmeNo.Topic.AssetLoader.LoadAsync.Failed(this.assetBundleName);
			// Both subscriptions are made before the delayed load starts, so a result published
			// right away is still caught.
			var succeedSubscription = this.SubscribeAndStartCoroutine<AssetBundle,bool>(succeedTopic, OnSucceed);
			SubscribeEventOnce.Once(succeedSubscription);
			var failedSubscription = this.Subscribe<string>(failedTopic, OnFailed);
			SubscribeEventOnce.Once(failedSubscription);
			StartCoroutine(Util.DelayProcedure(0.015625f, ()=>{
				Util.AssetBundleLoadAsync(abv);
			}));
		}

		private IEnumerator OnSucceed(AssetBundle bundle, bool fromCache){
			AssetBundleRequest request = bundle.LoadAssetWithSubAssetsAsync<Sprite>(textureName);
			yield return request;

			// If no sprite has that name, the Image stays disabled.
			Sprite sprite = request.allAssets.Find(s => spriteName.Equals(s.name)) as Sprite;
			if(sprite != null){
				image.sprite = sprite;
				image.SetNativeSize();
				image.enabled = true;
			}
			Destroy(this);
		}

		private void OnFailed(string errorMessage){
			Destroy(this);
		}
	}
}
