/*
 * Reads scanned-data input reports and writes each barcode's decoded bytes to the output stream.
 * One barcode can span several reports. The first report runs the optional symbology-identifier
 * check and may add the identifiers in front. Every report then adds its decoded bytes if the
 * barcode passed the check. A continuation field decides whether the next report belongs to the
 * same barcode. SetReport looks up where each field sits in the report, and -1 means a field is
 * absent.
 */
using System;
using System.Native.DeviceManagement.Hid.HidCollections;

namespace System.Native.DeviceManagement.Hid.ReportProcessors
{
    internal class ScannedDataReportProcessor : InputReportProcessor
    {
        #region Constants

        private const ushort USAGE_PAGE = 140;

        private const ushort USAGE = 18;

        #endregion

        #region Fields

        /// <summary>
        /// True when the next report starts a new barcode. SetReport sets it, and it is set again
        /// once a report says no more data follows.
        /// </summary>
        private bool _IsStartOfBarcodeRead;

        /// <summary>
        /// Field indexes from HidReport.IndexOf. The symbology, modifier and prefix indexes are
        /// checked for -1 before use, but the length, data and continuation indexes are not.
        /// </summary>
        private int _DecodedDataLengthIndex;

        private int _DecodedDataIndex;

        private int _SymbologyPrefixIndex;

        private int _SymbologyIndex;

        private int _SymbologyModifierIndex;

        private int _DecodeDataContinuedIndex;

        /// <summary>
        /// Decided on a barcode's first report and kept for its remaining reports, so a failed
        /// check drops all of that barcode's data.
        /// </summary>
        private bool _BarcodeIsValid;

        #endregion

        #region Properties

        public override ushort UsagePageId
        {
            get
            {
                return USAGE_PAGE;
            }
        }

        public override ushort UsageId
        {
            get
            {
                return USAGE;
            }
        }

        public bool PrependAimSymbologyIdentifiers
        {
            get;
            set;
        }

        /// <summary>
        /// SetReport sets this to true, so a value set before SetReport does not last.
        /// </summary>
        public bool ValidateAimSymbologyIdentifiers
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public ScannedDataReportProcessor()
        {

            // Nothing to do here.
        }

        #endregion

        #region Methods

        internal override void SetReport(HidReport report)
        {
            base.SetReport(report);

            // Also resets the read state, so a processor given a new report starts on a fresh
            // barcode.
            ValidateAimSymbologyIdentifiers = true;
            _IsStartOfBarcodeRead = true;

            // The length field is looked up on usage page 1. The other fields are all looked up on
            // USAGE_PAGE.
            _DecodedDataLengthIndex = report.IndexOf((ushort)1, (ushort)59);
            _DecodedDataIndex = report.IndexOf(USAGE_PAGE, (ushort)254);
            _SymbologyPrefixIndex = report.IndexOf(USAGE_PAGE, (ushort)251);
            _SymbologyIndex = report.IndexOf(USAGE_PAGE, (ushort)252);
            _SymbologyModifierIndex = report.IndexOf(USAGE_PAGE, (ushort)253);
            _DecodeDataContinuedIndex = report.IndexOf(USAGE_PAGE, (ushort)255);
        }

        private bool ContinueOperation(HidRawReportData rawData)
        {
            // A first byte of 1 means the barcode continues in the next report.
            return rawData[_DecodeDataContinuedIndex][0] == 1;
        }

        private int GetDecodedDataLength(HidRawReportData rawData)
        {
            // The length is a single byte, so each report supplies at most 255 bytes of data.
            return rawData[_DecodedDataLengthIndex][0];
        }

        protected override void Read(HidRawReportData rawData, IO.Stream stream, out bool continueOperation)
        {
            if (rawData == null)
                throw new ArgumentNullException("rawData");

            if (stream == null)
                throw new ArgumentNullException("stream");

            // For three reports whose continuation bytes are 1, 1 and 0, only the first runs the
            // check and the prepending. All three write their data, and the third sets the start
            // flag again.
            if (_IsStartOfBarcodeRead)
            {
                _IsStartOfBarcodeRead = false;
                _BarcodeIsValid = true;

                if (ValidateAimSymbologyIdentifiers)
                    _BarcodeIsValid = AreSymbologyIdentifiersValid(rawData);

                if (_BarcodeIsValid && PrependAimSymbologyIdentifiers)
                    PrependSymbologyIdentifiers(rawData, stream);
            }

            if (_BarcodeIsValid)
            {
                var decodedDataLength = GetDecodedDataLength(rawData);
                stream.Write(rawData[_DecodedDataIndex], 0, decodedDataLength);
            }

            // This is set even for a rejected barcode, so the caller keeps reading its remaining
            // reports, and those reports are skipped.
            continueOperation = ContinueOperation(rawData);
            if (!continueOperation)
                _IsStartOfBarcodeRead = true;
        }

        protected override void Write(IO.Stream stream, HidRawReportData rawData, out bool continueOperation)
        {
            throw new NotSupportedException();
        }

        private bool AreSymbologyIdentifiersValid(HidRawReportData rawData)
        {
            // With no symbology field there is nothing to check, so the barcode is accepted.
            if (_SymbologyIndex <= -1)
                return true;

            var symbology = (char)rawData[_SymbologyIndex][0];

            if (_SymbologyModifierIndex <= -1)
                return AimSymbologyIdValidator.IsValid(symbology);

            var modifier = (char)rawData[_SymbologyModifierIndex][0];

            if (_SymbologyPrefixIndex <= -1)
                return AimSymbologyIdValidator.IsValid(symbology, modifier);

            var prefix = (char)rawData[_SymbologyPrefixIndex][0];
            // When the modifier field holds ']', the two values are swapped. Prefix byte x,
            // symbology s and modifier ']' are then checked as (']', s, x).
            if (modifier == ']')
            {
                modifier = prefix;
                prefix = ']';
            }

            return AimSymbologyIdValidator.IsValid(prefix, symbology, modifier);
        }

        private void PrependSymbologyIdentifiers(HidRawReportData rawData, IO.Stream stream)
        {
            // Three bytes are always written, and any missing field leaves a zero. Symbology alone
            // gives ']', s, 0, and the prefix byte replaces ']' only when a modifier field is also
            // present.
            var identifiers = new byte[3];

            if (_SymbologyIndex > -1)
            {
                identifiers[0] = (byte)']';
                identifiers[1] = rawData[_SymbologyIndex][0];

                if (_SymbologyModifierIndex > -1)
                {
                    identifiers[2] = rawData[_SymbologyModifierIndex][0];

                    if (_SymbologyPrefixIndex > -1)
                        identifiers[0] = rawData[_SymbologyPrefixIndex][0];
                }
            }

            stream.Write(identifiers, 0, identifiers.Length);
        }

        #endregion
    }
}
