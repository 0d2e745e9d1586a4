/*
 * Width cx and height cy of a display region, both unsigned.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    public struct DISPLAYCONFIG_2DREGION
    {
        public uint cx;
        public uint cy;
    }
}
