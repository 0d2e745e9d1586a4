/*
 * Turns an IParameter into a "category:key" string and back. Both parts are passed through an
 * underscore-based escaped encoding, and parsed pairs are resolved through ParameterCache.Default.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting {
	public class ParameterTypeConverter : CustomTypeConverter<IParameter> {
		private const char DELIMITER = ':';

		private static EscapedEncoding _EscapedEncoding;
		private static EscapedEncoding EscapedEncoding {
			get {
				if(_EscapedEncoding == null) {
					// Built once on first use; the predicate returns false only for the ':'
					// delimiter.
					_EscapedEncoding = EscapedEncoding.CreateSimple(
						'_',
						'_',
						(x, y) => x != DELIMITER);
				}

				return _EscapedEncoding;
			}
		}

		public override bool TryConvertFrom(
			[CanBeNull]ITypeDescriptorContext context, 
			[NotNull]CultureInfo culture, 
			[CanBeNull]IParameter value, 
			out string result) {
			
			result = null;

			if(value != null) {
				result = string.Format(
					CultureInfo.InvariantCulture,
					"{0}{1}{2}",
					EscapedEncoding.Encode(value.Category),
					DELIMITER,
					EscapedEncoding.Encode(value.Key));
			}

			return (result != null);
		}

		public override bool TryConvertTo(
			[CanBeNull]ITypeDescriptorContext context, 
			[NotNull]CultureInfo culture, 
			[CanBeNull]string value, 
			out IParameter result) {
			result = null;

			// Strings of two characters or fewer are rejected; the shortest accepted form is like
			// "a:b", with length 3.
			if(value != null && value.Length > 2) {
				string[] tokens = value.Split(DELIMITER);

				// Any other token count, as from "a:b:c" or "abc", leaves result null and returns
				// false.
				if(tokens.Length == 2) {
					string category = EscapedEncoding.Decode(tokens[0]);
					string key = EscapedEncoding.Decode(tokens[1]);

					// A pair not found in the cache yields null and a false return.
					if(!ParameterCache.Default.TryLookupByKey(category, key, out result)) {
						result = null;
					}
				}
			}

			return (result != null);
		}
	}
}
