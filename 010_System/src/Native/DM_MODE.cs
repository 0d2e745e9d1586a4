/*
 * Buffer and prompt mode bits; IN_BUFFER | OUT_BUFFER is 10.
 */
using System.Native;
namespace System.Native
{
    [Flags]
    public enum DM_MODE
    {
        OUT_BUFFER = 2,
        IN_PROMPT = 4,
        IN_BUFFER = 8
    }
}
