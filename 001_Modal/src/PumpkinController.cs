/*
 * Handles a player touching the pumpkin enemy. The outcomes mirror the shared enemy rules: a dash
 * passes through, grounded contact damages the player, and airborne contact is a stomp. If the
 * player survives, the pumpkin awards points, drops its item, and sets isPumpkinHitDead, which
 * PumpkinIvysController polls to kill its ivies. It then stops PumpkinMotion, plays the death
 * animation and burst, and disables its colliders.
 */
using UnityEngine;

public class PumpkinController : EnemyController
{
    /// <summary>
    /// This flag is raised on a non-lethal hit. The ivy group controller clears it when it respawns
    /// the pumpkin.
    /// </summary>
    public bool isPumpkinHitDead;
    /// <summary>
    /// This is the animation state played by MoveAnimationPlay. It is empty by default, so it must
    /// be set in the inspector before use.
    /// </summary>
    public string moveAnimeName = string.Empty;

    //============================================================

    protected override void HitOtherObject(Collider2D other)
    {
        if (!other.tag.Equals("Player"))
        {
            return;
        }

        PlayerController player = RunCommon.player;

        if (player == null)
        {
            return;
        }

        if (player.IsDead())
        {
            return;
        }

        if (player.isDashMode)
        {
            // While dashing, the player only triggers the sound and takes no damage.
            AudioPlayer.PlaySE("Tackle");
        }
        else if (player.isGrounded)
        {
            if (!player.GetEnemyInvincible(enemyType))
            {
                player.Damage();
            }

            InstantiateTackleEffect();

            // When the hit kills the player, the method returns before scoring, so the pumpkin
            // stays alive and the flag stays false.
            if (player.IsDead())
            {
                return;
            }

            AudioPlayer.PlaySE("Tackle");
        }
        else
        {
            if (!player.isGrounded)
            {
                // Airborne contact bounces the player by hoppingForce and spawns the stamp effect.
                player.Hop(hoppingForce);
                InstantiateStampEffect();
            }
        }

        RunSceneController scene = RunCommon.scene;
        scene.AddScore(scorePoint, string.Format("{0}(Enemy)", this.ToString()), enemyType);
        scene.AddFirePoint(firePoint);
        DropItem();

        // The flag is set before the motion stops, so the ivy controller's next Live check sees
        // the death.
        isPumpkinHitDead = true;

        if (this.GetComponent<PumpkinMotion>() != null)
        {
            this.GetComponent<PumpkinMotion>().EnemyDead();
        }

        animator.Play(deadAnimeName);
        InstantiateBurstEffect();

        // All colliders are disabled and hitAction is cleared, so the defeated pumpkin ignores
        // further contacts.
        for (int i = collider2Ds.Length - 1; i >= 0; i--)
        {
            collider2Ds[i].enabled = false;
        }

        hitAction = null;
    }

    public void MoveAnimationPlay()
    {
        animator.Play(moveAnimeName);
    }
}
