/*
 * Continuations that, when executed, either signal a shared CountdownEvent once or dispose a
 * stored object.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.Contracts;
using System;
using System.Runtime.ConstrainedExecution;
using System.Threading;

namespace System.Threading.Tasks
{
	internal sealed class CountdownContinuation : IContinuation, IDisposable
	{
		private readonly CountdownEvent _Evt;
		private bool _Disposed;

		public CountdownEvent Event { get { return _Evt; } }

		public CountdownContinuation(int initialCount)
		{
			_Evt = new CountdownEvent(initialCount);
		}

		public void Execute()
		{
			// Signalling is skipped once Dispose has set _Disposed.
			if (!_Disposed)
				_Evt.Signal();
		}

		public void Dispose()
		{
			_Disposed = true;
			// The barrier keeps the _Disposed write from moving after the event's disposal.
			Thread.MemoryBarrier();
			_Evt.Dispose();
		}
	}
	
	internal sealed class DisposeContinuation : IContinuation
	{
		readonly IDisposable _Instance;

		public DisposeContinuation(IDisposable instance)
		{
			_Instance = instance;
		}

		public void Execute()
		{
			// Each call to Execute disposes the same instance again.
			_Instance.Dispose();
		}
	}
}
