/*
 * Stream control bits for AM_STREAM_INFO's dwFlags; StartDefined and StopDefined mark which of
 * tStart and tStop apply.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags()]
    public enum AMStreamInfoFlags
    {
        None = 0,
        StartDefined = 0x00000001,
        StopDefined = 0x00000002,
        Discarding = 0x00000004,
        StopSendExtra = 0x00000010
    }
}
