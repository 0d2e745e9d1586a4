/*
 * Same layout as AM_STREAM_INFO, also 32 bytes with trailing padding.
 */
namespace System.Native.DirectShow
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public struct AM_STREAM_INFO_
    {
        public long tStart;
        public long tStop;
        public int dwStartCookie;
        public int dwStopCookie;
        public AMStreamInfoFlags dwFlags;
    }
}
