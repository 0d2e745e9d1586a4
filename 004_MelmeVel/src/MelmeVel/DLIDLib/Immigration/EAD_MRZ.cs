using System;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib.Immigration
{
    public sealed class EAD_MRZ : EAD
    {
        private Byte _IdNumberCheckDigit;
        private Byte _DOBCheckDigit;
        private Byte _ExpirationCheckDigit;
        private Byte _FinalCheckDigit;
        private String _Line1;
        private String _Line2;

        internal EAD_MRZ(String Data)
        {
            string[] lines = Data.Split('\r');
            if (lines.Length != 3)
                throw new InvalidFormatException("Magnetic Stripe Data must be 3 lines but given " + lines.Length + " lines.");
            try
            {
                FieldParser l;

                // first line (30 chars)
                if (lines[0].Length != 30)
                    throw new InvalidFormatException("Line 1 should be 30 characters, but was " + lines[0].Length + ".");
                //Line1;
                _Line1 = lines[0];
                l = new FieldParser(lines[0]);
                // Binary comparison makes the code case-sensitive, so "i<" is rejected.
                if (0 != Strings.StrComp(l.EatChars(2), "I<", Constants.vbBinaryCompare))
                    throw new InvalidFormatException("Data Format Code must be 'I<'.");
                _Issuer = l.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                _IdNumber = l.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
                // A non-digit here makes Byte.Parse throw, which the general catch turns into
                // ParseException.
                _IdNumberCheckDigit = Byte.Parse(l.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                _CardNumber = l.EatNextValue(15, FieldParser.TrimStyles.TrimBoth).TrimEnd('<');


                if (lines[1].Length != 30)
                    throw new InvalidFormatException("Line 2 should be 30 characters, but was " + lines[1].Length + ".");
                //Line2;
                _Line2 = lines[1];
                l = new FieldParser(lines[1]);
                _DOB = l.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                _DOBCheckDigit = Byte.Parse(l.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                _Gender = l.EatChar();
                _Expiration = l.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                _ExpirationCheckDigit = Byte.Parse(l.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                _Nationality = l.EatNextValue(14, FieldParser.TrimStyles.TrimBoth).TrimEnd('<');
                _FinalCheckDigit = Byte.Parse(l.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));

                if (lines[2].Length != 30)
                    throw new InvalidFormatException("Line 3 should be 30 characters, but was " + lines[2].Length + ".");
                //Line3;
                l = new FieldParser(lines[2]);
                _Name = l.EatNextValue(30, FieldParser.TrimStyles.TrimBoth).TrimEnd('<');
            }
            catch (InvalidFormatException)
            {
                // This first one can pass through unchanged
                throw;
            }
            catch (Exception X)
            { throw new ParseException("Unable to parse MRZ data.  Details: " + X.Message, X); }
        }
        /// <summary>
        /// Reads true on the first mismatch; a character that cannot be checked surfaces as a
        /// ParseException.
        /// </summary>
        public bool ChecksumInvalid
        {
            get
            {
                if (!ValidateCheckDigit(_IdNumber, _IdNumberCheckDigit))
                    return true;
                if (!ValidateCheckDigit(_DOB, _DOBCheckDigit))
                    return true;
                if (!ValidateCheckDigit(_Expiration, _ExpirationCheckDigit))
                    return true;
                // The composite is taken from the raw lines: line 1 after the issuer, and line 2
                // without gender, nationality or the final digit, optional data included.
                if (!ValidateCheckDigit(_Line1.Substring(5, 25) + _Line2.Substring(0, 7) + _Line2.Substring(8, 7) + _Line2.Substring(18, 11), _FinalCheckDigit))
                    return true;
                return false;
            }
        }



        /// <summary>
        /// Returns true only on a match; a bad character throws ParseException.
        /// </summary>
        protected static bool ValidateCheckDigit(String Data, Byte Expected)
        {
            try
            {
                byte actual = CalculateCheckDigit(Data);
                if (actual == Expected)
                    return true;
                else
                    return false;
            }
            catch (ArgumentException X)
            {
                // The ArgumentException is not passed as inner exception, so only its message
                // survives.
                throw new ParseException("Unable to calculate check digit from given data.  Details: " + X.Message);
            }
        }

        private static byte CalculateCheckDigit(string Data)
        {
            int[] weights = { 7, 3, 1 };
            int sum = 0;
            for (int i = 0; i < Data.Length; i++)
                sum = checked(sum + GetCheckDigitValue(Data[i]) * weights[i % 3]);
            return checked((byte)(sum % 10));
        }

        private static byte GetCheckDigitValue(char x)
        {
            byte y;
            // '<' counts as 0, digits as themselves and A-Z as 10-35 because 'A' is 65; lowercase
            // letters and any other character throw ArgumentException.
            if (x == '<')
                y = 0;
            else if (Char.IsDigit(x))
                y = Byte.Parse(Conversions.ToString(x));
            else if (Strings.Asc(x) >= 65 && Strings.Asc(x) <= 90)
                y = checked((byte)(Strings.Asc(x) - 55));
            else
                throw new System.ArgumentException("Invalid Character '" + Conversions.ToString(x) + "' found in data.", "x");
            return y;
        }
    }
}
