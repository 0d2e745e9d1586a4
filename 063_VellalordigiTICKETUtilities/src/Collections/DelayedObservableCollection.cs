/*
 * Holds back collection-changed notifications and raises them in batches after a delay, 500 ms
 * unless a delay is given. The OnCollectionChanged override queues each event under a lock and
 * starts a single-shot SafeTimer if none is pending. The timer callback takes and clears the
 * queue, then passes the batch through Merge and raises each resulting event through the base
 * implementation. Dispose releases the timer, and IsDisposed reports true once the timer field is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;

using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Utilities.Collections
{
	public class DelayedObservableCollection<T>: ObservableList<T>, IDisposable
	{
		private SafeTimer _CollectionChangedTimer;
		private readonly TimeSpan _Delay;
		private static readonly TimeSpan _DefaultDelay = TimeSpan.FromMilliseconds(500);
		private List<NotifyCollectionChangedEventArgs> _PendingNotifications;
		private volatile bool _TimerIsRunning;
		private object _PendingNotificationsLock = new Object();
		private object _ProcessPendingLock = new Object();

		//////////////////////////////////////////////////////
		//	Destructors/Constructors
		//////////////////////////////////////////////////////
		#region Constructors

		public DelayedObservableCollection(TimeSpan delay)
		{
			_Delay = delay;
			Initialize();
		}

		public DelayedObservableCollection()
			: this(_DefaultDelay)
		{
		}

		public DelayedObservableCollection(IEnumerable<T> collection)
			: this(_DefaultDelay, collection)
		{
		}

		public DelayedObservableCollection(List<T> collection)
			: this(_DefaultDelay, collection)
		{
		}

		public DelayedObservableCollection(TimeSpan delay, IEnumerable<T> collection)
			: base(collection)
		{
			_Delay = delay;
			Initialize();
		}

		public DelayedObservableCollection(TimeSpan delay, List<T> collection)
			: base((IList<T>)collection)
		{
			_Delay = delay;
			Initialize();
		}
		#endregion

		#region Instance Methods

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Initialize()
		{
			_PendingNotifications = new List<NotifyCollectionChangedEventArgs>();
			_CollectionChangedTimer = new SafeTimer(new TimerCallback(OnCollectionChangedTimerAlert), null);
		}
		#endregion

		#region Overridden Methods
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			lock (_PendingNotificationsLock)
			{
				_PendingNotifications.Add(e);

				// Only the first event after a flush starts the timer, so later events join that
				// batch. For example, three adds within the delay all wait for one timer run.
				if (!_TimerIsRunning)
				{
					_CollectionChangedTimer.StartSingle(_Delay);
					_TimerIsRunning = true;
				}
			}
		}
		#endregion

		private void OnCollectionChangedTimerAlert(Object state)
		{
			NotifyCollectionChangedEventArgs[] pendingArgs;

			lock (_PendingNotificationsLock)
			{
				// The flag is cleared inside the same lock as the snapshot. An event that arrives
				// after this point starts a new timer instead of sitting in the list with no timer
				// to flush it.
				_TimerIsRunning = false;
				pendingArgs = _PendingNotifications.ToArray();
				_PendingNotifications.Clear();
			}

			// This runs outside the queue lock, so new changes can still be queued while handlers
			// run.
			ProcessPendingNotifications(pendingArgs);
		}


		private void ProcessPendingNotifications(IEnumerable<NotifyCollectionChangedEventArgs> pending)
		{
			// A second lock keeps two timer callbacks from raising their batches at the same time
			// and interleaving the events.
			lock (_ProcessPendingLock)
			{
				foreach (NotifyCollectionChangedEventArgs pendingArgs in pending.Merge())
				{
					base.OnCollectionChanged(pendingArgs);
				}
			}
		}

		~DelayedObservableCollection()
		{
			Dispose(false);
		}

		protected bool IsDisposed
		{
			get { return _CollectionChangedTimer == null; }
		}

		/// <summary>
		/// The finalizer and Dispose() both reach this method. Nulling the field makes any later
		/// call a no-op.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_CollectionChangedTimer != null)
			{
				_CollectionChangedTimer.Dispose();
				_CollectionChangedTimer = null;
			}
		}
	}
}
