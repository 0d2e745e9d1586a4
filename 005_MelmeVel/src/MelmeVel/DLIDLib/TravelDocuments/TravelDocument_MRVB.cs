/*
 * Parses the shorter visa text: two 36-character records separated by a carriage return, 73
 * characters in all as CreateFromText requires. Fields are read in the same order as the
 * 44-character visa, but the name has 31 characters and the optional value 8. ChecksumInvalid is
 * not overridden, so only the base check digits apply.
 */
using System;
using System.Text;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;

namespace MelmeVel.DLIDLib.TravelDocuments
{
    public sealed class TravelDocument_MRVB : TravelDocument
    {
        // MRV-B (Machine Readable Visa format "B") consists of 2 records
        // of 36 characters each, including the following elements:
        // 1	Type 'V'
        // 1	Type (V as visa, other letters for future use)
        // 3	Issuer Code 
        // 31	Name of holder
        // 36
        // 9	Machine-Readable Visa Number
        // 1	Machine-Readable Visa Check Digit
        // 3	Nationality
        // 6	Date of Birth
        // 1	Date of Birth Check Digit                       
        // 1	Sex                                           
        // 6	Expiration Date                               
        // 1	Expiration Date Check Digit
        // 8	Optional Information
        // 36
        // Total records = 2
        // Total Length = 72
        private string RawOptional;

        /// <summary>
        /// CreateFromText sends every 73-character text here without testing a prefix, so the
        /// document-code check below is the first content check.
        /// </summary>
        internal TravelDocument_MRVB(string ParseData)
        {
            var parts = ParseData.Split('\r');
            if ((parts.Length != 2))
            {
                throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(7465), parts.Length));
            }

            try
            {
                // The length check runs inside the try so that the first catch rethrows it
                // unchanged.
                if ((parts[0].Length != 36))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(7558), parts[0].Length));
                }
                var parser = new FieldParser(parts[0]);
                DocumentCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);

                // Rejects any 73-character text whose document code differs from the visa prefix
                // used elsewhere.
                if (string.CompareOrdinal(DocumentCode, EmbeddedResources.GetString(5786)) != 0)
                {
                    throw new InvalidFormatException(EmbeddedResources.GetString(7651));
                }
                ClassCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                IssuingState = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                // After five characters have been consumed, the remaining 31 characters of the
                // first record are the name; trailing fillers are dropped.
                PrimaryIdentifier = parser.ParseData.TrimEnd('<');

                if ((parts[1].Length != 36))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(7748), parts[1].Length));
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
                // Stored untrimmed; Optional trims trailing '<' fillers when read.
                RawOptional = parser.EatNextValue(8, FieldParser.TrimStyles.TrimBoth);
            }
            catch (InvalidFormatException ex)
            {
                // Format errors stay InvalidFormatException; other failures, such as byte.Parse on
                // a non-digit, become ParseException with the original exception kept.
                throw;
            }
            catch (Exception ex)
            {
                throw new ParseException((EmbeddedResources.GetString(7841) + ex.Message), ex);
            }
        }

        public override TravelDocumentType DocumentType { get { return TravelDocumentType.Visa; } }
        public string Optional { get { return RawOptional.TrimEnd('<'); } }
    }
}
