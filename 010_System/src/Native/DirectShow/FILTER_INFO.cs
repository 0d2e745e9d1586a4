/*
 * Filter name in an inline 128-character UTF-16 buffer (256 bytes), followed by the COM interface
 * pointer of its graph.
 */
namespace System.Native.DirectShow
{
    using System.Runtime.InteropServices;
    
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
    [ComVisible(false)]
    public struct FILTER_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
        public string achName;
        [MarshalAs(UnmanagedType.Interface)]
        public IFilterGraph pGraph;
    }
}
