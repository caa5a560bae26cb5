/*
 * Exercises the run stage on objects built by hand. MakeRunScene sets up the scene controller, a
 * tagged player, camera and ground, and each test then places enemies, items or helpers. Contacts
 * are reported by sending OnTriggerEnter2D directly. The tests cover eggplant damage, stamps,
 * score and bounce timing, the pumpkin's timed fall and its vine, the cloud's collider mask,
 * late-run poison, rivals built from the server's friend list, battle pickups with their timed
 * modes, and the mobile touch reader. Time passes only through EngineLoop.Step and Run, so every
 * timing is in simulated seconds.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

[TestFixture]
public class RunStageTests : SceneTest
{
    /// <summary>
    /// Set by MakeRunScene; the battle and touch tests skip it, and these stay null there.
    /// </summary>
    RunSceneController scene;
    PlayerController player;
    GroundController ground;

    /// <summary>
    /// The run scene's controllers as the scene holds them: the player at x 0 tagged Player, the
    /// camera right on it and the ground running at 10 a second; one frame starts the scene.
    /// </summary>
    void MakeRunScene()
    {
        scene = Make<RunSceneController>("RunSceneController");
        player = Make<PlayerController>("Player");
        player.tag = "Player";
        // Contact passes the player's Collider2D to the target, so the player needs one.
        player.gameObject.AddComponent<BoxCollider2D>();
        Make<CameraController>("Camera");
        ground = Make<GroundController>("Ground");
        ground.velocityX = 10f;
        EngineLoop.Step();
    }

    static T MakeEnemy<T>(string name, float x) where T : EnemyController
    {
        T enemy = Make<T>(name);
        enemy.gameObject.AddComponent<Animator>();
        enemy.gameObject.AddComponent<BoxCollider2D>();
        enemy.transform.position = new Vector3(x, 0, 0);
        // With scorePoint 100, one stamp brings scene.score to 200 in the stamp test, and
        // hoppingForce 8 becomes the stamping player's upward speed.
        enemy.scorePoint = 100;
        enemy.hoppingForce = 8f;
        // The Animator state the stamp test expects a dead enemy to be in.
        enemy.deadAnimeName = "Dead";
        return enemy;
    }

    /// <summary>The engine's report of the player touching the object.</summary>
    void Contact(Component target, Component toucher)
    {
        // SendMessage calls OnTriggerEnter2D on each component of the target's object with the
        // toucher's collider, as a trigger contact would, with no physics step.
        target.SendMessage("OnTriggerEnter2D", toucher.GetComponent<Collider2D>());
    }

    static GameObject Child(Component parent, string name, bool active)
    {
        GameObject child = new GameObject(name);
        // Active state is set before parenting; SetParent without a second argument keeps the
        // world position.
        child.SetActive(active);
        child.transform.SetParent(parent.transform);
        return child;
    }

    [Test]
    public void EggplantHurtsASideRunnerDiesUnderAStampAndBoundsOnTheGroundSpeed()
    {
        MakeRunScene();
        EggPlantController side = MakeEnemy<EggPlantController>("EggPlantA", 2f);
        // A grounded player touching from the side loses one of its three lives.
        Contact(side, player);
        Assert.That(player.life, Is.EqualTo(2));

        EggPlantController stamped = MakeEnemy<EggPlantController>("EggPlantB", 4f);
        // Off the ground, the contact counts as a stamp: life is kept, the player rises at 8, the
        // eggplant plays Dead and the score reaches 200.
        player.isGrounded = false;
        Contact(stamped, player);
        Assert.That(scene.score, Is.EqualTo(200));
        Assert.That(player.life, Is.EqualTo(2));
        Assert.That(player.GetComponent<Rigidbody2D>().velocity.y, Is.EqualTo(8f));
        Assert.That(stamped.animator.GetCurrentAnimatorStateInfo(0).IsName("Dead"));
        // A second contact with the dead eggplant scores nothing more.
        Contact(stamped, player);
        Assert.That(scene.score, Is.EqualTo(200));

        // 20 ahead at 10 a second: the player is there in 2 s, the bound starts half a bound earlier.
        EggPlantBoundMotion bound = MakeEnemy<EggPlantController>("EggPlantC", 20f).gameObject.AddComponent<EggPlantBoundMotion>();
        bound.motionType = EggPlantBoundMotion.MotionType.Wait;
        bound.moveSecondTime = 1f;
        bound.moveDistanceY = 2f;
        // moveSecondTime 1 makes half a bound 0.5 s, so the bound starts at 1.5 s: still at 0 at
        // 1.4 s and above 0.5 at 1.7 s.
        EngineLoop.Run(1.4f);
        Assert.That(bound.transform.position.y, Is.EqualTo(0f));
        EngineLoop.Run(0.3f);
        Assert.That(bound.transform.position.y, Is.GreaterThan(0.5f));
        Contact(bound, player);
        float y = bound.transform.position.y;
        EngineLoop.Run(0.2f);
        Assert.That(bound.transform.position.y, Is.EqualTo(y), "a stamped eggplant stops bounding");
    }

    [Test]
    public void EggplantSparesADashingOrInvincibleRunnerAndScoresNothingWhenItsTackleKills()
    {
        MakeRunScene();
        // Dash mode and an EggPlant entry in invincibleEnemies each spare the player, so life
        // stays 3 while the score comes to 200.
        player.isDashMode = true;
        Contact(MakeEnemy<EggPlantController>("EggPlantA", 2f), player);
        player.isDashMode = false;
        player.invincibleEnemies.Add(EnemyType.EggPlant);
        Contact(MakeEnemy<EggPlantController>("EggPlantB", 4f), player);
        Assert.That(player.life, Is.EqualTo(3));
        Assert.That(scene.score, Is.EqualTo(200));

        player.invincibleEnemies.Clear();
        // At one life, a side contact kills the player. The score is unchanged and the killer's
        // collider stays enabled.
        player.life = 1;
        EggPlantController killer = MakeEnemy<EggPlantController>("EggPlantC", 6f);
        Contact(killer, player);
        Assert.That(player.IsDead());
        Assert.That(scene.score, Is.EqualTo(200));
        Assert.That(killer.GetComponent<BoxCollider2D>().enabled);
    }

    [Test]
    public void PumpkinFallsOnTheCameraTimeAndItsDeathEndsItsVines()
    {
        MakeRunScene();
        player.transform.position = new Vector3(10, 0, 0);
        PumpkinIvysController ivys = Make<PumpkinIvysController>("PumpkinIvys");
        ivys.transform.position = new Vector3(30, 5, 0);
        PumpkinController pumpkin = MakeEnemy<PumpkinController>("Pumpkin", 30f);
        pumpkin.transform.position = ivys.transform.position;
        GameObject alert = Child(pumpkin, "EffectAlert", false);
        GameObject land = Child(pumpkin, "LandEffect", false);
        PumpkinMotion motion = pumpkin.gameObject.AddComponent<PumpkinMotion>();
        motion.hitType = PumpkinMotion.HitType.Hit;
        motion.moveDistance = 4f;
        motion.moveSpeed = 8f;
        ivys.pumpkinObject = pumpkin.gameObject;
        // The ivy hangs under the vines object and, like it, points at the pumpkin.
        IvyController ivy = Child(ivys, "Ivy", true).AddComponent<IvyController>();
        ivy.transform.position = new Vector3(30, 0, 0);
        ivy.pumpkinObject = pumpkin.gameObject;

        // The camera keeps 20 between the player and the pumpkin: 2 s away, less the 0.5 s fall.
        EngineLoop.Run(1.4f);
        Assert.That(alert.activeSelf, Is.False);
        EngineLoop.Run(0.3f);
        Assert.That(alert.activeSelf);
        EngineLoop.Run(0.5f);
        Assert.That(land.activeSelf);
        Assert.That(pumpkin.transform.position.y, Is.EqualTo(1f));
        Assert.That(ivy.gameObject.activeSelf);

        // A stamp from the air kills the pumpkin, and one frame later its vine is hidden.
        player.isGrounded = false;
        Contact(pumpkin, player);
        EngineLoop.Step();
        Assert.That(pumpkin.isPumpkinHitDead);
        Assert.That(ivy.gameObject.activeSelf, Is.False);
    }

    [Test]
    public void CloudHoldsTheRunnerUnlessDashingAndPoisonBitesLateInTheRun()
    {
        MakeRunScene();
        PlatformEffector2D cloud = Make<CloudMaskController>("Cloud").gameObject.AddComponent<PlatformEffector2D>();
        // Each frame the cloud's effector mask includes the Player layer only while the player is
        // neither dashing nor in last-spurt mode.
        int playerMask = LayerMask.GetMask("Player");
        EngineLoop.Step();
        Assert.That(cloud.colliderMask & playerMask, Is.Not.Zero);
        player.isDashMode = true;
        EngineLoop.Step();
        Assert.That(cloud.colliderMask & playerMask, Is.Zero);
        player.isDashMode = false;
        EngineLoop.Step();
        Assert.That(cloud.colliderMask & playerMask, Is.Not.Zero);
        player.isLastSpurtMode = true;
        EngineLoop.Step();
        Assert.That(cloud.colliderMask & playerMask, Is.Zero);

        // Poison leaves all three lives for the first 200 s, then takes one within the next 15 s.
        Make<Poison>("Poison");
        EngineLoop.Run(200f);
        Assert.That(player.life, Is.EqualTo(3));
        EngineLoop.Run(15f);
        Assert.That(player.life, Is.EqualTo(2));
    }

    /// <summary>
    /// Runs one API request as a coroutine on the scene controller and returns its parsed result
    /// after two frames.
    /// </summary>
    Dictionary<string, object> Send(Api.RequestApi api, Dictionary<string, string> parameters = null)
    {
        RequestController request = RequestController.Create(api, parameters);
        scene.StartCoroutine(request.SendRequest());
        EngineLoop.Step(2);
        return request.apiResult;
    }

    [Test]
    public void RivalFactoryMakesTheServerListedRivalsOnceThePlayerIsNear()
    {
        MakeRunScene();
        // Fetches master data, then registers three players. The friend request goes to ids 1 and
        // 2, the first two registered, and the inquiry returns them as friends.
        Send(Api.RequestApi.MasterServer);
        Send(Api.RequestApi.Register, new Dictionary<string, string> { { "userName", "あかね" } });
        Send(Api.RequestApi.Register, new Dictionary<string, string> { { "userName", "みどり" } });
        Send(Api.RequestApi.Register, new Dictionary<string, string> { { "userName", "たろう" } });
        // The server numbers its players' user ids from 1.
        Send(Api.RequestApi.FriendRequest, new Dictionary<string, string> { { "user_ids", "[1,2]" } });
        Dictionary<string, object> friends = Send(Api.RequestApi.FriendInquiry);

        // At x -40 the factory builds nothing. At x 0 it builds a "rival:" object for each friend,
        // each with a SpriteRenderer, and then removes its own component.
        player.transform.position = new Vector3(-40, 0, 0);
        Make<RivalFactory>("RivalFactory").SetRivals(friends);
        EngineLoop.Step(3);
        Assert.That(GameObject.Find("rival:あかね"), Is.Null);

        player.transform.position = Vector3.zero;
        EngineLoop.Step(3);
        Assert.That(GameObject.Find("rival:あかね"), Is.Not.Null);
        Assert.That(GameObject.Find("rival:みどり").GetComponent<SpriteRenderer>(), Is.Not.Null);
        Assert.That(GameObject.Find("RivalFactory").GetComponent<RivalFactory>(), Is.Null);
    }

    [Test]
    public void BattlePickupStartsItsModeOnThePlayerWhoTouchedItForTheParameterTime()
    {
        // Sound effects are read from the AudioController's second AudioSource.
        AudioSource se = Make<AudioController>("AudioController").GetComponents<AudioSource>()[1];
        Make<RunParameter>("RunParameter").barrierHP = 2;
        BattleParameter parameter = Make<BattleParameter>("BattleParameter");
        parameter.dashDuration = 3f;
        parameter.ladderDuration = 4f;
        BattlePlayerController mine = MakeBattlePlayer("Mine", true);
        BattlePlayerController other = MakeBattlePlayer("Other", false);
        EngineLoop.Step();

        BattleItemBarrierController barrier = Make<BattleItemBarrierController>("Barrier");
        barrier.gameObject.AddComponent<SpriteRenderer>();
        Contact(barrier, mine);
        Contact(barrier, other);
        // The barrier goes to the first player who touches it: mine takes barrierHP 2 from
        // RunParameter and other gets no barrier mode.
        Assert.That(mine.barrierHP, Is.EqualTo(2));
        Assert.That(other.isBarrierMode, Is.False);

        BattleItemDashController dash = Make<BattleItemDashController>("Dash");
        dash.gameObject.AddComponent<SpriteRenderer>();
        // A pickup's mode goes only to the player who touched it, whether or not that is the local
        // player.
        Contact(dash, other);
        Assert.That(other.isDashMode);
        Assert.That(mine.isDashMode, Is.False);

        BattleItemLadderController ladder = Make<BattleItemLadderController>("Ladder");
        ladder.gameObject.AddComponent<SpriteRenderer>();
        Contact(ladder, mine);
        Assert.That(mine.isLadderMode);
        Assert.That(se.oneShots.Last().name, Is.EqualTo("GetItem"));

        // Dash lasts dashDuration 3 s and ladder ladderDuration 4 s: at 3.1 s dash is over and
        // ladder is still on, and by 4.1 s ladder has ended too.
        EngineLoop.Run(3.1f);
        Assert.That(other.isDashMode, Is.False);
        Assert.That(mine.isLadderMode);
        EngineLoop.Run(1f);
        Assert.That(mine.isLadderMode, Is.False);
    }

    static BattlePlayerController MakeBattlePlayer(string name, bool isMine)
    {
        BattlePlayerController battlePlayer = Make<BattlePlayerController>(name);
        battlePlayer.tag = "Player";
        battlePlayer.isMyPlayer = isMine;
        battlePlayer.gameObject.AddComponent<BoxCollider2D>();
        return battlePlayer;
    }

    [Test]
    public void MobileTouchReportsTheTouchOfTheInput()
    {
        Vector2 position;
        // TouchMOBILE reads Input.touches: false with none, then true with the position of a touch
        // in the Began phase.
        ITouch mobile = new TouchMOBILE();
        Assert.That(mobile.IsTouch(out position), Is.False);
        Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(3, 4) });
        Assert.That(mobile.IsTouch(out position) && position == new Vector2(3, 4));
    }
}
