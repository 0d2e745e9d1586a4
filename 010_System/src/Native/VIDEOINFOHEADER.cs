/*
 * Video stream format: source and target rectangles, bit rates, frame duration, and the per-frame
 * bitmap header last.
 */
namespace System.Native
{
    public struct VIDEOINFOHEADER
    {
        public RECT rcSource;
        public RECT rcTarget;
        public int dwBitRate;
        public int dwBitErrorRate;
        public REFERENCE_TIME_100NS AvgTimePerFrame;
        public BITMAPINFOHEADER bmiHeader;
    }
}
