/*
 * Wraps an ICMP handle, which is closed through IcmpCloseHandle on release unless its value is
 * zero or minus one.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace System.Native {
	#region [[ SafeICMPFileHandle ]]
	internal class SafeIcmpFileHandle : SafeHandleZeroOrMinusOneIsInvalid {
	   
		public SafeIcmpFileHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle){
			base.SetHandle(handle);
		}

		protected override bool ReleaseHandle() {
            return Win32.IcmpCloseHandle(handle);
		}
	}
    #endregion
}
