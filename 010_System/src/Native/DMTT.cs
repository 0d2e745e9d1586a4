/*
 * Short-sized choices, numbered 1 to 4, for how TrueType fonts are printed.
 */
using System.Native;
namespace System.Native
{
    public enum DMTT : short
    {
        BITMAP = 1,
        DOWNLOAD = 2,
        SUBDEV = 3,
        DOWNLOAD_OUTLINE = 4
    }
}
