using System.Collections.Generic;

/// <summary>
/// A row of the effect_base master: one kind of effect that costumes and supporters give, with its
/// icon, explanation and unit, and how the effect tabs draw it.
/// </summary>
public class EffectBase
{
    /// <summary>
    /// The effects the screens treat apart, as the master's effect_id column numbers them.
    /// </summary>
    public enum Type
    {
        Starting_Rocket = 1,
    }

    public Type effect_id;
    public string sprite;
    public string explain;
    public string unit;
    public string category;
    public float view_factor;
    public string comment2;

    /// <summary>
    /// The rows the effect tabs draw for this effect: one, explained alone by explain and in
    /// battle by comment2.
    /// </summary>
    public List<EffectView> GetListEffectView()
    {
        return new List<EffectView> { new EffectView { category = category, factor = view_factor, comment = explain, comment2 = comment2 } };
    }

    public static implicit operator EffectBase(Dictionary<string, string> row)
    {
        if (row == null)
        {
            return null;
        }
        return new EffectBase
        {
            effect_id = (Type)int.Parse(row["effect_id"]),
            sprite = row["sprite"],
            explain = row["explain"],
            unit = row["unit"],
            category = row["category"],
            view_factor = float.Parse(row["view_factor"], System.Globalization.CultureInfo.InvariantCulture),
            comment2 = row["comment2"],
        };
    }
}
