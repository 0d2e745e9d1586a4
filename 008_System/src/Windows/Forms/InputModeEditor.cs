using System.Native;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Windows.Forms
{
    /// <summary>
    /// InputModeEditor is a set of helper functions to set the behavior of
    /// a TextBoxBase control so that the InputMode feature of Windows CE
    /// will work.
    /// </summary>
    public static class InputModeEditor
    {
        /// <summary>
        /// These are native message numbers sent straight to the edit or combo window.
        /// </summary>
        private const uint EM_SETINPUTMODE = 0x00DE;
        private const uint EM_SETSYMBOLS = 0x00DF;
        private const uint CB_SETINPUTMODE = 0x01C1;

        /// <summary>
        /// Method assumes that the value for the InputScope property of <paramref name="control"/> is <seealso cref="P:System.Windows.Forms.InputMode.EnumeratedSymbols"/>
        /// </summary>
        /// <param name="control">A TextBoxBase derived control.</param>
        /// <param name="symbols">List of code points separated by the ' ' character to use in the control's InputScope.</param>
        public static void SetSymbols(Control control, string symbols)
        {
            // Only TextBox is handled here. Any other control, ComboBox included, returns without
            // sending anything.
            if (control is TextBox)
            {
                var hWnd = GetEditHandle(control);
                // The symbols are marshalled as UTF-16. The buffer is disposed only after
                // SendMessage returns, so it stays valid for the synchronous call.
                using (SafeHandle pSymbols = MarshalSafe.StringToPtr(symbols, Encoding.Unicode))
                {
                    int ret = Win32.SendMessage(hWnd, EM_SETSYMBOLS, (object)null, pSymbols);
                }
            }
        }

        /// <summary>
        /// Sets the input mode of a text box or combo box.
        /// </summary>
        /// <param name="control">A TextBoxBase derived control.</param>
        /// <param name="mode">The InputMode for the control.</param>
        public static void SetInputMode(Control control, InputMode mode)
        {
            uint uMsg;

            if (control is TextBox)
            {
                uMsg = EM_SETINPUTMODE;
            }
            else if (control is ComboBox)
            {
                uMsg = CB_SETINPUTMODE;
            }
            else
            {
                // Controls that are neither TextBox nor ComboBox are left unchanged.
                return;
            }

            var hWnd = GetEditHandle(control);
            int ret = Win32.SendMessage(hWnd, uMsg, (object)null, (int)mode);
        }

        /// <summary>
        /// Capturing the mouse briefly makes the control the capture window, and its first child
        /// window is taken as the edit window. The capture is released before returning, so any
        /// capture held elsewhere is lost.
        /// </summary>
        private static IntPtr GetEditHandle(Control control)
        {
            control.Capture = true;
            var hWnd = Win32.GetWindow(Win32.GetCapture(), GW.CHILD);
            control.Capture = false;
            return hWnd;
        }
    }
}
