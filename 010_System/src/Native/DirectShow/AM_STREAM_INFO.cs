/*
 * Stream control record with two longs then three ints, marshaled as 28 bytes plus 4 padding bytes
 * for 32.
 */
namespace System.Native.DirectShow
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public struct AM_STREAM_INFO
    {
        public long tStart;
        public long tStop;
        public int dwStartCookie;
        public int dwStopCookie;
        public AMStreamInfoFlags dwFlags;
    }
}
