/*
 * Runs coroutines on a hidden persistent host object and lets callers stop them by string id. Each
 * id maps to a shared Tag, and every wrapper started under that id runs only while the tag still
 * holds the id, so cancelling just rewrites the tag and drops it from its table. Scene-bound
 * coroutines are kept in a separate table, which is cancelled as a whole when a scene-local marker
 * object is destroyed. Beyond-scene coroutines stop only through Cancel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineProxy : MonoBehaviour
{
    private const string dummyObjectName = "CoroutineProxy__for_notice_of_scene_changed__";
    private const string selfObjectName = "CoroutineProxy__";
    private const string defaultCoroutineID = "UNTITLED__";

    private static GameObject self;
    private static GameObject dummy;
    private static CoroutineProxy proxy;

    private class Tag { public string value; public Tag(string value) { this.value = value; } }
    private static Dictionary<string, Tag> sceneOnlyTags = new Dictionary<string, Tag>();
    private static Dictionary<string, Tag> beyondSceneTags = new Dictionary<string, Tag>();

    /// <summary>
    /// Both the marker and the persistent host carry this component, so destroying either one
    /// cancels every scene-bound coroutine and forces a new marker on the next Execution.
    /// </summary>
    private void OnDestroy()
    {
        CancelImplements(sceneOnlyTags);
        dummy = null;
    }

    public static Coroutine Execution(IEnumerator coroutine)
    {
        return Execution(coroutine, defaultCoroutineID);
    }

    public static Coroutine Execution(IEnumerator coroutine, string id, System.Action cancel = null)
    {
        // The marker is not marked DontDestroyOnLoad, so unloading its scene destroys it and
        // triggers the cancellation in OnDestroy.
        if(dummy == null)
        {
            dummy = new GameObject(dummyObjectName);
            dummy.AddComponent<CoroutineProxy>();
        }
        return ExecutionImplements(coroutine, id, sceneOnlyTags, cancel);
    }

    public static Coroutine ExecutionBeyondScene(IEnumerator coroutine)
    {
        return ExecutionImplements(coroutine, defaultCoroutineID, beyondSceneTags);
    }

    public static Coroutine ExecutionBeyondScene(IEnumerator coroutine, string id, System.Action cancel = null)
    {
        return ExecutionImplements(coroutine, id, beyondSceneTags, cancel);
    }

    public static void Cancel(string id)
    {
        CancelImplements(id, sceneOnlyTags);
        CancelImplements(id, beyondSceneTags);
    }


    private static Coroutine ExecutionImplements(IEnumerator coroutine, string id, Dictionary<string, Tag> tags, System.Action cancel = null)
    {
        if(self == null)
        {
            self = new GameObject(selfObjectName);
            proxy = self.AddComponent<CoroutineProxy>();
            DontDestroyOnLoad(self);
        }

        if(!tags.ContainsKey(id))
        {
            tags.Add(id, new Tag(id));
        }
        return proxy.CallStartCoroutine(ExecutionCoroutine(coroutine, id, tags[id], cancel));
    }

    /// <summary>
    /// Cancellation is checked only before each step, so a wait that is already yielded finishes
    /// first. cancel runs only when the tag changed, not when the coroutine ends by itself.
    /// </summary>
    private static IEnumerator ExecutionCoroutine(IEnumerator coroutine, string id, Tag tag, System.Action cancel)
    {
        while(id.Equals(tag.value))
        {
            if(!coroutine.MoveNext())
            {
                break;
            }
            yield return coroutine.Current;
        }

        if(!id.Equals(tag.value) && cancel != null)
        {
            cancel();
        }

        coroutine = null;
        tag = null;

        yield break;
    }

    private Coroutine CallStartCoroutine(IEnumerator coroutine)
    {
        return StartCoroutine(coroutine);
    }

    private static void CancelImplements(string id, Dictionary<string, Tag> tags)
    {
        if(!tags.ContainsKey(id))
        {
            return;
        }

        // Rewriting the value (for example "load" becomes "_load") stops every wrapper that holds
        // this Tag. Removing it means a later Execution with the same id gets a fresh Tag.
        tags[id].value = string.Format("_{0}", id);
        tags.Remove(id);
    }

    private static void CancelImplements(Dictionary<string, Tag> tags)
    {
        foreach(var pair in tags)
        {
            pair.Value.value = string.Format("_{0}", pair.Key);
        }
        tags.Clear();
    }
}
