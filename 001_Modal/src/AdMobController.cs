/*
 * Loads the Menu scene on the first frame that finds isFinishLoad set, and clears the flag so the
 * load happens once per setting.
 */
using UnityEngine;
using UniLinq;

public class AdMobController : MonoBehaviour
{

	public bool isFinishAdMobInter = false;

	protected void Update()
	{
		if (isFinishAdMobInter) {
			isFinishAdMobInter = false;
			SceneLoader.LoadLevel ("Menu");
		}
	}

}
