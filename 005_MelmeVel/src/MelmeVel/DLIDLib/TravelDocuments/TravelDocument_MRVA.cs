/*
 * Parses a visa text of two 44-character records separated by a carriage return into the shared
 * TravelDocument fields and a 16-character optional value. The first record holds the document
 * code, class, issuer and name, and the second holds the numbered fields in layout order. The
 * second record ends with the optional field and carries no composite digit. ChecksumInvalid is
 * not overridden, so only the base document-number, birth-date and expiry checks apply.
 */
using System;
using System.Text;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;

namespace MelmeVel.DLIDLib.TravelDocuments
{
    public sealed class TravelDocument_MRVA : TravelDocument
    {
        /// <summary>
        /// Trimmed of trailing '&lt;' when parsed, so Optional returns it unchanged.
        /// </summary>
        private string RawOptional;

        // MRV-A (Machine Readable Visa format "A") consists of 2 records
        // of 44 characters each, including the following elements:
        // 1	Type 
        // 1	Type (V as visa, other letters for future use)
        // 3	Issuer Code 
        // 39	Name of holder 
        // 44
        // 9	Machine-Readable Visa Number                   
        // 1	Machine-Readable Visa Check Digit              
        // 3	Nationality                                   
        // 6	Date of Birth                                   
        // 1	Date of Birth Check Digit                       
        // 1	Sex                                           
        // 6	Expiration Date                               
        // 1	Expiration Date Check Digit                   
        // 16	Optional Information 
        // 44
        // Total Records = 2
        // Total length = 88

        internal TravelDocument_MRVA(string ParseData)
        {
            // Exactly two '\r'-separated parts are required, matching the 89-character length that
            // CreateFromText tested.
            var parts = ParseData.Split('\r');
            if ((parts.Length != 2))
            {
                throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(7062), parts.Length));
            }

            try
            {
                // The length check sits inside the try, and the first catch rethrows it unchanged
                // as InvalidFormatException.
                if ((parts[0].Length != 44))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(7155), parts[0].Length));
                }
                var parser = new FieldParser(parts[0]);
                DocumentCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);

                // The document code must equal the same prefix CreateFromText tested before
                // choosing this class.
                if (string.CompareOrdinal(DocumentCode, EmbeddedResources.GetString(5786)) != 0)
                {
                    throw new InvalidFormatException(EmbeddedResources.GetString(7248));
                }
                ClassCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                IssuingState = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                // After five characters have been consumed, the rest of the first record is the
                // 39-character name; trailing fillers are dropped.
                PrimaryIdentifier = parser.ParseData.TrimEnd('<');

                if ((parts[1].Length != 44))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(7321), parts[1].Length));
                }
                parser = new FieldParser(parts[1]);
                DocumentNumber = parser.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
                DocumentNumberCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                NationalityCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                BirthdateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                BirthdateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                Sex = parser.EatChar();
                ExpirationDateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                ExpirationDateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                // No check digit covers this field, so it is trimmed right away.
                RawOptional = parser.EatNextValue(16, FieldParser.TrimStyles.TrimBoth).TrimEnd('<');
            }
            catch (InvalidFormatException ex)
            {
                // Format errors stay InvalidFormatException; anything else, such as byte.Parse
                // failing on a check character, becomes ParseException with the cause kept.
                throw;
            }
            catch (Exception ex)
            {
                throw new ParseException((EmbeddedResources.GetString(7414) + ex.Message), ex);
            }
        }

        public override TravelDocumentType DocumentType { get { return TravelDocumentType.Visa; } }
        public string Optional { get { return RawOptional; } }
    }
}
