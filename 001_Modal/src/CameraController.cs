using UnityEngine;

/// <summary>
/// Keeps the camera playerRelativePositionX behind the player. Found through RefCache as
/// "CameraController".
/// </summary>
public class CameraController : MonoBehaviour
{
    public float playerRelativePositionX;

    void Awake()
    {
        RefCache.Set("CameraController", this);
    }

    void LateUpdate()
    {
        PlayerController player = RunCommon.player;

        if (player == null)
        {
            return;
        }

        Vector3 pos = transform.position;
        pos.x = player.transform.position.x - playerRelativePositionX;
        transform.position = pos;
    }
}
