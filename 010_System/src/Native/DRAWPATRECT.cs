/*
 * A rectangle to fill, with position and size as POINTs plus style and pattern words.
 */
using System.Native;
namespace System.Native
{
    public struct DRAWPATRECT
    {
        public POINT ptPosition;
        public POINT ptSize;
        public ushort wStyle;
        public ushort wPattern;
    }
}
