/*
 * Sets the shared contract for HID items that each expose a single Usage.
 */
namespace System.Native.DeviceManagement.Hid.HidCollections
{
    public interface IHidControl
    {
        Usage Usage { get; }
    }
}
