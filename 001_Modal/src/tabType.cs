/// <summary>
/// The tabs of a costume's effects: those in battle and those when playing alone.
/// </summary>
public enum tabType
{
    BATTLE,
    ALONE,
}
