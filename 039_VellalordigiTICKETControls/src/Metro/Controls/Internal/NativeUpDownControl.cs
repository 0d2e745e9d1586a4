using System;
using System.Native;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    /// <summary>
    /// The native up-down (scroll arrows) child window that a tab control creates when its tabs
    /// do not fit.
    /// </summary>
    internal class NativeUpDownControl : NativeControlBase
    {
        private const string CLASS_NAME = "msctls_updown32";

        public NativeUpDownControl(IntPtr hWnd)
          : base(hWnd)
        {
        }

        /// <summary>
        /// Finds the up-down child of <paramref name="parent"/>, if it has one.
        /// </summary>
        public static bool TryFind(IntPtr parent, out NativeUpDownControl result)
        {
            IntPtr handle = Win32.FindWindowEx(parent, IntPtr.Zero, CLASS_NAME);
            result = handle != IntPtr.Zero ? new NativeUpDownControl(handle) : null;
            return result != null;
        }
    }
}
