/*
 * Tracks named running tasks and shows the wait cursor while any are running, unless the
 * application is closing or a pause is active. Register and Unregister keep a name list and a
 * count, and an event fires only when the count moves between zero and one. UpdateBusyState turns
 * the count and the pause count into two flags, one for the timer and one for the cursor, that
 * change only on a real transition. While the cursor stays visible past the timeout interval,
 * OnTimeout reports a TimeoutException listing the task names still registered. Pause hands out
 * one shared PauseMonitor whose Dispose undoes one Pause call.
 */
namespace Vellalor.digiTICKET.Utilities
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Windows.Forms;

	using Vellalor.digiTICKET.Utilities.Synchronization;
	using Vellalor.digiTICKET.Utilities.Threading;

	public class BusyHandler : ISynchronizable
	{
		#region Events

		public event EventHandler IsBusyChanged;

		#endregion Events

		#region Fields

		/// <summary>
		/// -1 while the timeout timer is off and the interval in milliseconds while it is armed;
		/// UpdateBusyState uses it as a compare-and-swap flag.
		/// </summary>
		private int _CurrentTimeoutTimerInterval = -1;
		private SynchronizationContext _Context;
		/// <summary>
		/// Set to 1 while a timeout report is being raised, so overlapping timer callbacks do not
		/// report twice.
		/// </summary>
		private int _InTimeout;
		private int _PauseCount;
		private PauseMonitor _PauseMonitor;
		private int _RunningTaskCount;
		private List<string> _RunningTasks = new List<string>();
		private SafeTimer _TimeoutTimer;
		private TimeSpan _TimeoutInterval = TimeSpan.FromMinutes(3.0);
		/// <summary>
		/// 0 or 1: the cursor state last pushed to the UI, used to skip redundant cursor updates.
		/// </summary>
		private int _WaitCursorVisible;

		#endregion Fields

		#region Public Properties

		/// <summary>
		/// Resolved from UiThread on first read and reused afterwards.
		/// </summary>
		public SynchronizationContext Context
		{
			get
			{
				EnsureContext();
				return _Context;
			}
		}

		public bool IsBusy
		{
			get
			{
				return _RunningTaskCount > 0;
			}
		}

		#endregion Public Properties

		#region Internal Properties

		private bool WaitCursorShouldBeVisible
		{
			get 
			{
				return !AppConfig.IsApplicationClosing && _RunningTaskCount > 0 && _PauseCount == 0;
			}
		}

		#endregion Internal Properties

		#region Private Constructors

		private BusyHandler()
		{
			_PauseMonitor = new PauseMonitor(OnPauseMonitorDisposed);
			_TimeoutTimer = new SafeTimer(OnTimeout);
		}

		#endregion Private Constructors

		#region Public Methods

		/// <summary>
		/// An empty name is rejected with ArgumentNullException, the same as null. The returned
		/// disposable is built from Unregister and the same name, so each registration is paired
		/// with its removal.
		/// </summary>
		public IDisposable CreateHandler(string process)
		{
			if (String.IsNullOrEmpty(process))
			{
				throw new ArgumentNullException("process");
			}
			Register(process);
			return DelegateInvokeOnDispose.Create(Unregister, process);
		}

		/// <summary>
		/// Every handler for the same T uses the same name; Register counts each one separately.
		/// </summary>
		public IDisposable CreateHandler<T>()
		{
			return CreateHandler(typeof(T).FriendlyName());
		}

		/// <summary>
		/// Only the first of nested pauses (count 0 to 1) refreshes the state. Every caller gets
		/// the same monitor, so it must be disposed once per Pause call.
		/// </summary>
		public IDisposable Pause()
		{
			if (Interlocked.Increment(ref _PauseCount) == 1)
			{
				UpdateBusyState();
			}
			return _PauseMonitor;
		}

		/// <summary>
		/// Duplicate names are allowed. Registering "Load" twice gives a count of 2, and each
		/// Unregister("Load") removes one entry.
		/// </summary>
		public void Register(string process)
		{
			_RunningTasks.Add(process);
			if (Interlocked.Increment(ref _RunningTaskCount) == 1)
			{
				OnIsBusyChanged();
			}
		}

		public void Unregister(string process)
		{
			// A name that is not in the list leaves the count unchanged, so extra Unregister calls
			// cannot push it below zero.
			if (_RunningTasks.Remove(process))
			{
				if (Interlocked.Decrement(ref _RunningTaskCount) == 0)
				{
					OnIsBusyChanged();
				}
			}
		}

		#endregion Public Methods

		#region Private Methods

		private void EnsureContext()
		{
			if (_Context == null)
			{
				_Context = UiThread.SynchronizationContext;
			}
		}

		private void OnIsBusyChanged()
		{
			var tmp = IsBusyChanged;
			if (tmp != null)
			{
				tmp(this, EventArgs.Empty);
			}
			UpdateBusyState();
		}

		/// <summary>
		/// Only reports if the cursor should still be visible when the timer fires.
		/// </summary>
		private void OnTimeout(object state)
		{
			try 
			{
				if (WaitCursorShouldBeVisible)
				{
					if (Interlocked.CompareExchange(ref _InTimeout, 1, 0) == 0)
					{
						ExceptionHandler.Handle(new TimeoutException("BusyTimeout", new TimeoutException(String.Join("\r\n", _RunningTasks.ToArray()))));
						Interlocked.Exchange(ref _InTimeout, 0);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
				throw;
			}
		}

		private void OnPauseMonitorDisposed()
		{
			if (Interlocked.Decrement(ref _PauseCount) == 0)
			{
				UpdateBusyState();
			}
		}

		private void SetWaitCursorVisibleCallback()
		{
			Cursor.Current = WaitCursorShouldBeVisible ? Cursors.WaitCursor : Cursors.Default;
		}

		private void UpdateBusyState()
		{
			var shouldBeVisible = WaitCursorShouldBeVisible;
			// Each pair is (expected, new). When the cursor should show, the flag moves from 0 to
			// 1, and back from 1 to 0 when it should not.
			var visible = shouldBeVisible ? new KeyValuePair<int, int>(0, 1) : new KeyValuePair<int, int>(1, 0);
			var timeout = shouldBeVisible && _PauseCount == 0 ? new KeyValuePair<int, int>(-1, (int)_TimeoutInterval.TotalMilliseconds) : new KeyValuePair<int, int>((int)_TimeoutInterval.TotalMilliseconds, -1);
			// Only a real state change wins the swap. For example, the first Register moves the
			// flag from -1 to 180000 and arms the timer once with no period. Going idle moves it
			// back and passes -1.
			if (Interlocked.CompareExchange(ref _CurrentTimeoutTimerInterval, timeout.Value, timeout.Key) == timeout.Key)
			{
				_TimeoutTimer.Change(timeout.Value, -1);
			}
			if (Interlocked.CompareExchange(ref _WaitCursorVisible, visible.Value, visible.Key) == visible.Key)
			{
				// Cursor.Current is set through InvokeSync on this object, whose Context resolves
				// to the UI thread's context.
				this.InvokeSync(new Action(SetWaitCursorVisibleCallback));
			}
		}

		#endregion Private Methods

		#region Static Services

		private static BusyHandler _Default;
		/// <summary>
		/// Created on first use and returned on every later call.
		/// </summary>
		public static BusyHandler Default
		{
			get
			{
				if (_Default == null)
				{
					_Default = new BusyHandler();
				}
				return _Default;
			}
		}

		#endregion Static Services

		#region Public Types

		/// <summary>
		/// Dispose runs the callback passed to the constructor; BusyHandler passes
		/// OnPauseMonitorDisposed.
		/// </summary>
		public class PauseMonitor :
			IDisposable
		{
			private readonly Action _OnMonitorDisposed;

			public PauseMonitor()
			{
			}

			public PauseMonitor(Action onMonitorDisposed)
			{
				_OnMonitorDisposed = onMonitorDisposed;
			}

			public void Dispose()
			{
				_OnMonitorDisposed();
			}
		}

		#endregion Public Types
	}
}
