/*
 * Display mode bits; for example, GRAYSCALE | INTERLACED is 0x3.
 */
using System.Native;
namespace System.Native
{
    [Flags]
    public enum DMDISPLAYFLAGS
    {
        GRAYSCALE = 0x00000001,
        INTERLACED = 0x00000002,
        TEXTMODE = 0x00000004
    }
}
