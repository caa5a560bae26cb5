using UnityEngine;

/// <summary>
/// Puts a costume's picture on an object's sprite, from the atlas of its costume bundle: in colour
/// (Enable) or greyed out for a costume not owned (Disable).
/// </summary>
public static class AtlasChangeCosplay
{
    public enum TYPE
    {
        Enable,
        Disable,
    }

    public static void Draw(GameObject target, CosplayBase cosplayBase, TYPE type)
    {
        string atlas = string.Format("Atlas/Cosplay/Cosplay_{0}{1}", cosplayBase.atlas_no, type == TYPE.Disable ? "_Gr" : "");
        UISprite sprite = target.GetComponent<UISprite>();
        sprite.atlas = Resources.Load<GameObject>(atlas).GetComponent<UIAtlas>();
        sprite.spriteName = string.Format("cosplay_{0}", cosplayBase.card_id);
    }
}
