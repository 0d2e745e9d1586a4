/*
 * Holds a list of monitors and makes locking fan out to all of them: entering succeeds only when
 * every monitor is entered, with monitors already entered released again on failure, and exiting
 * goes to each in turn. Subclasses are told when the list gains its first monitor and when it
 * loses its last, so they can set up or tear down around those points.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Synchronization {
	public abstract class SynchronizedBase : SynchronizationMonitorBase, ISynchronized {
		private readonly IList<ISynchronizationMonitor> _Monitors;

		protected SynchronizedBase() {
			_Monitors = new List<ISynchronizationMonitor>();
		}

		#region ISynchronized Members

		#region ICollection[<ISynchronizationMonitor>] Implementation

		public int Count {
			get { return _Monitors.Count; }
		}

		public bool IsReadOnly {
			get { return _Monitors.IsReadOnly; }
		}

		public void Add(ISynchronizationMonitor item) {
			_Monitors.Add(item);

			// The hook fires only on the step from zero to one; the list accepts the same monitor
			// twice, and a second Add of it fires nothing.
			if (_Monitors.Count == 1) {
				OnFirstMonitorAdded();
			}
		}

		public void Clear() {
			// OnLastMonitorRemoved runs on every Clear, even when the list was already empty.
			_Monitors.Clear();
			OnLastMonitorRemoved();
		}

		public bool Contains(ISynchronizationMonitor item) {
			return _Monitors.Contains(item);
		}

		public void CopyTo(ISynchronizationMonitor[] array, int arrayIndex) {
			_Monitors.CopyTo(array, arrayIndex);
		}

		public bool Remove(ISynchronizationMonitor item) {
			bool removed = false;
			if (_Monitors.Remove(item) == true) {
				removed = true;

				if (_Monitors.Count == 0) {
					OnLastMonitorRemoved();
				}
			}

			return removed;
		}
		#endregion

		#region IEnumerable[<ISynchronizationMonitor>] Members
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public IEnumerator<ISynchronizationMonitor> GetEnumerator() {
			return _Monitors.GetEnumerator();
		}
		#endregion
		#endregion

		protected abstract void OnFirstMonitorAdded();
		protected abstract void OnLastMonitorRemoved();

		#region Synchronization
		private void EnsureHasMonitors() {
			if (Count == 0) {
				throw new System.InvalidOperationException("Object is not synchronized");
			}
		}
		#region Exit
		/// <summary>
		/// Releases the lock on an object.
		/// </summary>
		public override void Exit(object obj) {
			EnsureHasMonitors();

			foreach (var m in this) {
				m.Exit(obj);
			}
		}
		#endregion

		#region IsEntered
		public override bool IsEntered(object obj) {
			// With no monitors All returns true, whereas Exit and TryEnter throw in that case.
			return this.All(x => x.IsEntered(obj));
		}

		#endregion

		#region TryEnter
		/// <summary>
		/// Attempts to acquire an exclusive lock on the given object.
		/// </summary>
		public override bool TryEnter(object obj) {
			EnsureHasMonitors();

			bool entered = true;
			var entered_monitors = new List<ISynchronizationMonitor>();

			foreach (var m in this) {
				if (m.TryEnter(obj) == false) {
					entered = false;
					break;
				}
				else {
					entered_monitors.Add(m);
				}
			}

			// All or nothing: monitors entered before the first refusal are exited, so a false
			// result leaves none of them held.
			if (entered == false) {
				foreach (var m in entered_monitors) {
					m.Exit(obj);
				}
			}
			return entered;
		}

		public override bool TryEnter(object obj, int millisecondsTimeout) {
			EnsureHasMonitors();

			bool entered = true;
			// With Timeout.Infinite each monitor is entered with an infinite TimeSpan and entered
			// stays true.
			if (millisecondsTimeout == Timeout.Infinite) {
				foreach (var m in this) {
					m.TryEnter(obj, System.TimeSpan.FromMilliseconds(Timeout.Infinite));
				}
			}
			else {
				var watch = Stopwatch.StartNew();
				var entered_monitors = new List<ISynchronizationMonitor>();

				foreach (var m in this) {
					var ms = watch.ElapsedMilliseconds;
					// All monitors share one budget: with 100 ms and a first monitor that takes 30
					// ms, the second gets about 70 ms; once elapsed time passes the budget the
					// loop stops and rolls back.
					var ts = System.TimeSpan.FromMilliseconds(millisecondsTimeout - ms);

					if (watch.ElapsedMilliseconds > millisecondsTimeout
						|| (m.TryEnter(obj, ts)) == false) {
						entered = false;
						break;
					}
					else {
						entered_monitors.Add(m);
					}
				}

				if (entered == false) {
					foreach (var m in entered_monitors) {
						m.Exit(obj);
					}
				}
			}
			return entered;
		}
		#endregion
		#endregion
	}
}
