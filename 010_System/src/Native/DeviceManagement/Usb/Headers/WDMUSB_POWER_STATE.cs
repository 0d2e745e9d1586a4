/*
 * Power states where system states run 100 to 106 (0x64 to 0x6a) and device states 200 to 204
 * (0xc8 to 0xcc), so a range check tells them apart; NotMapped is 0.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal enum WDMUSB_POWER_STATE : uint
    {
        NotMapped = 0,
        SystemUnspecified = 100,
        SystemWorking = 0x65,
        SystemSleeping1 = 0x66,
        SystemSleeping2 = 0x67,
        SystemSleeping3 = 0x68,
        SystemHibernate = 0x69,
        SystemShutdown = 0x6a,
        DeviceUnspecified = 200,
        DeviceD0 = 0xc9,
        DeviceD1 = 0xca,
        DeviceD2 = 0xcb,
        DeviceD3 = 0xcc
    }
}
