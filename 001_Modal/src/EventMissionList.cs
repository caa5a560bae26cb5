/*
 * Fills one result row from a mission and its category; the caller sets the four flags before
 * Draw, which only reads them.
 */
using UnityEngine;

/// <summary>
/// A result row of a category's bingo or of the completion, with its reward.
/// </summary>
public class EventMissionList : MonoBehaviour {
    /// <summary>
    /// Each flag only switches its matching child object on or off, and Draw never changes a flag.
    /// </summary>
    public bool isGetIcon;
    public bool isViewCategoryChara;
    public bool isBingo;
    public bool isComp;

    public void Draw(EventMissionDataList.BaseData data, EventMissionDataCategory.BaseCategory category) {
        transform.Find("Label").GetComponent<UILabel>().text = data.ClearText();
        transform.Find("Get").gameObject.SetActive(isGetIcon);
        transform.Find("Bingo").gameObject.SetActive(isBingo);
        transform.Find("Comp").gameObject.SetActive(isComp);

        GameObject chara = transform.Find("Chara").gameObject;
        chara.SetActive(isViewCategoryChara);
        // The sprite name is set even while the icon is hidden.
        chara.GetComponent<UISprite>().spriteName = EventMissionDataCategory.SpriteName(category.categoryId);

        data.Reward().Show(transform.Find("Reward"));
    }
}
