// Stand-in for the AdColony 2.x SDK: the zones it was configured with have a rewarded (V4VC) video
// ready; shown, the video plays to the end and the SDK's delegates report it.
using System.Collections.Generic;

public class AdColony
{
	public delegate void VideoFinishedDelegate(bool ad_was_shown);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;

	static readonly List<string> zones = new List<string>();

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		zones.AddRange(zone_ids);
	}

	public static bool IsV4VCAvailable(string zone_id) { return zones.Contains(zone_id); }

	public static void ShowV4VC(bool popup_result, string zone_id)
	{
		if (!IsV4VCAvailable(zone_id)) return;
		if (OnVideoFinished != null) OnVideoFinished(true);
		if (OnV4VCResult != null) OnV4VCResult(true, "reward", 1);
	}
}
