/*
 * Fills one row of the draw's result list by index, through a request topic and a reply topic.
 */
using UnityEngine;
using UnityEngine.UI;
using Kuchen;
using GalmeNo;
using Parts;

/// <summary>
/// A row of the draw's result list: asks ModalGachaResultDetail for the costume of its index and
/// shows it.
/// </summary>
public class PartGachaResultDetailListIn : MonoBehaviour {
	public Text cosplayName;
	public PartsImageChangerByRare rare;
	public Text level;
	public GameObject imageNew;
	public GameObject imageIcon;

	/// <summary>
	/// The reply topic carries the index, so each row takes only its own result. Subscribing before
	/// publishing lets a reply sent during the Publish still reach it.
	/// </summary>
	public void OnUpdateItem(int index, GameObject gameObject) {
		this.Subscribe<GachaResultData>(string.Format("Topic.Temp.Result.GachaResultDetailListIn.{0}", index), SetView).Once();
		this.Publish<int>("Topic.Temp.Result.GachaResultDetailListIn", index);
	}

	private void SetView(GachaResultData result) {
		cosplayName.text = result.cosplayName;
		rare.SetRare(result.rare);
		level.text = L10n.Format("Lv.{0} → Lv.{1}", result.level, result.levelAfter);
		imageNew.SetActive(result.isNew);

		// The loader is added on first use and reused afterwards, so a row that is filled again
		// keeps a single ImageLoader.
		ImageLoader imageLoader = imageIcon.GetComponent<ImageLoader>();
		if (imageLoader == null) {
			imageLoader = imageIcon.AddComponent<ImageLoader>();
		}
		imageLoader.LoadAsync(result.assetBundleName, result.textureName, result.spriteName);
	}
}
