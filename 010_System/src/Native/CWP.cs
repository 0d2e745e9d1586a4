/*
 * Flags that choose which child windows a point hit test skips; combine them with OR, so
 * SKIPINVISIBLE | SKIPDISABLED is 3.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    [Flags]
    public enum CWP
    {
        /// <summary>
        /// Zero, so HasFlag(ALL) is always true; compare for equality instead.
        /// </summary>
        ALL = 0x0000,
        SKIPINVISIBLE = 0x0001,
        SKIPDISABLED = 0x0002,
        SKIPTRANSPARENT = 0x0004,
    }
}
