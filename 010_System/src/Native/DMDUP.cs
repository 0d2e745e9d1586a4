/*
 * Short-sized duplex choice: SIMPLEX for one side, VERTICAL or HORIZONTAL for two sides.
 */
using System.Native;
namespace System.Native
{
    public enum DMDUP : short
    {
        SIMPLEX = 1,
        VERTICAL = 2,
        HORIZONTAL = 3
    }
}
