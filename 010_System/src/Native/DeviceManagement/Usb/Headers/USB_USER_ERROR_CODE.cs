/*
 * Byte-wide result codes for USB user-mode requests; Success is 0 and every other value names a
 * failure reason.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal enum USB_USER_ERROR_CODE : byte
    {
        Success = 0,
        NotSupported = 1,
        InvalidRequestCode = 2,
        FeatureDisabled = 3,
        InvalidHeaderParameter = 4,
        InvalidParameter = 5,
        MiniportError = 6,
        BufferTooSmall = 7,
        ErrorNotMapped = 8,
        DeviceNotStarted = 9,
        NoDeviceConnected = 10
    }
}
