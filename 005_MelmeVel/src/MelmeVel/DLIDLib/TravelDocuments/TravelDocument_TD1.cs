/*
 * Parses a three-record, 92-character identity card text into the shared fields, two optional-data
 * values and a composite check digit. The records are read in layout order, and the document code
 * must be one of a fixed set of characters. DocumentType maps the document and class codes to a
 * document kind. The Optional indexer exposes both optional values with fillers trimmed, and
 * ChecksumInvalid adds a composite check across the first two records.
 */
using System;
using System.Text;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;
using Microsoft.VisualBasic.CompilerServices;

namespace MelmeVel.DLIDLib.TravelDocuments
{
    public sealed class TravelDocument_TD1 : TravelDocument
    {
        // TD1 consists of 3 records of 30 characters, including the following elements.
        // 30
        // 1	Document Code
        // 1	Document Detail Code
        // 3	Issuing state or organization              
        // 9	Document number                           
        // 1	Document Number Check Digit                
        // 15	Optional data
        // 30
        // 6	Date of Birth                            
        // 1	Date of Birth Check Digit                   
        // 1	Sex                                       
        // 6	Expiration date
        // 1	Expiration Date Check Digit		
        // 3	Nationality                                 
        // 11	Optional data 
        // 1	Composite Check Digit
        // 30
        // 30	Names of holder
        // Total records = 3
        // Total length = 92

        private string[] RawOptional;
        /// <summary>
        /// Per the layout, this is the last character of the second record, the composite check
        /// digit; ChecksumInvalid checks the composite string against it.
        /// </summary>
        private byte OptionalCheckDigit;

        internal TravelDocument_TD1(string ParseData)
        {
            // Slot 0 takes the optional field from the first record and slot 1 the one from the
            // second.
            RawOptional = new string[2];

            var parts = ParseData.Split('\r');
            if ((parts.Length != 3))
            {
                throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(7895), parts.Length));
            }

            try
            {
                if ((parts[0].Length != 30))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(7986), parts[0].Length));
                }
                var parser = new FieldParser(parts[0]);
                DocumentCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);

                // IndexOf returns -1 when the document code is not in the allowed set, which
                // rejects the text as a format error.
                if ((EmbeddedResources.GetString(8077).IndexOf(DocumentCode) <= -1))
                {
                    throw new InvalidFormatException(EmbeddedResources.GetString(8084));
                }
                ClassCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                IssuingState = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                DocumentNumber = parser.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
                DocumentNumberCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                // After 14 characters have been consumed, the remaining 15 characters of the first
                // record are kept untrimmed because they feed the composite check.
                RawOptional[0] = parser.ParseData;
                if ((parts[1].Length != 30))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(8155), parts[1].Length));
                }
                parser = new FieldParser(parts[1]);
                BirthdateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                BirthdateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                Sex = parser.EatChar();
                ExpirationDateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                ExpirationDateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                NationalityCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                // The 11-character optional field that sits just before the composite check digit.
                RawOptional[1] = parser.EatNextValue(11, FieldParser.TrimStyles.TrimBoth);
                OptionalCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                if ((parts[2].Length != 30))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(8246), parts[2].Length));
                }
                // The third record is the whole name; only trailing '<' fillers are removed.
                PrimaryIdentifier = parts[2].TrimEnd('<');
            }
            catch (InvalidFormatException ex)
            {
                // Format errors pass through unchanged; other failures become ParseException with
                // the cause kept.
                throw;
            }
            catch (Exception ex)
            {
                throw new ParseException((EmbeddedResources.GetString(8337) + ex.Message), ex);
            }
        }

        /// <summary>
        /// The cases are tested in order. A class code equal to the resource string the visa
        /// parsers require as their document code gives Invalid, whatever the document code.
        /// Otherwise, one document code paired with one class code gives CrewMemberCertificate. A
        /// second document code gives PassportCard for one class code and Invalid for two others.
        /// Every other combination falls through to Unknown.
        /// </summary>
        public override TravelDocumentType DocumentType { get { 
                TravelDocumentType output;
                if (string.CompareOrdinal(ClassCode, EmbeddedResources.GetString(5786)) == 0)
                {
                    output = TravelDocumentType.Invalid;
                    return output;
                }

                // Both codes must match for CrewMemberCertificate; a matching document code with
                // any other class code falls through to Unknown.
                if (string.CompareOrdinal(DocumentCode, EmbeddedResources.GetString(7892)) == 0)
                {
                    if (string.CompareOrdinal(ClassCode, EmbeddedResources.GetString(2596)) == 0)
                    {
                        output = TravelDocumentType.CrewMemberCertificate;
                        return output;
                    }
                }
                else if (string.CompareOrdinal(DocumentCode, EmbeddedResources.GetString(2596)) != 0
                    && string.CompareOrdinal(DocumentCode, EmbeddedResources.GetString(2562)) == 0)
                {
                    if (string.CompareOrdinal(ClassCode, EmbeddedResources.GetString(5783)) == 0)
                    {
                        output = TravelDocumentType.PassportCard;
                        return output;
                    }

                    if (string.CompareOrdinal(ClassCode, EmbeddedResources.GetString(5786)) == 0
                        || string.CompareOrdinal(ClassCode, EmbeddedResources.GetString(2596)) == 0)
                    {
                        output = TravelDocumentType.Invalid;
                        return output;
                    }
                }
                output = TravelDocumentType.Unknown;
            return output; } }
        /// <summary>
        /// The IndexerName attribute names the indexer Optional for other .NET languages. Index 0
        /// gives the first record's value and index 1 the second's; any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Optional")]
        public string this[int Index] { get { return RawOptional[Index].TrimEnd('<'); } }
        /// <summary>
        /// The base checks run first. The composite is the document number with its digit, the
        /// first optional value, the birth date and expiry date with their digits, and the second
        /// optional value, in that order. Sex and nationality are left out. Any ParseException
        /// counts as invalid.
        /// </summary>
        public override bool ChecksumInvalid { get { try { if (base.ChecksumInvalid) return true; string CompositeValue = DocumentNumber + Conversions.ToString(DocumentNumberCheckDigit) + RawOptional[0] + BirthdateText + Conversions.ToString(BirthdateCheckDigit) + ExpirationDateText + Conversions.ToString(ExpirationDateCheckDigit) + RawOptional[1]; if (!ValidateCheckDigit(CompositeValue, OptionalCheckDigit)) return true; return false; } catch (ParseException) { return true; } } }
    }
}
