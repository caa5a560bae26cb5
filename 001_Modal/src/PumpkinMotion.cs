  /*
   * Drops a falling enemy timed to the player's approach, through a state machine updated each
   * frame while time runs. Construct waits for the run scene, and Init works out a delay from the
   * player's distance and the ground speed. Wait counts that delay down, Move lowers the object by
   * moveDistance at moveSpeed, and Land plays the landing effects. EnemyDead switches to Dead,
   * which does nothing.
   */
  using UnityEngine;

public class PumpkinMotion : MonoBehaviour
{
    enum State
    {
        Construct,
        Init,
        Wait,
        Move,
        Land,
        Dead
    }

    public enum HitType
    {
        FallInFront,
        Hit,
        FallInBack,
    };

    public float moveDistance;
    public float moveSpeed;
    public HitType hitType;

    private float delayTime;
    private float elapsedTime;

    private float moveFromY;
    private float moveToY;

    private bool constructed;
    public bool initialized;
    private StateMachine<State> stateMachine;

    private void Awake()
    {
        stateMachine = new StateMachine<State>();
        stateMachine.Add(State.Construct, null, ConstructUpdate, null);
        stateMachine.Add(State.Init, null, InitUpdate, null);
        stateMachine.Add(State.Wait, null, WaitUpdate, null);
        stateMachine.Add(State.Move, MoveEnter, MoveUpdate, null);
        stateMachine.Add(State.Land, LandEnter, null, null);
        stateMachine.Add(State.Dead, null, null, null);        
        stateMachine.SetState(State.Construct);
        
        UpdateProxy.Add(UpdateImpl);
    }

    private void OnEnable()
    {
        if (stateMachine == null)
        {
            return;
        }
        // After the first construction, re-enabling goes straight to Init, which recomputes the
        // timing from current positions.
        stateMachine.SetState(constructed ? State.Init : State.Construct);
        UpdateProxy.Add(UpdateImpl);
    }

    private void OnDisable()
    {
        if (stateMachine != null) {
            UpdateProxy.Remove(UpdateImpl);
        }
        initialized = false;
    }

    private void UpdateImpl()
    {
        // Frames with zero delta time, such as while paused, skip the state machine.
        if (Time.deltaTime > 0f) {
            stateMachine.Update();
        }
    }

    private void ConstructUpdate()
    {
        if (RunCommon.scene == null || !RunCommon.scene.initialized)
        {
            return;
        }
        constructed = true;
        stateMachine.SetState(State.Init);
    }

    private void InitUpdate()
    {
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

        float velocityX = ground.velocityX;
        float playerRelativePositionX = camera.playerRelativePositionX;
        float playerPositionX = camera.transform.position.x;
        // Distance from the pumpkin to the player's x, which is the camera x plus its offset.
        // Dividing by the ground speed gives the time until the player arrives.
        float distance = base.transform.position.x - (playerPositionX + playerRelativePositionX);
        float moveTime = distance / velocityX;

        // Subtracting the fall time makes the landing coincide with the player's arrival. With
        // distance 20 at speed 10, arrival is 2 s away, and moveDistance 4 at moveSpeed 8 falls in
        // 0.5 s, so the delay is 1.5 s. FallInFront halves it to 0.75 s, landing earlier;
        // FallInBack makes it 1.95 s, landing later.
        delayTime = moveTime - (moveDistance / moveSpeed);

        switch (hitType) {
            case HitType.FallInFront:
                delayTime /= 2.0f;
                break;

            case HitType.Hit:
                break;

            case HitType.FallInBack:
                delayTime *= 1.3f;
                break;

            default:
                delayTime /= 2.0f;
                break;
        }

        Vector3 localPos = this.transform.localPosition;
        moveFromY = localPos.y;
        moveToY = moveFromY - moveDistance;

        elapsedTime = 0.0f;
        
        // The alert stays hidden until the fall begins in MoveEnter.
        if (base.gameObject.transform.FindChild("EffectAlert").gameObject.activeSelf) {
            (base.gameObject.transform.FindChild("EffectAlert")).gameObject.SetActive(false);
        }
        initialized = true;
        stateMachine.SetState(State.Wait);
    }

    private void WaitUpdate()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime < delayTime)
        {
            return;
        }
        stateMachine.SetState(State.Move);
    }

    private void MoveEnter()
    {
        elapsedTime = 0.0f;
        
        base.gameObject.transform.FindChild("EffectAlert").gameObject.SetActive(true);
        base.GetComponent<PumpkinController>().MoveAnimationPlay();
    }

    private void MoveUpdate() {
        Vector3 localPos = this.transform.localPosition;
        elapsedTime += Time.deltaTime;
        // Progress is the distance covered over the total drop, capped at 1; with moveSpeed 8 and
        // a drop of 4, after 0.25 s the ratio is 0.5 and y sits 2 below the start.
        float ratio = Mathf.Min(elapsedTime * moveSpeed / (moveFromY - moveToY), 1.0f);
        localPos.y = Easing.Apply(moveFromY, moveToY, ratio, Easing.Type.Linear);
        this.transform.localPosition = localPos;
        if (ratio < 1.0f) {
            return;
        }
        stateMachine.SetState(State.Land);
    }

    private void LandEnter()
    {
        (base.gameObject.transform.FindChild("LandEffect")).gameObject.SetActive(true);
        AudioPlayer.PlaySE("GiganticFootstep");

        // The bounce runs only when that component is present.
        if (base.GetComponent<EnemyOneBoundScaleMotion>() != null) {
            base.GetComponent<EnemyOneBoundScaleMotion>().PlayBoundScale();
        }
    }

    public void EnemyDead()
    {
        stateMachine.SetState(State.Dead);
    }
}
