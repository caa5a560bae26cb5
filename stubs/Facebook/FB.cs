// Stand-in for the Facebook SDK (6.x): a sign-in and share service that cannot be reached here.
// Init and Login succeed at once; Feed records the post and calls back.
using System.Collections.Generic;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public string Text { get; set; }
}

public static class FB
{
    /// <summary>Each Feed call's arguments, in the SDK's order.</summary>
    public static readonly List<string[]> feeds = new List<string[]>();
    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
    {
        IsInitialized = true;
        if (onInitComplete != null) onInitComplete();
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        IsLoggedIn = true;
        if (callback != null) callback(new FBResult { Text = "{\"is_logged_in\":true}" });
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
        string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        feeds.Add(new[] { toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference });
        if (callback != null) callback(new FBResult { Text = "{\"id\":\"" + feeds.Count + "\"}" });
    }
}
