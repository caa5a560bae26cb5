using UnityEngine;

/// <summary>
/// The run's input. Found through RefCache as "TouchController".
/// </summary>
public class TouchController : MonoBehaviour
{
    void Awake()
    {
        RefCache.Set("TouchController", this);
    }
}
