/*
 * Owns a Windows hook handle and unhooks it through UnhookWindowsHookEx when the handle is
 * released.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
	internal sealed class SafeHookHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeHookHandle(IntPtr hHook, Delegate callback, bool ownsHandle)
			: base(ownsHandle)
		{
			// Holding the callback here keeps the delegate reachable while the hook is installed.
			_ObjectToKeepAlive = callback;
			base.SetHandle(hHook);
		}

		protected override bool ReleaseHandle()
		{
			bool ret = Win32.UnhookWindowsHookEx(handle);
			_ObjectToKeepAlive = null;
			return ret;
		}

		private Delegate _ObjectToKeepAlive;
	}
}
