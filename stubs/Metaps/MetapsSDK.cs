// Stand-in for the Metaps offer wall SDK: ViewWall records the user the wall was opened for.
// Its namespaces are declared for the files that import them.
using System.Collections.Generic;

public static class MetapsSDK
{
	public static readonly List<string> walls = new List<string>();

	public static void ViewWall(string userId) { walls.Add(userId); }
}

namespace Metaps.Common { }
