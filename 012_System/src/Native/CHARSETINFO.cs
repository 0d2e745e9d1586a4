/*
 * Gives value equality and hashing to two sequential-layout interop structs. CHARSETINFO embeds a
 * FONTSIGNATURE and compares it through that struct's == operator, so two instances match when
 * their scalar fields and both fixed-size arrays agree by Win32.ArrayEquals.
 */
using System.Native.DeviceManagement;
using System.Runtime.InteropServices;

namespace System.Native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct FONTSIGNATURE
    {
        /// <summary>
        /// Marshalled as a fixed-length array of exactly four uint values inside the struct, with
        /// Csb below holding two.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] Usb;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] Csb;

        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^, so only the Csb hash is scaled by the constant
            // before it is combined with the Usb hash.
            return Win32.GetArrayHashCode(Usb) ^ Win32.GetArrayHashCode(Csb) * 0x18D;
        }

        public override bool Equals(object obj)
        {
            // A null or a value of any other type fails the is test, so this returns false instead
            // of reaching the cast.
            if (!(obj is FONTSIGNATURE)) { return false; }
            return Equals((FONTSIGNATURE) obj);
        }

        public bool Equals(FONTSIGNATURE other)
        {
            return Win32.ArrayEquals(Usb, other.Usb) && Win32.ArrayEquals(Csb, other.Csb);
        }

        public static bool operator ==(FONTSIGNATURE value1, FONTSIGNATURE value2)
        {
            return value1.Equals(value2);
        }

        public static bool operator !=(FONTSIGNATURE value1, FONTSIGNATURE value2)
        {
            return !value1.Equals(value2);
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CHARSETINFO
    {
        public uint Charset;
        public uint ACP;

        public FONTSIGNATURE FontSignature;

        public override int GetHashCode()
        {
            // Only ACP and the font signature hash are multiplied; the uint and int operands are
            // widened for the XOR, and the result is cast back to int.
            return (int) (Charset ^ ACP * 0x18Du ^ FontSignature.GetHashCode() * 0x18D);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is CHARSETINFO)) { return false; }
            return Equals((CHARSETINFO) obj);
        }

        public bool Equals(CHARSETINFO other)
        {
            // The font signature comparison goes through FONTSIGNATURE's == operator, which passes
            // both arrays to Win32.ArrayEquals.
            return (Charset == other.Charset) && (ACP == other.ACP) && (FontSignature == other.FontSignature);
        }

        public static bool operator ==(CHARSETINFO value1, CHARSETINFO value2)
        {
            return value1.Equals(value2);
        }

        public static bool operator !=(CHARSETINFO value1, CHARSETINFO value2)
        {
            return !value1.Equals(value2);
        }
    }
}
