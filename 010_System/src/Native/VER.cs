/*
 * Bits naming which OS version fields a version check compares; being distinct bits, e.g.
 * MAJORVERSION | MINORVERSION gives 0x3.
 */
namespace System.Native
{
    [Flags]
    public enum VER : int
    {
        MINORVERSION = 0x0000001,
        MAJORVERSION = 0x0000002,
        BUILDNUMBER = 0x0000004,
        PLATFORMID = 0x0000008,
        SERVICEPACKMINOR = 0x0000010,
        SERVICEPACKMAJOR = 0x0000020,
        SUITENAME = 0x0000040,
        PRODUCT_TYPE = 0x0000080,
    }
}
