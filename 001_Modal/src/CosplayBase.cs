using System.Collections.Generic;

/// <summary>
/// A row of the cosplay_base master: one costume card. Its icon sits in the cosplay bundle
/// numbered atlas_no.
/// </summary>
public class CosplayBase
{
    /// <summary>
    /// Rarity, ascending, as the master's rare column numbers it.
    /// </summary>
    public enum Rare
    {
        N = 1,
        R,
        SR,
        SSR,
        SP,
    }

    public int card_id;
    public string name1;
    public string name2;
    public string text;
    public int rare;
    public int new_flg;
    public int max_lv;
    public int atlas_no;

    public string name { get { return name1 + name2; } }
    public bool isNew { get { return new_flg > 0; } }

    /// <summary>
    /// The rarity mark's sprite, e.g. "rare_ssr".
    /// </summary>
    public string imgRare { get { return "rare_" + ((Rare)rare).ToString().ToLower(); } }

    public int GetMaxLevel()
    {
        return max_lv;
    }

    public string AssetBundleNameIcon()
    {
        return string.Format("cosplay_{0}", atlas_no);
    }

    public string TextureNameIcon()
    {
        return string.Format("cosplay_{0}_ico", atlas_no);
    }

    public string SpriteNameIcon()
    {
        return string.Format("cosplay_ico_{0}", card_id);
    }

    public static explicit operator CosplayBase(Dictionary<string, string> row)
    {
        if (row == null)
        {
            return null;
        }
        return new CosplayBase
        {
            card_id = int.Parse(row["card_id"]),
            name1 = row["name1"],
            name2 = row["name2"],
            text = row["text"],
            rare = int.Parse(row["rare"]),
            new_flg = int.Parse(row["new_flg"]),
            max_lv = int.Parse(row["max_lv"]),
            atlas_no = int.Parse(row["atlas_no"]),
        };
    }
}
