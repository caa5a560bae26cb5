using UnityEngine;

/// <summary>
/// The heading row of a category in the result lists.
/// </summary>
public class EventMissionCategoryList : MonoBehaviour {
    public void Draw(EventMissionDataCategory.BaseCategory category) {
        transform.Find("Label").GetComponent<UILabel>().text = category.name;
        transform.Find("Chara").GetComponent<UISprite>().spriteName = EventMissionDataCategory.SpriteName(category.categoryId);
    }
}
