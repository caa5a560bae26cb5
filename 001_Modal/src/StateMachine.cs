using System;
using System.Collections.Generic;

/// <summary>
/// States with enter, update and exit actions (each may be null). SetState runs the old state's
/// exit and the new state's enter; Update runs the current state's update.
/// </summary>
public class StateMachine<TState>
{
	private class Handlers
	{
		public Action enter, update, exit;
	}

	private readonly Dictionary<TState, Handlers> states = new Dictionary<TState, Handlers>();
	private Handlers current;

	public void Add(TState state, Action enter, Action update, Action exit)
	{
		states[state] = new Handlers { enter = enter, update = update, exit = exit };
	}

	public void SetState(TState state)
	{
		if (current != null && current.exit != null) {
			current.exit();
		}
		current = states[state];
		if (current.enter != null) {
			current.enter();
		}
	}

	public void Update()
	{
		if (current != null && current.update != null) {
			current.update();
		}
	}
}
