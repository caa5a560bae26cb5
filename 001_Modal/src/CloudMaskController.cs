/*
 * Lets the player pass through a one-way cloud platform in some modes. While enabled, each update
 * adds or removes the Player layer bit in the PlatformEffector2D's colliderMask: last spurt mode,
 * death or dash mode clear the bit, and any other state sets it.
 */
using UnityEngine;

public class CloudMaskController : MonoBehaviour
{
    private PlayerController player__;
    private PlatformEffector2D effector__;
    private BoxCollider2D boxCollider__;

    private PlayerController player
    {
        get
        {
            if (player__ == null)
            {
                player__ = RefCache.Get<PlayerController>("PlayerController");
            }
            return player__;
        }
    }
    private PlatformEffector2D effector
    {
        get
        {
            if (effector__ == null)
            {
                effector__ = GetComponent<PlatformEffector2D>();
            }
            return effector__;
        }
    }
    private BoxCollider2D boxCollider
    {
        get
        {
            if (boxCollider__ == null)
            {
                boxCollider__ = GetComponent<BoxCollider2D>();
            }
            return boxCollider__;
        }
    }
    private int PLAYER_LAYER { get { return LayerMask.GetMask("Player"); } }

    private void OnEnable()
    {
        // Forces a fresh lookup of the player each time the object is enabled.
        player__ = null;
        UpdateProxy.Add(UpdateImpl);
    }
    private void OnDisable()
    {
        UpdateProxy.Remove(UpdateImpl);
    }
    private void UpdateImpl()
    {
        if (effector == null)
        {
            return;
        }
        if (player == null)
        {
            return;
        }

        if (player.isLastSpurtMode || player.IsDead()) {
            if ((effector.colliderMask & PLAYER_LAYER) != 0)
            {
                effector.colliderMask &= ~PLAYER_LAYER;
            }
            return;
        }

        // Returns when the bit already matches the mode, meaning dash with the bit cleared or no
        // dash with it set. Otherwise the XOR flips it; for example, dash with the bit set clears
        // it.
        if (player.isDashMode == ((effector.colliderMask & PLAYER_LAYER) == 0))
        {
            return;
        }
        effector.colliderMask ^= PLAYER_LAYER;
    }
}
