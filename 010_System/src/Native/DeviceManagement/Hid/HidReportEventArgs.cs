/*
 * Carries the result of one HID report read to event handlers: either the report that was received
 * or the exception that occurred.
 */
namespace System.Native.DeviceManagement.Hid
{
    using System;
    using System.Native.DeviceManagement.Hid.Reports;

    public class HidReportEventArgs
        : EventArgs
    {
        public Exception Error { get; private set; }
        public IHidReport Report { get; private set; }

        internal HidReportEventArgs(IHidReport report, Exception error)
        {
            this.Report = report;
            this.Error = error;
        }
    }
}
