/*
 * On its first Dispose, destroys each given Unity object, skipping entries that compare equal to
 * null, which in Unity includes objects already destroyed.
 */
using System;
using UnityEngine;

public class ObjectDisposer : OnDisposable
{
	readonly UnityEngine.Object[] objects__;

	public ObjectDisposer(UnityEngine.Object obj)
		: this(new UnityEngine.Object[]{obj}){}

	public ObjectDisposer(params UnityEngine.Object[] objects)
	{
		objects__ = objects;
	}

	protected override void OnDispose()
	{
		if (objects__ == null)
		{
			return;
		}

		foreach (var obj in objects__)
		{
			if (obj != null)
			{
				UnityEngine.Object.Destroy(obj);
			}
		}
	}
}
