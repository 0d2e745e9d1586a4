/*
 * Imports the hid.dll functions used on an opened HID device handle: reading its identity and
 * strings, getting and setting feature reports, sizing the input buffer queue and fetching the
 * preparsed report descriptor data.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    using System.Runtime.InteropServices;

    /// <summary>P/invokes for the hidsdi.h functions of hid.dll that HidDeviceManager calls.</summary>
    internal static class hidsdi
    {
        /// <summary>
        /// Has no SetLastError because it returns no status; it only yields the HID interface class
        /// GUID used to enumerate HID devices.
        /// </summary>
        [DllImport("hid.dll")] public static extern void HidD_GetHidGuid(out Guid hidGuid);
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_FlushQueue(SafeHandle hidDeviceObject);
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_GetAttributes(SafeHandle hidDeviceObject, ref HIDD_ATTRIBUTES attributes);
        /// <summary>
        /// The buffer's first byte must hold the report id, and reportBufferLength counts that
        /// byte.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_GetFeature(SafeHandle hidDeviceObject, SafeHandle reportBuffer, int reportBufferLength);
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_SetFeature(SafeHandle hidDeviceObject, SafeHandle reportBuffer, int reportBufferLength);
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_GetNumInputBuffers(SafeHandle hidDeviceObject, out uint numberBuffers);
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_SetNumInputBuffers(SafeHandle hidDeviceObject, uint numberBuffers);
        /// <summary>
        /// The returned pointer is owned by the caller and must be released with
        /// HidD_FreePreparsedData.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_GetPreparsedData(SafeHandle hidDeviceObject, out IntPtr preparsedData);
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_FreePreparsedData(IntPtr preparsedData);
        /// <summary>
        /// bufferLength is in bytes, not characters, so a char[] of n characters is passed as 2n.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_GetManufacturerString(SafeHandle hidDeviceObject, [Out] char[] buffer, int bufferLength);
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_GetProductString(SafeHandle hidDeviceObject, [Out] char[] buffer, int bufferLength);
        [DllImport("hid.dll", SetLastError = true)] public static extern bool HidD_GetSerialNumberString(SafeHandle hidDeviceObject, [Out] char[] buffer, int bufferLength);
    }
}
