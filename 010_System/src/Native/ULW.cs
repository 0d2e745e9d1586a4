/*
 * Flags for layered-window updates; NONE is zero, the other three are separate bits.
 */
namespace System.Native
{
    public enum ULW : int
    {
        NONE = 0,
        COLORKEY = 0x01,
        ALPHA = 0x02,
        OPAQUE = 0x04,
    }
}
