/*
 * Pairs a raw ushort usage with its HID_USAGE_PAGE, so the usage number is read within the right
 * page.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct USAGE_AND_PAGE
    {
        public ushort Usage;
        public HID_USAGE_PAGE UsagePage;
    }
}
