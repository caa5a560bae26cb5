using System;
using UnityEngine;

public enum EnemyType
{
    EggPlant,
    Pumpkin,
}

/// <summary>
/// Base of the run's enemies: a touch hands the other collider to hitAction, which starts as
/// HitOtherObject; a subclass clears it once the enemy is defeated.
/// </summary>
public class EnemyController : MonoBehaviourExtends
{
    public EnemyType enemyType;
    public float hoppingForce;
    public int scorePoint;
    public int firePoint;
    public string deadAnimeName = string.Empty;

    public GameObject tackleEffect;
    public GameObject stampEffect;
    public GameObject burstEffect;
    public GameObject dropItem;

    protected Action<Collider2D> hitAction;

    void Awake()
    {
        hitAction = HitOtherObject;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (hitAction != null)
        {
            hitAction(other);
        }
    }

    protected virtual void HitOtherObject(Collider2D other)
    {
    }

    protected void InstantiateTackleEffect()
    {
        InstantiateAtEnemy(tackleEffect);
    }

    protected void InstantiateStampEffect()
    {
        InstantiateAtEnemy(stampEffect);
    }

    protected void InstantiateBurstEffect()
    {
        InstantiateAtEnemy(burstEffect);
    }

    protected void DropItem()
    {
        InstantiateAtEnemy(dropItem);
    }

    /// <summary>
    /// Effects and items left unset in the inspector are skipped.
    /// </summary>
    void InstantiateAtEnemy(GameObject original)
    {
        if (original != null)
        {
            Instantiate(original, transform.position, Quaternion.identity);
        }
    }
}
