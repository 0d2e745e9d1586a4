/*
 * Speed bits for a connected device; a value of 3 means it is SuperSpeed-capable and currently
 * running at that speed.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System;
    
    [Flags]
    internal enum USB_NODE_CONNECTION_INFORMATION_EX_V2_FLAGS : uint
    {
        DeviceIsOperatingAtSuperSpeedOrHigher = 0x01,
        DeviceIsSuperSpeedCapableOrHigher = 0x02
    }
}
