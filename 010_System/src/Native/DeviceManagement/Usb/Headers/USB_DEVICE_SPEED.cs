/*
 * Connection speed, backed by a byte so it occupies one byte in packed connection structs.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    public enum USB_DEVICE_SPEED : byte
    {
        Low = 0,
        Full = 1, 
        High = 2,
        Super = 3,
    }
}
