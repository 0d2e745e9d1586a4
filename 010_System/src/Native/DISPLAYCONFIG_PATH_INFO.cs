/*
 * One display path linking a source to a target, with path flags; the source part carries an index
 * into a separate mode array.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    public struct DISPLAYCONFIG_PATH_INFO
    {
        public DISPLAYCONFIG_PATH_SOURCE_INFO sourceInfo;
        public DISPLAYCONFIG_PATH_TARGET_INFO targetInfo;
        public uint flags;
    }
}
