/*
 * Bit set of supported data widths; for example, SEVEN | EIGHT is 0x000C.
 */
using System.Native;
namespace System.Native
{
    [Flags]
    public enum DATABITS : ushort
    {
        FIVE = 0x0001,
        SIX = 0x0002,
        SEVEN = 0x0004,
        EIGHT = 0x0008,
        SIXTEEN = 0x0010,
        SIXTEENX = 0x0020,
    }
}
