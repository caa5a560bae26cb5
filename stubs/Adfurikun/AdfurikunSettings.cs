// Stand-in for the Adfurikun ad SDK's Unity settings types: the banner, interstitial and wall
// settings that AdfurikunUtility hands to the native controller, as plain values.

[System.Serializable]
public class AdfurikunBannerAd
{
	public enum AndroidTransition { NOTHING }

	public string androidAppID = "";
	public int position;
	public AndroidTransition transition;
	public bool visible = true;
}

[System.Serializable]
public class AdfurikunIntersAd
{
	public string androidAppID = "";
	public string titleBarText = "";
	public int frequency = 1;
	public int max;
	public string intersadButtonName = "";
	public string customButtonName = "";
}

[System.Serializable]
public class AdfurikunWallAd
{
	public string androidAppID = "";
	public int theme;
}
