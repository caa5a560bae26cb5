using UnityEngine;

/// <summary>
/// The ground the player runs on; velocityX is the run's speed. Found through RefCache as
/// "GroundController".
/// </summary>
public class GroundController : MonoBehaviour
{
    public float velocityX;

    void Awake()
    {
        RefCache.Set("GroundController", this);
    }
}
