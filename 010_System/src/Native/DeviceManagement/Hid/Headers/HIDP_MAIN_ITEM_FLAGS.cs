/*
 * Main item flags in which each bit from 0 to 8 picks one of two states. Each zero-valued name
 * stands for the state where that bit is cleared.
 */
using System;
namespace System.Native.DeviceManagement.Hid.Headers
{
    [Flags()]
    internal enum HIDP_MAIN_ITEM_FLAGS : ushort
    {
        /// <summary>
        /// All zero members are equal, so HasFlag with any of them is always true and ToString
        /// can't tell them apart. Test the set bit instead.
        /// </summary>
        DATA = 0,
        CONSTANT = 1 << 0x0,

        ARRAY = 0,
        VARIABLE = 1 << 0x1,

        ABSOLUTE = 0,
        RELATIVE = 1 << 0x2,

        NO_WRAP = 0,
        WRAP = 1 << 0x3,

        LINEAR = 0,
        NON_LINEAR = 1 << 0x4,

        PREFERRED_STATE = 0,
        NO_PREFERRED_STATE = 1 << 0x5,

        NO_NULL_POSITION = 0,
        NULLSTATE = 1 << 0x6,

        NON_VOLATILE = 0,
        VOLATILE = 1 << 0x7,

        BITFIELD = 0,
        BUFFERED_BYTES = 1 << 0x8,
    }
}
