using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the added actions once a frame from one hidden object, so callers need no Update of their
/// own. An action already added is not added again.
/// </summary>
public class UpdateProxy : MonoBehaviour
{
	private static UpdateProxy self;
	private static List<Action> actions = new List<Action>();

	public static void Add(Action action)
	{
		if (self == null) {
			GameObject host = new GameObject("UpdateProxy__");
			DontDestroyOnLoad(host);
			self = host.AddComponent<UpdateProxy>();
		}
		if (!actions.Contains(action)) {
			actions.Add(action);
		}
	}

	public static void Remove(Action action)
	{
		actions.Remove(action);
	}

	private void Update()
	{
		foreach (Action action in actions.ToArray()) {
			action();
		}
	}
}
