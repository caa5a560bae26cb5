using System.Collections.Generic;

/// <summary>
/// The bargain (sale) the server reports with a purchase.
/// </summary>
public static class BargainStatus
{
    /// <summary>
    /// A reply holding "bargain" replaces the bargain kept in userData; a reply without keeps it.
    /// </summary>
    public static void UpdateBargainStatusFromApiResult(Dictionary<string, object> apiResult)
    {
        if (apiResult.ContainsKey("bargain"))
        {
            GameData.userData.Set("bargain", apiResult["bargain"]);
        }
    }
}
