namespace GalmeNo.Topic
{
    /// <summary>
    /// Topic names of asset bundle loads: "AssetLoader.LoadAsync." plus the outcome and the
    /// bundle's name, so a listener hears only the bundle it waits for.
    /// </summary>
    public class AssetLoader
    {
        public class LoadAsync
        {
            /// <summary>
            /// Published with the bundle and whether it came from the cache.
            /// </summary>
            public static string Succeed(string bundleName)
            {
                return "AssetLoader.LoadAsync.Succeed." + bundleName;
            }

            /// <summary>
            /// Published with the error message.
            /// </summary>
            public static string Failed(string bundleName)
            {
                return "AssetLoader.LoadAsync.Failed." + bundleName;
            }
        }
    }
}
