namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    using System;
    using System.Native;
    using System.Threading;

    internal partial class NativeControlBase
    {
        /// <summary>
        /// Moves a child window in its parent's z-order: 0 is the top, a negative index the bottom,
        /// any other index places it after that many of its siblings.
        /// </summary>
        private static void SetChildIndex(IntPtr parent, IntPtr child, int index)
        {
            IntPtr after;
            if (index < 0)
            {
                after = (IntPtr)(int)HWND.Bottom;
            }
            else if (index == 0)
            {
                after = IntPtr.Zero;
            }
            else
            {
                after = (IntPtr)(int)HWND.Bottom;
                int count = 0;
                for (var window = Win32.GetWindow(parent, GW.CHILD); window != IntPtr.Zero; window = Win32.GetWindow(window, GW.HWNDNEXT))
                {
                    if (window != child && ++count == index)
                    {
                        after = window;
                        break;
                    }
                }
            }
            Win32.SetWindowPos(child, after, 0, 0, 0, 0, SWP.NOMOVE | SWP.NOSIZE | SWP.NOACTIVATE);
        }

        private partial class InvokeMarshaler
        {
            /// <summary>
            /// Blocks until the window's thread has run the marshaled call.
            /// </summary>
            public void WaitForWaitHandle(WaitHandle waitHandle)
            {
                waitHandle.WaitOne();
            }
        }
    }
}
