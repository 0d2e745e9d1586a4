/*
 * Short-sized off and on values for collating printed copies.
 */
using System.Native;
namespace System.Native
{
    public enum DMCOLLATE : short
    {
        FALSE = 0,
        TRUE = 1
    }
}
