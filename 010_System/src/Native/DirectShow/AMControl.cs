/*
 * Bits combinable with OR; None (0) has no bit set, and the two padding choices occupy separate
 * bits.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false), Flags()]
    public enum AMControl
    {
        None = 0,
        Used = 0x00000001,
        PadTo4x3 = 0x00000002,
        PadTo16x9 = 0x00000004,
    }
}
