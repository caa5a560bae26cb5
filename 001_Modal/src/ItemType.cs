/// <summary>
/// Kinds of reward items and their ids. An Adult item id joins its family (1000, 2000 or 3000) and
/// its number in the family, e.g. 2005 is number 5 of family 2000.
/// </summary>
public static class ItemType
{
    public enum Kind
    {
        Cosplay = 1,
        Adult,
        GoldBall,
        Medal,
        Bag,
    }

    /// <summary>
    /// The master id for the kind: the family for an Adult item, the item id itself otherwise.
    /// </summary>
    public static int convertItemIdFromKind(int itemId, int kind)
    {
        if ((Kind)kind == Kind.Adult)
        {
            return itemId / 1000 * 1000;
        }
        return itemId;
    }

    public static int convertAdultSubIdFromItemId(int itemId)
    {
        return itemId % 1000;
    }

    /// <summary>
    /// The counting word shown after a number of items of the kind.
    /// </summary>
    public static string UnitKindStr(int kind)
    {
        switch ((Kind)kind)
        {
            case Kind.Cosplay:
                return "着";
            case Kind.Medal:
            case Kind.Adult:
                return "枚";
            default:
                return "こ";
        }
    }
}
