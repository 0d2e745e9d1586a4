/*
 * DirectShow allocator settings: buffer count, bytes per buffer, alignment and prefix bytes, each
 * a 32-bit int.
 */
namespace System.Native.DirectShow
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public struct ALLOCATOR_PROPERTIES
    {
        public int cBuffers;
        public int cbBuffer;
        public int cbAlign;
        public int cbPrefix;
    }
}
