// Stand-in for the Metaps SDK's offer wall, a web page of offers that cannot be shown here: ViewWall
// records the user id it was opened for. The shop dialogs import the SDK's namespaces.
using System.Collections.Generic;

namespace Metaps.Common
{
}

public static class MetapsSDK
{
    /// <summary>The user id of each ViewWall call.</summary>
    public static readonly List<string> walls = new List<string>();

    public static void ViewWall(string userId)
    {
        walls.Add(userId);
    }
}
