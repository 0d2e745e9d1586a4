/*
 * Request kinds placed in a header's type field. Get kinds 1 to 4 pair with the packet structs of
 * matching name: source name, target name, target preferred mode and adapter name.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    public enum DISPLAYCONFIG_DEVICE_INFO_TYPE:uint
    {
        DISPLAYCONFIG_DEVICE_INFO_GET_SOURCE_NAME = 1,
        DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_NAME = 2,
        DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_PREFERRED_MODE = 3,
        DISPLAYCONFIG_DEVICE_INFO_GET_ADAPTER_NAME = 4,
        DISPLAYCONFIG_DEVICE_INFO_SET_TARGET_PERSISTENCE = 5,
        /// <summary>
        /// Equals uint.MaxValue; the uint base already keeps the field four bytes wide.
        /// </summary>
        DISPLAYCONFIG_DEVICE_INFO_FORCE_UINT32 = 0xFFFFFFFF,
    }
}
