using UnityEngine;

/// <summary>
/// The run scene: its score and fire points. Found through RefCache as "RunSceneController";
/// initialized once the scene has started.
/// </summary>
public class RunSceneController : MonoBehaviour
{
    public bool initialized;
    public int score;
    public int firePoint;

    void Awake()
    {
        RefCache.Set("RunSceneController", this);
    }

    void Start()
    {
        initialized = true;
    }

    void OnDestroy()
    {
        RunCommon.Clear();
    }

    public void AddScore(int point, string reason, EnemyType enemyType)
    {
        score += point;
        Debug.Log(string.Format("score +{0} {1} {2}", point, reason, enemyType));
    }

    public void AddFirePoint(int point)
    {
        firePoint += point;
    }
}
