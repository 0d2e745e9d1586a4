namespace Vellalor.digiTICKET.Decoding.DriversLicense
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Text.RegularExpressions;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

	public class JurisdictionCodesConverter : CustomTypeConverter<IJurisdictionCodes>
	{
		#region Fields
		
		/// <summary>
		/// This is the default separator between codes and description, so "A B Desc: Cars and
		/// trucks" splits into Codes "A B" and Description "Cars and trucks".
		/// </summary>
		private const string DELIMITER = " Desc: ";
		
		#endregion
		
		#region Public Methods
		
		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IJurisdictionCodes value, out string result)
		{
			return TryConvert(value, DELIMITER, out result);
		}

		/// <summary>
		/// Attempts to convert the specified IJurisdictionCodes to a string.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="delimiter">The delimiter characters that separate codes from the description.</param>
		/// <returns>True if the value was converted; otherwise false.</returns>
		public bool TryConvertFrom(IJurisdictionCodes value, string delimiter, out string result)
		{
			return TryConvert(value, delimiter, out result);
		}

		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IJurisdictionCodes result)
		{
			return TryConvert(value, DELIMITER, out result);
		}
		
		/// <summary>
		/// Attempts to convert the specified string to an IJurisdictionCodes.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="delimiter">The delimiter characters that separate codes from the description.</param>
		/// <returns>True if the value was converted; otherwise false.</returns>
		public bool TryConvertTo(string value, string delimiter, out IJurisdictionCodes result)
		{
			return TryConvert(value, delimiter, out result);
		}
		
		public static IJurisdictionCodes Convert(string value)
		{
			IJurisdictionCodes result;

			if(!TryConvert(value, out result))
				throw new InvalidOperationException(String.Format(
					CultureInfo.InvariantCulture,
					"TypeConverter '{0}' cannot convert value '{1}' to type '{2}'",
					typeof(JurisdictionCodesConverter).FriendlyName(),
					value, 
					typeof(IJurisdictionCodes).FriendlyName()));
			
			return result;
		}

		public static string Convert(IJurisdictionCodes value)
		{
			// Uses the delimiter format with the default delimiter; null gives null.
			string result;
			TryConvert(value, out result);
			return result;
		}
		#endregion

		#region Static Methods

		public static bool TryConvert(string value, out IJurisdictionCodes result)
		{
			return TryConvert(value, DELIMITER, out result);
		}
		
		public static bool TryConvert(string value, string delimiter, out IJurisdictionCodes result)
		{
			result = null;
			
			// Null or empty input leaves result null and returns false.
			if(!String.IsNullOrEmpty(value))
			{
				// Regex.Split treats the delimiter as a regular expression, so a delimiter
				// containing regex metacharacters must be escaped by the caller. A null or empty
				// delimiter keeps the whole text as Codes.
				var split = !String.IsNullOrEmpty(delimiter) ? 
					Regex.Split(value, delimiter) : new[] { value };
				
				// Only the first two pieces are kept. If the delimiter appears twice, any text
				// after the second occurrence is dropped.
				if(split.Length > 1)
				{
					result = new JurisdictionCodes
					{
						Codes = split[0].Trim(),
						Description = split[1].Trim()
					};
				}
				else
				{
					// Without a delimiter match, the whole trimmed text becomes Codes and
					// Description stays unset. Even whitespace-only input gives a result with
					// empty Codes, so this reports success.
					result = new JurisdictionCodes { Codes = split[0].Trim() };
				}
			}
			
			return result != null;
		}

		public static bool TryConvert(IJurisdictionCodes value, out string result)
		{
			return TryConvert(value, DELIMITER, out result);
		}

		public static bool TryConvert(IJurisdictionCodes value, string delimiter, out string result)
		{
			result = null;
			
			if(value != null)
			{
				var combine = new List<string>();
				
				if(!String.IsNullOrEmpty(value.Codes))
					combine.Add(value.Codes);
				
				if(!String.IsNullOrEmpty(value.Description))
					combine.Add(value.Description);
				
				// When both parts are present they are joined with the delimiter, which mirrors
				// the parse. A value with neither Codes nor Description produces null and false,
				// never an empty string.
				if(combine.Count > 0)
					result = string.Join(delimiter, combine.ToArray());
			}
			
			return (result != null);
		}
		
		#endregion
	}
}
