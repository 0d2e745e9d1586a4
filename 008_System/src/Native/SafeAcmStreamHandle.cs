/*
 * Wraps a stream handle so that its release, when the handle is owned, calls Win32.AcmStreamClose;
 * zero and minus one mean invalid.
 */
using System;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
	internal class SafeAcmStreamHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		internal SafeAcmStreamHandle(IntPtr handle, bool ownsHandle)
			: base(ownsHandle)
		{
			SetHandle(handle);
		}

		protected override bool ReleaseHandle()
		{
			return Win32.AcmStreamClose(base.handle);
		}
	}
}
