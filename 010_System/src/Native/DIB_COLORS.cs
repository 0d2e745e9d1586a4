/*
 * RGB means color table entries are literal colors; PAL means they are palette indices.
 */
using System.Native;
namespace System.Native
{
    public enum DIB_COLORS : uint
    {
        RGB = 0U,
        PAL = 1U
    }
}
