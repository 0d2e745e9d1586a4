/*
 * Declares a validity flag and a validation call for internal report types.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal interface IHidReportInternal
    {
        bool IsValid { get; }

        void Validate();
    }
}
