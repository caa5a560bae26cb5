/*
 * Gates an ivy on a pumpkin. The ivy waits until the run scene is initialized, then until the
 * pumpkin's PumpkinMotion reports initialized, and then stays Live. It dies when the pumpkin's Y
 * drops to or below its own, or when DeadIvy is called. Dying simply deactivates the GameObject,
 * and OnDisable then removes it from UpdateProxy.
 */
using UnityEngine;

public class IvyController : MonoBehaviour
{
    public GameObject pumpkinObject;

    /// <summary>
    /// Once the scene has been seen initialized, this stays true so later re-enables skip the
    /// Construct wait.
    /// </summary>
    private bool constructed;

    #region encapsulate data

    private enum State
    {
        Construct,
        Init,
        Live,
        Dead,
    }

    private StateMachine<State> stateMachine;

    #endregion

    void Awake()
    {
        stateMachine = new StateMachine<State>();
        stateMachine.Add(State.Construct, null, ConstructUpdate, null);
        stateMachine.Add(State.Init, null, InitUpdate, null);
        stateMachine.Add(State.Live, null, LiveUpdate, null);
        stateMachine.Add(State.Dead, DeadEnter, null, null);
        stateMachine.SetState(State.Construct);

        UpdateProxy.Add(UpdateImpl);
    }

    void OnEnable()
    {
        if (stateMachine == null)
        {
            return;
        }

        // A re-enabled ivy that was constructed earlier goes straight to Init and waits only for
        // the pumpkin.
        stateMachine.SetState(constructed ? State.Init : State.Construct);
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
        if (Time.deltaTime > 0.0f)
        {
            // Updates are skipped while deltaTime is zero, so the state checks pause with the
            // game.
            stateMachine.Update();
        }
    }

    void ConstructUpdate()
    {
        if (RunCommon.scene == null)
        {
            return;
        }

        // Construct retries every frame until the scene exists and reports initialized.
        if (!RunCommon.scene.initialized)
        {
            return;
        }

        constructed = true;
        stateMachine.SetState(State.Init);
    }

    void InitUpdate()
    {
        // pumpkinObject must carry a PumpkinMotion, because the component is fetched and read
        // without a null check.
        if (pumpkinObject.GetComponent<PumpkinMotion>().initialized)
        {
            stateMachine.SetState(State.Live);
        }
    }

    void LiveUpdate()
    {
        // The comparison uses world Y, so a pumpkin level with the ivy also counts as below it.
        if (pumpkinObject.transform.position.y <= this.transform.position.y)
        {
            stateMachine.SetState(State.Dead);
        }
    }

    void DeadEnter()
    {
        FadeOutIvy();
    }

    void FadeOutIvy()
    {
        // Deactivation triggers OnDisable, which unregisters the update. Re-enabling restarts the
        // ivy through OnEnable.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ivy死亡
    /// </summary>
    public void DeadIvy()
    {
        stateMachine.SetState(State.Dead);
    }
}
