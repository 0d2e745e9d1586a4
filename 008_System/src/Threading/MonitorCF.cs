using System;
using System.Collections;
using System.Collections.Generic;
using System.Native;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

namespace System.Threading
{
	// Moved out of ThreadingCF.cs, which can't come in whole.
	/// <summary>
	/// Stands in for Monitor by keeping a shared list of per-object records, matched by reference.
	/// Threads coordinate through Interlocked operations on each record and by rescanning the list.
	/// </summary>
	[ComVisible(true)]
	public static class MonitorCF
	{
		/// <summary>
		/// Lock record for one object. The owner is stored as a managed thread id, with 0 meaning
		/// free. Pending counts callers between GetMonitoring and their own decrement.
		/// </summary>
		private class Monitoring : Disposable
		{
			public object Object;
			
			private EventWaitHandle _WaitHandle;
			private int _OwningThreadId;
			public int Pending;
			
			public Monitoring(object obj)
			{
				Object = obj;
				_WaitHandle = new AutoResetEvent(false);
			}

			/// <summary>
			/// Releases the lock, then tries to take it back within the same timeout. If this
			/// returns false, the caller no longer owns the lock.
			/// </summary>
			public bool Wait(int threadId, int millisecondsTimeout)
			{
				Exit(threadId);
				return TryEnter(threadId, millisecondsTimeout);
			}
			
			/// <summary>
			/// Re-entry by the owner succeeds without being counted, so one Exit frees the lock. A
			/// timeout of 0 makes a single attempt, and Timeout.Infinite waits without limit.
			/// </summary>
			public bool TryEnter(int threadId, int millisecondsTimeout)
			{
				bool result = false;

				// The body runs once, and every path breaks or throws. A wake-up that finds the
				// lock already taken throws instead of waiting again.
				do
				{
					// Check if this thread already owns the lock
					if (_OwningThreadId == threadId)
					{
						result = true;
						break;
					}

					// Try to lock using an interlocked Compare-And-Swap
					if (Interlocked.CompareExchange(ref _OwningThreadId, threadId, 0) == 0)
					{
						result = true;
						break;
					}

					// Lock is owned by another thread: wait for unlock
					if (millisecondsTimeout == 0)
						break;

					// Wait for lock to be avaiable
					if (!_WaitHandle.WaitOne(millisecondsTimeout))
						break;
					
					// Another thread took ownership before this one: fail
					if (Interlocked.CompareExchange(ref _OwningThreadId, threadId, 0) != 0)
						throw new InvalidOperationException();
					
					result = true;
					break;
				}
				while (true);

				return result;
			}

			/// <summary>
			/// Throws and leaves the owner unchanged if the caller does not own the lock. Set on
			/// the auto-reset event releases one waiter, or stays signalled for the next one.
			/// </summary>
			public void Exit(int threadId)
			{
				if (_WaitHandle == null)
					throw new ObjectDisposedException(GetType().Name);
				// If the thread owning the lock is not us, we failed to exit properly
				if (Interlocked.CompareExchange(ref _OwningThreadId, 0, threadId) != threadId)
					throw new InvalidOperationException();

				// Let the other threads know the lock is now free
				_WaitHandle.Set();
			}

			/// <summary>
			/// Clearing the handle makes any later Exit throw ObjectDisposedException.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (_WaitHandle != null)
				{
					_WaitHandle.Dispose();
					_WaitHandle = null;
				}
			}
		}

