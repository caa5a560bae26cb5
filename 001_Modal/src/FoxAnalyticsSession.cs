/*
 * Sends a session start when the component wakes and whenever the app resumes from pause.
 */
using UnityEngine;

public class FoxAnalyticsSession : MonoBehaviour
{
    void Awake()
    {
        FoxPlugin.sendStartSession();
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            FoxPlugin.sendStartSession();
        }
    }
}
