/*
 * Seek flags whose low two bits, read through PositioningBitsMask, choose no, absolute, relative
 * or incremental positioning; higher bits such as NoFlush add options.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags()]
    public enum AMSeekingSeekingFlags
    {
        AbsolutePositioning = 0x00000001,
        IncrementalPositioning = 0x00000003,
        NoFlush = 0x00000020,
        NoPositioning = 0x00000000,
        PositioningBitsMask = 0x00000003,
        RelativePositioning = 0x00000002,
        ReturnTime = 0x00000008,
        SeekToKeyFrame = 0x00000004,
        Segment = 0x00000010
    }
}
