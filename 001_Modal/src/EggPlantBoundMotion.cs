/*
 * Drives an up-and-down bounce whose phase is timed from how far this object is ahead of the
 * player's position, given the ground's horizontal speed. Awake builds an Init → Wait → Move state
 * machine with a frozen Dead state. Updates come through UpdateProxy rather than Unity's Update.
 * InitUpdate turns the distance into seconds: Normal motion uses it to shift the bounce's phase,
 * and Wait motion uses it to delay the start. WaitExit records the Y range, and MoveUpdate loops
 * the object through that range until EnemyDead freezes it.
 */
using UnityEngine;

public class EggPlantBoundMotion : MonoBehaviour
{
    /// <summary>
    /// Only MotionType.Wait assigns this. Otherwise it stays 0, and Wait hands over to Move on the
    /// first tick.
    /// </summary>
    private float delayTime;
    public float moveSecondTime;
    public float moveDistanceY;

    private float elapsedTime;
    private float defaultPositionY;
    private float returnPositionY;
    /// <summary>
    /// Phase offset in seconds for the ping-pong loop. It is set only for Normal or unlisted motion
    /// types.
    /// </summary>
    private float gap;
    private float period;
    private float start;

    public MotionType motionType;
    public HitType hitType;

    private enum State
    {
        Init,
        Wait,
        Move,
        Dead,
    }

    public enum MotionType
    {
        Normal,
        Wait,
    }

    public enum HitType
    {
        None,
        Hit,
    }

    // State管理
    StateMachine<State> stateMachine;

    //===============================================================
    // MonoBehaviourメソッド

    void Awake()
    {
        stateMachine = new StateMachine<State>();
        stateMachine.Add(State.Init, null, InitUpdate, null);
        stateMachine.Add(State.Wait, WaitEnter, WaitUpdate, WaitExit);
        stateMachine.Add(State.Move, MoveEnter, MoveUpdate, null);
        stateMachine.Add(State.Dead, null, null, null);
        stateMachine.SetState(State.Init);

        UpdateProxy.Add(UpdateImpl);
    }

    void OnEnable()
    {
        // Resetting to Init on every re-enable makes InitUpdate recompute the timing from the
        // current camera and object positions.
        if (stateMachine == null)
        {
            return;
        }

        stateMachine.SetState(State.Init);
        UpdateProxy.Add(UpdateImpl);
    }

    void OnDisable()
    {
        if (stateMachine != null)
        {
            UpdateProxy.Remove(UpdateImpl);
        }
    }

    void UpdateImpl()
    {
        // A zero deltaTime, as when time is scaled to 0, skips the state update, so the motion
        // halts while paused.
        if (Time.deltaTime > 0.0f)
        {
            stateMachine.Update();
        }
    }

    //===============================================================
    // Privateメソッド

    void InitUpdate()
    {
        // If either reference is not yet cached, the method returns and stays in Init, retrying
        // every frame.
        GroundController ground = RefCache.Get<GroundController>("GroundController");

        if (ground == null)
        {
            return;
        }

        CameraController camera = RefCache.Get<CameraController>("CameraController");

        if (camera == null)
        {
            return;
        }

        float movePerSec = ground.velocityX;
        float relativePositionX = camera.playerRelativePositionX;
        float cameraPositionX = camera.transform.position.x;
        // This is the horizontal distance from the player's point (camera x plus the player's
        // offset) to this object.
        float distance = this.transform.position.x - (cameraPositionX + relativePositionX);
        float gapSecond = moveSecondTime;
        // This is the seconds until the player reaches the object, minus half a cycle. For
        // example, distance 10, velocity 5 and moveSecondTime 1 give 2 - 0.5 = 1.5, and
        // HitType.Hit lowers that to 1.0.
        float second = (distance / movePerSec) - (gapSecond / 2.0f);

        switch (motionType)
        {
            // Normal and the default branch compute the same gap. Only Wait writes delayTime
            // instead.
            case MotionType.Normal:
                gap = second;
                if (hitType == HitType.Hit)
                {
                    gap -= moveSecondTime / 2.0f;
                }

                break;
            case MotionType.Wait:
                delayTime = second;
                if (hitType == HitType.Hit)
                {
                    delayTime -= moveSecondTime / 2.0f;
                }
                                
                break;
            default:
                gap = second;
                if (hitType == HitType.Hit)
                {
                    gap -= moveSecondTime / 2.0f;
                }

                break;
        }

        stateMachine.SetState(State.Wait);
    }

    void WaitEnter()
    {
        elapsedTime = 0.0f;
    }

    void WaitUpdate()
    {
        elapsedTime += Time.deltaTime;

        if (elapsedTime < delayTime)
        {
            return;
        }

        stateMachine.SetState(State.Move);
    }

    void WaitExit()
    {
        // The Y at the moment Wait ends becomes the bottom of the bounce, and moveDistanceY above
        // it becomes the top.
        defaultPositionY = this.transform.position.y;
        returnPositionY = this.transform.position.y + moveDistanceY;
    }

    void MoveEnter()
    {
        elapsedTime = 0.0f;
        // Each half leg takes period seconds, so one full up-and-back cycle takes moveSecondTime.
        period = moveSecondTime * 0.5f;
        // Placing start gap seconds ahead shifts the phase. With gap 1.5 and period 0.5, Time.time
        // - start is -1.5, which PingPong maps to 0.5, giving a ratio of 1 at entry.
        start = Time.time + gap;
    }

    void MoveUpdate()
    {
        // 移動
        Vector3 pos = this.transform.position;
        // PingPong's ratio runs 0 → 1 → 0 every 2 × period. OutCubic shapes each leg between the
        // recorded bottom and top.
        pos.y = Easing.Apply(defaultPositionY, returnPositionY, Mathf.PingPong(Time.time - start, period) / period, Easing.Type.OutCubic);
        this.transform.position = pos;
    }

    //====================================================
    // Publicメソッド

    public void EnemyDead()
    {
        // Dead has no callbacks, so the object keeps its last position while updates continue to
        // arrive.
        stateMachine.SetState(State.Dead);
    }
}
