/*
 * Consumes a string from the front. ParseData holds the unread remainder, and each Eat method
 * reads a value at its start and then replaces ParseData with what follows, so callers must read
 * fields in the order they occur. Values come out as trimmed fixed-width or delimited text, single
 * characters, a decimal digit, a character code as a byte, or two characters as an unsigned 16-bit
 * number.
 */
using System;

namespace DriverLicense
{
    class FieldParser
    {
        protected internal string ParseData;
        protected internal FieldParser()
        {
        }
        protected internal FieldParser(string TrackData)
        {
            ParseData = TrackData;
        }
        protected internal int Length
        {
            get
            {
                return ParseData.Length;
            }
        }
        protected internal string EatNextValue(int Length, TrimStyles TrimStyle = TrimStyles.TrimBoth)
        {
            return EatNextValue(Length, null, TrimStyle);
        }
        /// <summary>
        /// Width is capped at the remaining length, and a cap below 1 returns null with nothing
        /// consumed. A delimiter found inside that width ends the value and is consumed as well.
        /// Example: ParseData "AB,CD", Length 4, Delimiter ",": IndexOf finds 2, the value is "AB"
        /// and ParseData becomes "CD".
        /// </summary>
        protected internal string EatNextValue(int Length, string Delimiter, TrimStyles TrimStyle = TrimStyles.TrimBoth)
        {
            int DelimiterPos = -1;

            Length = Math.Min(Length, ParseData.Length);
            if (Length < 1)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(Delimiter))
            {
                DelimiterPos = ParseData.IndexOf(Delimiter, 0, Length, StringComparison.Ordinal);
                if (DelimiterPos > -1)
                    Length = DelimiterPos;
            }

            var strValue = Microsoft.VisualBasic.Strings.Left(ParseData, Length);

            if (DelimiterPos > -1)
            {
                ParseData = ParseData.Substring(DelimiterPos + 1);
            }
            else
            {
                ParseData = ParseData.Substring(Length);
            }

            switch (TrimStyle)
            {
                case TrimStyles.TrimEnd:
                    return strValue.TrimEnd();
                case TrimStyles.TrimBoth:
                    return strValue.Trim();
            }
            return strValue;
        }
        protected internal char EatChar()
        {
            char data = ParseData[0];
            ParseData = ParseData.Substring(1);
            return data;
        }
        protected internal string EatChars(int Count)
        {
            string data;
            data = Microsoft.VisualBasic.Strings.Left(ParseData, Count);
            ParseData = ParseData.Substring(Count);
            return data;
        }
        protected internal byte EatDigit()
        {
            // byte.Parse throws FormatException if the first character is not a digit, and in that
            // case nothing is consumed.
            byte data = byte.Parse(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(ParseData[0]));
            ParseData = ParseData.Substring(1);
            return data;
        }
        protected internal byte EatByte()
        {
            // The checked cast throws OverflowException when Strings.Asc returns a code above 255,
            // before anything is consumed.
            byte checked_ = checked((byte)(Microsoft.VisualBasic.Strings.Asc(ParseData[0])));
            ParseData = ParseData.Substring(1);
            return checked_;
        }
        protected internal ushort EatUInt16()
        {
            // Encoding.Default turns the first two characters into bytes, and ToUInt16 reads the
            // first two of those in the machine's byte order. ParseData then loses exactly two
            // characters.
            ushort data = Microsoft.VisualBasic.CompilerServices.Conversions.ToUShort(BitConverter.ToUInt16((System.Text.Encoding.Default.GetBytes(ParseData.ToCharArray(), 0, 2)), 0));
            ParseData = ParseData.Substring(2);
            return data;
        }

		protected internal enum TrimStyles
		{
			TrimNone,
			TrimEnd,
			TrimBoth = 3
		}
	}
}
