/*
 * Message codes for a context menu callback. Numbering skips 3 and 4, and the values from 0xA
 * onward are extended messages such as the top and bottom merge variants.
 */
using System.Native;
namespace System.Native
{
    public enum DFM
    {
        MERGECONTEXTMENU = 1,
        INVOKECOMMAND = 2,
        GETHELPTEXT = 5,
        WM_MEASUREITEM = 6,
        WM_DRAWITEM = 7,
        WM_INITMENUPOPUP = 8,
        VALIDATECMD = 9,
        MERGECONTEXTMENU_TOP = 0xA,
        GETHELPTEXTW = 0xB,
        INVOKECOMMANDEX = 0xC,
        MAPCOMMANDNAME = 0xD,
        GETDEFSTATICID = 0xE,
        GETVERBW = 0xF,
        GETVERBA = 0x10,
        MERGECONTEXTMENU_BOTTOM = 0x11,
        MODIFYQCMFLAGS = 0x12
    }
}
