/*
 * Turns one text row of the personal UFO reward master into typed values that stay fixed once
 * built.
 */
using System.Collections.Generic;

/// <summary>
/// Master record of a personal UFO-point reward: reward no is reached at point.
/// </summary>
public class GalaxyAchieveSelf : RecordBase<GalaxyAchieveSelf> {
    public int no {get; private set;}
    public long point {get; private set;}
    public int itemId {get; private set;}
    public int kind {get; private set;}
    public int itemNum {get; private set;}

    public GalaxyAchieveSelf(Dictionary<string, string> record) {
        this.no      = record["no"].ToInt();
        this.point   = record["point"].ToLong();
        this.itemId  = record["item_id"].ToInt();
        this.kind    = record["kind"].ToInt();
        this.itemNum = record["item_num"].ToInt();
    }

    /// <summary>
    /// Lets a foreach over the master's rows name its variable as this type, as
    /// GalaxyReward.ShowSelf does; each conversion builds a new record.
    /// </summary>
    public static implicit operator GalaxyAchieveSelf(Dictionary<string, string> record) {
        return new GalaxyAchieveSelf(record);
    }
}
