using System;
using System.Collections.Generic;
using System.Globalization;

namespace System {
	/// <summary>
	/// Parses by hand into a NumberInfo, then checks the digit count, and for integers the range,
	/// against the target type.
	/// Symbols are fixed characters ('.', ',', '$', '+', '-', parentheses), whatever the culture.
	/// </summary>
	internal class NumberParser {
		/// <summary>
		/// Default style for the unsigned overloads: only surrounding whitespace is consumed, so
		/// any sign character is left over and the parse fails.
		/// </summary>
		private const NumberStyles UNSIGNED_INTEGER = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;

		/// <summary>
		/// Maximum digit counts per target type. TryParseInteger compares them with all digits;
		/// TryParseDecimal compares them with integer-part digits only.
		/// </summary>
		private enum NumberPrecision : byte {
			Int16 = 5,
			Int32 = 10,
			Int64 = 19,
			UInt8 = 3,
			UInt16 = 5,
			UInt32 = 10,
			UInt64 = 20,
			Single = 7,
			Double = 15,
			Decimal = 28
		}

		/// <summary>
		/// Holds the integer and fraction parts as separate unsigned values, with the sign kept
		/// apart and applied only when a value is read.
		/// </summary>
		private class NumberInfo {
			private int _PrePrecision;
			public int Precision {
				// Integer digits plus fraction digits; "123.45" gives 3 + 2 = 5.
				get { return _PrePrecision + Scale; }
			}
			#region Scale
			private int _Scale;
			public int Scale {
				get { return _Scale; }
				private set { _Scale = value; }
			}
			#endregion
			#region Sign
			/// <summary>
			/// Null when no sign was seen, true for '+', false for '-' or parentheses.
			/// </summary>
			private bool? _Sign;
			public bool? Sign {
				get { return _Sign; }
				set { _Sign = value; }
			}
			#endregion
			#region PreDecimalValue
			private ulong? _Int;
			public ulong? PreDecimalValue {
				get { return _Int; }
				private set { _Int = value; }
			}
			#endregion
			#region PostDecimalValue
			private ulong? _Fraction;
			public ulong? PostDecimalValue {
				get { return _Fraction; }
				private set { _Fraction = value; }
			}
			#endregion
			#region UnsignedIntegerValue
			public ulong UnsignedIntegerValue {
				get {
					// Throws only when neither part was set; for ".5" the integer part is absent
					// and this returns 0.
					if (PreDecimalValue == null && PostDecimalValue == null)
						throw new InvalidOperationException("PreDecimalValue is null");
					return PreDecimalValue ?? 0;
				}
			}
			#endregion
			#region SignedIntegerValue
			public long SignedIntegerValue {
				// Only an explicit false negates; null and true both read as positive.
				get { return (Sign != null && Sign == false ? -(long)UnsignedIntegerValue : (long)UnsignedIntegerValue); }
			}
			#endregion
			#region UnsignedDecimalValue
			private decimal UnsignedDecimalValue {
				// Integer part plus fraction over ten to the Scale; 12 with fraction 34 and Scale
				// 2 gives 12 + 34/100 = 12.34.
				get { return ((decimal)UnsignedIntegerValue + (PostDecimalValue == null ? 0 : (decimal)PostDecimalValue.Value / (decimal)Math.Pow(10d, Scale))); }
			}
			#endregion
			#region NumberDecimalValue
			public decimal DecimalValue {
				get { return (Sign != null && Sign == false ? -1 * UnsignedDecimalValue : UnsignedDecimalValue); }
			}
			#endregion
			public void SetPreDecimal(byte[] value, byte numberBase) {
				if (value != null && value.Length > 0) {
					PreDecimalValue = GetValue(value, numberBase);
					// The digit count comes from the decimal string of the value, so leading zeros
					// are not counted ("007" gives 1) and hex input is measured in decimal digits
					// ("FF" is 255, so 3).
					_PrePrecision = PreDecimalValue.ToString().Length;
				} else
					_PrePrecision = 0;
			}

