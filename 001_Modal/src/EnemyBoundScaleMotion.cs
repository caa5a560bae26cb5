using UnityEngine;

/// <summary>
/// Bounds like EnemyBoundMotion, squashing localScale.y to minScaleY instead of moving.
/// </summary>
public class EnemyBoundScaleMotion : EnemyBoundMotion
{
    public float minScaleY = 0.9f;

    protected override void Bound(float ratio)
    {
        Vector3 scale = transform.localScale;
        scale.y = 1.0f + (minScaleY - 1.0f) * ratio;
        transform.localScale = scale;
    }
}
