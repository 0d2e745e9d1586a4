/*
 * Dispose-pattern base: public Dispose calls Dispose(true) and the finalizer calls Dispose(false),
 * each skipped once IsDisposed is set, and EnsureNotDisposed guards later use.
 */
using System;
using System.ComponentModel;

namespace System
{
[Localizable(false)]
internal abstract class Disposable : IDisposable
{
	protected abstract void Dispose(bool disposing);
	public static bool TryDispose(object value)
	{
		IDisposable c = value as IDisposable;
		if (c != null)
		{ c.Dispose(); }
		return c != null;
	}
	protected bool IsDisposed { get; private set; }


	public void Dispose()
	{
		if (!IsDisposed)
		{
			Dispose(disposing: true);
			// Set only after the override returns, so an override that throws leaves the object
			// not marked disposed.
			IsDisposed = true;
			GC.SuppressFinalize(this);
		}
	}
	~Disposable()
	{
		if (!IsDisposed)
		{
			Dispose(disposing: false);
			IsDisposed = true;
		}
	}
	protected void EnsureNotDisposed()
	{
		if (IsDisposed)
		{ throw new ObjectDisposedException(GetType().Name); }
	}
}
}
