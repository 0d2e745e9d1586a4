/*
 * Sample property bits from 0x01 to 0x200, combinable with OR.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags()]
    public enum AMSamplePropertyFlags
    {
        SplicePoint = 0x01,
        PreRoll = 0x02,
        DataDiscontinuity = 0x04,
        TypeChanged = 0x08,
        TimeValid = 0x10,
        MediaTimeValid = 0x20,
        TimeDiscontinuity = 0x40,
        FlushOnPause = 0x80,
        StopValid = 0x100,
        EndOfStream = 0x200,
        /// <summary>
        /// Media and Control equal no bits and SplicePoint respectively, so a bit test cannot tell
        /// them apart from those.
        /// </summary>
        Media = 0,
        Control = 1
    }
}
