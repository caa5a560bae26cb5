using UnityEngine;

/// <summary>
/// The result row of the extra mission: its category, text, how many times it is cleared, and its
/// reward.
/// </summary>
public class EventMissionListExtra : MonoBehaviour {
    public void Draw(EventMissionDataList.Extra data, int categoryId, int extraCount) {
        transform.Find("Label").GetComponent<UILabel>().text = data.ClearText();
        transform.Find("Count").GetComponent<UILabel>().text = L10n.Format("{0}回目クリア！", extraCount);
        transform.Find("Chara").GetComponent<UISprite>().spriteName = EventMissionDataCategory.SpriteName(categoryId);

        data.Reward().Show(transform.Find("Reward"));
    }
}
