using System;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Synchronization
{
	/// <summary>
	/// Ties a completion callback to a wait handle: the handle is set after the callback has run,
	/// so a thread waiting on it sees the callback's effects. A null handle leaves the callback as it is.
	/// </summary>
	public static class ActionSynchronizer
	{
		public static Action Synchronize(Action action, WaitHandle waitHandle)
		{
			if (action == null)
				throw new ArgumentNullException("action");
			if (waitHandle == null)
				return action;
			return () =>
			{
				try { action(); }
				finally { Set(waitHandle); }
			};
		}

		public static Action<T> Synchronize<T>(Action<T> action, WaitHandle waitHandle)
		{
			if (action == null)
				throw new ArgumentNullException("action");
			if (waitHandle == null)
				return action;
			return value =>
			{
				try { action(value); }
				finally { Set(waitHandle); }
			};
		}

		private static void Set(WaitHandle waitHandle)
		{
			var eventWaitHandle = waitHandle as EventWaitHandle;
			if (eventWaitHandle == null)
				throw new ArgumentException("Wait handle must be an EventWaitHandle", "waitHandle");
			eventWaitHandle.Set();
		}
	}
}
