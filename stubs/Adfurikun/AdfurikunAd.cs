// Stand-in for the Adfurikun SDK's banner, interstitial and wall settings, as the inspector holds
// them on AdfurikunUtility; the ads themselves are the device's (jp.tjkapp.adfurikunsdk).
public class AdfurikunBannerAd
{
	public enum Position { }
	public enum AndroidTransition { }

	public string androidAppID = "";
	public Position position;
	public AndroidTransition transition;
	public bool visible;
}

public class AdfurikunIntersAd
{
	public string androidAppID = "";
	public string titleBarText = "";
	public int frequency;
	public int max;
	public string intersadButtonName = "";
	public string customButtonName = "";
}

public class AdfurikunWallAd
{
	public enum Theme { }

	public string androidAppID = "";
	public Theme theme;
}
