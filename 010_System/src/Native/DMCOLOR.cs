/*
 * Short-sized choice between monochrome output (1) and color output (2).
 */
using System.Native;
namespace System.Native
{
    public enum DMCOLOR : short
    {
        MONOCHROME = 1,
        COLOR = 2
    }
}
