/*
 * File sink options; OverWrite is the only bit and None is zero.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags()]
    public enum AMFileSinkFlags
    {
        None = 0,
        OverWrite = 0x00000001
    }
}
