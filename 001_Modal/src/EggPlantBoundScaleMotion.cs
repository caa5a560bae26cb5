/*
 * Runs the same distance-timed state machine as the positional bounce, but oscillates localScale.y
 * instead of position. The scale moves between minScaleY and a fixed 1. InitUpdate waits for the
 * ground and camera references, then turns the player's distance into either a phase offset (gap)
 * or a start delay (delayTime). MoveUpdate then loops the scale with a ping-pong OutCubic ease
 * until EnemyDead moves to the inert Dead state.
 */
using UnityEngine;

public class EggPlantBoundScaleMotion : MonoBehaviour
{
    /// <summary>
    /// This is assigned only for MotionType.Wait. Otherwise it stays 0, so Wait ends on the first
    /// tick.
    /// </summary>
    private float delayTime;
    public float moveSecondTime;
    public float minScaleY;
    /// <summary>
    /// The upper scale bound is fixed in code and is not exposed to the inspector.
    /// </summary>
    private float maxScaleY = 1.0f;

    private float elapsedTime;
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
        if (stateMachine == null)
        {
            return;
        }

        // Re-enabling restarts from Init, so the timing is recomputed against the current
        // positions.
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
        // Ticks with zero deltaTime skip the state update, which freezes the scaling while the
        // game is paused.
        if (Time.deltaTime > 0.0f)
        {
            stateMachine.Update();
        }
    }

    //===============================================================
    // Privateメソッド

    void InitUpdate()
    {
        // Init repeats every frame until both the ground and the camera can be looked up.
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
        float distance = this.transform.position.x - (cameraPositionX + relativePositionX);
        float gapSecond = moveSecondTime;
        // This gives the seconds until the player arrives, minus half a cycle. For example,
        // distance 6, velocity 3 and moveSecondTime 0.8 give 2 - 0.4 = 1.6.
        float second = (distance / movePerSec) - (gapSecond / 2.0f);

        switch (motionType)
        {
            case MotionType.Normal:
                gap = second;
                if (hitType == HitType.Hit)
                {
                    gap -= moveSecondTime / 2.0f;
                }
                break;
            // Only Wait motion delays the start. The other types start at once and offset the
            // loop's phase by gap instead.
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

    /// <summary>
    /// No baseline is captured here because the scale range is fixed by minScaleY and maxScaleY.
    /// </summary>
    void WaitExit()
    {
    }

    void MoveEnter()
    {
        elapsedTime = 0.0f;
        // Each half of the loop lasts period seconds, so a full squash-and-stretch cycle lasts
        // moveSecondTime.
        period = moveSecondTime * 0.5f;
        // Starting the clock gap seconds ahead shifts where in the ping-pong the loop begins. A
        // negative Time.time - start is still wrapped by PingPong.
        start = Time.time + gap;
    }

    void MoveUpdate()
    {
        // 移動
        Vector3 scale = this.transform.localScale;
        // The ratio goes 0 → 1 → 0 every 2 × period, easing scale Y from minScaleY toward
        // maxScaleY and back.
        scale.y = Easing.Apply(minScaleY, maxScaleY, Mathf.PingPong(Time.time - start, period) / period, Easing.Type.OutCubic);
        this.transform.localScale = scale;
    }

    //====================================================
    // Publicメソッド

    public void EnemyDead()
    {
        // Dead has no update callback, so the scale stays at whatever value it last had.
        stateMachine.SetState(State.Dead);
    }
}
