/*
 * Interprets a barcode-scanner HID report made of decoded data bytes, a count of valid bytes, a
 * continuation flag and up to three symbology identifier characters. Each property fetches its
 * field through the cached usage lookup of the base class. Value trims the decoded data to the
 * byte count once and keeps the result. When identifier 3 holds ']', identifier 1 supplies the
 * modifier and ']' becomes the prefix.
 */
using System.Native.DeviceManagement.Hid.HidCollections;

namespace System.Native.DeviceManagement.Hid.Reports
{
    public class ScannedDataReport : HidReportBase
    {
        #region Usages

        /// <summary>
        /// Each of these properties builds a new Usage on every call. Finding a described or cached
        /// field therefore relies on Usage comparing by value.
        /// </summary>
        internal static Usage ByteCountUsage { get { return (new Usage(Native.DeviceManagement.Hid.Headers.HID_USAGE_PAGE.GENERIC_DESKTOP, 0x3B)); } }
        internal static Usage DataContinuedUsage { get { return (new Usage(Native.DeviceManagement.Hid.Headers.HID_USAGE_PAGE.BARCODE_SCANNER, 0xFF)); } }
        internal static Usage DecodedDataUsage { get { return (new Usage(Native.DeviceManagement.Hid.Headers.HID_USAGE_PAGE.BARCODE_SCANNER, 0xFE)); } }
        internal static Usage ReportUsage { get { return (new Usage(Native.DeviceManagement.Hid.Headers.HID_USAGE_PAGE.BARCODE_SCANNER, 0x12)); } }
        internal static Usage SymbologyIdentifier1Usage { get { return (new Usage(Native.DeviceManagement.Hid.Headers.HID_USAGE_PAGE.BARCODE_SCANNER, 0xFB)); } }
        internal static Usage SymbologyIdentifier2Usage { get { return (new Usage(Native.DeviceManagement.Hid.Headers.HID_USAGE_PAGE.BARCODE_SCANNER, 0xFC)); } }
        internal static Usage SymbologyIdentifier3Usage { get { return (new Usage(Native.DeviceManagement.Hid.Headers.HID_USAGE_PAGE.BARCODE_SCANNER, 0xFD)); } }

        #endregion Usages

        #region Properties

        /// <summary>
        /// Continue is true only when the first byte of the continuation field equals 1. Any other
        /// value, such as 2, reads as false.
        /// </summary>
        public override bool Continue { get { return (DataContinued); } }
        public bool DataContinued { get { return (this[DataContinuedUsage].Value[0] == (byte)1); } }
        public byte[] DecodedData { get { return (this[DecodedDataUsage].Value); } }
        /// <summary>
        /// Only the first byte is read, so the valid data length ranges from 0 to 255.
        /// </summary>
        public byte DecodedDataLength { get { return (this[ByteCountUsage].Value[0]); } }

        public bool PrependAimSymbologyIdentifiers { get; set; }

        public char Symbology { get { return ((char)this[SymbologyIdentifier2Usage].Value[0]); } }

        /// <summary>
        /// Returns true when identifier 2 is absent. Identifier 3 is examined only if identifier 2
        /// exists, and identifier 1 only if identifier 3 exists, so the validator receives one, two
        /// or three characters depending on which fields are present.
        /// </summary>
        public bool SymbologyIdentifiersAreValid
        {
            get
            {
                IReportFieldValue symbologyIdentifier2FieldValue;
                if (TryGetValue(SymbologyIdentifier2Usage, out symbologyIdentifier2FieldValue))
                {
                    char symbologyIdentifier1 = '\x0',
                        symbologyIdentifier2 = (char)symbologyIdentifier2FieldValue.Value[0],
                        symbologyIdentifier3 = '\x0';
                    IReportFieldValue symbologyIdentifier3FieldValue;
                    if (TryGetValue(SymbologyIdentifier3Usage, out symbologyIdentifier3FieldValue))
                    {
                        symbologyIdentifier3 = (char)symbologyIdentifier3FieldValue.Value[0];

                        IReportFieldValue symbologyIdentifier1FieldValue;
                        if (TryGetValue(SymbologyIdentifier1Usage, out symbologyIdentifier1FieldValue))
                        {
                            symbologyIdentifier1 = (char)symbologyIdentifier1FieldValue.Value[0];
                            // This puts ']' first. With identifiers 1, 2 and 3 read as 'x', 'y'
                            // and ']', the validator receives ']', 'y', 'x'.
                            if (symbologyIdentifier3 == ']')
                            {
                                symbologyIdentifier3 = symbologyIdentifier1;
                                symbologyIdentifier1 = ']';
                            }
                            return (AimSymbologyIdValidator.IsValid(symbologyIdentifier1, symbologyIdentifier2, symbologyIdentifier3));
                        }
                        return (AimSymbologyIdValidator.IsValid(symbologyIdentifier2, symbologyIdentifier3));
                    }
                    return (AimSymbologyIdValidator.IsValid(symbologyIdentifier2));
                }
                return(true);
            }
        }

        public char SymbologyModifier
        {
            get
            {
                char result = (char)this[SymbologyIdentifier3Usage].Value[0];
                // Identifier 3 is the modifier unless it is ']' and identifier 1 exists; then
                // identifier 1 carries the modifier. For example, 'x', 'y', ']' gives 'x'.
                if ((result == ']') && ContainsKey(SymbologyIdentifier1Usage))
                    result = (char)this[SymbologyIdentifier1Usage].Value[0];
                return (result); 
            }
        }

        /// <summary>
        /// 0x5D is ']'. The prefix is ']' when identifier 3 is present and holds it; otherwise it
        /// is the first byte of identifier 1.
        /// </summary>
        public char SymbologyPrefix { get { return ((char)(ContainsKey(SymbologyIdentifier3Usage) && (this[SymbologyIdentifier3Usage].Value[0] == 0x5D) ? 0x5D : this[SymbologyIdentifier1Usage].Value[0])); } }

        public override Usage Usage { get { return (ReportUsage); } }

        /// <summary>
        /// The value is computed on the first read and reused afterwards.
        /// </summary>
        public override byte[] Value { get { EnsureValue(); return (_Value); } }

        #endregion Properties

        #region Fields

        private byte[] _Value;

        #endregion Fields

        #region Constructors

        public ScannedDataReport(byte[] data, IHidReportDescriptor reportDescriptor)
            : base(data, reportDescriptor) { }

        #endregion Constructors

        #region Functions

        /// <summary>
        /// Example: 8 decoded bytes with a byte count of 5 copy the first 5 bytes into a new array,
        /// while equal lengths keep the same array. A byte count larger than the decoded data makes
        /// Array.Copy throw ArgumentException, and _Value stays null.
        /// </summary>
        private void EnsureValue()
        {
            if (_Value == null)
            {
                var rawValue = DecodedData;
                var validValueLength = DecodedDataLength;

                if(rawValue.Length == validValueLength)
                    _Value = rawValue;
                else
                {
                    _Value = new byte[validValueLength];
                    Array.Copy(rawValue, 0, _Value, 0, validValueLength);
                }
            }
        }

        #endregion Functions
    }
}