		/// <summary>
		/// Keep a static list of all monitoring we've used, to keep them away from the GC.
		/// </summary>
		static IList<Monitoring> _MonitoringList = new List<Monitoring>();
		/// <summary>
		/// Returns the record for obj and raises its Pending count on both the found and the
		/// created path.
		/// </summary>
		static Monitoring GetMonitoring(object obj)
		{
			Monitoring result = null;
			// First find if a monitoring already exists for this object
			int count;
			for (int i = 0; i < _MonitoringList.Count; i++)
			{
				var monitoring = _MonitoringList[i];
				if (object.ReferenceEquals(monitoring.Object, obj))
				{
					if (Interlocked.Increment(ref monitoring.Pending) == 1)
					{
						// Check that this is the only instance
						bool hasDuplicates = false;
						for (int idx = i; idx >= 0; idx--)
							if (object.ReferenceEquals(_MonitoringList[idx].Object, obj))
							{
								hasDuplicates = true;
								break;
							}

						if (!hasDuplicates)
							_MonitoringList.Add(monitoring);
					}
					
					result = monitoring;
					break;
				}
			}

			if (result == null)
			{
				// After adding, the list is rescanned. If racing threads added records for the
				// same object, the last match is removed and the scan repeats until exactly one
				// remains, which every racing thread then uses.
				_MonitoringList.Add(new Monitoring(obj));
				// Find if there is another thread creating another clone
				while (true)
				{
					int c = 0;
					Monitoring mm = null;
					for (count = 0; count < _MonitoringList.Count; count++)
					{
						var monitoring = _MonitoringList[count];
						if (object.ReferenceEquals(monitoring.Object, obj))
						{
							c++;
							mm = monitoring;
						}
					}

					if (c != 1)
					{
						// Remove that one
						_MonitoringList.Remove(mm);
						continue;
					}

					if (mm == null)
						throw new InvalidOperationException();
					
					result = mm;
					// Pending is raised only on the surviving record, so a removed duplicate never
					// carries a count.
					Interlocked.Increment(ref result.Pending);
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// True while any record for obj is listed, whichever thread owns it.
		/// </summary>
		static bool MonitoringExists(object obj)
		{
			bool result = false;
			for (int i = 0; i < _MonitoringList.Count; i++)
				if (object.ReferenceEquals(_MonitoringList[i].Object, obj))
				{
					result = true;
					break;
				}

			return result;
		}


		public static bool TryEnter(object obj, int millisecondsTimeout)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			int threadId = Thread.CurrentThread.ManagedThreadId;
			
			Monitoring monitoring = GetMonitoring(obj);

			bool result = monitoring.TryEnter(threadId, millisecondsTimeout);
			
			// The record is not removed here even when the count reaches zero. It must stay listed
			// while the lock is held, so that Exit finds the same record and its owner id.
			Interlocked.Decrement(ref monitoring.Pending);

			return result;
		}

		public static void Enter(object obj)
		{
			TryEnter(obj, Timeout.Infinite);
		}
		
		public static void Enter(object obj, ref bool lockTaken)
		{
			// lockTaken must come in false, as with Monitor.Enter.
			if (lockTaken)
				throw new ArgumentException("Value must be false", "lockTaken");

			lockTaken = TryEnter(obj, Timeout.Infinite);
		}
		
		public static void Exit(object obj)
		{
			int threadId = Thread.CurrentThread.ManagedThreadId;

			Monitoring monitoring = GetMonitoring(obj);

			monitoring.Exit(threadId);
			
			// GetMonitoring raised Pending above. Reaching zero means no other thread is between
			// its lookup and its decrement, so the record is dropped.
			if (Interlocked.Decrement(ref monitoring.Pending) == 0)
				_MonitoringList.Remove(monitoring);
		}
		
		/// <summary>
		/// Reports whether a record exists for obj, not whether the calling thread owns it.
		/// </summary>
		public static bool IsEntered(object obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			return MonitoringExists(obj);
		}  

		public static bool TryEnter(object obj)
		{
			return TryEnter(obj, 0);
		}
		
		public static void TryEnter(object obj, ref bool lockTaken)
		{
			TryEnter(obj, 0, ref lockTaken);
		}
		
		public static void TryEnter(object obj, int millisecondsTimeout, ref bool lockTaken)
		{
			if (lockTaken)
				throw new ArgumentException("Value must be false", "lockTaken");
				
			lockTaken = TryEnter(obj, millisecondsTimeout);
		}
		
		public static bool TryEnter(object obj, TimeSpan timeout)
		{
			return TryEnter(obj, MillisecondsTimeoutFromTimeSpan(timeout));
		}
		
		public static void TryEnter(object obj, TimeSpan timeout, ref bool lockTaken)
		{
			TryEnter(obj, MillisecondsTimeoutFromTimeSpan(timeout), ref lockTaken);
		}
		
		public static bool Wait(object obj, int millisecondsTimeout, bool exitContext)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			// Leaving a synchronization context is not supported, so true is rejected.
			if (exitContext)
				throw new NotSupportedException();
			
			int threadId = Thread.CurrentThread.ManagedThreadId;
			
			Monitoring monitoring = GetMonitoring(obj);

			bool result = monitoring.Wait(threadId, millisecondsTimeout);
			
			Interlocked.Decrement(ref monitoring.Pending);

			return result;
		}

		public static bool Wait(object obj, TimeSpan timeout, bool exitContext)
		{
			return Wait(obj, MillisecondsTimeoutFromTimeSpan(timeout), exitContext);  
		}
		
		public static bool Wait(object obj)
		{
			return Wait(obj, Timeout.Infinite, false); 
		}
		
		public static bool Wait(object obj, int millisecondsTimeout)
		{
			return Wait(obj, millisecondsTimeout, false); 
		}
		
		public static bool Wait(object obj, TimeSpan timeout)
		{
			return Wait(obj, MillisecondsTimeoutFromTimeSpan(timeout), false); 
		}

		/// <summary>
		/// Fractional milliseconds are truncated, for example 1.9 ms gives 1. Minus one millisecond
		/// passes through as Timeout.Infinite. Anything below -1 or above int.MaxValue throws.
		/// </summary>
		static int MillisecondsTimeoutFromTimeSpan(TimeSpan timeout)
		{
			long tm = (long)timeout.TotalMilliseconds;
			if (tm < -1 || tm > int.MaxValue)
				throw new ArgumentOutOfRangeException("timeout");
			
			return (int)tm;
		}
	}
}
