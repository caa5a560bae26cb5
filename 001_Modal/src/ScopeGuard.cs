/*
 * On the first Dispose, runs the given actions in order and skips null entries, which lets a using
 * block run cleanup code.
 */
using System;

public class ScopeGuard : OnDisposable
{
	readonly Action[] actions__;

	public ScopeGuard(params Action[] actions)
	{
		actions__ = actions;
	}

	protected override void OnDispose()
	{
		if (actions__ == null)
		{
			return;
		}

		foreach (var action in actions__)
		{
			if (action != null)
			{
				action();
			}
		}
	}
}
