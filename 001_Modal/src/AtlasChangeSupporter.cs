using UnityEngine;

/// <summary>
/// Puts a supporter's picture on an object's sprite, from the atlas of its supporter bundle: the
/// whole figure (Enable) or its icon (Icon).
/// </summary>
public static class AtlasChangeSupporter
{
    public enum TYPE
    {
        Enable,
        Icon,
    }

    public static void Draw(GameObject target, SupporterBase supporterBase, TYPE type)
    {
        bool icon = type == TYPE.Icon;
        UISprite sprite = target.GetComponent<UISprite>();
        sprite.atlas = Resources.Load<GameObject>(string.Format("Atlas/Supporter/Supporter_{0}{1}", supporterBase.atlas_no, icon ? "_Ico" : "")).GetComponent<UIAtlas>();
        sprite.spriteName = string.Format(icon ? "supporter_ico_{0}" : "supporter_{0}", supporterBase.character_id);
    }
}
