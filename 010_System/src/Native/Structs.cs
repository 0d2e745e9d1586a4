/*
 * A GDI logical brush whose hatch style is exposed only for hatched brushes, plus a brush handle
 * wrapper that releases owned handles through Win32.DeleteObject.
 */
using System;

namespace System.Native
{
    public struct LOGBRUSH
    {
        public BRUSH_STYLE lbStyle;
        public COLORREF lbColor;
        public IntPtr lbHatch;

        /// <summary>
        /// For any other style, lbHatch is not treated as a hatch and null is returned.
        /// </summary>
        public HS? Hatch { get { return lbStyle == BRUSH_STYLE.HATCHED ? (HS?)Win32.IntPtrToInt32(lbHatch) : null; } }
    }

    internal sealed class SafeBrushHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeBrushHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.DeleteObject(this.handle);
        }
    }
}
