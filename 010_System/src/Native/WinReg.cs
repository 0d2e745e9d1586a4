/*
 * Defines structures for list-view item and tab item data exchanged with native code. Their field
 * order is their native layout, so fields must not be reordered or removed. TCITEM_T marshals Text
 * explicitly as a pointer to a wide-character string.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace System.Native
{
    public struct LV_ITEM
    {
        public uint Mask;
        public int Item;
        public int SubItem;
        public LVIS State;
        public LVIS StateMask;
        public string Text;
        public int TextMax;
        public int Image;
        public nint lParam;
        public int Indent;
        public int GroupId;
    }

    internal struct TCITEM_T
    {
        public TCIF Mask;
        public uint State;
        public uint StateMask;
        [MarshalAs(UnmanagedType.LPWStr)] public string Text;
        public int TextMax;
        public int Image;
        private nint lParam;
    }
}
