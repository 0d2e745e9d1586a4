/*
 * Two registration decoders that read an AAMVA-style text record. Each builds a regex parser that
 * matches the header, splits data elements on newlines and maps three-letter element names to
 * RegistrationField values, then turns the parsed record into a single DecodedVehicleRegistration.
 * Both classes carry the same constants, MultiState priority, Decode method and parser setup.
 */
using Vellalor.Activity.digiTICKET.Decoding.Decoders;
using Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.Activity.digiTICKET.Decoding.VehicleRegistration.States
{
    /// <summary>
    /// Supplies the parser setup and the record conversion that its UnorderedDecoder base declares
    /// as overridable.
    /// </summary>
    public class AamvaRegistrationDecoder : UnorderedDecoder<IVehicleRegistrationDecoder>, IVehicleRegistrationDecoder
    {
        #region Constants

        /// <summary>
        /// Regex for the separator between data elements: a single newline.
        /// </summary>
        private const string AAMVA_DATA_ELEMENT_SEPARATOR_2 = @"\n";
        private const string AAMVA_FOOTER = null;
        /// <summary>
        /// Header pattern: a literal @, a newline, the 0x1E record separator, a carriage return,
        /// the text AAMVA, then the rest of that line. Because . does not match a newline, .* stops
        /// at the first one.
        /// </summary>
        private const string AAMVA_HEADER = @"\@\n\x1E\rAAMVA.*\n";
        /// <summary>
        /// The numbered constants name the header pieces in order, 1 through 11. Pieces 1 to 5
        /// appear literally in AAMVA_HEADER, while the digit and length patterns for pieces 6 to 11
        /// are covered only by its .* part.
        /// </summary>
        private const string AAMVA_HEADER_COMPLIANCE_INDICATOR_1 = @"\@";
        private const string AAMVA_HEADER_FILE_TYPE_5 = @"AAMVA";
        private const string AAMVA_HEADER_ISSUER_IDENTIFICATION_NUMBER_6 = @"\d{6}";
        private const string AAMVA_HEADER_NUMBER_OF_ENTRIES_8 = @"\d{2}";
        private const string AAMVA_HEADER_RECORD_SEPARATOR_3 = @"\x1E";
        private const string AAMVA_HEADER_SEGMENT_TERMINATOR_4 = @"\r";
        private const string AAMVA_HEADER_SUBFILE_LENGTH_11 = @"\d{4}";
        private const string AAMVA_HEADER_SUBFILE_OFFSET_10 = @"\d{4}";
        private const string AAMVA_HEADER_SUBFILE_TYPE_9 = @".{2}";
        private const string AAMVA_HEADER_VERSION_NUMBER_7 = @"\d{2}";

        #endregion

        #region Properties

        /// <summary>
        /// Places this decoder at MultiState priority among the decoders; TagDecoder, for
        /// comparison, uses LastResort.
        /// </summary>
        public override DecoderPriorities Priority => DecoderPriorities.MultiState;

        #endregion

        #region Methods

        /// <summary>
        /// Always returns a one-element sequence; the element is null when the parsed record was
        /// null, because DecodedVehicleRegistration.Create returns null then.
        /// </summary>
        internal override System.Collections.Generic.IEnumerable<IDecodedObject> Decode(ParsedRecord parsedRecord)
        {
            return new[] { DecodedVehicleRegistration.Create(parsedRecord) };
        }

        internal override IUnorderedParser GetUnorderedParser()
        {
            // The collection initializer calls Add on the parser once per map, registering all 21
            // maps. Each uses the name-and-field constructor, so RAG for ExpDate is read as a Date
            // and every other entry as Text. RAL and RAE map to Ignore, which passes a null field
            // name to the base map.
            IUnorderedParser unorderedParser = new RegExUnorderedParser(
                AAMVA_HEADER,
                AAMVA_DATA_ELEMENT_SEPARATOR_2,
                null)
            {
                new RegistrationElementMap("VAD", RegistrationField.VIN),
                new RegistrationElementMap("VAL", RegistrationField.ModelYear),
                new RegistrationElementMap("VAK", RegistrationField.Make),
                new RegistrationElementMap("VAM", RegistrationField.Model),
                new RegistrationElementMap("VAO", RegistrationField.BodyStyle),
                new RegistrationElementMap("VBD", RegistrationField.Color),
                new RegistrationElementMap("VAN", RegistrationField.FuelType),
                new RegistrationElementMap("VAQ", RegistrationField.Cylinders),
                new RegistrationElementMap("VAT", RegistrationField.GrossWeight),
                new RegistrationElementMap("VBC", RegistrationField.Axles),
                new RegistrationElementMap("RAM", RegistrationField.PlateNumber),
                new RegistrationElementMap("RAL", RegistrationField.Ignore),
                new RegistrationElementMap("RAE", RegistrationField.Ignore),
                new RegistrationElementMap("RAG", RegistrationField.ExpDate),
                new RegistrationElementMap("NAB", RegistrationField.LastName),
                new RegistrationElementMap("NAC", RegistrationField.FirstName),
                new RegistrationElementMap("NAR", RegistrationField.AddressLine1),
                new RegistrationElementMap("NAS", RegistrationField.AddressLine2),
                new RegistrationElementMap("NAT", RegistrationField.AddressCity),
                new RegistrationElementMap("NAU", RegistrationField.AddressState),
                new RegistrationElementMap("NAV", RegistrationField.AddressZipCode)
            };

            return unorderedParser;
        }

        #endregion
    }

    /// <summary>
    /// Same header, separator, priority, element maps and Decode as AamvaRegistrationDecoder; the
    /// two differ only in class name, so a change meant for both has to be made in each.
    /// </summary>
    public class AamvaRegistrationDecoder2 : UnorderedDecoder<IVehicleRegistrationDecoder>, IVehicleRegistrationDecoder
    {
        #region Constants

        private const string AAMVA_DATA_ELEMENT_SEPARATOR_2 = @"\n";
        private const string AAMVA_FOOTER = null;
        private const string AAMVA_HEADER = @"\@\n\x1E\rAAMVA.*\n";
        private const string AAMVA_HEADER_COMPLIANCE_INDICATOR_1 = @"\@";
        private const string AAMVA_HEADER_FILE_TYPE_5 = @"AAMVA";
        private const string AAMVA_HEADER_ISSUER_IDENTIFICATION_NUMBER_6 = @"\d{6}";
        private const string AAMVA_HEADER_NUMBER_OF_ENTRIES_8 = @"\d{2}";
        private const string AAMVA_HEADER_RECORD_SEPARATOR_3 = @"\x1E";
        private const string AAMVA_HEADER_SEGMENT_TERMINATOR_4 = @"\r";
        private const string AAMVA_HEADER_SUBFILE_LENGTH_11 = @"\d{4}";
        private const string AAMVA_HEADER_SUBFILE_OFFSET_10 = @"\d{4}";
        private const string AAMVA_HEADER_SUBFILE_TYPE_9 = @".{2}";
        private const string AAMVA_HEADER_VERSION_NUMBER_7 = @"\d{2}";

        #endregion

        #region Properties

        public override DecoderPriorities Priority => DecoderPriorities.MultiState;

        #endregion

        #region Methods

        /// <summary>
        /// Wraps the single registration in a one-element array, exactly as the first class does.
        /// </summary>
        internal override System.Collections.Generic.IEnumerable<IDecodedObject> Decode(ParsedRecord parsedRecord)
        {
            return new[] { DecodedVehicleRegistration.Create(parsedRecord) };
        }

        internal override IUnorderedParser GetUnorderedParser()
        {
            // Registers the same 21 element maps in the same order as the first class.
            IUnorderedParser unorderedParser = new RegExUnorderedParser(
                AAMVA_HEADER,
                AAMVA_DATA_ELEMENT_SEPARATOR_2,
                null)
            {
                new RegistrationElementMap("VAD", RegistrationField.VIN),
                new RegistrationElementMap("VAL", RegistrationField.ModelYear),
                new RegistrationElementMap("VAK", RegistrationField.Make),
                new RegistrationElementMap("VAM", RegistrationField.Model),
                new RegistrationElementMap("VAO", RegistrationField.BodyStyle),
                new RegistrationElementMap("VBD", RegistrationField.Color),
                new RegistrationElementMap("VAN", RegistrationField.FuelType),
                new RegistrationElementMap("VAQ", RegistrationField.Cylinders),
                new RegistrationElementMap("VAT", RegistrationField.GrossWeight),
                new RegistrationElementMap("VBC", RegistrationField.Axles),
                new RegistrationElementMap("RAM", RegistrationField.PlateNumber),
                new RegistrationElementMap("RAL", RegistrationField.Ignore),
                new RegistrationElementMap("RAE", RegistrationField.Ignore),
                new RegistrationElementMap("RAG", RegistrationField.ExpDate),
                new RegistrationElementMap("NAB", RegistrationField.LastName),
                new RegistrationElementMap("NAC", RegistrationField.FirstName),
                new RegistrationElementMap("NAR", RegistrationField.AddressLine1),
                new RegistrationElementMap("NAS", RegistrationField.AddressLine2),
                new RegistrationElementMap("NAT", RegistrationField.AddressCity),
                new RegistrationElementMap("NAU", RegistrationField.AddressState),
                new RegistrationElementMap("NAV", RegistrationField.AddressZipCode)
            };

            return unorderedParser;
        }

        #endregion
    }
}
