/*
 * Extended video format description that adds interlace, copy-protection, picture aspect ratio and
 * control flags between the frame duration and the bitmap header.
 */
namespace System.Native
{
    public struct VIDEOINFOHEADER2
    {
        public RECT rcSource;
        public RECT rcTarget;
        public int dwBitRate;
        public int dwBitErrorRate;
        public REFERENCE_TIME_100NS AvgTimePerFrame;
        public DirectShow.AMInterlace dwInterlaceFlags;
        public DirectShow.AMCopyProtect dwCopyProtectFlags;
        /// <summary>
        /// Aspect ratio of the whole picture as an X:Y pair, e.g. 16 and 9, rather than of the
        /// pixel grid.
        /// </summary>
        public int dwPictAspectRatioX;
        public int dwPictAspectRatioY;
        public DirectShow.AMControl dwControlFlags;
        public int dwReserved2;
        public BITMAPINFOHEADER bmiHeader;
    }
}
