// Stand-in for the F.O.X analytics SDK's Unity plugin: it counts the sessions started instead of
// reporting them.
public static class FoxPlugin
{
	public static int sessionCount;

	public static void sendStartSession() { sessionCount++; }
}
