/*
 * Fixed native layout holding up to 16 axis values inline, with dvNumAxes giving how many are
 * used.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
    public struct DESIGNVECTOR
    {
        int dvReserved;
        int dvNumAxes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        int[] dvValues;
    }
}
