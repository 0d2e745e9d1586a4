/*
 * Reads field values out of a raw HID report. The constructor keeps the report bytes and the
 * descriptor, and it checks the first byte against the descriptor's report id. A lookup by usage
 * finds the field's offset and size in the descriptor, copies those bytes and wraps them with the
 * field. The base dictionary caches each result per usage.
 */
using System.Collections.Generic;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.HidCollections.ReportFields;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.Reports
{
    public abstract class HidReportBase
        : LazyReadOnlyDictionary<Usage, IReportFieldValue>, IHidReport
    {
        #region Properties

        public abstract bool Continue { get; }

        public abstract Usage Usage { get; }
        public abstract byte[] Value { get; }

        public byte ReportId { get { return (Data[0]); } }

        private readonly IHidReportDescriptor _ReportDescriptor;

        private byte[] _Data;
        protected byte[] Data { get { return (_Data); } private set { _Data = value; } }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// data must hold at least one byte, because ReportId reads Data[0]. If that byte differs
        /// from the descriptor's report id, a FormatException is thrown.
        /// </summary>
        protected HidReportBase(byte[] data, IHidReportDescriptor reportDescriptor)
        {
            Data = data;

            _ReportDescriptor = reportDescriptor;

            // Validate the data.
            if (ReportId != reportDescriptor.ReportId)
                throw new FormatException("Invalid report data");
        }

        #endregion Constructor

        #region Functions

        #region IFormattable Members

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return (ToString());
        }
        
        #endregion IFormattable Members
        
        #region IReadOnlyDictionary<Usage, IReportFieldValue> Members

        /// <summary>
        /// The base class calls this only on the first lookup of a usage. A usage the descriptor
        /// lacks yields false and is then cached as a miss.
        /// </summary>
        protected override bool TryGetValueInternal(Usage key, out IReportFieldValue value)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            value = null;

            IReportField field;
            if (_ReportDescriptor.TryGetValue(key, out field))
            {
                var fieldValue = new byte[field.Size];
                // Example: Offset 3 and Size 2 need five bytes, so a four-byte report throws
                // InvalidOperationException here rather than failing inside Array.Copy.
                if (field.Offset + field.Size > Data.Length)
                    throw new InvalidOperationException();
                // The copy gives each field value its own array, separate from Data.
                Array.Copy(Data, field.Offset, fieldValue, 0, field.Size);
                value = new ReportFieldValue(field, fieldValue);
            }

            return (value != null);
        }

        #endregion IReadOnlyDictionary<Usage, IReportFieldValue> Members
        
        #endregion Functions
    }
}