			public void SetPostDecimal(byte[] value) {
				int PostPrecision = 0;
				if (value != null && value.Length > 0) {
					PostPrecision = value.Length;
					// Trailing zeros are dropped first, so "1.500" stores fraction 15 with Scale
					// 2. An all-zero or empty fraction leaves PostDecimalValue null and Scale 0.
					while (PostPrecision > 0 && value[PostPrecision - 1] == 0) {
						PostPrecision--;
					}
				}
				if (value != null && PostPrecision > 0) {
					ulong intValue = 0;
					int i = 0;
					for (; i < PostPrecision && i < (int)NumberPrecision.Decimal && intValue <= (ulong.MaxValue - value[i]) / 10; i++) {
						intValue = (intValue * 10) + value[i];
					}
					PostDecimalValue = intValue;
					Scale = i;
				} else {
					Scale = 0;
				}
			}


			/// <summary>
			/// Gets the value.
			/// </summary>
			/// <param name="values">The values.</param>
			/// <param name="numberBase">The number base.</param>
			private static ulong GetValue(byte[] values, byte numberBase) {
				// Folds digits in most-significant first; base 16 with {1, 15} gives 1*16 + 15 =
				// 31.
				if (values == null) {
					throw new ArgumentNullException("values");
				}
				if (numberBase == 0) {
					throw new ArgumentOutOfRangeException("numberBase");
				}

				ulong result = 0;
				byte next;
				foreach (byte value in values) {
					next = value;
					result = (result * numberBase) + next;
				}
				return result;
			}
		}

		/// <summary>
		/// Converts the string representationc of a number to its 16-bit signed integer
		/// equivalent.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, out short result) {
			// NumberStyles.Integer allows surrounding whitespace and one leading sign.
			return TryParse(value, NumberStyles.Integer, null, out result);
		}

		/// <summary>
		/// Converts the string representationc of a number to its 16-bit signed integer
		/// equivalent using the specified style to evaluate the format.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <param name="numberStyles">A bitwise combination of enumeration values that indicates the 
		/// permitted format of value</param>
		/// <param name="provider">An object, derived from IFormatProvider, that supplies
		/// culture-specific parsing formats.</param>
		/// <param name="result">Returns a 16-bit signed integer equivalent of the number contained in
		/// value if the conversion succeeded, or zero if the conversion failed.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out short result) {
			// The provider argument is not read; every helper receives null format info.
			NumberFormatInfo formatInfo = null;
			NumberInfo numberInfo;
			bool returnValue;
			if (TryParseInteger(value, numberStyles, formatInfo, NumberPrecision.Int16, out numberInfo)
				&& numberInfo.SignedIntegerValue >= short.MinValue && numberInfo.SignedIntegerValue <= short.MaxValue) {
				result = (short)numberInfo.SignedIntegerValue;
				returnValue = true;
			} else {
				result = 0;
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Converts the string representationc of a number to its 32-bit signed integer
		/// equivalent.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, out int result) {
			return TryParse(value, NumberStyles.Integer, null, out result);
		}

		/// <summary>
		/// Converts the string representationc of a number to its 32-bit signed integer
		/// equivalent using the specified style to evaluate the format.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <param name="numberStyles">A bitwise combination of enumeration values that indicates the 
		/// permitted format of value</param>
		/// <param name="provider">An object, derived from IFormatProvider, that supplies
		/// culture-specific parsing formats.</param>
		/// <param name="result">Returns a 32-bit signed integer equivalent of the number contained in
		/// value if the conversion succeeded, or zero if the conversion failed.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out int result) {
			NumberFormatInfo formatInfo = null;
			NumberInfo numberInfo;
			bool returnValue;
			if (TryParseInteger(value, numberStyles, formatInfo, NumberPrecision.Int32, out numberInfo)
				&& numberInfo.SignedIntegerValue >= int.MinValue && numberInfo.SignedIntegerValue <= int.MaxValue) {
				result = (int)numberInfo.SignedIntegerValue;
				returnValue = true;
			} else {
				result = 0;
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Converts the string representationc of a number to its 64-bit signed integer
		/// equivalent.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, out long result) {
			return TryParse(value, NumberStyles.Integer, null, out result);
		}

