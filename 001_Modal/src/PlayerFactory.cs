using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Makes the run's other players from the rival view, handed on the next frame; a rival must
/// wear a cosplay of the master's cosplay_base.
/// </summary>
public class PlayerFactory : MonoBehaviour
{
    public void CreateRivalAsync(int cosplayId, Action<GameObject> succeed, Action<string> failed)
    {
        StartCoroutine(CreateRival(cosplayId, succeed, failed));
    }

    private IEnumerator CreateRival(int cosplayId, Action<GameObject> succeed, Action<string> failed)
    {
        yield return null;

        if (!GameData.masterData.GetList("cosplay_base").Exists(d => d["card_id"] == cosplayId.ToString()))
        {
            failed("unknown cosplay " + cosplayId);
            yield break;
        }

        succeed((GameObject)Instantiate(Resources.Load("Prefab/Rival")));
    }
}
