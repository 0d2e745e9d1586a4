/*
 * Bits a control reports to describe the dialog input it wants.
 */
using System.Native;
namespace System.Native
{
    [Flags]
    public enum DLGC
    {
        WANTARROWS = 0x0001,
        WANTTAB = 0x0002,
        /// <summary>
        /// WANTALLKEYS shares 0x0004 with this member, so the two are aliases and a test on either
        /// matches both.
        /// </summary>
        WANTMESSAGE = 0x0004,
        WANTALLKEYS = 0x0004,
        HASSETSEL = 0x0008,
        DEFPUSHBUTTON = 0x0010,
        UNDEFPUSHBUTTON = 0x0020,
        RADIOBUTTON = 0x0040,
        WANTCHARS = 0x0080,
        STATIC = 0x0100,
        BUTTON = 0x2000
    }
}
