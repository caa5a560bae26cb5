/*
 * Parent controller that spawns a pumpkin together with its child ivies and ties their lifetimes
 * together. After the run scene is initialized, InitUpdate moves the pumpkin to this object's
 * position, clears its hit flag, activates it, and reactivates every inactive child. The
 * controller then waits for the pumpkin to be active and stays Live until the pumpkin is
 * deactivated or flagged as hit-dead. At that point it tells each active IvyController child to
 * die. Re-enabling after construction repeats the spawn from Init.
 */
using UnityEngine;

public class PumpkinIvysController : MonoBehaviour
{
    public GameObject pumpkinObject;

    /// <summary>
    /// This cache is filled in InitUpdate. LiveUpdate reads it, so Live must come after Init.
    /// </summary>
    private PumpkinController pumpkinController;

    /// <summary>
    /// This stays true after the first successful Construct, so re-enables skip waiting for the
    /// scene.
    /// </summary>
    private bool constructed;

    #region encapsulate data

    private enum State
    {
        Construct,
        Init,
        Wait,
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
        stateMachine.Add(State.Wait, null, WaitUpdate, null);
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

        // Re-enabling after construction reruns InitUpdate, which respawns the pumpkin and ivies
        // at this position.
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
        // State checks pause whenever deltaTime is zero.
        if (Time.deltaTime > 0.0)
        {
            stateMachine.Update();
        }
    }

    void ConstructUpdate()
    {
        if (RunCommon.scene == null)
        {
            return;
        }

        // Construct polls every frame until the scene exists and reports initialized.
        if (!RunCommon.scene.initialized)
        {
            return;
        }
        constructed = true;
        stateMachine.SetState(State.Init);
    }

    void InitUpdate()
    {
        pumpkinObject.transform.position = this.transform.position;
        pumpkinController = pumpkinObject.GetComponent<PumpkinController>();
        // Clearing the flag stops a previous death from ending the new Live phase at once.
        pumpkinController.isPumpkinHitDead = false;
        pumpkinObject.SetActive(true);
        IvysActive();
        stateMachine.SetState(State.Wait);
    }

    void WaitUpdate()
    {
        // Wait moves on only after the pumpkin reports active. Normally this happens on the tick
        // after InitUpdate activated it.
        if (pumpkinObject.activeSelf)
        {
            stateMachine.SetState(State.Live);
        }
    }

    void LiveUpdate()
    {
        // Either a deactivated pumpkin or a recorded hit death ends the group.
        if (!pumpkinObject.activeSelf || pumpkinController.isPumpkinHitDead)
        {
            stateMachine.SetState(State.Dead);
        }
    }

    void DeadEnter()
    {
        FadeOutIvys();
    }

    void IvysActive()
    {
        // 子供達を楽に回すためのトランスフォーム参照を設定
        foreach (Transform itemTransform in transform)
        {
            // Only inactive children are switched on. Ivies that were deactivated when they died
            // are revived here.
            if (itemTransform.gameObject.activeSelf == false)
            {
                itemTransform.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// パンプキンイヴ死亡によるイヴたち死亡 
    /// </summary>
    void FadeOutIvys()
    {
        // 子供達を楽に回すためのトランスフォーム参照を設定
        foreach (Transform itemTransform in transform)
        {
            IvyController ivyController = itemTransform.GetComponent<IvyController>();

            // Children without an IvyController are skipped.
            if (ivyController == null)
            {
                continue;
            }

            // Inactive ivies have already died, so they are skipped.
            if (!itemTransform.gameObject.activeSelf)
            {
                continue;
            }
            ivyController.DeadIvy();
        }
    }
}
