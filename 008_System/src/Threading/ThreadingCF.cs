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

	
	/// <summary>Represents an object that allows threads to communicate with each other by signalling.</summary>
	public class EventWaitHandleCF : WaitHandleCF
	{
		/// <summary>Initializes a new instance of the EventWaitHandle class that doesn't correspond to a named system event.</summary>
		/// <param name="initialState">true if the initial state is signalled; otherwise, false.</param>
		/// <param name="mode">An EventResetMode that determines whether the event resets automatically or manually.</param>
		public EventWaitHandleCF(bool initialState, EventResetMode mode)
			: this(initialState, mode, null)
		{
		}

		///<summary>Initializes a new instance of the EventWaitHandle class, optionally specifying whether to control initial access by the calling thread or delegate control to another thread.</summary>
		/// <param name="initialState">true if the initial state is signalled; otherwise, false.</param>
		/// <param name="mode">An EventResetMode that determines whether the event resets automatically or manually.</param>
		/// <param name="name">The name of a system-wide synchonization event to be created or, if one already exists, acquired, or null to create an unnamed event.</param>
		public EventWaitHandleCF(bool initialState, EventResetMode mode, string name)
		{
			// Names longer than 260 characters are rejected before the native call.
			if (name != null && 260 < name.Length)
				throw new ArgumentException("Wait handle name too long");

			SafeHandle event_handle;
			switch (mode)
			{
				case EventResetMode.ManualReset:
					event_handle = Win32.CreateEvent(true, initialState, name);
					break;

				case EventResetMode.AutoReset:
					event_handle = Win32.CreateEvent(false, initialState, name);
					break;

				default:
					throw new ArgumentException("mode");
			}

			SetHandleInternal(event_handle);
		}

		/// <summary>Initializes a new instance of the EventWaitHandle class, specifying whether the wait handle is initially signalled, whether it resets automatically or manually, and its name, and specifies a variable that receives a value indicating whether the result is a newly created system event or an existing system event.</summary>
		/// <param name="initialState">true if the initial state is signalled; otherwise, false.</param>
		/// <param name="mode">An EventResetMode that determines whether the event resets automatically or manually.</param>
		/// <param name="name">The name of a system-wide synchonization event to be created or, if one already exists, acquired, or null to create an unnamed event.</param>
		/// <param name="createdNew">When this method returns, contains true if the system event was created locally; contains false if another system event of the specified name and scope was found to already exist. This parameter is treated as uninitialized.</param>
		public EventWaitHandleCF(bool initialState, EventResetMode mode, string name, out bool createdNew)
		{
			if (name != null && name.Length > 260)
				throw new ArgumentOutOfRangeException();

			bool manualReset;
			switch (mode)
			{
				case EventResetMode.AutoReset:
					manualReset = false;
					break;
	            
				case EventResetMode.ManualReset:
					manualReset = true;
					break;
	            
				default:
					throw new ArgumentException(name);
			}

			var event_handle = Win32.CreateEvent(manualReset, initialState, name);
			// The last Win32 error is read straight after CreateEvent, before another native call
			// can overwrite it. Only code 183 makes createdNew false.
			createdNew = (183 != Marshal.GetLastWin32Error());
			SetHandleInternal(event_handle);
		}

		/// <summary>
		/// Wraps a handle that is already open; OpenExistingWorker uses this after a successful
		/// OpenEvent.
		/// </summary>
		EventWaitHandleCF(SafeHandle handle)
		{
			SetHandleInternal(handle);
		}

		public bool Reset()
		{
			Win32.ResetEvent(SafeWaitHandle);
			return true;		
		}

		[SecuritySafeCritical]
		public bool Set()
		{
			Win32.SetEvent(SafeWaitHandle);
			return true;
		}

		/// <summary>Opens the specified named synchronization event, if it already exists.</summary>
		public static EventWaitHandleCF OpenExisting(string name)
		{
			// Defaults to rights that allow setting, resetting and waiting on the event.
			return OpenExisting(name, EVENT_ACCESS.MODIFY_STATE | EVENT_ACCESS.SYNCHRONIZE); 
		}

		/// <summary>Opens the specified named synchronization event with the given rights, if it already exists.</summary>
		/// <param name="name">The name of a system-wide synchronization event to be created or, if one already exists, acquired, or null to create an unnamed event.</param>
		public static EventWaitHandleCF OpenExisting(string name, EVENT_ACCESS rights)
		{
			EventWaitHandleCF e;
			switch (OpenExistingWorker(name, rights, out e))
			{
				case OpenExistingResult.NameNotFound:
					throw new WaitHandleCannotBeOpenedException();
				case OpenExistingResult.NameInvalid:
					throw new WaitHandleCannotBeOpenedException("name");
				case OpenExistingResult.PathNotFound:
					throw new Win32ExceptionCF();
				default:
					return e;
			}
		}

		/// <summary>Tries to open the specified named synchronization event with the given rights, if it already exists.</summary>
		/// <param name="name">The name of a system-wide synchronization event to be created or, if one already exists, acquired, or null to create an unnamed event.</param>
		/// <param name="result">If true, receives a new EventWaitHandle object that represents the named system synchronization event.</param>
		public static bool TryOpenExisting(string name, out EventWaitHandleCF result)
		{
			return OpenExistingWorker(name, EVENT_ACCESS.MODIFY_STATE | EVENT_ACCESS.SYNCHRONIZE, out result) == OpenExistingResult.Success;
		}
		
		/// <summary>Tries to open the specified named synchronization event, if it already exists, with the desired security access.</summary>
		/// <param name="name">The name of a system-wide synchronization event to be created or, if one already exists, acquired, or null to create an unnamed event.</param>
		/// <param name="result">If true, receives a new EventWaitHandle object that represents the named system synchronization event.</param>
		/// <param name="rights">A combination of EventWaitHandleRights values representing the desired security access.</param>
		public static bool TryOpenExisting(string name, EVENT_ACCESS rights, out EventWaitHandleCF result)
		{
			return OpenExistingWorker(name, rights, out result) == OpenExistingResult.Success;
		}

		/// <summary>
		/// A null, empty or over-260-character name throws instead of returning a code. A not-found
		/// or invalid-name error maps to NameNotFound, path-not-found to PathNotFound, and
		/// invalid-handle to NameInvalid. Any other error throws.
		/// </summary>
		static OpenExistingResult OpenExistingWorker(string name, EVENT_ACCESS rights, out EventWaitHandleCF result)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (name.Length == 0)
				throw new ArgumentException("Value is empty", "name");

			if (260 < name.Length)
				throw new ArgumentOutOfRangeException("name");

			// Assigned before the native call so that every failure code returns with result null.
			result = null;
			var handle = Win32.OpenEvent(rights, false, name);
			if (handle.IsInvalid)
			{
				switch ((ERROR)Marshal.GetLastWin32Error())

				{
					case ERROR.FILE_NOT_FOUND:
					case ERROR.INVALID_NAME:
						return OpenExistingResult.NameNotFound;
					case ERROR.PATH_NOT_FOUND:
						return OpenExistingResult.PathNotFound;
					case ERROR.INVALID_HANDLE:
						return OpenExistingResult.NameInvalid;
					default:
						throw new Win32ExceptionCF();
				}
			}

			result = new EventWaitHandleCF(handle);
			return OpenExistingResult.Success;
		}
	}
}
