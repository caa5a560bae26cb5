/*
 * Spins the object around z, one full turn every rotateTime seconds, with gap as the starting
 * phase. A two-state machine updated each frame moves from Construct to Run on its first update.
 * Each enable re-enters Run, which resets the phase to gap.
 */
using UnityEngine;

public class SweetRotateZaxisAnimation : MonoBehaviourExtends
{
    private enum State
    {
        Construct,
        Run
    }

    private StateMachine<State> stateMachine;
    private bool constructed;
    private float moveElapsedTime = 0.0f;
    public float gap = 0.0f;

    public float rotateTime = 1.0f;

    private void Awake()
    {
        stateMachine = new StateMachine<State>();
        stateMachine.Add(State.Construct, null, ConstructUpdate, null);
        stateMachine.Add(State.Run, RunEnter, RunUpdate, null);

        stateMachine.SetState(State.Construct);

        UpdateProxy.Add(UpdateImpl);
    }

    private void OnEnable()
    {
        if (stateMachine == null)
        {
            return;
        }
        stateMachine.SetState(constructed ? State.Run : State.Construct);

        UpdateProxy.Add(UpdateImpl);
    }

    private void OnDisable()
    {
        UpdateProxy.Remove(UpdateImpl);
    }

    private void UpdateImpl()
    {
        stateMachine.Update();
    }

    private void ConstructUpdate()
    {
        constructed = true;
        stateMachine.SetState(State.Run);
    }

    private void RunEnter()
    {
        moveElapsedTime = gap;
    }

    private void RunUpdate() {
        Vector3 angle = transform.eulerAngles;
        moveElapsedTime += Time.deltaTime;
        if (moveElapsedTime > rotateTime)
        {
            moveElapsedTime -= rotateTime;
        }
        // The phase over the period gives the angle: with rotateTime 1 and gap 0.25, the first
        // frame is just past 90 degrees, and a turn completes each second.
        angle.z = 360.0f * (moveElapsedTime / rotateTime);
        transform.eulerAngles = angle;
    }
}
