// Stand-in for the Adfurikun ad SDK's inspector settings (banner, interstitial and wall ads) that
// AdfurikunUtility hands to the native SDK: plain state holders.
using System;

[Serializable]
public class AdfurikunBannerAd
{
	public enum Position { Top, Bottom }
	public enum AndroidTransition { None, Slide }
	public string androidAppID = "";
	public Position position;
	public AndroidTransition transition;
	public bool visible = true;
}

[Serializable]
public class AdfurikunIntersAd
{
	public string androidAppID = "";
	public string titleBarText = "";
	public int frequency;
	public int max;
	public string intersadButtonName = "";
	public string customButtonName = "";
}

[Serializable]
public class AdfurikunWallAd
{
	public enum Theme { Default }
	public string androidAppID = "";
	public Theme theme;
}
