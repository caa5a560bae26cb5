using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sheet of a daily mission: its text and its reward.
/// </summary>
public class DailyMissionSheet : MonoBehaviour {
    public void SetMissionSheet(Dictionary<string, object> mission) {
        transform.Find("Sheet/Label").GetComponent<UILabel>().text = mission["name"].ToString();

        RewardView reward = new RewardView(mission["item_id"].ToInt(), mission["kind"].ToInt(), mission["item_num"].ToInt());
        reward.Show(transform.Find("Sheet"));
    }
}
