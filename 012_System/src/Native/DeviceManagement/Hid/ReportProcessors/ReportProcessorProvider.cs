/*
 * Picks a processor for a HID report by asking each registered prototype whether it handles the
 * report's type, usage page and usage, then binds a fresh instance of the first match to the
 * report.
 */
using System;
using System.Linq;
using System.Native.DeviceManagement.Hid.HidCollections;
namespace System.Native.DeviceManagement.Hid.ReportProcessors
{
    internal static class ReportProcessorProvider
    {
        /// <summary>
        /// Order matters: the first entry whose CanProcess accepts the report wins.
        /// </summary>
        private static readonly ReportProcessor[] _ReportProcessors = new ReportProcessor[]
        {
            new ScannedDataReportProcessor()
        };

        public static bool TryGetProcessor(HidReport report, out ReportProcessor result)
        {
            ReportProcessor processorFound = _ReportProcessors.FirstOrDefault((x) => x.CanProcess(report.ReportType, report.UsagePage.Id, report.Usage.Id));
            if (processorFound != null)
            {
                // The matched entry serves only as a template, so each report gets its own
                // processor instead of sharing the static one; its type needs a public
                // parameterless constructor.
                result = (ReportProcessor)Activator.CreateInstance(processorFound.GetType());
                result.SetReport(report);
            }
            else
            {
                result = null;
            }
            return result != null;
        }
    }
}
