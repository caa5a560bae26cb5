using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The running player: its life, modes and the enemy types it is invincible against. Found
/// through RefCache as "PlayerController".
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerController : MonoBehaviour
{
    public int life = 3;
    public bool isDashMode;
    public bool isGrounded = true;
    public bool isLastSpurtMode;
    public List<EnemyType> invincibleEnemies = new List<EnemyType>();

    void Awake()
    {
        RefCache.Set("PlayerController", this);
    }

    public bool IsDead()
    {
        return life <= 0;
    }

    public bool GetEnemyInvincible(EnemyType enemyType)
    {
        return invincibleEnemies.Contains(enemyType);
    }

    public void Damage()
    {
        if (!IsDead())
        {
            life--;
        }
    }

    /// <summary>
    /// Leaves the ground going up at the given speed.
    /// </summary>
    public void Hop(float force)
    {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(body.velocity.x, force);
        isGrounded = false;
    }
}
