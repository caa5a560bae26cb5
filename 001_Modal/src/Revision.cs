/// <summary>
/// Holds one static, writable version string that starts out empty.
/// </summary>
public class Revision {
	public static string version = string.Empty; // ここは手作業でいじらない！
}
