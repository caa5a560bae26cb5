using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows its groups of objects in turn, one group at a time for interval seconds each: an effect
/// row's values now, then its values at the highest level, and so on.
/// </summary>
public class ViewReplaceList : MonoBehaviour
{
    public float interval = 2f;

    private List<List<GameObject>> replaceList = new List<List<GameObject>>();
    private int current;
    private float elapsed;

    /// <summary>
    /// Hides the groups of the last draw and forgets them.
    /// </summary>
    public void Refresh()
    {
        foreach (List<GameObject> group in replaceList)
        {
            group.ForEach(go => go.SetActive(false));
        }
        replaceList.Clear();
    }

    public void AddReplaceList(List<GameObject> group)
    {
        replaceList.Add(group);
    }

    /// <summary>
    /// Shows the first group and starts the turns.
    /// </summary>
    public void BeginDraw()
    {
        current = 0;
        elapsed = 0;
        Show();
    }

    private void Update()
    {
        if (replaceList.Count < 2)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed >= interval)
        {
            elapsed = 0;
            current = (current + 1) % replaceList.Count;
            Show();
        }
    }

    private void Show()
    {
        for (int i = 0; i < replaceList.Count; i++)
        {
            replaceList[i].ForEach(go => go.SetActive(i == current));
        }
    }
}
