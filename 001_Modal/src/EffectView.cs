/// <summary>
/// One row of an effect tab: its category sprites, its texts, and whether and how its value shows.
/// </summary>
public class EffectView
{
    public string category;
    public float factor;
    public string comment;
    public string comment2;

    /// <summary>
    /// A factor of 0 marks an effect shown as its text alone, without a value.
    /// </summary>
    public bool IsViewParameter()
    {
        return factor > 0;
    }

    /// <summary>
    /// The value is shown multiplied by this, e.g. 100 for a rate shown in per cent.
    /// </summary>
    public float ViewFactor()
    {
        return factor;
    }

    public string CategorySpriteName()
    {
        return "skill_frame_" + category;
    }

    public string BgSpriteName()
    {
        return "skill_bg_type1";
    }

    public string CategoryImageSpriteName()
    {
        return "skill_icon_" + category;
    }

    public string BattleCategoryImageSpriteName()
    {
        return "skill_icon_battle_" + category;
    }
}
