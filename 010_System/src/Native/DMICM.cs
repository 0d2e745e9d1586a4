/*
 * Color matching intent values 1 to 4, running from saturation to absolute colorimetric.
 */
using System.Native;
namespace System.Native
{
    public enum DMICM : uint
    {
        SATURATE = 1U,
        CONTRAST = 2U,
        COLORIMETRIC = 3U,
        ABS_COLORIMETRIC = 4U
    }
}
