using UnityEngine;

/// <summary>
/// The run's tuning values, set in the scene; instance is the one alive.
/// </summary>
public class RunParameter : MonoBehaviour
{
    public static RunParameter instance;

    public int barrierHP = 1;

    void Awake()
    {
        instance = this;
    }
}
