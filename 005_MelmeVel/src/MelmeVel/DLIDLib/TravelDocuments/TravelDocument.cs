/*
 * Holds the fields shared by machine-readable travel documents and exposes them through
 * IIdentification. CreateFromText picks a concrete subclass from the total text length and, for
 * some lengths, from a leading prefix. Each subclass constructor splits the text on carriage
 * returns and fills the internal fields below. The public properties trim '<' fillers or parse
 * dates on every read. ChecksumInvalid recomputes check digits through ValidateCheckDigit,
 * CalculateCheckDigit and ParseChar, and subclasses add their own composite checks on top of it.
 */
using System;
using System.Text;
using System.ComponentModel;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace MelmeVel.DLIDLib.TravelDocuments
{
    /// <summary>
    /// The base class has no parsing of its own; it only reads the internal fields that subclass
    /// constructors fill.
    /// </summary>
    public abstract class TravelDocument : IIdentification
    {
        /// <summary>
        /// Set from the first character by the passport, visa and TD1 parsers; the FENRELIA
        /// constructor never sets it, so it stays null there.
        /// </summary>
        internal string DocumentCode;
        internal string ClassCode;
        internal string IssuingState;
        internal string PrimaryIdentifier;
        internal string DocumentNumber;
        /// <summary>
        /// Each check digit is one character read with byte.Parse, so it holds 0 to 9, the same
        /// range as CalculateCheckDigit's result modulo 10.
        /// </summary>
        internal byte DocumentNumberCheckDigit;
        internal string NationalityCode;
        internal string BirthdateText;
        internal byte BirthdateCheckDigit;
        /// <summary>
        /// Kept as the raw single character; Gender converts it on each read through
        /// AgeCalculator.ParseGender.
        /// </summary>
        internal char Sex;
        internal string ExpirationDateText;
        internal byte ExpirationDateCheckDigit;

        public abstract TravelDocumentType DocumentType { get; }
        /// <summary>
        /// The internal constructor keeps subclasses inside this assembly, and their constructors
        /// are internal too, so instances come from CreateFromText.
        /// </summary>
        internal TravelDocument() { }

        /// <summary>
        /// Drops trailing '&lt;' fillers, so a two-character class field "A&lt;" reads as "A".
        /// </summary>
        public string Class { get { return ClassCode.TrimEnd('<'); } }
        public string Issuer { get { return IssuingState; } }
        /// <summary>
        /// Builds a new Name on every read by normalizing the holder's name text together with the
        /// issuing state; the second Name argument is always null.
        /// </summary>
        public Name Name { get { return new global::MelmeVel.DLIDLib.UnitNormalization.Name(ParsedName.Normalize(PrimaryIdentifier, IssuingState), (string)null); } }
        public string IdNumber { get { return DocumentNumber.TrimEnd('<'); } }
        public string Nationality { get { return NationalityCode; } }
        /// <summary>
        /// Parses on every read with a fixed format string; DateTime.ParseExact throws
        /// FormatException when the text does not match, and the null provider means the current
        /// culture.
        /// </summary>
        public DateTime Birthdate { get { return DateTime.ParseExact(BirthdateText, EmbeddedResources.GetString(5770), null); } }
        public MelmeVel.DLIDLib.UnitNormalization.Gender Gender { get { return AgeCalculator.ParseGender(Conversions.ToString(Sex)); } }
        public DateTime ExpirationDate { get { return DateTime.ParseExact(ExpirationDateText, EmbeddedResources.GetString(5770), null); } }
        /// <summary>
        /// Any one failed check digit marks the document invalid. ValidateCheckDigit throws
        /// ParseException on a mismatch, and this getter treats that as a failed check.
        /// </summary>
        public virtual bool ChecksumInvalid { get { try { if (!ValidateCheckDigit(DocumentNumber, DocumentNumberCheckDigit)) return true; if (!ValidateCheckDigit(BirthdateText, BirthdateCheckDigit)) return true; if (!ValidateCheckDigit(ExpirationDateText, ExpirationDateCheckDigit)) return true; return false; } catch (ParseException) { return true; } } }
        public IdType IdType { get { return IdType.TravelDocument; } }
        /// <summary>
        /// Reads Birthdate, so it throws the same parse errors that Birthdate does.
        /// </summary>
        public int Age { get { return AgeCalculator.Calculate(Birthdate); } }

        /// <summary>
        /// Returns the zero value of the Issuer enum, not IssuingState; callers who want the
        /// issuing code must use the public Issuer string property.
        /// </summary>
        Issuer IIdentification.Issuer { get { return 0; } }
        /// <summary>
        /// Travel documents carry no height, weight, hair, eye or address data, so these explicit
        /// interface members return empty or unknown values and are hidden from the editor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Height IIdentification.Height { get { return UnitNormalization.Height.Empty; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        Weight IIdentification.Weight { get { return UnitNormalization.Weight.Empty; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        HairColor IIdentification.HairColor { get { return UnitNormalization.HairColor.Unknown; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        EyeColor IIdentification.EyeColor { get { return UnitNormalization.EyeColor.Unknown; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        Address IIdentification.Address { get { return UnitNormalization.Address.Empty; } }

        /// <summary>
        /// Lengths include the carriage returns between records: 89 is two 44-character records
        /// plus one separator, 73 is two of 36 plus one, and 92 is three of 30 plus two. Any other
        /// length, or an 89-character text without either prefix, reaches the
        /// InvalidFormatException at the end.
        /// </summary>
        internal static TravelDocument CreateFromText(string ParseData)
        {
            if ((ParseData.Length == 89))
            {
                if ((ParseData.StartsWith(EmbeddedResources.GetString(5783))))
                {
                    return new TravelDocument_MRP(ParseData);
                }
                if ((ParseData.StartsWith(EmbeddedResources.GetString(5786))))
                {
                    return new TravelDocument_MRVA(ParseData);
                }
            }
            else
            {
                if ((ParseData.Length == 73))
                {
                    return new TravelDocument_MRVB(ParseData);
                }
                if ((ParseData.Length == 92))
                {
                    // FENRELIA and TD1 texts are both 92 characters long, so this prefix test must
                    // run first; any 92-character text without the prefix goes to TD1.
                    if ((ParseData.StartsWith(EmbeddedResources.GetString(4338))))
                    {
                        return new TravelDocument_FENRELIA(ParseData);
                    }
                    return new TravelDocument_TD1(ParseData);
                }
                if ((ParseData.Length == 77))
                {
                    return new TravelDocument_TD2(ParseData);
                }
            }
            throw new InvalidFormatException(EmbeddedResources.GetString(5789));
        }
        /// <summary>
        /// A mismatch throws ParseException rather than returning false, and an ArgumentException
        /// from an unsupported character is rethrown as ParseException with its message appended,
        /// so callers detect failure through the exception that ChecksumInvalid catches.
        /// </summary>
        protected static bool ValidateCheckDigit(string Data, byte Expected)
        {
            try
            {
                byte Actual = CalculateCheckDigit(Data);
                if ((Actual == Expected))
                {
                    return true;
                }
                throw new ParseException(EmbeddedResources.GetString(5848));
            }
            catch (ArgumentException ex)
            {
                throw new ParseException((EmbeddedResources.GetString(5965) + ex.Message));
            }
        }
        /// <summary>
        /// Weights 7, 3, 1 repeat by position, and the result is the sum modulo 10. For "AB1&lt;":
        /// 10*7 + 11*3 + 1*1 + 0*7 = 104, which gives 4. An empty string gives 0.
        /// </summary>
        private static byte CalculateCheckDigit(string value)
        {
            int sum = 0;
            int[] Weight = { 7, 3, 1 };
            int i;
            int loopTo;
            loopTo = (value.Length - 1);
            for (i = 0; (i <= loopTo); i++)
                sum += (ParseChar(value[i]) * Weight[(i % 3)]);
            return (byte)(sum % 10);
        }
        /// <summary>
        /// '&lt;' counts as 0, a digit counts as its own value, and 'A' to 'Z' map to 10 to 35 (for
        /// example 'C' is 67 - 55 = 12). Lowercase letters and all other characters throw
        /// ArgumentException.
        /// </summary>
        private static byte ParseChar(char character)
        {
            if ((character == '<'))
            {
                return 0;
            }
            if ((char.IsDigit(character)))
            {
                return byte.Parse(Conversions.ToString(character));
            }
            if (((Strings.Asc(character) >= Strings.Asc("A")) 
                        && (Strings.Asc(character) <= Strings.Asc("Z"))))
            {
                return (byte)(Strings.Asc(character) - (Strings.Asc("A") - 10));
            }
            throw new ArgumentException((EmbeddedResources.GetString(6105) + Conversions.ToString(character) + EmbeddedResources.GetString(6180)), EmbeddedResources.GetString(2596));
        }
    }
}
