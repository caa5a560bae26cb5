/*
 * One row of the gacha prize list. OnUpdateItem gets the row's reward from ModalGachaDetail
 * through an index-numbered topic. SetView then fills the name, rarity badge, count and new mark.
 * It also picks a background from the recommend value and starts loading the icon asynchronously.
 */
using UnityEngine;
using EasyMVC;
using Kuchen;
using Cosplayers;
using UnityEngine.UI;
using GalmeNo;
using Parts;

public class PartGachaDetailListIn : MonoBehaviour {
	public Text prizeName;
	public PartsImageChangerByRare rare;
	public Text prizeNum;
	public GameObject imageNew;
	public Image imageBackground;
	public GameObject imageIcon;
	public Sprite backgroundImageYellow;
	public Sprite backgroundImageBlue;
	public Sprite backgroundImageRed;

	private string topic;

	public void OnUpdateItem(int index, GameObject gameObject) {
		// Each row subscribes to its own index topic, then asks for the item. The list answers
		// right away, so the order matters; a reused row first drops its old index's subscription.
		if (topic != null) this.Unsubscribe(topic);
		topic = string.Format("Topic.Temp.Result.GachaDetailListIn.{0}", index);
		this.Subscribe<RewardByItemId>(topic, (reward) => {
			SetView(reward);
		});
		this.Publish<int>("Topic.Temp.Result.GachaDetailListIn", index);
	}

	private void SetView(RewardByItemId reward) {
		prizeName.text = reward.ItemName();
		
		if(reward.IsRare()) {
			rare.SetRare(reward.Rare());
		} else {
			// Items that are not rare hide the rarity badge object.
			rare.gameObject.SetActive(false);
		}
		
		prizeNum.text = reward.ItemNumUnit();
		imageNew.SetActive(reward.IsNew());

		// Example: recommend 25 gives red, 15 gives blue, and 5 gives yellow; 10 and 20 are the
		// lower bounds.
		if(reward.Recommend() >= 20) {
			imageBackground.sprite = backgroundImageRed;
		} else if(reward.Recommend() >= 10) {
			imageBackground.sprite = backgroundImageBlue;
		} else {
			imageBackground.sprite = backgroundImageYellow;
		}
		
		// The ImageLoader is added on first use and reused on later updates of the same row.
		ImageLoader imageLoader = imageIcon.GetComponent<ImageLoader>();
		if (imageLoader == null) {
			imageLoader = imageIcon.AddComponent<ImageLoader>();
		}

		imageLoader.LoadAsync(reward.AssetBundleName(), reward.TextureName(), reward.SpriteName());
	}
}
