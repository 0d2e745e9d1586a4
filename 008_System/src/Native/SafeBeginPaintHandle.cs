/*
 * Ties a device context to a window so that releasing the handle calls EndPaint with the window
 * and PAINTSTRUCT captured at construction.
 */
namespace System.Native
{
	internal class SafeBeginPaintHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
	{
		nint _HWnd;
		PAINTSTRUCT _PaintStruct;

		public SafeBeginPaintHandle(nint hWnd, nint hDC, ref PAINTSTRUCT paintStruct, bool ownsHandle)
			: base(ownsHandle)
		{
			_HWnd = hWnd;
			// The struct is copied here, so later changes to the caller's PAINTSTRUCT do not reach
			// EndPaint.
			_PaintStruct = paintStruct;
			SetHandle(hDC);
		}

		protected override bool ReleaseHandle()
		{
			return Win32.EndPaint(_HWnd, ref _PaintStruct);
		}
	}
}
