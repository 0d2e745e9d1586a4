/*
 * Wraps a message queue handle, which is closed through CloseMsgQueue on release unless its value
 * is zero or minus one.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace System.Native {
	#region [[ SafeMessageQueueHandle ]]
	internal class SafeMessageQueueHandle : SafeHandleZeroOrMinusOneIsInvalid {
		public SafeMessageQueueHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) {
			base.SetHandle(handle);
		}

		protected override bool ReleaseHandle() {
            return Win32.CloseMsgQueue(handle);
		}
	}
    #endregion
}
