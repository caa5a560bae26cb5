/*
 * Runs a subclass's OnDispose at most once, and only from an explicit Dispose; the finalizer just
 * marks the object disposed.
 */
using System;

public abstract class OnDisposable : IDisposable
{
	bool disposed__;

	public void Dispose()
	{
		DisposeImplements(true);
		GC.SuppressFinalize(this);
	}

	void DisposeImplements(bool disposing)
	{
		if (disposed__)
		{
			return;
		}

		if (disposing)
		{
			OnDispose();
		}

		disposed__ = true;
	}

	protected virtual void OnDispose(){}
	~OnDisposable()
	{
		DisposeImplements(false);
	}
}
