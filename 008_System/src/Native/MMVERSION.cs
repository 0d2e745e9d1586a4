/*
 * Splits a 16-bit version value: the high byte is Major, the low byte Minor.
 */
namespace System.Native
{
    internal struct MMVERSION
    {
        ushort _Data;

        public byte Major { get { return Win32.HIBYTE(_Data); } }
        public byte Minor { get { return Win32.LOBYTE(_Data); } }
    }
}
