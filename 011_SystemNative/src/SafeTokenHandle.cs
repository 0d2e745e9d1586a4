/*
 * Wraps a handle that is closed with CloseHandle; zero and minus one count as invalid.
 */
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
	internal class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeTokenHandle(IntPtr handle, bool ownsHandle)
			: base(ownsHandle)
		{
			base.SetHandle(handle);
		}

		protected override bool ReleaseHandle()
		{
			return Win32.CloseHandle(this.handle);

		}
	}
}
