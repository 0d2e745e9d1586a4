/*
 * Declares managed layouts for DirectShow structures passed to and from COM: stream timing with
 * start and stop cookies, filter information and pin information. The two information structs
 * store their names inline as fixed 128-character Unicode buffers and marshal their filter and
 * graph references as COM interfaces. ComVisible(false) leaves every type here out of COM type
 * export.
 */
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
    [ComVisible(false)]
    public struct AMStreamInfo
    {
        public long tStart;
        public long tStop;
        public int dwStartCookie;
        public int dwStopCookie;
        public AMStreamInfoFlags dwFlags;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    [ComVisible(false)]
    public struct FilterInfo
    {
        /// <summary>
        /// ByValTStr with SizeConst 128 reserves 128 UTF-16 characters inside the struct, and that
        /// buffer includes the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string achName;

        [MarshalAs(UnmanagedType.Interface)]
        public IFilterGraph pGraph;
    }

    [ComVisible(false)]
    public enum PinDirection
    {
        Input = 0,
        Output = 1,
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    [ComVisible(false)]
    public struct PinInfo
    {
        [MarshalAs(UnmanagedType.Interface)]
        public IBaseFilter filter;

        public PinDirection dir;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string name;
    }
}
