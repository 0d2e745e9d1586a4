/*
 * Same layout as FILTER_INFO, except that the graph pointer is typed as IFilterGraph_.
 */
namespace System.Native.DirectShow
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    [ComVisible(false)]
    public struct FILTER_INFO_
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string achName;
        [MarshalAs(UnmanagedType.Interface)]
        public IFilterGraph_ pGraph;
    }
}
