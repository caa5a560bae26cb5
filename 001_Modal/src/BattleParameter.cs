using UnityEngine;

/// <summary>
/// The battle's tuning values, set in the scene; instance is the one alive.
/// </summary>
public class BattleParameter : MonoBehaviour
{
    public static BattleParameter instance;

    public float dashDuration = 3.0f;
    public float ladderDuration = 3.0f;

    void Awake()
    {
        instance = this;
    }
}
