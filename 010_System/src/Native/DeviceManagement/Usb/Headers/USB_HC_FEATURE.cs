/*
 * Host controller capability bits, combinable with OR; for example, 5 means port power switching
 * plus legacy BIOS.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System;
    
    [Flags]
    internal enum USB_HC_FEATURE : uint
    {
        FLAG_PORT_POWER_SWITCHING = 1,
        FLAG_SEL_SUSPEND = 2,
        LEGACY_BIOS = 4
    }
}
