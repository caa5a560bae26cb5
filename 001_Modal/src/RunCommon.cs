/*
 * Static shortcuts to the run scene's main controllers. Each is looked up in RefCache by name on
 * first use and kept until it is destroyed or Clear is called.
 */
using UnityEngine;

public class RunCommon
{
    private static RunSceneController scene__ = null;
    public static RunSceneController scene {
        get {
            return GetCache(ref scene__, "RunSceneController");
        }
    }

    private static CameraController camera__;
    public static CameraController camera {
        get {
            return GetCache(ref camera__, "CameraController");
        }
    }

    private static PlayerController player__;
    public static PlayerController player {
        get {
            return GetCache(ref player__, "PlayerController");
        }
    }

    private static GroundController ground__;
    public static GroundController ground {
        get {
            return GetCache(ref ground__, "GroundController");
        }
    }

    private static TouchController touch__;
    public static TouchController touch {
        get {
            return GetCache(ref touch__, "TouchController");
        }
    }

    public static void Clear() {
        scene__ = null;
        camera__ = null;
        player__ = null;
        ground__ = null;
        touch__ = null;
    }

    /// <summary>
    /// With T constrained to UnityEngine.Object, the null check uses Unity's equality, so a
    /// destroyed controller reads as null and is looked up again. A lookup that finds nothing is
    /// retried on the next access.
    /// </summary>
    private static T GetCache<T>(ref T cacheVariables, string key) where T : Object {
        if (cacheVariables == null) {
            cacheVariables = RefCache.Get<T>(key);
        }
        return cacheVariables;
    }
}
