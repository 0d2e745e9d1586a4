/*
 * Dithering choices; GRAYSCALE jumps to 10 after the run from 1 to 5.
 */
using System.Native;
namespace System.Native
{
    public enum DMDITHER : uint
    {
        NONE = 1U,
        COARSE = 2U,
        FINE = 3U,
        LINEART = 4U,
        ERRORDIFFUSION = 5U,
        GRAYSCALE = 10U
    }
}
