using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration.States
{
    /// <summary>
    /// Decodes a vehicle registration in the standard layout; one decoder serves all states, so its
    /// priority is MultiState rather than State.
    /// </summary>
    public class AamvaRegistrationDecoder2 : UnorderedDecoder<IVehicleRegistrationDecoder>
    {
        #region Private Data

        /// <summary>
        /// The doubled backslash makes the constant hold the two characters backslash and n, which
        /// the regex engine reads as a newline. A single backslash would put a literal newline into
        /// the pattern text instead.
        /// </summary>
        private const string AAMVA_DATA_ELEMENT_SEPARATOR_2 = "\\n";                      //In order for this to work requires an additional backslash 

        // Items with ALL CAPS are the names in the AAMVA Specification as specified in "ANSI/AAMVA D20-2007"
        // Items that are lower case but with the backslash "\" are added to work with the decoding technique used in this translator

        private const string AAMVA_FOOTER = null;

        /// <summary>
        /// The header is matched as a regex: "@", newline, the RS character, carriage return,
        /// "AAMVA", anything up to the next newline. The numbered header parts after the file type
        /// are not used here, so ".*" skips them.
        /// </summary>
        private const string AAMVA_HEADER = AAMVA_HEADER_COMPLIANCE_INDICATOR_1 + AAMVA_DATA_ELEMENT_SEPARATOR_2 + AAMVA_HEADER_RECORD_SEPARATOR_3 + AAMVA_HEADER_SEGMENT_TERMINATOR_4 + AAMVA_HEADER_FILE_TYPE_5 + ".*" + AAMVA_DATA_ELEMENT_SEPARATOR_2;
         private const string AAMVA_HEADER_COMPLIANCE_INDICATOR_1 = "\\@";
         /// <summary>
         /// The regex engine turns "\x1E" into the record separator character, so the escape must
         /// stay doubled in the C# literal.
         /// </summary>
         private const string AAMVA_HEADER_RECORD_SEPARATOR_3 = "\\x1E";                  //RS record separator (escaped to work with regex in this translator)

         private const string AAMVA_HEADER_SEGMENT_TERMINATOR_4 = "\\r";                  //Carriage return
         private const string AAMVA_HEADER_FILE_TYPE_5 = "AAMVA";
         private const string AAMVA_HEADER_ISSUER_IDENTIFICATION_NUMBER_6 = "\\d{6}";     //Do not care.
         private const string AAMVA_HEADER_VERSION_NUMBER_7 = "\\d{2}";                   //Decimal  -- This is WRONG and the number is actually alpha numberic.  
         private const string AAMVA_HEADER_NUMBER_OF_ENTRIES_8 = "\\d{2}";                //Decimal -- Again this is wrong BUT this is what we care about.
         /// <summary>
         /// Any two characters are accepted, so a subfile type holding a backslash or other regex
         /// metacharacter still matches.
         /// </summary>
         private const string AAMVA_HEADER_SUBFILE_TYPE_9 = ".{2}";                       //Issues with backslash "\" cause by the regex which means "More than 0 and less than 1
         private const string AAMVA_HEADER_SUBFILE_OFFSET_10 = "\\d{4}";                  //We don't care about this
         private const string AAMVA_HEADER_SUBFILE_LENGTH_11 = "\\d{4}";                  //We don't care about this

        #endregion

        public override DecoderPriorities Priority
        {
            get
            {
                return DecoderPriorities.MultiState;
            }
        }

        #region Internal Methods

        //cm  A registration is decoded here.  One decoder is used for all US states
        internal override IEnumerable<IDecodedObject> Decode(ParsedRecord parsedRecord)
        {
            // Exactly one registration is produced per parsed record; missing tags are left for
            // DecodedVehicleRegistration.Create to handle.
            return new[] { DecodedVehicleRegistration.Create(parsedRecord) };
        }

        /// <summary>
        /// Builds the parser with the tags that we are interested in.
        /// </summary>
        /// <returns></returns>
        internal override IUnorderedParser GetUnorderedParser()
        {
            // The footer is null, so the check regex becomes the header followed by ".*", and any
            // text that starts with the header passes. Tags mapped to Ignore stay in the pattern,
            // so their values end where the next tag begins rather than running into the previous
            // field.
            return new RegExUnorderedParser(AAMVA_HEADER, AAMVA_DATA_ELEMENT_SEPARATOR_2, AAMVA_FOOTER)
                                           {
                                                   // 4.6 Vehicle Data Elements - 4.6.1 VIN  -- ANSI 111 07 Page 34
                                                   new RegistrationElementMap("VAD", RegistrationField.VIN),

                                                   // 4.6 Vehicle Data Elements - 4.6.2 Model Year  -- ANSI 111 07 Page 34
                                                   new RegistrationElementMap("VAL", RegistrationField.ModelYear),

                                                   // 4.6 Vehicle Data Elements - 4.6.3 Make  -- ANSI 111 07 Page 35
                                                   new RegistrationElementMap("VAK", RegistrationField.Make),

                                                   // 4.6 Vehicle Data Elements - 4.6.4 Model  -- ANSI 111 07 Page 35
                                                   new RegistrationElementMap("VAM", RegistrationField.Model),

                                                   // 4.6 Vehicle Data Elements - 4.6.5 Body Style  -- ANSI 111 07 Page 35
                                                   new RegistrationElementMap("VAO", RegistrationField.BodyStyle),

                                                   // 4.6 Vehicle Data Elements - 4.6.6 Color  -- ANSI 111 07 Page 35
                                                   new RegistrationElementMap("VBD", RegistrationField.Color),
                                                                                                      
                                                   // 4.6 Vehicle Data Elements - 4.6.8 Fuel Type  -- ANSI 111 07 Page 36
                                                   new RegistrationElementMap("VAN", RegistrationField.FuelType),
                                                                                                      
                                                   // 4.6 Vehicle Data Elements - 4.6.9 Cylinders  -- ANSI 111 07 Page 36
                                                   new RegistrationElementMap("VAQ", RegistrationField.Cylinders),
                                                                                                 
                                                   // 4.6 Vehicle Data Elements - 4.6.13 Gross Weight  -- ANSI 111 07 Page 38
                                                   new RegistrationElementMap("VAT", RegistrationField.GrossWeight),
                                                                                                   
                                                   //cm  6-16.5.2016 -- kansas files contain this 
                                                   // 4.6 Vehicle Data Elements - 4.6.13 Axles  -- ANSI 111 07 Page 39
                                                   new RegistrationElementMap("VBC", RegistrationField.Axles),
                        
                                                   // 4.7 Registration Data Elements - 4.7.1 Plate Number  -- ANSI 111 07 Page 39
                                                   new RegistrationElementMap("RAM", RegistrationField.PlateNumber),

                                                   // 4.7 Registration Data Elements - 4.7.2 Plate Type  -- ANSI 111 07 Page 39
                                                   new RegistrationElementMap("RAL", RegistrationField.Ignore),

                                                   // 4.7 Registration Data Elements - 4.7.3 Validation Date  -- ANSI 111 07 Page 40
                                                   new RegistrationElementMap("RAE", RegistrationField.Ignore),

                                                   // 4.7 Registration Data Elements - 4.7.4 Expiration Date  -- ANSI 111 07 Page 40
                                                   new RegistrationElementMap("RAG", RegistrationField.ExpDate),

                                                   // 4.9 Vehicle Owner Data Elements - 4.9.2 Owner's Name  -- ANSI 111 07 Page 43
                                                   new RegistrationElementMap("NAB", RegistrationField.LastName),
                                                   new RegistrationElementMap("NAC", RegistrationField.FirstName),

                                                   // 4.9 Vehicle Owner Data Elements - 4.9.3 Owner's Address  -- ANSI 111 07 Page 44
                                                   new RegistrationElementMap("NAR", RegistrationField.AddressLine1),
                                                   new RegistrationElementMap("NAS", RegistrationField.AddressLine2),
                                                   new RegistrationElementMap("NAT", RegistrationField.AddressCity),
                                                   new RegistrationElementMap("NAU", RegistrationField.AddressState),
                                                   new RegistrationElementMap("NAV", RegistrationField.AddressZipCode)
                                               };
        }

        #endregion

        #region Constructors

        // do not remove
        public AamvaRegistrationDecoder2()
        {
        }

        #endregion
    }
}
