/*
 * Typed row of the galaxy_achieve_extra_self data, parsed from a string dictionary. It holds
 * formulas for a repeatable point goal: the threshold and the reward grow linearly with the clear
 * count. A stepped bonus is given on every steppedLoopCount-th clear up to steppedLimit.
 */
using UnityEngine;
using System.Collections.Generic;

public class GalaxyAchieveExtraSelf : RecordBase<GalaxyAchieveExtraSelf> {
    public int galaxyId {get; private set;}
    public long thresholdPoint {get; private set;}
    public long additionalThresholdPoint {get; private set;}
    public int itemId {get; private set;}
    public int kind {get; private set;}
    public int itemNum {get; private set;}
    public int additionalItemNum {get; private set;}
    public int steppedLoopCount {get; private set;}
    public int steppedLimit {get; private set;}
    public int steppedItemId {get; private set;}
    public int steppedKind {get; private set;}
    public int steppedItemNum {get; private set;}
    public int steppedAdditionalItemNum {get; private set;}

    /// <summary>
    /// Every key must be present, because a missing one makes the dictionary indexer throw.
    /// </summary>
    public GalaxyAchieveExtraSelf(Dictionary<string, string> record) {
        this.galaxyId                = record["galaxy_id"].ToInt();
        this.thresholdPoint          = long.Parse(record["threshold_point"].ToString());
        this.additionalThresholdPoint = long.Parse(record["additional_threshold_point"].ToString());
        this.itemId                   = record ["item_id"].ToInt();
        this.kind                     = record ["kind"].ToInt();
        this.itemNum                 = record["item_num"].ToInt();
        this.additionalItemNum       = record["additional_item_num"].ToInt();
        this.steppedLoopCount        = record["stepped_loop_count"].ToInt();
        this.steppedLimit            = record["stepped_limit"].ToInt();
        this.steppedItemId           = record ["stepped_item_id"].ToInt();
        this.steppedKind             = record ["stepped_kind"].ToInt();
        this.steppedItemNum          = record["stepped_item_num"].ToInt();
        this.steppedAdditionalItemNum = record["stepped_additional_item_num"].ToInt();
    }

    /// <summary>
    /// Lets a raw record dictionary be cast or assigned directly to this type.
    /// </summary>
    public static implicit operator GalaxyAchieveExtraSelf(Dictionary<string, string> record) {
        return new GalaxyAchieveExtraSelf(record);
    }

    /// <summary>
    /// For example, threshold 1000, additional 500 and clearCount 2 give 2000 points.
    /// </summary>
    public long GetThresholdPoint(int clearCount) {
        return thresholdPoint + additionalThresholdPoint * clearCount;
    }

    /// <summary>
    /// The reward quantity grows by additionalItemNum for each counted clear, while the item and
    /// kind stay fixed.
    /// </summary>
    public Dictionary<string, int> GetReward(int clearCount) {
        return new Dictionary<string, int>(){
            {"itemId", itemId},
            {"kind", kind},
            {"itemNum", itemNum + additionalItemNum * clearCount}
        };
    }

    /// <summary>
    /// For example, with steppedLoopCount 5 and steppedLimit 20, clears 5, 10, 15 and 20 qualify,
    /// while 0, 7 and 25 do not.
    /// </summary>
    public bool IsSteppedClear(int clearCount) {
        if (clearCount == 0) {
            return false;
        }
        if (clearCount > steppedLimit) {
            return false;
        }
        if (clearCount % steppedLoopCount != 0) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Integer division happens before the floor: with loop 5, clearCount 10 gives (9)/5 = 1 extra
    /// step, and clearCount 5 gives 0.
    /// </summary>
    public Dictionary<string, int> GetSteppedReward(int clearCount) {
        return new Dictionary<string, int>(){
            {"itemId", steppedItemId},
            {"kind", steppedKind},
            {"itemNum", steppedItemNum + steppedAdditionalItemNum*Mathf.FloorToInt((clearCount-1)/steppedLoopCount)}
        };
    }

    /// <summary>
    /// Points still needed for the goal at clearCurrent, clamped at zero once currentPoint reaches
    /// it.
    /// </summary>
    public long LastPoint(int clearCurrent, long currentPoint) {
        long ret = GetThresholdPoint(clearCurrent) - currentPoint;

        return ret > 0 ? ret : 0;
    }
}
