using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A row of the supporter_effect master: a supporter's effects, 1 to 3 when playing alone and 4
/// to 6 in battle (0 for none), and what one step of each effect's parameter is worth.
/// </summary>
public class SupporterEffect
{
    public EffectBase.Type effect1;
    public EffectBase.Type effect2;
    public EffectBase.Type effect3;
    public EffectBase.Type effect4;
    public EffectBase.Type effect5;
    public EffectBase.Type effect6;
    private float[] values = new float[6];

    /// <summary>
    /// The value of effect index (1 to 6) for the parameter the server gives at a level.
    /// </summary>
    public float CalcSupproterEffectIndex(int index, int param)
    {
        return values[index - 1] * param;
    }

    public static explicit operator SupporterEffect(Dictionary<string, string> row)
    {
        if (row == null)
        {
            return null;
        }
        var effect = new SupporterEffect
        {
            effect1 = (EffectBase.Type)int.Parse(row["effect1"]),
            effect2 = (EffectBase.Type)int.Parse(row["effect2"]),
            effect3 = (EffectBase.Type)int.Parse(row["effect3"]),
            effect4 = (EffectBase.Type)int.Parse(row["effect4"]),
            effect5 = (EffectBase.Type)int.Parse(row["effect5"]),
            effect6 = (EffectBase.Type)int.Parse(row["effect6"]),
        };
        for (int i = 0; i < 6; i++)
        {
            effect.values[i] = float.Parse(row["value" + (i + 1)], CultureInfo.InvariantCulture);
        }
        return effect;
    }
}
