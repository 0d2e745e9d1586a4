/*
 * Five SafeHandle wrappers treat zero and -1 as invalid. Each releases its native pointer with the
 * matching call: GlobalUnlock, Marshal.FreeHGlobal, GlobalFree, LocalFree or
 * Marshal.FreeCoTaskMem. Every constructor takes an existing pointer and whether the handle owns
 * it.
 */
using System;
using System.Runtime.InteropServices;


using System.Runtime.InteropServices.ComTypes;
using System.Reflection.Emit;
using System.Security.Permissions;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Windows.Forms;

namespace System.Native {
	#region SafeHandles
	class SafeGlobalLockHandle : SafeHandleZeroOrMinusOneIsInvalid {
		/// <summary>
		/// With ownsHandle false, SafeHandle does not call ReleaseHandle, so the pointer stays the
		/// caller's to release.
		/// </summary>
		public SafeGlobalLockHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) {
			SetHandle(handle);
		}

		protected override bool ReleaseHandle() {
			// Returns GlobalUnlock's result directly as the release status.
			return Win32.GlobalUnlock(handle);
		}
	}
	class SafeAllocHGlobalHandle : SafeHandleZeroOrMinusOneIsInvalid {
		public SafeAllocHGlobalHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) {
			SetHandle(handle);
		}

		protected override bool ReleaseHandle() {
			bool ret;
			// Any exception from FreeHGlobal is caught and reported as a false release result.
			try {
				Marshal.FreeHGlobal(handle);
				ret = true;
			} catch {
				ret = false;
			}
			return ret;
		}
	}
	class SafeGlobalAllocHandle : SafeHandleZeroOrMinusOneIsInvalid {
		public SafeGlobalAllocHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) {
			SetHandle(handle);
		}

		protected override bool ReleaseHandle() {
			// GlobalFree returns zero on success, so a zero result means released. LocalFree below
			// follows the same rule.
			return (Win32.GlobalFree(handle) == IntPtr.Zero);
		}
	}
	class SafeLocalAllocHandle : SafeHandleZeroOrMinusOneIsInvalid {
		public SafeLocalAllocHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) {
			SetHandle(handle);
		}

		protected override bool ReleaseHandle() {
			return (Win32.LocalFree(handle) == IntPtr.Zero);
		}
	}
	class SafeAllocCoTaskMemHandle : SafeHandleZeroOrMinusOneIsInvalid {
		public SafeAllocCoTaskMemHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) {
			SetHandle(handle);
		}

		protected override bool ReleaseHandle() {
			// FreeCoTaskMem gives no status, so release is always reported as successful.
			Marshal.FreeCoTaskMem(handle);
			return true;
		}
	}
	#endregion
}
