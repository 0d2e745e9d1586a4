/*
 * Base for turning raw report bytes into a transformed stream. SetReport must run before Read. It
 * stores the report and caches each field's offset and size, which HidRawReportData uses to split
 * a raw stream into fields. Read checks that the raw stream is exactly one report long and carries
 * this report's id, then passes the parsed data to the subclass. CanProcess matches a processor to
 * a report type and usage page and usage pair.
 */
using System;
using System.Collections.Generic;
using System.Native.DeviceManagement;
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.HidCollections.ReportFields;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.ReportProcessors
{
    public abstract class ReportProcessor
    {
        #region Fields

        /// <summary>
        /// One pair per field, in the report's own order: Key is the offset and Value is the size.
        /// It stays null until SetReport runs.
        /// </summary>
        private KeyValuePair<uint, ushort>[] _OffsetsAndLengths = null;

        #endregion

        #region Properties

        /// <summary>
        /// The kind of report this processor handles. CanProcess uses it, while FileAccess uses the
        /// attached report's type instead.
        /// </summary>
        internal abstract HIDP_REPORT_TYPE ReportType
        {
            get;
        }

        protected HidReport Report
        {
            get;
            private set;
        }

        public virtual System.IO.FileAccess FileAccess
        {
            get
            {
                // Input maps to Read, Output to Write and Feature to ReadWrite. Any other report
                // type throws InvalidOperationException.
                switch (Report.ReportType)
                {
                    default:
                        throw new InvalidOperationException();
                    case HIDP_REPORT_TYPE.Input:
                        return System.IO.FileAccess.Read;
                    case HIDP_REPORT_TYPE.Output:
                        return System.IO.FileAccess.Write;
                    case HIDP_REPORT_TYPE.Feature:
                        return System.IO.FileAccess.ReadWrite;
                }
            }
        }

        public virtual int ReadBufferSize
        {
            get 
            {
                // The whole report size, the same value that Read requires rawStream.Length to
                // equal.
                return (int)Report.ReportSize;
            }
        }

        public virtual int WriteBufferSize
        {
            get 
            {
                return (int)Report.ReportSize;
            }
        }

        public abstract ushort UsagePageId
        {
            get;
        }

        public abstract ushort UsageId
        {
            get;
        }

        #endregion

        #region Constructors

        internal ReportProcessor()
        {

            // Nothing to do here.
        }

        #endregion

        #region Methods

        /// <summary>
        /// Must run before Read. Overrides should call this first, because Report and the offsets
        /// are set here.
        /// </summary>
        internal virtual void SetReport(HidReport report)
        {
            Report = report;
            _OffsetsAndLengths = CreateOffsetsAndLengths(report);
        }

        public void Read(IO.Stream rawStream, IO.Stream transformedStream, out bool continueOperation)
        {
            if (rawStream == null)
                throw new ArgumentNullException("rawStream");

            // The raw stream must hold exactly one report. For example, 63 bytes for a 64-byte
            // report throws.
            if (rawStream.Length != Report.ReportSize)
                throw new ArgumentOutOfRangeException("rawStream");

            var rawData = new HidRawReportData(rawStream, _OffsetsAndLengths);
            // Data from a report with another id is rejected, even when its length matches.
            if (rawData.ReportId != Report.ReportId)
                throw new FormatException("Invalid report data");

            Read(rawData, transformedStream, out continueOperation);
        }

        public void Write(IO.Stream rawStream, IO.Stream transformedStream, out bool continueOperation)
        {
            var rawData = new HidRawReportData(rawStream, _OffsetsAndLengths);

            if (rawData.ReportId != Report.ReportId)
                throw new FormatException("Invalid report data");

            throw new NotSupportedException();
        }

        protected abstract void Read(HidRawReportData rawData, IO.Stream stream, out bool continueOperation);

        protected abstract void Write(IO.Stream stream, HidRawReportData rawData, out bool continueOperation);

        /// <summary>
        /// A report with 3 fields gives 3 pairs, and pair i comes from report[i].
        /// </summary>
        private static KeyValuePair<uint, ushort>[] CreateOffsetsAndLengths(HidReport report)
        {
            var offsetsAndLengths = new KeyValuePair<uint, ushort>[report.Count];
            for (int i = 0; i < report.Count; ++i)
            {
                offsetsAndLengths[i] = new KeyValuePair<uint, ushort>(report[i].Offset, report[i].Size);
            }

            return offsetsAndLengths;
        }

        internal bool CanProcess(HIDP_REPORT_TYPE reportType, ushort usagePageId, ushort usageId)
        {
            // The report type, usage page and usage must all match.
            return (ReportType == reportType
                && UsagePageId == usagePageId
                && UsageId == usageId);
        }

        #endregion
    }
}
