/*
 * Abstract base for HID controls; each derived type must supply the Usage.
 */
namespace System.Native.DeviceManagement.Hid.HidCollections
{
    internal abstract class HidControlBase : IHidControl
    {
        public abstract Usage Usage { get; }
    }
}
