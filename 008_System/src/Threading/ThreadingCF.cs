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
