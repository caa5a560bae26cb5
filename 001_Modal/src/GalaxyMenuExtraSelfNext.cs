/*
 * Previews the reward for the next clear. Show stores the current clear count and builds one
 * reward row. When the next clear is a stepped one, it adds a second row for the stepped bonus and
 * moves the title and label up to make room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GalaxyMenuExtraSelfNext : DialogBase {
	private int extraClearCount;

	/// <summary>
	/// The next_l button closes the dialog through the base Close.
	/// </summary>
	protected override void Start() {
		var next_l = transform.FindChild("BG/next_l").gameObject;
		UIEventListener.Get(next_l).onClick = Close;
	}

	/// <summary>
	/// Nothing is listed until this is called; count is the number of clears already made.
	/// </summary>
	public void Show(int count){
		extraClearCount = count;
		StartCoroutine( "ListRewardsAll" );
	}

	private IEnumerator ListRewardsAll() {
		var prefabList2 = Resources.Load<GameObject>("Prefabs/Dialog/EventUfo/UfoRewardList2");
		var achieve     = GameData.masterData.GetList("galaxy_achieve_extra_self").FirstOrDefault();
		// Checks clear count + 1: with steppedLoopCount 5, a count of 4 means the next clear is
		// stepped.
		var isSteppedClear    = ((GalaxyAchieveExtraSelf)achieve).IsSteppedClear( this.extraClearCount + 1);

		GameObject title = transform.FindChild("BG/title").gameObject;
		GameObject lab   = transform.FindChild("BG/Label").gameObject;

		if(isSteppedClear){
			title.transform.localPosition = new Vector3(0, 230, 0);
			lab.transform.localPosition = new Vector3(0, 140, 0);
		}
		UILabel labelObject = lab.GetComponent<UILabel>();
		labelObject.text = L10n.Get("UFOptを集めて、もっとごほうびをゲットしよう！");

		Vector3    posLab = new Vector3(0, -15, 0);
		if(isSteppedClear){
			 // With a stepped row present, the regular row moves from y -15 down to -82, and the
			 // stepped row sits at y 54.
			 posLab = new Vector3(0, -82, 0);
		}
		Vector3    sca    = new Vector3(1, 1, 1);
		Quaternion qi     = Quaternion.identity;
		Vector3    pos    = new Vector3(0, 54, 0);

		GameObject viewLab = Instantiate(prefabList2);
		viewLab.transform.parent        = transform.FindChild("BG").gameObject.transform;
		viewLab.transform.localPosition = posLab;
		viewLab.transform.localRotation = qi;
		viewLab.transform.localScale    = sca;
		var rewardListLab               = viewLab.GetComponent<GalaxyRewardList2>();
		rewardListLab.ShowExtraNextReward((GalaxyAchieveExtraSelf)achieve, this.extraClearCount, false);

		if(isSteppedClear){
			GameObject viewList2 = Instantiate(prefabList2);
			viewList2.transform.parent        = transform.FindChild("BG").gameObject.transform;
			viewList2.transform.localPosition = pos;
			viewList2.transform.localRotation = qi;
			viewList2.transform.localScale    = sca;
			var rewardList2                   = viewList2.GetComponent<GalaxyRewardList2>();
			rewardList2.ShowExtraNextReward((GalaxyAchieveExtraSelf)achieve, this.extraClearCount, true);
		}

		yield break;
	}
}
