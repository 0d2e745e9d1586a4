/*
 * Packs left and right volume into one 32-bit value, left in the low word and right in the high
 * word; each setter rebuilds the value, keeping the other channel.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct MMVOLUME
    {
        uint _Data;

        public ushort Left { get { return Win32.LOWORD(_Data); } set { _Data = Win32.MAKEDWORD(value, Right); } }
        public ushort Right { get { return Win32.HIWORD(_Data); } set { _Data = Win32.MAKEDWORD(Left, value); } }

        public static explicit operator MMVOLUME(uint value)
        {
            return new MMVOLUME { _Data = value };
        }

        public static explicit operator uint(MMVOLUME value)
        {
            return value._Data;
        }
    }
}