		/// <summary>
		/// Converts the string representationc of a number to its 64-bit signed integer
		/// equivalent using the specified style to evaluate the format.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <param name="numberStyles">A bitwise combination of enumeration values that indicates the 
		/// permitted format of value</param>
		/// <param name="provider">An object, derived from IFormatProvider, that supplies
		/// culture-specific parsing formats.</param>
		/// <param name="result">Returns a 64-bit signed integer equivalent of the number contained in
		/// value if the conversion succeeded, or zero if the conversion failed.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out long result) {
			NumberFormatInfo formatInfo = null;
			NumberInfo numberInfo;
			bool returnValue;
			if (TryParseInteger(value, numberStyles, formatInfo, NumberPrecision.Int64, out numberInfo)
				&& numberInfo.UnsignedIntegerValue <= (numberInfo.Sign == false ? (ulong)long.MaxValue + 1 : (ulong)long.MaxValue)) {
				result = numberInfo.SignedIntegerValue;
				returnValue = true;
			} else {
				result = 0;
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Converts the string representationc of a number to its 8-bit unsigned integer
		/// equivalent.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, out byte result) {
			return TryParse(value, UNSIGNED_INTEGER, null, out result);
		}

		/// <summary>
		/// Converts the string representationc of a number to its 8-bit unsigned integer
		/// equivalent using the specified style to evaluate the format.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <param name="numberStyles">A bitwise combination of enumeration values that indicates the 
		/// permitted format of value</param>
		/// <param name="provider">An object, derived from IFormatProvider, that supplies
		/// culture-specific parsing formats.</param>
		/// <param name="result">Returns a 8-bit unsigned integer equivalent of the number contained in
		/// value if the conversion succeeded, or zero if the conversion failed.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out byte result) {
			NumberFormatInfo formatInfo = null;
			NumberInfo numberInfo;
			bool returnValue;
			if (TryParseInteger(value, numberStyles, formatInfo, NumberPrecision.UInt8, out numberInfo)
				&& (numberInfo.Sign != false || numberInfo.UnsignedIntegerValue == 0) && numberInfo.UnsignedIntegerValue <= byte.MaxValue) {
				result = (byte)numberInfo.UnsignedIntegerValue;
				returnValue = true;
			} else {
				result = 0;
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Converts the string representationc of a number to its 16-bit unsigned integer
		/// equivalent.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, out ushort result) {
			return TryParse(value, UNSIGNED_INTEGER, null, out result);
		}

		/// <summary>
		/// Converts the string representationc of a number to its 16-bit unsigned integer
		/// equivalent using the specified style to evaluate the format.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <param name="numberStyles">A bitwise combination of enumeration values that indicates the 
		/// permitted format of value</param>
		/// <param name="provider">An object, derived from IFormatProvider, that supplies
		/// culture-specific parsing formats.</param>
		/// <param name="result">Returns a 16-bit unsigned integer equivalent of the number contained in
		/// value if the conversion succeeded, or zero if the conversion failed.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out ushort result) {
			NumberFormatInfo formatInfo = null;
			NumberInfo numberInfo;
			bool returnValue;
			if (TryParseInteger(value, numberStyles, formatInfo, NumberPrecision.Int16, out numberInfo)
				&& (numberInfo.Sign != false || numberInfo.UnsignedIntegerValue == 0) && numberInfo.UnsignedIntegerValue <= ushort.MaxValue) {
				result = (ushort)numberInfo.UnsignedIntegerValue;
				returnValue = true;
			} else {
				result = 0;
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Converts the string representationc of a number to its 32-bit unsigned integer
		/// equivalent.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, out uint result) {
			return TryParse(value, UNSIGNED_INTEGER, null, out result);
		}

