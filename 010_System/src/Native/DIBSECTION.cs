/*
 * Receives a DIB section's bitmap description and header, three color masks, the section handle
 * and its offset.
 */
using System.Native;
using System.Runtime.InteropServices;
namespace System.Native
{
    internal struct DIBSECTION
    {
        public BITMAP Bitmap;
        public BITMAPINFOHEADER BitmapInfoHeader;
        /// <summary>
        /// Stores the three masks inline, so the layout holds exactly three uints.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] Bitfields;
        public IntPtr Section;
        public uint Offset;
    }
}
