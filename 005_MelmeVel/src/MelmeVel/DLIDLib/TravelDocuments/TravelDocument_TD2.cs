/*
 * Parses a two-line machine-readable travel document record into the fields of the TravelDocument
 * base class and checks its extra check digits. The constructor splits the input on carriage
 * returns, requires exactly two lines of 38 characters, and reads fixed-width fields from each
 * with a FieldParser in order, so field widths and their order together define the layout. Format
 * errors surface as InvalidFormatException, and any other parsing failure is wrapped in
 * ParseException. ChecksumInvalid runs the base class checks first, then the optional-data and
 * composite check digits that the constructor captured.
 */
namespace MelmeVel.DLIDLib.TravelDocuments
{
    using MelmeVel.DLIDLib;
    using DriverLicense;
    using Microsoft.VisualBasic.CompilerServices;
    using System;

    public sealed class TravelDocument_TD2 : TravelDocument
    {
        private string optionalData;
        private byte optionalCheckDigit;
        private byte compositeCheckDigit;

        internal TravelDocument_TD2(string DocString) : base()
        {
            // Only '\r' separates lines, so '\r\n' endings leave a '\n' at the start of the second
            // line and fail its 38-character check, and a trailing line break gives three parts
            // and fails the count check.
            string[] strArray = DocString.Split(new char[] { '\r' });
            if (strArray.Length != 2)
            {
                throw new InvalidFormatException(string.Format(EmbeddedResources.hz(0x20c2), strArray.Length));
            }
            try
            {
                // The first line is 1 + 1 + 3 fixed characters, and the rest of it is the primary
                // identifier.
                if (strArray[0].Length != 0x26)
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.hz(0x211d), strArray[0].Length));
                }
                FieldParser parser = new FieldParser(strArray[0]);
                this.DocumentCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                // IndexOf is a substring search, so any code that occurs anywhere in the fixed
                // list string passes, and an empty code, found at index 0, passes too.
                if (EmbeddedResources.hz(0x1f8d).IndexOf(this.DocumentCode) <= -1)
                {
                    throw new InvalidFormatException(EmbeddedResources.hz(0x2178));
                }
                this.ClassCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                this.IssuingState = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                // After the first 5 characters are consumed, the remaining text becomes the
                // primary identifier with only its trailing '<' filler removed.
                this.PrimaryIdentifier = parser.ParseData.TrimEnd(new char[] { '<' });
                if (strArray[1].Length != 0x26)
                {
                    throw new InvalidFormatException(string.Format(EmbeddedResources.hz(0x21d7), strArray[1].Length));
                }
                parser = new FieldParser(strArray[1]);
                // Second-line layout: 9 + 1 + 3 + 6 + 1 + 1 + 6 + 1 + 8 + 1 + 1 = 38 characters, so
                // every width here must stay in step with the length check above.
                this.DocumentNumber = parser.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
                // byte.Parse throws FormatException on a non-digit or empty check digit, and the
                // outer handler turns that into ParseException.
                this.DocumentNumberCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                this.NationalityCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                this.BirthdateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                this.BirthdateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                this.Sex = parser.EatChar();
                this.ExpirationDateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                this.ExpirationDateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                // The stored optional data keeps its filler; only the Optional property strips it,
                // and both checksums use this stored form.
                this.optionalData = parser.EatNextValue(8, FieldParser.TrimStyles.TrimBoth);
                // An all-filler optional field may carry a filler check digit, which counts as 0.
                this.optionalCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth).Replace('<', '0'));
                this.compositeCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
            }
            catch (InvalidFormatException ex)
            {
                // InvalidFormatException is rethrown unchanged so callers can tell layout errors
                // from other failures; every other exception is wrapped below with its message
                // appended.
                ProjectData.SetProjectError(ex);
                throw;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                throw new ParseException(EmbeddedResources.hz(0x2232) + ex.Message, ex);
            }
        }

        public override TravelDocumentType DocumentType
        {
            get
            {
                // A class code equal to either of two fixed values marks the document invalid;
                // otherwise two document codes are invalid only with one specific class code, and
                // every other combination reports Unknown.
                if ((Operators.CompareString(this.ClassCode, EmbeddedResources.hz(0x1697), false) == 0) || (Operators.CompareString(this.ClassCode, EmbeddedResources.hz(0x169a), false) == 0))
                {
                    return TravelDocumentType.Invalid;
                }
                string documentCode = this.DocumentCode;
                if (Operators.CompareString(documentCode, EmbeddedResources.hz(0x1ed4), false) == 0)
                {
                    if (Operators.CompareString(this.ClassCode, EmbeddedResources.hz(0xa24), false) == 0)
                    {
                        return TravelDocumentType.Invalid;
                    }
                }
                else if (Operators.CompareString(documentCode, EmbeddedResources.hz(0xa02), false) == 0)
                {
                    if (Operators.CompareString(this.ClassCode, EmbeddedResources.hz(0xa24), false) == 0)
                    {
                        return TravelDocumentType.Invalid;
                    }
                }
                return TravelDocumentType.Unknown;
            }
        }

        public string Optional
        {
            get
            {
                return this.optionalData.TrimEnd(new char[] { '<' });
            }
        }

        public override bool ChecksumInvalid
        {
            get
            {
                bool invalid;
                try
                {
                    // The base checks run first and short-circuit, and the optional-data digit is
                    // checked before the composite one.
                    if (base.ChecksumInvalid)
                    {
                        return true;
                    }
                    if (!TravelDocument.ValidateCheckDigit(this.optionalData, this.optionalCheckDigit))
                    {
                        return true;
                    }
                    // The composite digit covers document number, birthdate, expiration date and
                    // optional data, each followed by its own check digit, but not nationality or
                    // sex. A '<' optional digit was stored as 0, so it enters the composite as 0.
                    if (!TravelDocument.ValidateCheckDigit(string.Concat(new string[] { this.DocumentNumber, Conversions.ToString(this.DocumentNumberCheckDigit), this.BirthdateText, Conversions.ToString(this.BirthdateCheckDigit), this.ExpirationDateText, Conversions.ToString(this.ExpirationDateCheckDigit), this.optionalData }) + Conversions.ToString(this.optionalCheckDigit), this.compositeCheckDigit))
                    {
                        invalid = true;
                    }
                    else
                    {
                        invalid = false;
                    }
                    return invalid;
                }
                catch (ParseException)
                {
                    // A ParseException raised while validating is reported as an invalid checksum
                    // instead of being thrown.
                    return true;
                }
            }
        }
    }
}
