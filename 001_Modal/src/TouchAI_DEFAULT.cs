using UnityEngine;

public class TouchAI_DEFAULT : ITouch {
    private int hitsCount;
    private float playerZ;
    private int waitFrame;

    /// <summary>
    /// Box size used for the casts, roughly the player's body.
    /// </summary>
    private readonly Vector2 BOX = new Vector2(1.4f, 3.2f);
    private readonly int METEO_LAYER = LayerMask.GetMask("Meteo");
    private readonly int ENEMY_LAYER = LayerMask.GetMask("Enemy");
    private readonly int GROUND_LAYER = LayerMask.GetMask("Ground");
    private readonly int CLOUD_LAYER = LayerMask.GetMask("PlayerCloud");
    private readonly int WAIT = 3;
    private readonly float OBSTACLE_LOOKAHEAD = 0.21f;
    private readonly float GROUND_LOOKAHEAD = 0.32f;

    private RaycastHit2D[] hits = new RaycastHit2D[4];

    /// <summary>
    /// Looks ahead of the player once every WAIT frames: a meteo or an enemy ahead, or no ground or
    /// cloud ahead to land on, is a touch (a jump). The look-ahead grows with the ground's speed.
    /// </summary>
    bool ITouch.IsTouch(out Vector2 position) {
        position = Vector2.zero;
        if (++waitFrame < WAIT) return false;
        waitFrame = 0;
        PlayerController player = RunCommon.player;
        GroundController ground = RunCommon.ground;
        if (player == null || ground == null || player.IsDead()) return false;
        Vector3 origin = player.transform.position;
        playerZ = origin.z;
        float speed = Mathf.Max(ground.velocityX, 1.0f);
        if (IsHitBox(origin, Vector2.right, speed * OBSTACLE_LOOKAHEAD, METEO_LAYER | ENEMY_LAYER)) return true;
        Vector2 ahead = new Vector2(origin.x + speed * GROUND_LOOKAHEAD, origin.y);
        return player.isGrounded && !IsHitBox(ahead, Vector2.down, BOX.y, GROUND_LAYER | CLOUD_LAYER);
    }


    private bool IsHitBox(Vector2 origin, Vector2 direction, float distance, int layer) {
        // Reads at most four hits into the shared buffer and only looks at depth playerZ.
        hitsCount = Physics2D.BoxCastNonAlloc(origin, BOX, 0.0f, direction, hits, distance, layer, playerZ, playerZ);
        return hitsCount > 0;
    }
}

public class TouchAI_MONKEY : ITouch {
    /// <summary>
    /// Randomly touches with a 1 in 32 chance per call, with no position.
    /// </summary>
    bool ITouch.IsTouch(out Vector2 position) {
        position = Vector2.zero;
        return Util.TrueOrFalse(0.03125f);
    }
}
