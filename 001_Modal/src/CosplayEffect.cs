using System.Collections.Generic;

/// <summary>
/// A row of the cosplay_effect master: one effect of a costume card. id is the effect's slot on
/// the card (1 to 3); the value grows by up_value a level from base_value at level 1.
/// </summary>
public class CosplayEffect
{
    public int id;
    public int card_id;
    public int effect_id;
    public int battle_flg;
    public float base_value;
    public float up_value;

    /// <summary>
    /// The effect's value at a level; a level of 0 (a card not owned) gives 0.
    /// </summary>
    public float CalcCosplayEffect(int level)
    {
        return level <= 0 ? 0 : base_value + up_value * (level - 1);
    }

    /// <summary>
    /// True for an effect that works in battles, false for one that works when playing alone.
    /// </summary>
    public bool isBattleEffect()
    {
        return battle_flg > 0;
    }

    public static explicit operator CosplayEffect(Dictionary<string, string> row)
    {
        if (row == null)
        {
            return null;
        }
        return new CosplayEffect
        {
            id = int.Parse(row["id"]),
            card_id = int.Parse(row["card_id"]),
            effect_id = int.Parse(row["effect_id"]),
            battle_flg = int.Parse(row["battle_flg"]),
            base_value = float.Parse(row["base_value"], System.Globalization.CultureInfo.InvariantCulture),
            up_value = float.Parse(row["up_value"], System.Globalization.CultureInfo.InvariantCulture),
        };
    }
}
