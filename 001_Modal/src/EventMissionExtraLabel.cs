using UnityEngine;

/// <summary>
/// The row telling which category the extra mission opened for.
/// </summary>
public class EventMissionExtraLabel : MonoBehaviour {
    public void Draw(int extraCategory) {
        transform.Find("Label").GetComponent<UILabel>().text = L10n.Get("追加ミッションが出現！");
        transform.Find("Chara").GetComponent<UISprite>().spriteName = EventMissionDataCategory.SpriteName(extraCategory);
    }
}
