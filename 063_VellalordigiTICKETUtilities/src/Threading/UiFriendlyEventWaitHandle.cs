/*
 * An EventWaitHandle whose waits keep a UI thread responsive. WaitOne chooses a path using
 * UiThread.InvokeRequired. Off the UI thread it blocks in 500 ms slices and writes a debug line
 * after each failed slice, until the handle is signalled or the deadline passes. On the UI thread
 * it polls the handle without blocking and pumps Win32 messages between polls. A negative timeout
 * means there is no deadline.
 */
using System;
using System.Native;
using System.Threading;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities.Threading
{
	internal class UiFriendlyEventWaitHandle : EventWaitHandle
	{
		private const int REFRESH_INTERVAL = 500;

		private readonly string _Description;

		public UiFriendlyEventWaitHandle(
			EventResetMode mode,
			bool initialState)
			: base(initialState, mode)
		{ }

		public UiFriendlyEventWaitHandle(
			string description,
			EventResetMode mode,
			bool initialState)
			: this(mode, initialState)
		{
			_Description = description;
		}

		public override bool WaitOne()
		{
			return WaitOne(false);
		}

		private bool WaitOne(bool exitContext)
		{
			return WaitOne(Timeout.Infinite, exitContext);
		}

		public override bool WaitOne(int millisecondsTimeout, bool exitContext)
		{

			return UiThread.InvokeRequired
				? WaitOneOnNonUiThread(millisecondsTimeout, exitContext)
				: WaitOneOnUiThread(millisecondsTimeout, exitContext);
		}

		private bool WaitOneOnNonUiThread(int millisecondsTimeout, bool exitContext)
		{
			bool rv;

			// The deadline is only checked after a failed slice, so a 1200 ms timeout fails at
			// about 1500 ms, after the third slice.
			var now = millisecondsTimeout < 0
				? DateTime.MaxValue
				: DateTime.UtcNow.Add(TimeSpan.FromMilliseconds(millisecondsTimeout));

			while (!(rv = base.WaitOne(REFRESH_INTERVAL, false)) && DateTime.UtcNow <= now)
			{
				if (String.IsNullOrEmpty(_Description))
					DebugX.WriteLine("{0}.Waiting", typeof(UiFriendlyEventWaitHandle).Name);
				else
					DebugX.WriteLine("{0}.Waiting on '{1}'", typeof(UiFriendlyEventWaitHandle).Name, _Description);
			}

			return rv;
		}

		private bool WaitOneOnUiThread(int millisecondsTimeout, bool exitContext)
		{
			bool rv;

			var now = millisecondsTimeout < 0
				? DateTime.MaxValue
				: DateTime.UtcNow.Add(TimeSpan.FromMilliseconds(millisecondsTimeout));

			// The first progress line appears only after one full interval has passed.
			var lastUpdate = DateTime.UtcNow.AddMilliseconds(REFRESH_INTERVAL);

			// A zero timeout only samples the signal, so this loop polls repeatedly without
			// sleeping until the handle is set or time runs out.
			while (!(rv = base.WaitOne(0, false)) && DateTime.UtcNow <= now)
			{
				if (DateTime.UtcNow >= lastUpdate)
				{
					if (String.IsNullOrEmpty(_Description))
						DebugX.WriteLine("{0}.Waiting", typeof(UiFriendlyEventWaitHandle).Name);
					else
						DebugX.WriteLine("{0}.Waiting on '{1}'", typeof(UiFriendlyEventWaitHandle).Name, _Description);

					lastUpdate = DateTime.UtcNow.AddMilliseconds(REFRESH_INTERVAL);
				}

				var message = default(Message);

				// At most one message is removed and dispatched per poll. Dispatching runs window
				// procedures, so other UI code can execute while this wait is in progress.
				if (Win32.TryPeekMessage(IntPtr.Zero, 0, 0, PM.Remove, ref message))
				{
					Win32.TranslateMessage(ref message);
					Win32.DispatchMessage(ref message);
				}
			}

			return rv;
		}
	}
}
