using System.Globalization;

namespace System
{
	/// <summary>
	/// Extends the <see cref="Int16"/> structure to provide additional members from .NET 2.0 and above.
	/// </summary>
	public class Int16CF
	{
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        protected internal Int16CF()
        {
        }

		/// <overloads> 
		/// Converts the specified string representation of a number to its 
		/// 16-bit signed integer equivalent. A return value indicates whether
		/// the conversion succeeded or failed.
		/// </overloads> 
		/// <summary> 
		/// Converts the specified string representation of a number to its 
		/// 16-bit signed integer equivalent and returns a value that indicates
		/// whether the conversion succeeded.
		/// </summary>
		/// <remarks><div class="Note">
		/// <b>Note: </b>This method does not throw an exception if the conversion fails, 
		/// as does the <see cref="O:Int16.Parse"/> method. <see cref="TryParse"/>
		/// is ideal when input is suspect or when you expect it to fail.</div></remarks>
		/// <param name="value">The string representation of the number to convert.</param>
		/// <param name="result">When this method returns, contains the 16-bit signed
		/// integer value equivalent to the number contained in <paramref name="value"/> 
		/// if the conversion succeeded, or zero if the conversion 
		/// failed. The conversion fails if the <paramref name="value"/> parameter is 
		/// <see langword="null"/> or is not in a valid format. This parameter
		/// is passed uninitialized; any value originally supplied in result will
		/// be overwritten.</param>
		/// <returns><see langword="true"/> if <paramref name="value"/> was converted 
		/// successfully; otherwise, <see langword="false"/>. 
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null</exception>
		public static bool TryParse(string value, out short result)
		{
			// This forwards to NumberParser and returns whatever it reports. On failure, result
			// holds whatever NumberParser assigned to it.
			return NumberParser.TryParse(value, out result);
		}

		/// <summary> 
		/// Converts the specified string representation of a number in a specified 
		/// format to its 16-bit signed integer equivalent and returns a value 
		/// that indicates whether the conversion succeeded. 
		/// </summary>
		/// <remarks><div class="Note">
		/// <b>Note: </b>This method does not throw an exception if the conversion fails, 
		/// as does the <see cref="O:Int16.Parse"/> method. <see cref="TryParse"/>
		/// is ideal when input is suspect or when you expect it to fail.</div></remarks>
		/// <param name="value">The string representation of the number to convert.</param>
		/// <param name="numberStyles">A bitwise combination of enumeration values 
		/// that indicate the style elements that can be present in <paramref name="value"/>
		/// for the conversion to succeed. This must 
		/// be a combination of <see cref="NumberStyles.HexNumber">HexNumber</see> and 
		/// <see cref="NumberStyles.AllowLeadingWhite">AllowLeadingWhite</see>. 
		/// Specifying <see cref="NumberStyles">NumberStyles</see> members other than these
		/// two causes a <see cref="ArgumentException">ArgumentException</see> to be thrown.</param>
		/// <param name="provider">An object that supplies culture-specific
		/// information about the format of <paramref name="value"/>. 
		/// You must use this parameter because no provider that implements
		/// <see cref="IFormatProvider">IFormatProvider</see> exists in 
		/// Compact .NET Framework 2.0.</param>
		/// <param name="result">When this method returns, contains the 
		/// 16-bit signed integer value equivalent to the number contained 
		/// in <paramref name="value"/> if the conversion succeeded, or zero 
		/// if the conversion failed. The conversion fails if 
		/// the <paramref name="value"/> parameter is <see langword="null"/> 
		/// or is not in a valid format, or if <paramref name="numberStyles"/> 
		/// does not specify an allowed style. This parameter is passed 
		/// uninitialized; any value originally supplied in
		/// result will be overwritten.</param>
		/// <returns><see langword="true"/> if <paramref name="value"/> was 
		/// converted successfully; otherwise, <see langword="false"/>. 
		/// </returns> 
		/// <exception cref="ArgumentException">
		/// <paramref name="numberStyles"/> is not a valid combination of 
		/// <see cref="NumberStyles">NumberStyles</see> values.
		/// -or- 
		/// The <paramref name="numberStyles"/> parameter includes a style
		/// that is not supported. Supported styles include <see cref="NumberStyles.HexNumber"/>
		/// and <see cref="NumberStyles.AllowLeadingWhite"/>.
		/// -or-
		/// <paramref name="numberStyles"/> is <see cref="NumberStyles.HexNumber"/> and 
		/// <paramref name="value"/> represents a negative number.
		/// </exception>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is <see langword="null"/>.</exception>
		/// <exception cref="FormatException">
		/// <paramref name="numberStyles"/> includes <see cref="NumberStyles.HexNumber"/> and 
		/// the string contains characters that are not valid for hexadecimal numbers.
		/// -or-
		/// <see cref="NumberStyles.HexNumber"/> is not specified and <paramref name="value"/>
		/// contains one or more non-decimal digit characters.</exception>
		/// <exception cref="OverflowException">A string begins with a minus sign
		/// and <see cref="NumberStyles.HexNumber"/> was not specified.
		/// -or-
		/// <paramref name="value"/> represents a 16-bit signed integer less than
		/// <see cref="Int16.MinValue">Int16.MinValue</see>.
		/// -or-
		/// <paramref name="value"/> represents a 16-bit signed integer greater than
		/// <see cref="Int16.MaxValue">Int16.MaxValue</see>.</exception>
		public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out short result)
		{
			// The styles and provider go to NumberParser unchanged. Which NumberStyles
			// combinations are accepted, and whether bad ones throw or return false, is decided
			// there.
			return NumberParser.TryParse(value, numberStyles, provider, out result);
		}
	}

	/// <summary>
	/// Extends the <see href="http://msdn.microsoft.com/en-us/library/system.short.aspx">short</see> type to provide additional members from .NET 2.0 and above.
	/// </summary>
	/// <seealso cref="Int16CF"/>
	public class shortCF : Int16CF
	{
	}
}
