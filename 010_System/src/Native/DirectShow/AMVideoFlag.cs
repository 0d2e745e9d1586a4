/*
 * Per-sample video bits with two fields, FieldMask (the low two bits) and IPBMask (0x30); for
 * example, 0x11 is Field1 and a PSample.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags()]
    public enum AMVideoFlag
    {
        FieldMask = 0x00000003,
        /// <summary>
        /// Zero, so it is the result of masking rather than a bit that can be tested.
        /// </summary>
        InterleavedFrame = 0x00000000,
        Field1 = 0x00000001,
        Field2 = 0x00000002,
        Field1First = 0x00000004,
        Weave = 0x00000008,
        IPBMask = 0x00000030,
        ISample = 0x00000000,
        PSample = 0x00000010,
        BSample = 0x00000020,
        RepeatField = 0x00000040,
    }
}
