/*
 * Identifies a path source by adapter LUID and id; modeInfoIdx indexes an array of mode entries,
 * and statusFlags holds state bits.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    public struct DISPLAYCONFIG_PATH_SOURCE_INFO
    {
        public LUID adapterId;
        public uint id;
        public uint modeInfoIdx;
        public uint statusFlags;
    }
}
