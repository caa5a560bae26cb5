/*
 * Plays a one-shot squash on localScale.y. The state machine idles in Wait until PlayBoundScale is
 * called. ScaleUp then linearly lowers Y from maxScaleY to minScaleY over period seconds,
 * ScaleDown raises it back over the same time, and the machine settles in Dead. Calling
 * PlayBoundScale again replays the cycle from ScaleUp.
 */
using UnityEngine;

public class EnemyOneBoundScaleMotion : MonoBehaviour
{
    /// <summary>
    /// With the default 0.5, each leg lasts 0.25 seconds.
    /// </summary>
    public float moveSecondTime = 0.5f;
    public float minScaleY = 0.9f;
    public float maxScaleY = 1.0f;

    private float period;
    private float start;

    enum State
    {
        Wait,
        ScaleUp,
        ScaleDown,
        Dead
    }

    // State管理
    StateMachine<State> stateMachine;

    //===============================================================
    // MonoBehaviourメソッド

    void Awake()
    {
        stateMachine = new StateMachine<State>();
        stateMachine.Add(State.Wait, null, null, null);
        stateMachine.Add(State.ScaleUp, ScaleUpEnter, ScaleUpUpdate, null);
        stateMachine.Add(State.ScaleDown, ScaleDownEnter, ScaleDownUpdate, null);
        stateMachine.Add(State.Dead, null, null, null);
        stateMachine.SetState(State.Wait);

        UpdateProxy.Add(UpdateImpl);
    }

    void OnEnable()
    {
        if (stateMachine == null)
        {
            return;
        }

        // Re-enabling returns to Wait. A squash interrupted mid-leg leaves the scale wherever it
        // stopped.
        stateMachine.SetState(State.Wait);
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
        // Frames with zero deltaTime skip the update, so the squash pauses with the game.
        if (Time.deltaTime > 0.0f)
        {
            stateMachine.Update();
        }
    }

    //===============================================================
    // Privateメソッド

    void ScaleUpEnter()
    {
        period = moveSecondTime * 0.5f;
        start = Time.time;
    }

    void ScaleUpUpdate()
    {
        // 移動
        Vector3 scale = this.transform.localScale;
        // Mathf.Min caps the ratio at 1 so the leg never runs past its end. The following check
        // moves on once Y has reached minScaleY.
        scale.y = Easing.Apply(maxScaleY, minScaleY, Mathf.Min((Time.time - start) / period, 1.0f), Easing.Type.Linear);
        this.transform.localScale = scale;

        if (scale.y > minScaleY)
        {
            return;
        }

        stateMachine.SetState(State.ScaleDown);
    }


    /// <summary>
    /// period is not recomputed here. ScaleDown relies on ScaleUpEnter having set it earlier.
    /// </summary>
    void ScaleDownEnter()
    {
        start = Time.time;
    }

    void ScaleDownUpdate()
    {
        // 移動
        Vector3 scale = this.transform.localScale;
        // This leg reverses the range and uses the same clamped linear ratio, so the return also
        // takes period seconds.
        scale.y = Easing.Apply(minScaleY, maxScaleY, Mathf.Min((Time.time - start) / period, 1.0f), Easing.Type.Linear);
        this.transform.localScale = scale;

        if (scale.y < maxScaleY)
        {
            return;
        }

        // Dead has no callbacks, so the scale stays at maxScaleY until the next PlayBoundScale.
        stateMachine.SetState(State.Dead);
    }

    //====================================================
    // Publicメソッド

    public void PlayBoundScale()
    {
        stateMachine.SetState(State.ScaleUp);
    }

    public void EnemyDead()
    {
        stateMachine.SetState(State.Dead);
    }
}
