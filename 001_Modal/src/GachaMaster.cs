/// <summary>
/// The gacha master's kinds of gacha, numbered as the server's gacha_type.
/// </summary>
public static class GachaMaster
{
	public enum GachaType {
		Coin,
		Medal,
		Event,
	}
}
