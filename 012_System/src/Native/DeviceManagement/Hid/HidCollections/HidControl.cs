/*
 * Empty base type shared by HID report fields such as ReportField.
 */
namespace System.Native.DeviceManagement.Hid.HidCollections
{
    public class HidControl
    {
    }
}
