/*
 * Short-sized page orientation: portrait is 1, landscape is 2.
 */
using System.Native;
namespace System.Native
{
    public enum DMORIENT : short
    {
        PORTRAIT = 1,
        LANDSCAPE = 2
    }
}
