namespace System.Native.DeviceManagement.Usb.Headers
{
    /// <summary>
    /// Feature selectors with implicit values 0 and 1, matching the standard endpoint-halt and
    /// remote-wakeup selectors.
    /// </summary>
    internal enum USB_FEATURE
    {
        ENDPOINT_STALL,
        REMOTE_WAKEUP
    }
}
