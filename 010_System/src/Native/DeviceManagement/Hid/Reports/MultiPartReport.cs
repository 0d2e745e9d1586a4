/*
 * Presents a chain of HID report parts both as one report and as a read-only collection of those
 * parts. The constructor seeds the list with a base report, and the internal Add appends later
 * parts in arrival order. ReportId and Usage come from the first part, Continue comes from the
 * last part, and Value joins the bytes of every part. Formatting through ToString(format,
 * provider) is not supported and throws.
 */
namespace System.Native.DeviceManagement.Hid.Reports
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Native.DeviceManagement;
    using System.Native.DeviceManagement.Usb;
    using System.Native.DeviceManagement.Hid;

    class MultiPartReport
        : IReadOnlyCollection<IHidReport>
        , IHidReport
    {
        #region IReadOnlyCollection Implementation
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public IEnumerator<IHidReport> GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Holds the parts in the order they were added. It is never empty, because the constructor
        /// inserts the base report and Add only appends, so reading index 0 and Count - 1 is always
        /// valid.
        /// </summary>
        private IList<IHidReport> _InternalCollection;

        public MultiPartReport(IHidReport baseReport)
        {
            if (baseReport == null)
            {
                throw new ArgumentNullException("baseReport");
            }
            _InternalCollection = new List<IHidReport>() { baseReport };
        }

        #region IHidReport Implementation
        public string ToString(string format, IFormatProvider formatProvider)
        {
            throw new NotSupportedException();
        }

        public Boolean Continue
        {
            get
            {
                // Reads the last part, so the combined report keeps signalling that more follows
                // until a part whose own Continue is false has been added.
                return _InternalCollection[_InternalCollection.Count - 1].Continue;
            }
        }

        public byte ReportId
        {
            get
            {
                return _InternalCollection[0].ReportId;
            }
        }

        public Usage Usage
        {
            get
            {
                return _InternalCollection[0].Usage;
            }
        }

        public byte[] Value
        {
            get
            {
                // Builds a new array on each call, in add order. For example, parts holding {1, 2}
                // and {3} give {1, 2, 3}.
                return _InternalCollection.SelectMany(x => x.Value).ToArray();
            }
        }
        #endregion
        #region IReadOnlyCollection Implementation
        public int Count
        {
            get
            {
                return _InternalCollection.Count;
            }
        }
        #endregion

        internal void Add(IHidReport report)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }
            _InternalCollection.Add(report);
        }
    }
}
