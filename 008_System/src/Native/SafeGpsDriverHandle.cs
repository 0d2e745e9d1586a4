/*
 * Wraps a GPS driver handle and closes it with GPSCloseDevice on release; zero and minus one count
 * as invalid.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace System.Native {
	#region [[ SafeGpsDriverHandle ]]
    internal class SafeGpsDriverHandle : SafeHandleZeroOrMinusOneIsInvalid {
        /// <summary>
        /// Adopting an existing handle always takes ownership, so it will be closed.
        /// </summary>
        public SafeGpsDriverHandle(IntPtr handle) : this(handle, true) {
        }

        public SafeGpsDriverHandle(Boolean ownsHandle) : base(ownsHandle) {
        }

        private SafeGpsDriverHandle(IntPtr handle, Boolean ownsHandle) : base(ownsHandle) {
            base.SetHandle(handle);
        }

        protected override Boolean ReleaseHandle() {
            return (Win32.GPSCloseDevice(base.handle) != 0);
        }
    }
    #endregion
}
