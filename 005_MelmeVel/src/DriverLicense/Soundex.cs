/*
 * Computes and holds a letter-plus-digits phonetic code. The first character is kept, each later
 * character is mapped to a digit by GetLetterDigit, and the kept digits are collected both in an
 * array and as one integer. A second constructor rebuilds the parts from the code's text, and
 * ToString joins the letter with the number padded on the right with zeros.
 */
using System;
using System.Linq;
using Microsoft.VisualBasic.CompilerServices;

namespace DriverLicense
{
    internal sealed partial class Soundex
    {
        public readonly char FirstLetter;
        public readonly int CodeValue;
        public readonly byte[] Digits;
        public readonly int Length;

        internal Soundex(string value, int fieldLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("Invalid AAMVA-2003 ID Number construction.", "IdNumber");
            }

            if (fieldLength < 1)
            {
                throw new ArgumentException("Invalid construction.", "FieldLength");
            }

            this.Length = fieldLength;

            this.FirstLetter = value[0];

            int digitCount = default;

            byte digit = GetLetterDigit(this.FirstLetter);

            // With a field length of 1 or a one-character value no digits are collected and Digits
            // stays null.
            if (fieldLength > 1 && value.Length > 1)
            {
                this.Digits = new byte[fieldLength - 2 + 1];

                for (int i = 1, loopTo = value.Length - 1; i <= loopTo; i++)
                {
                    // previousDigit is the code of the character just before, even when that
                    // character was skipped, so a zero-coded character between two equal codes
                    // lets the second one count.
                    byte previousDigit = digit;
                    digit = GetLetterDigit(value[i]);

                    if (digit == 0)
                    {
                        continue;
                    }
                    else if (digit == previousDigit)
                    {
                        continue;
                    }
                    else if (i > 1 && EmbeddedResources.hz(19293).Contains(Convert.ToString(char.ToUpper(value[i - 1], LicensingModule.Culture))) && GetLetterDigit(value[i]) == GetLetterDigit(value[i - 2]))
                    {
                        continue;
                    }

                    CodeValue = CodeValue * 10 + digit;
                    this.Digits[digitCount] = digit;
                    ++digitCount;
                    // Collection stops after fieldLength - 1 digits, which fills Digits exactly;
                    // if fewer are found, the remaining entries stay zero.
                    if (digitCount == fieldLength - 1)
                    {
                        break;
                    }
                }
            }
        }

        internal Soundex(string code)
        {
            FirstLetter = code[0];
            CodeValue = int.Parse(code.Substring(1));
            Length = code.Length;
            byte[] digits = new byte[Length - 2 + 1];
            for (int i = 1, loopTo = code.Length - 1; i <= loopTo; i++)
                digits[i - 1] = byte.Parse(Convert.ToString(code[i]));
            Digits = digits;
        }

        public override string ToString()
        {
            string Returned;
            if (this.Length == 1)
            {
                Returned = Conversions.ToString(this.FirstLetter);
            }
            else
            {
                // Zero digits are never collected, so CodeValue has no lost leading zeros and
                // padding on the right restores the width, e.g. first letter S with digits 5 and 3
                // and Length 4 gives "S530".
                Returned = string.Format(LicensingModule.Culture, "{0}{1}", this.FirstLetter, CodeValue.ToString(LicensingModule.Culture).PadRight(Length - 1, '0'));
            }
            return Returned;
        }
    }
}
