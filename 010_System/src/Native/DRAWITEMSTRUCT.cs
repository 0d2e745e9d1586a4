/*
 * Describes one owner-drawn item to paint: control type, ids, action and state, the window, device
 * context, bounds and item data.
 */
using System.Native;
namespace System.Native
{
    public struct DRAWITEMSTRUCT
    {
        public ODT CtlType;
        public int CtlID;
        public int itemID;
        public ODA itemAction;
        public ODS itemState;
        public IntPtr hwndItem;
        public IntPtr hDC;
        public RECT rcItem;
        public IntPtr itemData;
    }
}
