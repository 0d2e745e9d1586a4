/*
 * Parses a passport text of two 44-character records separated by a carriage return into the
 * shared fields plus a 14-character personal number. The first record gives the document code,
 * class, issuer and name. The second record is read field by field in layout order, ending with
 * the personal-number and final check digits. ChecksumInvalid adds a personal-number check and a
 * final composite check to the three base checks.
 */
using System;
using System.Text;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;
using Microsoft.VisualBasic.CompilerServices;

namespace MelmeVel.DLIDLib.TravelDocuments
{
    public sealed partial class TravelDocument_MRP : TravelDocument
    {
        // MRP (Machine Readable Passport) consists of 2 records of 44
        // characters each, including the following elements:
        // 1	Document Code 
        // 1	Type    
        // 3	Issuer Code
        // 39	Name of holder             
        // 44
        // 9	Passport Number                 
        // 1	Passport Number Check Digit              
        // 3	Nationality                   
        // 6	Date of Birth            
        // 1	Date of Birth Check Digit                 
        // 1	Sex                       
        // 6	Expiration Date of Passport                     
        // 1	Expiration Date Check Digit         
        // 14	Personal Number 
        // 1	Personal Number Check Digit
        // 1	Final Check Digit
        // 44
        // Total Records = 2
        // Total Length = 88
        private string RawPersonal;
        /// <summary>
        /// The check digit for RawPersonal, validated on its own before the composite check.
        /// </summary>
        private byte RawPersonalCheckDigit;
        /// <summary>
        /// The last character of the second record; it checks the composite string built in
        /// ChecksumInvalid.
        /// </summary>
        private byte FinalCheckDigit;

        internal TravelDocument_MRP(string ParseData)
        {
            // The 89-character text from CreateFromText must split into exactly two parts, one per
            // record.
            var parts = ParseData.Split('\r');
            if ((parts.Length != 2))
            {
                throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(6669), parts.Length));
            }

            try
            {
                // This check sits inside the try, and the first catch rethrows
                // InvalidFormatException unchanged, so a length error is never wrapped as
                // ParseException.
                if ((parts[0].Length != 44))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(6760), parts[0].Length));
                }
                var parser = new FieldParser(parts[0]);
                DocumentCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);

                // The document code must equal the prefix that CreateFromText used to choose this
                // class.
                if (string.CompareOrdinal(DocumentCode, EmbeddedResources.GetString(5783)) != 0)
                {
                    throw new InvalidFormatException(EmbeddedResources.GetString(6851));
                }
                ClassCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                IssuingState = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                // After five characters have been consumed, the parser's remaining text is the
                // 39-character name field; trailing '<' fillers are removed.
                PrimaryIdentifier = parser.ParseData.TrimEnd('<');

                if ((parts[1].Length != 44))
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.GetString(6922), parts[1].Length));
                }
                parser = new FieldParser(parts[1]);
                DocumentNumber = parser.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
                DocumentNumberCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                NationalityCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                BirthdateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                BirthdateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                // The sex character is taken raw, without trimming.
                Sex = parser.EatChar();
                ExpirationDateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                ExpirationDateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                // The 14-character field is kept untrimmed because the check digits are computed
                // over it as stored; Personal trims it when read.
                RawPersonal = parser.EatNextValue(14, FieldParser.TrimStyles.TrimBoth);
                RawPersonalCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                FinalCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
            }
            catch (InvalidFormatException ex)
            {
                // Format errors pass through unchanged; other failures, such as byte.Parse on a
                // non-digit check character, are wrapped as ParseException with the cause kept.
                throw;
            }
            catch (Exception ex)
            {
                throw new ParseException((EmbeddedResources.GetString(7013) + ex.Message), ex);
            }
        }

        public override TravelDocumentType DocumentType { get { return TravelDocumentType.Passport; } }
        public string Personal { get { return RawPersonal.TrimEnd('<'); } }
        /// <summary>
        /// The checks run in order: base checks, then the personal number, then the composite of
        /// document number, birth date and expiry date, each followed by its digit, and then the
        /// personal number with its digit. Nationality and sex are not part of the composite. The
        /// first failure returns true.
        /// </summary>
        public override bool ChecksumInvalid { get { try { if (base.ChecksumInvalid) return true; if (!ValidateCheckDigit(RawPersonal, RawPersonalCheckDigit)) return true; string CompositeValue = DocumentNumber + Conversions.ToString(DocumentNumberCheckDigit) + BirthdateText + Conversions.ToString(BirthdateCheckDigit) + ExpirationDateText + Conversions.ToString(ExpirationDateCheckDigit) + RawPersonal + Conversions.ToString(RawPersonalCheckDigit); if (!ValidateCheckDigit(CompositeValue, FinalCheckDigit)) return true; return false; } catch (ParseException) { return true; } } }
    }
}
