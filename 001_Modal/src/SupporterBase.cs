using System.Collections.Generic;

/// <summary>
/// A row of the supporter_base master: one supporter, freed with coin_price coins when the
/// supporters supporter_1..3 have reached the levels supporter_lv_1..3 (an id of 0 asks nothing).
/// Its pictures sit in the supporter bundle numbered atlas_no.
/// </summary>
public class SupporterBase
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

    public int character_id;
    public string name;
    public string firstname;
    public string text;
    public string summary;
    public int rare;
    public int new_flg;
    public int coin_price;
    public int atlas_no;
    public int supporter_1;
    public int supporter_lv_1;
    public int supporter_2;
    public int supporter_lv_2;
    public int supporter_3;
    public int supporter_lv_3;

    /// <summary>
    /// The rarity mark's sprite, e.g. "rare_ssr".
    /// </summary>
    public string imgRare { get { return "rare_" + ((Rare)rare).ToString().ToLower(); } }

    /// <summary>
    /// The full name, first name before name.
    /// </summary>
    public string imgCharaNameAll { get { return firstname + name; } }

    public static explicit operator SupporterBase(Dictionary<string, string> row)
    {
        if (row == null)
        {
            return null;
        }
        return new SupporterBase
        {
            character_id = int.Parse(row["character_id"]),
            name = row["name"],
            firstname = row["firstname"],
            text = row["text"],
            summary = row["summary"],
            rare = int.Parse(row["rare"]),
            new_flg = int.Parse(row["new_flg"]),
            coin_price = int.Parse(row["coin_price"]),
            atlas_no = int.Parse(row["atlas_no"]),
            supporter_1 = int.Parse(row["supporter_1"]),
            supporter_lv_1 = int.Parse(row["supporter_lv_1"]),
            supporter_2 = int.Parse(row["supporter_2"]),
            supporter_lv_2 = int.Parse(row["supporter_lv_2"]),
            supporter_3 = int.Parse(row["supporter_3"]),
            supporter_lv_3 = int.Parse(row["supporter_lv_3"]),
        };
    }
}
