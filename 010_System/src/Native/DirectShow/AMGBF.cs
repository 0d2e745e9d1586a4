/*
 * Bits passed when requesting a buffer from an allocator, combinable with OR; None sets no option.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags()]
    public enum AMGBF
    {
        None = 0,
        PrevFrameSkipped = 1,
        NotAsyncPoint = 2,
        NoWait = 4,
        NoDDSurfaceLock = 8
    }
}
