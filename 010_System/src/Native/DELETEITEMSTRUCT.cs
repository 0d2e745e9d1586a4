/*
 * Identifies a deleted owner-drawn item by control type, control id, item id, window handle and
 * stored item data.
 */
using System.Native;
namespace System.Native
{
    public struct DELETEITEMSTRUCT
    {
        public int CtlType;
        public int CtlID;
        public int itemID;
        public IntPtr hwndItem;
        public IntPtr itemData;
    }
}
