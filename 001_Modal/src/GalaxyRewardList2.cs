using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the UFO reward lists: what earns the reward, its icon and number, and the "Get" stamp
/// on a reward already earned.
/// </summary>
public class GalaxyRewardList2 : MonoBehaviour {

    public void ShowClearedReward(GalaxyAchieveSelf achieve) {
        Show(string.Format("{0:#,0}pt", achieve.point), achieve.itemId, achieve.kind, achieve.itemNum, true);
    }

    public void ShowClearedReward(GalaxyAchieveExtraSelf achieve, int clearCount, bool isStepped) {
        ShowExtra(achieve, clearCount, isStepped, true);
    }

    public void ShowExtraNextReward(GalaxyAchieveExtraSelf achieve, int clearCount, bool isStepped) {
        ShowExtra(achieve, clearCount, isStepped, false);
    }

    /// <summary>
    /// clearCount counts the clears before this one; the stepped reward is asked for by the number of
    /// this clear.
    /// </summary>
    private void ShowExtra(GalaxyAchieveExtraSelf achieve, int clearCount, bool isStepped, bool isGet) {
        if (isStepped) {
            var stepped = achieve.GetSteppedReward(clearCount + 1);
            Show(L10n.Format("{0}回クリアボーナス", clearCount + 1), stepped["itemId"], stepped["kind"], stepped["itemNum"], isGet);
        } else {
            var reward = achieve.GetReward(clearCount);
            Show(string.Format("{0:#,0}pt", achieve.GetThresholdPoint(clearCount)), reward["itemId"], reward["kind"], reward["itemNum"], isGet);
        }
    }

    private void Show(string condition, int itemId, int kind, int itemNum, bool isGet) {
        transform.FindChild("Label").GetComponent<UILabel>().text = condition;
        new RewardView(itemId, kind, itemNum).Show(transform);
        transform.FindChild("Get").gameObject.SetActive(isGet);
    }
}
