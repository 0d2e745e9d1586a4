/*
 * Negative quality levels from draft (-1) to high (-4); positive values in the same field mean
 * dots per inch.
 */
using System.Native;
namespace System.Native
{
    public enum DMRES : short
    {
        DRAFT = -1,
        LOW = -2,
        MEDIUM = -3,
        HIGH = -4
    }
}
