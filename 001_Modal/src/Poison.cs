/*
 * Damages the player on a timer. After the player and scene exist and the scene is initialized, it
 * waits 180 seconds, then calls Damage every 30 seconds until the player is dead.
 */
using System.Collections;
using UnityEngine;

public class Poison : MonoBehaviour
{
    private void Awake()
    {
        // Started by name so that StopCoroutine in OnDisable can stop it; it is started again only
        // from Awake.
        this.StartCoroutine("Execution");
    }

    private void OnDisable()
    {
        this.StopCoroutine("Execution");
    }

    private IEnumerator Execution()
    {
        yield return new WaitWhile(() => { return Util.AnyNull(RunCommon.player, RunCommon.scene); });
        yield return new WaitUntil(() => { return RunCommon.scene.initialized; });

        PlayerController player = RunCommon.player;
        yield return new WaitForSeconds(180);

        WaitForSeconds wait = new WaitForSeconds(30);
        while (!player.IsDead()) {
            yield return wait;
            player.Damage();
        }
    }
}
