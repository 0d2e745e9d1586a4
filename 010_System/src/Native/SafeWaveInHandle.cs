/*
 * Owns a wave-in handle, closes it through Win32.WaveInClose on release, and treats zero or minus
 * one as invalid.
 */
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
	internal class SafeWaveInHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeWaveInHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle)
		{
			SetHandle(handle);
		}

		protected override bool ReleaseHandle()
		{
			return Win32.WaveInClose(handle);
		}
	}
}
