namespace GalmeNo.Topic.AssetLoader
{
    /// <summary>
    /// The topics that tell of a bundle's load (Util.AssetBundleLoadAsync), by its lower-cased name.
    /// </summary>
    public static class LoadAsync
    {
        public static string Succeed(string bundleName)
        {
            return "AssetLoader.LoadAsync.Succeed." + bundleName.ToLower();
        }

        public static string Failed(string bundleName)
        {
            return "AssetLoader.LoadAsync.Failed." + bundleName.ToLower();
        }
    }
}
