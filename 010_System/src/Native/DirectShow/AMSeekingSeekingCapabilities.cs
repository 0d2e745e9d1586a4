/*
 * Seeking capability bits in any combination; for example, 0x0B is CanSeekAbsolute,
 * CanSeekForwards and CanGetCurrentPos.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags()]
    public enum AMSeekingSeekingCapabilities
    {
        CanDoSegments = 0x00000080,
        CanGetCurrentPos = 0x00000008,
        CanGetDuration = 0x00000020,
        CanGetStopPos = 0x00000010,
        CanPlayBackwards = 0x00000040,
        CanSeekAbsolute = 0x00000001,
        CanSeekBackwards = 0x00000004,
        CanSeekForwards = 0x00000002,
        /// <summary>
        /// Zero reports no seeking capability at all.
        /// </summary>
        None = 0x00000000,
        Source = 0x00000100
    }
}
