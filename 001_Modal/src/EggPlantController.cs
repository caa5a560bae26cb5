/*
 * Resolves a player contact with this enemy. The enemy is passed through on a dash, can hurt the
 * player when the player is grounded, and is stomped when the player is airborne. Unless the
 * contact kills the player, the enemy awards score and fire points, drops its item, stops any
 * attached bound motion, plays its death animation and burst effect, and disables its colliders.
 */
using UnityEngine;

public class EggPlantController : EnemyController
{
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

        // A dashing player takes no damage and only hears the tackle sound.
        if (player.isDashMode)
        {
            AudioPlayer.PlaySE("Tackle");
        }
        else if (player.isGrounded)
        {
            if (!player.GetEnemyInvincible(enemyType))
            {
                // Grounded contact damages the player unless the player is invincible against this
                // enemyType.
                player.Damage();
            }

            InstantiateTackleEffect();

            // If that damage killed the player, the method stops here, so the enemy gets no score
            // and no death and stays alive.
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
                // An airborne contact is a stomp, which bounces the player by hoppingForce.
                player.Hop(hoppingForce);
                InstantiateStampEffect();
            }
        }

        RunSceneController scene = RunCommon.scene;
        scene.AddScore(scorePoint, string.Format("{0}(Enemy)", this.ToString()), enemyType);
        scene.AddFirePoint(firePoint);
        DropItem();

        // Either bound motion component may be attached, so each is told to stop if present.
        if (this.GetComponent<EggPlantBoundMotion>() != null)
        {
            this.GetComponent<EggPlantBoundMotion>().EnemyDead();
        }

        if (this.GetComponent<EggPlantBoundScaleMotion>() != null)
        {
            this.GetComponent<EggPlantBoundScaleMotion>().EnemyDead();
        }

        animator.Play(deadAnimeName);
        InstantiateBurstEffect();

        // Turning off every collider and clearing hitAction prevents the defeated enemy from
        // registering further contacts.
        for (int i = collider2Ds.Length - 1; i >= 0; i--)
        {
            collider2Ds[i].enabled = false;
        }

        hitAction = null;
    }
}
