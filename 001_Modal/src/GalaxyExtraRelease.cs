/*
 * Dialog with close and extra buttons. The extra button opens the UfoReward dialog over this one
 * and sets it up with galaxyData; this dialog closes when that reward view fires its closeDialog
 * callback.
 */
using UnityEngine;

public class GalaxyExtraRelease : DialogBase {
	public GameObject parentObj;
	/// <summary>
	/// Must be assigned before the extra button is pressed, since it goes straight to
	/// InitializeExtraOpen.
	/// </summary>
	public GalaxyData galaxyData;

	protected override void Awake(){
		GameObject closeBtn = transform.FindChild("BG/ButtonClose").gameObject;
		GameObject extraBtn = transform.FindChild("BG/ButtonExtra").gameObject;

		UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
		UIEventListener.Get(extraBtn).onClick = OnClickExtra;
	}

	public void OnClickCloseBtn(GameObject go){
		AudioUtil.RandomPlaySingleVoice(AudioUtil.Words.Close);
		Close(gameObject);
	}

	public void OnClickExtra(GameObject go){
		GameObject eventGalaxyView = DialogController.Open(gameObject, "EventUfo/UfoReward", true);
		GalaxyReward galaxyReward = eventGalaxyView.transform.FindChild(childName).GetComponent<GalaxyReward>();
		galaxyReward.InitializeExtraOpen(galaxyData);
		galaxyReward.closeDialog = OnCloseDialog;
		galaxyReward.ShowSelf();
	}

	void OnCloseDialog(){
		Close(gameObject);
	}
}
