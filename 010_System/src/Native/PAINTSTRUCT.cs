/*
 * Mirrors the Win32 PAINTSTRUCT, with the paint rectangle flattened into four ints and rebuilt as
 * a RECT on demand. It also defines a safe handle around the paint device context.
 */
using Microsoft.Win32.SafeHandles;
using System.Native;
using nint = System.IntPtr;

namespace System.Native
{
	public struct PAINTSTRUCT
	{
		public nint hdc;
		public bool fErase;
		public int rcPaint_left;
		public int rcPaint_top;
		public int rcPaint_right;
		public int rcPaint_bottom;
		public bool fRestore;
		public bool fIncUpdate;

		public RECT rcPaint { get { return new RECT(rcPaint_left, rcPaint_top, rcPaint_right, rcPaint_bottom); } }

		/// <summary>
		/// The field order and these eight padding ints keep the layout matching the native
		/// structure, so none of them may be moved or removed.
		/// </summary>
		private int reserved1, reserved2, reserved3, reserved4, reserved5, reserved6, reserved7, reserved8;
	}

	internal class SafeBeginPaintHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		private nint _HWnd;
		private PAINTSTRUCT _PaintStruct;

		public SafeBeginPaintHandle(nint hWnd, nint hDC, ref PAINTSTRUCT paintStruct, bool ownsHandle) : base(ownsHandle) { _HWnd = hWnd; _PaintStruct = paintStruct; SetHandle(hDC); }

		/// <summary>
		/// Ending the paint uses the window and the copy of the structure captured at construction.
		/// </summary>
		protected override bool ReleaseHandle() { return Win32.EndPaint(_HWnd, ref _PaintStruct); }
	}
}
