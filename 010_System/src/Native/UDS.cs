/*
 * Up-down control style bits combined by OR, such as ARROWKEYS | SETBUDDYINT giving 0x0022.
 */
namespace System.Native
{
    [Flags]
    internal enum UDS : int
    {
        WRAP = 0x0001,
        SETBUDDYINT = 0x0002,
        ALIGNRIGHT = 0x0004,
        ALIGNLEFT = 0x0008,
        AUTOBUDDY = 0x0010,
        ARROWKEYS = 0x0020,
        HORZ = 0x0040,
        NOTHOUSANDS = 0x0080,
        HOTTRACK = 0x0100
    }
}
