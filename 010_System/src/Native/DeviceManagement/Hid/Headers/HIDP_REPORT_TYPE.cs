/*
 * The three report kinds as int values 0, 1 and 2, in declaration order.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    public enum HIDP_REPORT_TYPE
    {
        Input,
        Output,
        Feature
    }
}
