using UnityEngine;

/// <summary>
/// Moves an enemy up by moveDistanceY and back once every moveSecondTime until it is dead.
/// </summary>
public class EnemyBoundMotion : MonoBehaviour
{
    public float moveSecondTime = 1.0f;
    public float moveDistanceY;

    private float defaultPositionY;
    private float elapsedTime;
    private bool dead;

    void Start()
    {
        defaultPositionY = transform.position.y;
    }

    void Update()
    {
        if (dead)
        {
            return;
        }

        elapsedTime += Time.deltaTime;
        float period = moveSecondTime * 0.5f;
        Bound(Easing.Apply(0.0f, 1.0f, Mathf.PingPong(elapsedTime, period) / period, Easing.Type.OutCubic));
    }

    /// <summary>
    /// Places the enemy at the given part of the bound, 0 at rest and 1 at its height.
    /// </summary>
    protected virtual void Bound(float ratio)
    {
        Vector3 pos = transform.position;
        pos.y = defaultPositionY + moveDistanceY * ratio;
        transform.position = pos;
    }

    public void EnemyDead()
    {
        dead = true;
    }
}
