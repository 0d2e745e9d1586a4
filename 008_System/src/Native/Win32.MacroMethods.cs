/*
 * Helpers that split integers into high and low bytes, words and double words, and pack parts back
 * together, the way window-message parameters carry two 16-bit values in one. Extractors shift
 * right and then mask, so sign extension from a negative input never reaches the result. Packers
 * add the shifted high part to the low part, and because the parts never overlap the sum has the
 * same bits as a bitwise or.
 */
using System;

namespace System.Native
{
    // ReSharper disable InconsistentNaming

    public static partial class Win32
    {
        /// <summary>
        /// Only the low 32 bits of lParam survive the uint cast, and the low word is read as
        /// signed, so lParam 0xFFFE gives X -2 and 0x0005 gives 5.
        /// </summary>
        public static short GET_X_LPARAM(nint lParam)
        {
            return (short)LOWORD((uint)(nint)lParam);
        }

        public static short GET_Y_LPARAM(nint lParam)
        {
            return (short)HIWORD((uint)(nint)lParam);
        }

        public static byte HIBYTE(ushort value)
        {
            return (byte)((value >> 8) & 0xFF);
        }

        public static ushort HIWORD(uint value)
        {
            return (ushort)((value >> 16) & 0xFFFF);
        }

        /// <summary>
        /// For -1 the arithmetic shift still yields -1, and the mask then leaves 0xFFFF, the same
        /// result the uint overload gives for 0xFFFFFFFF.
        /// </summary>
        public static ushort HIWORD(int value)
        {
            return (ushort)((value >> 16) & 0xFFFF);
        }

        public static ushort HIWORD(nint value)
        {
            return HIWORD((uint)(nint)value);
        }

        public static uint HIDWORD(ulong value)
        {
            return (uint)((value >> 32) & 0xFFFFFFFF);
        }

        public static uint HIDWORD(long value)
        {
            return (uint)((value >> 32) & 0xFFFFFFFF);
        }

        public static byte LOBYTE(ushort value)
        {
            return (byte)(value & 0xFF);
        }

        public static byte LOBYTE(short value)
        {
            return (byte)(value & 0xFF);
        }

        public static ushort LOWORD(uint value)
        {
            return (ushort)(value & 0xFFFF);
        }

        public static ushort LOWORD(int value)
        {
            return (ushort)(value & 0xFFFF);
        }

        public static ushort LOWORD(nint value)
        {
            return LOWORD((uint)(nint)value);
        }

        public static uint LODWORD(ulong value)
        {
            return (uint)(value & 0xFFFFFFFF);
        }

        public static uint LODWORD(long value)
        {
            return (uint)(value & 0xFFFFFFFF);
        }

        public static uint MAKELONG(ushort low, ushort high)
        {
            return MAKEDWORD(low, high);
        }

        public static nint MAKELPARAM(ushort low, ushort high)
        {
            return (nint)MAKEDWORD(low, high);
        }

        public static nint MAKELRESULT(ushort low, ushort high)
        {
            return (nint)MAKEDWORD(low, high);
        }

        public static ushort MAKEWORD(byte low, byte high)
        {
            return (ushort)(low + (high << 8));
        }

        /// <summary>
        /// high &lt;&lt; 16 is computed as int, so a high word of 0x8000 or more makes it negative,
        /// and the unchecked cast to uint restores the bits; for example (1, 0xFFFF) gives
        /// 0xFFFF0001.
        /// </summary>
        public static uint MAKEDWORD(ushort low, ushort high)
        {
            return (uint)(low + (high << 16));
        }

        /// <summary>
        /// high is widened to ulong before the shift because C# masks a 32-bit shift count of 32
        /// down to 0, which would add high into the low half.
        /// </summary>
        public static ulong MAKEQWORD(uint low, uint high)
        {
            return low + ((ulong)high << 32);
        }

        public static nint MAKEWPARAM(ushort low, ushort high)
        {
            return (nint)MAKEDWORD(low, high);
        }
    }
}
