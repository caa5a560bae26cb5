using Kuchen;
using NUnit.Framework;
using UnityEngine;

/// <summary>
/// Base of the tests: each starts on an empty scene with no subscriptions, as the player does, and
/// a fresh game server stand-in.
/// </summary>
public abstract class SceneTest
{
    [SetUp]
    public void ResetScene()
    {
        EngineLoop.Reset();
        Publisher.Clear();
        AndroidJavaObject.answers.Clear();
        AndroidJavaObject.calls.Clear();
        AndroidJavaObject.created.Clear();
        WWW.host = new GameServer();
    }

    /// <summary>An active object at the root of the scene with the given component.</summary>
    protected static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>The object at the path under root, made with the parts of the path that are missing.</summary>
    protected static GameObject At(GameObject root, string path)
    {
        Transform t = root.transform;
        foreach (string part in path.Split('/'))
        {
            Transform next = t.Find(part);
            if (next == null) { next = new GameObject(part).transform; next.SetParent(t, false); }
            t = next;
        }
        return t.gameObject;
    }

    /// <summary>A tap on an NGUI object, after the pending Starts as in a frame: its listener's onClick, else the OnClick message (a UIButtonMessage's).</summary>
    protected static void Tap(GameObject go)
    {
        EngineLoop.RunStarts();
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener != null && listener.onClick != null) listener.onClick(go);
        else go.SendMessage("OnClick");
    }

    /// <summary>Makes every request fail with a server error.</summary>
    protected static void FailRequests() { ((GameServer)WWW.host).failCode = GalmeNo.API.ErrorCode.InternalServerError; }

    /// <summary>The server recovers, and the Retry of the error dialog at the root is tapped.</summary>
    protected static void RetryRecovered()
    {
        ((GameServer)WWW.host).failCode = 0;
        Tap(GameObject.Find("ErrorApiFaild/" + DialogBase.childName + "/ButtonRetry"));
    }
}
