using UnityEngine;

/// <summary>
/// Shows a reward given by item id, kind and number: its image on a sprite and its number with the
/// kind's counting word on a label.
/// </summary>
public class RewardView {
    public enum ImageType {
        Icon,
    }

    private int itemId;
    private int kind;
    private int num;

    public RewardView(int itemId, int kind, int num) {
        this.itemId = itemId;
        this.kind = kind;
        this.num = num;
    }

    /// <summary>
    /// The sprite is named by image type, kind and item id, for example "icon_1_1001".
    /// </summary>
    public void SetImage(GameObject image, ImageType type) {
        image.GetComponent<UISprite>().spriteName = string.Format("{0}_{1}_{2}", type.ToString().ToLower(), kind, itemId);
    }

    public void SetRewardNum(UILabel label) {
        label.text = string.Format("{0}{1}", num, ItemType.UnitKindStr(kind));
    }

    /// <summary>
    /// Fills the icon "RewardImg" and the number "RewardNum" under reward.
    /// </summary>
    public void Show(Transform reward) {
        SetImage(reward.Find("RewardImg").gameObject, ImageType.Icon);
        SetRewardNum(reward.Find("RewardNum").GetComponent<UILabel>());
    }
}
