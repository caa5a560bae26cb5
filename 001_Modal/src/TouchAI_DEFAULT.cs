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
    private readonly float PARAM1 = 0.21f;
    private readonly float PARAM2 = 0.32f;

    private RaycastHit2D[] hits = new RaycastHit2D[4];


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