		/// <summary>
		/// Converts the string representationc of a number to its 32-bit unsigned integer
		/// equivalent using the specified style to evaluate the format.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <param name="numberStyles">A bitwise combination of enumeration values that indicates the 
		/// permitted format of value</param>
		/// <param name="provider">An object, derived from IFormatProvider, that supplies
		/// culture-specific parsing formats.</param>
		/// <param name="result">Returns a 32-bit unsigned integer equivalent of the number contained in
		/// value if the conversion succeeded, or zero if the conversion failed.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out uint result) {
			NumberFormatInfo formatInfo = null;
			NumberInfo numberInfo;
			bool returnValue;
			if (TryParseInteger(value, numberStyles, formatInfo, NumberPrecision.Int32, out numberInfo)
				&& (numberInfo.Sign != false || numberInfo.UnsignedIntegerValue == 0) && numberInfo.UnsignedIntegerValue <= uint.MaxValue) {
				result = (uint)numberInfo.UnsignedIntegerValue;
				returnValue = true;
			} else {
				result = 0;
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Converts the string representationc of a number to its 64-bit unsigned integer
		/// equivalent.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, out ulong result) {
			return TryParse(value, UNSIGNED_INTEGER, null, out result);
		}

		/// <summary>
		/// Converts the string representationc of a number to its 64-bit unsigned integer
		/// equivalent using the specified style to evaluate the format.
		/// </summary>
		/// <param name="value">A string containing a number to convert.</param>
		/// <param name="numberStyles">A bitwise combination of enumeration values that indicates the 
		/// permitted format of value</param>
		/// <param name="provider">An object, derived from IFormatProvider, that supplies
		/// culture-specific parsing formats.</param>
		/// <param name="result">Returns a 64-bit unsigned integer equivalent of the number contained in
		/// value if the conversion succeeded, or zero if the conversion failed.</param>
		/// <returns>TRUE if <paramref name="value"/> has been successfully converted;
		/// otherwise, FALSE.</returns>
		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out ulong result) {
			NumberFormatInfo formatInfo = null;
			NumberInfo numberInfo;
			bool returnValue;
			if (TryParseInteger(value, numberStyles, formatInfo, NumberPrecision.UInt64, out numberInfo)
				&& (numberInfo.Sign != false || numberInfo.UnsignedIntegerValue == 0)) {
				result = numberInfo.UnsignedIntegerValue;
				returnValue = true;
			} else {
				result = 0;
				returnValue = false;
			}
			return returnValue;
		}

		#region Parsing Methods
		/// <summary>
		/// Succeeds only when an integer part was read, no nonzero fraction remains, and the total
		/// digit count is within the limit. With AllowDecimalPoint set, "5.0" passes because a zero
		/// fraction leaves PostDecimalValue null. A null or empty string fails before any parsing.
		/// </summary>
		private static bool TryParseInteger(string value, NumberStyles numberStyles, NumberFormatInfo formatInfo, NumberPrecision precision, out NumberInfo result) {
			result = null;
			bool HasValue = (!String.IsNullOrEmpty(value) && TryParseNumber(value.ToCharArray(), numberStyles, formatInfo, out result)
				 && result.PreDecimalValue != null && result.PostDecimalValue == null && result.Precision <= (byte)precision);
			if (!HasValue)
				result = null;
			return result != null;
		}


		/// <summary>
		/// NumberStyles.Float also permits an exponent, but no step here consumes one, so "1e5"
		/// fails on the leftover 'e'.
		/// </summary>
		public static bool TryParse(string value, out float result) {
			return TryParse(value, NumberStyles.Float, null, out result);
		}

		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out float result) {
			NumberFormatInfo formatInfo = null;
			NumberInfo numberInfo;
			bool returnValue;
			// The value is built as a decimal first and then converted to the target type.
			if (TryParseDecimal(value, numberStyles, formatInfo, NumberPrecision.Single, out numberInfo)) {
				result = (float)numberInfo.DecimalValue;
				returnValue = true;
			} else {
				result = 0;
				returnValue = false;
			}
			return returnValue;
		}

		public static bool TryParse(string value, out double result) {
			return TryParse(value, NumberStyles.Float, null, out result);
		}

		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out double result) {
			NumberFormatInfo formatInfo = null;
			NumberInfo numberInfo;
			bool returnValue;
			if (TryParseDecimal(value, numberStyles, formatInfo, NumberPrecision.Double, out numberInfo)) {
				result = (double)numberInfo.DecimalValue;
				returnValue = true;
			} else {
				result = 0;
				returnValue = false;
			}
			return returnValue;
		}

		public static bool TryParse(string value, out decimal result) {
			return TryParse(value, NumberStyles.Float, null, out result);
		}

		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out decimal result) {
			NumberFormatInfo formatInfo = null;
			NumberInfo numberInfo;
			bool returnValue;
			if (TryParseDecimal(value, numberStyles, formatInfo, NumberPrecision.Decimal, out numberInfo)) {
				result = numberInfo.DecimalValue;
				returnValue = true;
			} else {
				result = 0;
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Either part is enough, so ".5" and "5." both succeed. Precision minus Scale is the
		/// integer-digit count, so fraction digits are not limited here.
		/// </summary>
		private static bool TryParseDecimal(string value, NumberStyles numberStyles, NumberFormatInfo formatInfo, NumberPrecision precision, out NumberInfo result) {
			result = null;
			bool HasValue = (!String.IsNullOrEmpty(value) && TryParseNumber(value.ToCharArray(), numberStyles, formatInfo, out result)
				&& (result.PreDecimalValue != null || result.PostDecimalValue != null) && (result.Precision - result.Scale) <= (byte)precision);
			if (!HasValue)
				result = null;
			return result != null;
		}

		/// <summary>
		/// Narrows the window [startIndex, endIndex] from both ends as each allowed element is
		/// consumed. Success means the whole window was consumed. The order matters: whitespace is
		/// trimmed before signs, and signs before parentheses and the currency symbol. The fraction
		/// and group separators are taken from the right before integer digits are read from the
		/// left.
		/// </summary>
		private static bool TryParseNumber(char[] value, NumberStyles numberStyles, NumberFormatInfo formatInfo, out NumberInfo numberInfo) {
			int startIndex = 0;
			int endIndex = value.Length - 1;
			numberInfo = new NumberInfo();

			if ((numberStyles & NumberStyles.AllowLeadingWhite) == NumberStyles.AllowLeadingWhite) {
				AllowLeadingWhite(formatInfo, value, ref startIndex, endIndex);
			}
			if ((numberStyles & NumberStyles.AllowTrailingWhite) == NumberStyles.AllowTrailingWhite) {
				AllowTrailingWhite(formatInfo, value, startIndex, ref endIndex);
			}
			if ((numberStyles & NumberStyles.AllowLeadingSign) == NumberStyles.AllowLeadingSign) {
				AllowLeadingSign(formatInfo, value, ref startIndex, endIndex, ref numberInfo);
			}
			// A trailing sign is looked for only when no leading sign was found, and parentheses
			// only when neither was found. So with both sign flags, "-5-" leaves the last '-'
			// unconsumed and fails.
			if (numberInfo.Sign == null && (numberStyles & NumberStyles.AllowTrailingSign) == NumberStyles.AllowTrailingSign) {
				AllowTrailingSign(formatInfo, value, startIndex, ref endIndex, ref numberInfo);
			}
			if (numberInfo.Sign == null && (numberStyles & NumberStyles.AllowParentheses) == NumberStyles.AllowParentheses) {
				AllowParentheses(formatInfo, value, ref startIndex, ref endIndex, ref numberInfo);
			}
			if ((numberStyles & NumberStyles.AllowCurrencySymbol) == NumberStyles.AllowCurrencySymbol) {
				// Only a '$' right after any leading sign is consumed. With both flags "-$5"
				// passes, but "$-5" does not, because the sign check has already run.
				AllowCurrencySymbol(formatInfo, value, ref startIndex, endIndex);
			}
			// In hex mode no decimal point or group separator is accepted; digits are read from
			// the left in base 16.
			if ((numberStyles & NumberStyles.AllowHexSpecifier) == NumberStyles.AllowHexSpecifier) {
				AllowHexSpecifier(formatInfo, value, ref startIndex, endIndex, ref numberInfo);
			} else {
				if ((numberStyles & NumberStyles.AllowDecimalPoint) == NumberStyles.AllowDecimalPoint) {
					// The fraction is removed from the right end before group separators are
					// handled, so those steps never see fraction digits.
					AllowDecimalPoint(formatInfo, value, startIndex, ref endIndex, ref numberInfo);
				}
				if ((numberStyles & NumberStyles.AllowThousands) == NumberStyles.AllowThousands) {
					AllowThousands(formatInfo, value, ref startIndex, ref endIndex);
				}
				AllowDefault(formatInfo, value, ref startIndex, endIndex, ref numberInfo);
			}
			// Any character left in the window, such as a letter, a second '.' or a misplaced
			// sign, makes the parse fail.
			return (startIndex > endIndex);
		}

		private static void AllowLeadingWhite(NumberFormatInfo formatInfo, char[] value, ref int startIndex, int endIndex) {
			while (startIndex <= endIndex && Char.IsWhiteSpace(value[startIndex])) {
				startIndex++;
			}
		}

		private static void AllowTrailingWhite(NumberFormatInfo formatInfo, char[] value, int startIndex, ref int endIndex) {
			while (startIndex <= endIndex && Char.IsWhiteSpace(value[endIndex])) {
				endIndex--;
			}
		}

		private static void AllowLeadingSign(NumberFormatInfo formatInfo, char[] value, ref int startIndex, int endIndex, ref NumberInfo numberInfo) {
			bool sign;
			if (startIndex <= endIndex && TryParseLeadingSign(formatInfo, value, ref startIndex, endIndex, out sign)) {
				numberInfo.Sign = sign;
			}
		}

		private static void AllowTrailingSign(NumberFormatInfo formatInfo, char[] value, int startIndex, ref int endIndex, ref NumberInfo numberInfo) {
			bool sign;
			if (startIndex <= endIndex && TryParseTrailingSign(formatInfo, value, startIndex, ref endIndex, out sign)) {
				numberInfo.Sign = sign;
			}
		}

		private static void AllowParentheses(NumberFormatInfo formatInfo, char[] value, ref int startIndex, ref int endIndex, ref NumberInfo numberInfo) {
			// Applies only when the first and last characters of the window are a matching pair,
			// and then marks the number negative.
			if (startIndex <= endIndex && value[startIndex] == '(' && value[endIndex] == ')') {
				startIndex++;
				endIndex--;
				numberInfo.Sign = false;
			}
		}

		private static void AllowCurrencySymbol(NumberFormatInfo formatInfo, char[] value, ref int startIndex, int endIndex) {
			if (startIndex <= endIndex && value[startIndex] == '$') {
				startIndex++;
			}
		}

		/// <summary>
		/// Finds the first '.' and reads digits backward from the end toward it. Only when every
		/// character after the point is a digit is the fraction stored and the point consumed.
		/// Otherwise the window is unchanged and the leftovers fail the parse: in "1.2.3" the
		/// backward read stops at the second '.'. For "5." the fraction is empty, Scale stays 0,
		/// and the point is still consumed.
		/// </summary>
		private static void AllowDecimalPoint(NumberFormatInfo formatInfo, char[] value, int startIndex, ref int endIndex, ref NumberInfo numberInfo) {
			int pointIndex;
			if (startIndex <= endIndex
				&& (pointIndex = Array.IndexOf<char>(value, '.', startIndex, endIndex - startIndex + 1)) > -1) {
				byte[] bytes = new byte[endIndex - pointIndex];
				byte temp;
                while (pointIndex < endIndex && TryParseDigit(value[endIndex], out temp)) {
                    // Index endIndex - pointIndex - 1 puts the digit just after the point at
                    // position 0, so the array keeps left-to-right order although it is filled
                    // backward.
                    bytes[endIndex - pointIndex - 1] = temp;
                    endIndex--;
                }
				if (endIndex == pointIndex) {
					numberInfo.SetPostDecimal(bytes);
					endIndex--;
				}
			}
		}

		private static void AllowHexSpecifier(NumberFormatInfo formatInfo, char[] value, ref int startIndex, int endIndex, ref NumberInfo numberInfo) {
			List<byte> bytes = new List<byte>();
			byte temp;
			while (startIndex <= endIndex && TryParseHex(value[startIndex], out temp)) {
				bytes.Add(temp);
				startIndex++;
			}
			if (bytes.Count > 0) {
				numberInfo.SetPreDecimal(bytes.ToArray(), 16);
			}
		}

		/// <summary>
		/// Edits the char array in place. That array comes from ToCharArray in
		/// TryParseInteger/TryParseDecimal, so the caller's string is not changed.
		/// </summary>
		private static void AllowThousands(NumberFormatInfo formatInfo, char[] value, ref int startIndex, ref int endIndex) {
			int groupIndex = endIndex - 3;
			while (startIndex <= groupIndex && value[groupIndex] == ',') {
				for (int i = groupIndex; i < endIndex; i++) {
					value[i] = value[i + 1];
				}
				endIndex--;
				groupIndex -= 4;
			}
		}

		/// <summary>
		/// Reads decimal digits from the left and stops at the first non-digit, leaving it for the
		/// final window check.
		/// </summary>
		private static void AllowDefault(NumberFormatInfo formatInfo, char[] value, ref int startIndex, int endIndex, ref NumberInfo numberInfo) {
			List<byte> bytes = new List<byte>();
			byte temp;
			while (startIndex <= endIndex && TryParseDigit(value[startIndex], out temp)) {
				bytes.Add(temp);
				startIndex++;
			}
			if (bytes.Count > 0) {
				numberInfo.SetPreDecimal(bytes.ToArray(), 10);
			}
		}

		private static bool TryParseSign(char value, out bool result) {
			bool returnValue = true;
			switch (value) {
				case '-':
					result = false;
					break;
				case '+':
					result = true;
					break;
				default:
					result = false;
					returnValue = false;
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// Consumes one '+' or '-'; false means negative. When no sign is present it returns false
		/// and leaves startIndex unmoved.
		/// </summary>
		private static bool TryParseLeadingSign(NumberFormatInfo formatInfo, char[] value, ref int startIndex, int endIndex, out bool result) {
			bool returnValue = true;
			switch (value[startIndex]) {
				case '-':
					result = false;
					startIndex++;
					break;
				case '+':
					result = true;
					startIndex++;
					break;
				default:
					result = false;
					returnValue = false;
					break;
			}
			return returnValue;
		}

		private static bool TryParseTrailingSign(NumberFormatInfo formatInfo, char[] value, int startIndex, ref int endIndex, out bool result) {
			bool returnValue = true;
			switch (value[endIndex]) {
				case '-':
					result = false;
					endIndex--;
					break;
				case '+':
					result = true;
					endIndex--;
					break;
				default:
					result = false;
					returnValue = false;
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// 0xff marks a non-hex character, and the return tests for a value below 16. Letters are
		/// accepted in either case.
		/// </summary>
		private static bool TryParseHex(char value, out byte result) {
			switch (value) {
				case '0':
					result = 0;
					break;
				case '1':
					result = 1;
					break;
				case '2':
					result = 2;
					break;
				case '3':
					result = 3;
					break;
				case '4':
					result = 4;
					break;
				case '5':
					result = 5;
					break;
				case '6':
					result = 6;
					break;
				case '7':
					result = 7;
					break;
				case '8':
					result = 8;
					break;
				case '9':
					result = 9;
					break;
				case 'A':
				case 'a':
					result = 10;
					break;
				case 'B':
				case 'b':
					result = 11;
					break;
				case 'C':
				case 'c':
					result = 12;
					break;
				case 'D':
				case 'd':
					result = 13;
					break;
				case 'E':
				case 'e':
					result = 14;
					break;
				case 'F':
				case 'f':
					result = 15;
					break;
				default:
					result = 0xff;
					break;
			}
			return result < 0x10;
		}

		/// <summary>
		/// Accepts only the ASCII characters '0' to '9'; other Unicode digits are rejected.
		/// </summary>
		private static bool TryParseDigit(char value, out byte result) {
			switch (value) {
				case '0':
					result = 0;
					break;
				case '1':
					result = 1;
					break;
				case '2':
					result = 2;
					break;
				case '3':
					result = 3;
					break;
				case '4':
					result = 4;
					break;
				case '5':
					result = 5;
					break;
				case '6':
					result = 6;
					break;
				case '7':
					result = 7;
					break;
				case '8':
					result = 8;
					break;
				case '9':
					result = 9;
					break;
				default:
					result = 0xff;
					break;
			}
			return result < 10;
		}
		#endregion
	}
}
