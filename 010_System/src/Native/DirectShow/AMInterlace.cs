/*
 * Interlace bits with two multi-bit fields that are read by masking with FieldPatternMask or
 * DisplayModeMask and then comparing; for example, 0x21 & 0x30 = 0x20 gives FieldPatBothRegular.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags()]
    public enum AMInterlace
    {
        None = 0,
        IsInterlaced = 0x00000001,
        OneFieldPerSample = 0x00000002,
        Field1First = 0x00000004,
        Unused = 0x00000008,
        FieldPatternMask = 0x00000030,
        /// <summary>
        /// Zero-valued like None, so HasFlag on this member or on DisplayModeBobOnly is always
        /// true; compare after masking instead.
        /// </summary>
        FieldPatField1Only = 0x00000000,
        FieldPatField2Only = 0x00000010,
        FieldPatBothRegular = 0x00000020,
        FieldPatBothIrregular = 0x00000030,
        DisplayModeMask = 0x000000c0,
        DisplayModeBobOnly = 0x00000000,
        DisplayModeWeaveOnly = 0x00000040,
        DisplayModeBobOrWeave = 0x00000080,
    }
}
