/// <summary>
/// The player's state in the UFO event: the points and the number of extra rewards cleared.
/// </summary>
public class GalaxyData {
	public long point;
	public int extraClearCount;
}
