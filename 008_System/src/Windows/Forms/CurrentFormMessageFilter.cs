using System;
using System.Windows.Forms;
using System.Native;

namespace System.Windows.Forms
{
    /// <summary>
    /// Allows the current form to be tracked and activated
    /// </summary>
    internal class CurrentFormMessageFilter : IMessageFilter
    {
        private IntPtr _CurrentActiveFormHandle = IntPtr.Zero;

        /// <summary>
        /// <see cref="IMessageFilter.PreFilterMessage"/>
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Check for activation changes
            if (m.Msg == (int)WM.ACTIVATE && System.Native.Win32.LOWORD(m.WParam.ToInt32()) != 0)
            {
                // A nonzero low word of wParam marks activation. Deactivation messages are not
                // recorded. Returning false lets the message dispatch normally.
                _CurrentActiveFormHandle = m.HWnd;
                return false;
            }
            
            return false;
        }

        public void ActivateCurrentForm()
        {
            // Before any activation is seen, the handle is still IntPtr.Zero.
            System.Native.Win32.ShowWindow(_CurrentActiveFormHandle, SW.RESTORE);
        }
    }
}
