/*
 * Hub capability bits combined with OR; a root hub running at high speed and capable of it reports
 * 16|2|1 = 19.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System;
    
    [Flags]
    internal enum USB_HUB_CAP_FLAGS : uint
    {
        HubIsHighSpeedCapable = 1,
        HubIsHighSpeed = 2,
        HubIsMultiTtCapable = 4,
        HubIsMultiTt = 8,
        HubIsRoot = 16,
        HubIsArmedWakeOnConnect = 32,
        HubIsBusPowered = 64
    }
}
