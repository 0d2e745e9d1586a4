/*
 * Owns a hook handle and keeps its callback delegate referenced so the delegate is not collected
 * while the hook can still call it; release unhooks, then drops the reference.
 */
using Microsoft.Win32.SafeHandles;
using System.Runtime.ConstrainedExecution;

namespace System.Native
{
	internal sealed class SafeHookHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		private Delegate _ObjectToKeepAlive;

		public SafeHookHandle(IntPtr hHook, Delegate callback, bool ownsHandle)
			: base(ownsHandle)
		{
			_ObjectToKeepAlive = callback;
			SetHandle(hHook);
		}

		protected override bool ReleaseHandle()
		{
			var ret = Win32.UnhookWindowsHookEx(this.handle);
			_ObjectToKeepAlive = null;
			return ret;
		}
	}
}
