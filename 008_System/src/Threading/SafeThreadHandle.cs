/*
 * Holds a native thread handle that Open obtains from a caller-supplied delegate. Open throws if
 * the delegate is null or returns 0 or -1. The handle is closed through Win32.CloseHandle on
 * release, and it is set only by Open.
 */
namespace System.Threading
{
	using System;
	using Microsoft.Win32.SafeHandles;
	using System.Runtime.InteropServices;
	using System.Native;

	internal class SafeThreadHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public delegate IntPtr CreateHandleDelegate();

		private CreateHandleDelegate _CreateDelegate;

		public SafeThreadHandle(CreateHandleDelegate createHandleFunction) : base(true)
		{
			_CreateDelegate = createHandleFunction;
		}

		public virtual void Open()
		{

			if (_CreateDelegate == null)
			{
				throw new Exception("No delegate avaialble to create SafeHandle");
			}

			SetHandle(_CreateDelegate());

			if (IsInvalid)
			{
				throw new Exception("Created Handle is in list of Invalid Values");
			}

		}

		protected override bool ReleaseHandle()
		{
			return Win32.CloseHandle(handle);
		}
	}
}
