/*
 * InitializeExtraOpen must hand over the player's state before ShowSelf reads its clear count and
 * points; each ShowSelf call appends its rows to the grid.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// The UFO reward view. Once the extra rewards are open every personal reward is earned: ShowSelf
/// lists them, then the next extra reward with the points still needed for it.
/// </summary>
public class GalaxyReward : DialogBase {
	public System.Action closeDialog;
	private GalaxyData galaxyData;

	protected override void Awake(){
		GameObject closeBtn = transform.FindChild("BG/ButtonClose").gameObject;
		UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
	}

	public void InitializeExtraOpen(GalaxyData data){
		galaxyData = data;
	}

	public void ShowSelf(){
		Transform grid = transform.FindChild("BG/ScrollView/Grid");
		GameObject prefabList2 = Resources.Load<GameObject>("Prefabs/Dialog/EventUfo/UfoRewardList2");
		foreach (GalaxyAchieveSelf achieve in GameData.masterData.GetList("galaxy_achieve_self")) {
			AddRow(prefabList2, grid).ShowClearedReward(achieve);
		}

		GalaxyAchieveExtraSelf extra = GameData.masterData.GetList("galaxy_achieve_extra_self").FirstOrDefault();
		// With isStepped false, the row names the threshold point for the current clear count and
		// has no Get stamp.
		AddRow(prefabList2, grid).ShowExtraNextReward(extra, galaxyData.extraClearCount, false);
		UILabel point = transform.FindChild("BG/Point").GetComponent<UILabel>();
		// The #,0 format groups thousands, so 12345 points left reads as 12,345.
		point.text = L10n.Format("つぎのごほうびまで あと{0:#,0}pt", extra.LastPoint(galaxyData.extraClearCount, galaxyData.point));

		grid.GetComponent<UIGrid>().repositionNow = true;
	}

	private GalaxyRewardList2 AddRow(GameObject prefab, Transform grid){
		GameObject row = Instantiate(prefab);
		// Parenting keeps the world transform, so position and scale are reset to put the row at
		// the grid's origin at scale one.
		row.transform.parent = grid;
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;
		return row.GetComponent<GalaxyRewardList2>();
	}

	public void OnClickCloseBtn(GameObject go){
		AudioUtil.RandomPlaySingleVoice(AudioUtil.Words.Close);
		// The callback is optional and runs before the dialog closes.
		if (closeDialog != null) {
			closeDialog();
		}
		Close(gameObject);
	}
}
