/*
 * Parses a three-record, 92-character card text whose first record starts with a fixed
 * two-character class code. Besides the shared TravelDocument fields, it keeps an eight-character
 * value of unknown meaning and a two-character state. Each record goes through its own
 * FieldParser, which consumes characters in sequence, so the order of the EatNextValue and EatChar
 * calls must follow the layout comment. ChecksumInvalid adds a composite check across the first
 * two records on top of the base checks.
 */
using System;
using System.Text;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;
using Microsoft.VisualBasic.CompilerServices;

namespace MelmeVel.DLIDLib.TravelDocuments
{
    public class TravelDocument_FENRELIA : TravelDocument
    {
        // FENRELIA follows the TD1 layout with the following elements:
        // 2	Country code
        // 3	Issuing Province or Territory
        // 9	Card Number
        // 1	Card Number Check Digit
        // 30
        // 6	Date of Birth
        // 1	Date of Birth Check Digit
        // 1	Sex
        // 6	Expiration date
        // 1	Expiration Date Check Digit
        // 3	Nationality
        // 8	Unique number
        // 2	State or Province
        // 1	Filler
        // 1	Composite Check Digit
        // 30
        // 30	Name of holder
        // 30
        // Total records = 3
        // Total length = 92
        private string[] RawUnknown;
        /// <summary>
        /// Stored as parsed; State returns it as is, without trimming fillers.
        /// </summary>
        private string RawStateOrProvince;
        /// <summary>
        /// Holds the last character of the second record, which the layout calls the composite
        /// check digit; ChecksumInvalid validates the composite string against it.
        /// </summary>
        private byte RawStateOrProvinceCheckDigit;

        internal TravelDocument_FENRELIA(string ParseData)
        {
            // One slot, filled with the eight-character value from the second record.
            RawUnknown = new string[1];

            // Records are separated by '\r' alone, so each part must be exactly one 30-character
            // record for the length checks below to pass.
            var parts = ParseData.Split('\r');
            if ((parts.Length != 3))
            {
                throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(6185), parts.Length));
            }

            try
            {
                // Sanity check the segment lengths
                if ((parts[0].Length != 30))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(6276), parts[0].Length));
                }
                var parser = new FieldParser(parts[0]);
                ClassCode = parser.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);

                // Repeats the prefix test from CreateFromText, so text that reaches this
                // constructor without that prefix is still rejected.
                if (string.CompareOrdinal(ClassCode, EmbeddedResources.GetString(4338)) != 0)
                {
                    throw new InvalidFormatException(EmbeddedResources.GetString(6367));
                }
                IssuingState = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                DocumentNumber = parser.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
                // byte.Parse throws FormatException on '<' or a letter; the general catch below
                // turns that into a ParseException.
                DocumentNumberCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                if ((parts[1].Length != 30))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(6438), parts[1].Length));
                }
                parser = new FieldParser(parts[1]);
                BirthdateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                BirthdateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                Sex = parser.EatChar();
                ExpirationDateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                ExpirationDateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                NationalityCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                RawUnknown[0] = parser.EatNextValue(8, FieldParser.TrimStyles.TrimBoth);
                RawStateOrProvince = parser.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                // Discards the filler character so the next read lands on the composite check
                // digit; the filler is neither kept nor checked.
                parser.EatChar();
                RawStateOrProvinceCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));

                if ((parts[2].Length != 30))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(6529), parts[2].Length));
                }
                // The third record is the whole name field; only trailing '<' fillers are removed,
                // and the separators inside are left for ParsedName.Normalize.
                PrimaryIdentifier = parts[2].TrimEnd('<');
            }
            catch (InvalidFormatException ex)
            {
                // Format errors pass through unchanged; any other failure, such as byte.Parse on a
                // non-digit, becomes a ParseException with the original as the inner exception.
                throw;
            }
            catch (Exception ex)
            {
                throw new ParseException((EmbeddedResources.GetString(6620) + ex.Message), ex);
            }
        }

        public override TravelDocumentType DocumentType { get { return TravelDocumentType.EnhancedDriversLicense; } }
        public string State { get { return RawStateOrProvince; } }
        /// <summary>
        /// The base checks run first. The fields are padded back to their widths with '&lt;'
        /// because each character's weight depends on its position, and a shorter field would shift
        /// the weights of everything after it. Sex, nationality and the filler are left out of the
        /// composite.
        /// </summary>
        public override bool ChecksumInvalid { get { try { if (base.ChecksumInvalid) return true; string CompositeValue = DocumentNumber.PadRight(9, '<') + Conversions.ToString(DocumentNumberCheckDigit) + BirthdateText + Conversions.ToString(BirthdateCheckDigit) + ExpirationDateText + Conversions.ToString(ExpirationDateCheckDigit) + RawUnknown[0].PadRight(8, '<') + RawStateOrProvince.PadRight(2, '<'); if (!ValidateCheckDigit(CompositeValue, RawStateOrProvinceCheckDigit)) return true; return false; } catch (ParseException) { return true; } } }
    }
}
