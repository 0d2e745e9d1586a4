/*
 * Push source bits; the low options sit at 0x1 to 0x4 and the clock options at 0x10000 and
 * 0x20000, so they combine without overlap.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags()]
    public enum AMPushSourceFlags
    {
        None = 0,
        InternalRM = 0x00000001,
        NotLive = 0x00000002,
        PrivateClock = 0x00000004,
        UseStreamClock = 0x00010000,
        UseClockChain = 0x00020000
    }
}
