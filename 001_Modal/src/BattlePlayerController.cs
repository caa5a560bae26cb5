using UnityEngine;

/// <summary>
/// A player in a battle: the barrier holds until its hit points are gone, dash and ladder last
/// until their end time. isMyPlayer marks the player of this device.
/// </summary>
public class BattlePlayerController : MonoBehaviour
{
    public bool isMyPlayer;
    public int barrierHP;

    private float dashEndTime;
    private float ladderEndTime;

    public bool isBarrierMode { get { return barrierHP > 0; } }
    public bool isDashMode { get { return Time.time < dashEndTime; } }
    public bool isLadderMode { get { return Time.time < ladderEndTime; } }

    public void StartBarrierMode(int hp)
    {
        barrierHP = hp;
    }

    public void SetStartDashTime(float duration)
    {
        dashEndTime = Time.time + duration;
    }

    public void StartLadderMode(float duration)
    {
        ladderEndTime = Time.time + duration;
    }
}
