/*
 * Protocol bits a port supports; a value of 6 means both USB 2.0 and 3.0.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System;
    
    [Flags]
    internal enum USB_PROTOCOLS : uint
    {
        Usb110 = 1,
        Usb200 = 2,
        Usb300 = 4
    }
}
