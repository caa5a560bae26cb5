using UnityEngine;

/// <summary>
/// A result row of a mission cleared in the run: its place on the bingo sheet, its text and reward.
/// </summary>
public class EventMissionList2 : MonoBehaviour {
    public bool isGetIcon;
    public int bingoIndex;

    public void Draw(EventMissionDataList.Cleared data, EventMissionDataCategory.BaseCategory category) {
        transform.Find("Label").GetComponent<UILabel>().text = data.ClearText();
        transform.Find("Index").GetComponent<UILabel>().text = string.Format("No.{0}", bingoIndex);
        transform.Find("Get").gameObject.SetActive(isGetIcon);
        transform.Find("EventMissionCategory2").GetComponent<UISprite>().spriteName = EventMissionDataCategory.SpriteName(category.categoryId);

        data.Reward().Show(transform.Find("Reward"));
    }
}
