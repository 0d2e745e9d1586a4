/*
 * Filled with a date picker's check box and button rectangles, their states, and its child window
 * handles.
 */
using System.Native;
namespace System.Native
{
    public struct DATETIMEPICKERINFO
    {
        /// <summary>
        /// Must hold this struct's byte size before the struct is passed in.
        /// </summary>
        public int Size;
        public RECT Check;
        public STATE_SYSTEM StateCheck;
        public RECT Button;
        public STATE_SYSTEM StateButton;
        public IntPtr hwndEdit;
        public IntPtr hwndUD;
        public IntPtr hwndDropDown;
    }
}
