/*
 * Spawns rival characters along the course from a response dictionary. SetRivals reads rival_list
 * into RivalData, sorts it by x and restarts Execution. Execution spawns each rival through
 * PlayerFactory once the player comes within 32 units of its x, and removes this component when
 * the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PlayerFactory))]
public class RivalFactory : MonoBehaviour
{
    public class RivalData
    {
        public RivalData(Dictionary<string, object> data)
        {
            name = data["name"].ToString();
            cosplayID = data["cosplay_id"].ToInt();
            x = data["x"].ToFloat();
        }
        public string name { get; private set; }
        public int cosplayID { get; private set; }
        public float x { get; private set; }
    }

    private Queue<RivalData> rivals;

    public void SetRivals(Dictionary<string, object> response)
    {
        // A missing or empty list leaves any current queue and coroutine as they are.
        if (!response.ContainsKey("rival_list"))
        {
            return;
        }
        
        List<RivalData> list = new List<RivalData>();
        foreach (object o in (List<object>)response["rival_list"])
        {
            list.Add(new RivalData((Dictionary<string, object>)o));
        }

        if (list.Count <= 0)
        {
            return;
        }
        // Ascending x keeps the nearest rival at the head of the queue; x values 50, 10, 30 are
        // queued as 10, 30, 50.
        list.Sort((RivalData lhs, RivalData rhs) => { return lhs.x == rhs.x ? 0 : (lhs.x < rhs.x ? -1 : 1); });
        rivals = new Queue<RivalData>(list);

        // Stopping first means only one coroutine reads the queue.
        base.StopCoroutine("Execution");
        base.StartCoroutine("Execution");
    }

    private IEnumerator Execution()
    {
        yield return new WaitWhile(() => { return RunCommon.player == null; });

        PlayerFactory playerFactory = GetComponent<PlayerFactory>();
        Transform playerTransform = RunCommon.player.transform;

        do
        {
            RivalData rival = rivals.Peek();
            // Waits until the rival is at most 32 units ahead. With the player at 0, rivals at 10
            // and 30 spawn at once, and one at 50 waits until the player passes x 18.
            yield return new WaitWhile(() => { return rival.x - playerTransform.position.x > 32.0f; });

            playerFactory.CreateRivalAsync(rival.cosplayID, (GameObject instance) =>
            {
                Vector3 pos = instance.transform.position;
                pos.x = rival.x;
                instance.transform.position = pos;
                instance.name = "rival:" + rival.name;
            },
            (string errorMessage) =>
            {
            });

            // Dequeued right after the request, not when creation finishes; the error callback
            // does nothing.
            rivals.Dequeue();
        } while (rivals.Count > 0);

        Destroy(this);
    }
}
