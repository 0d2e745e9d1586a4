/*
 * Converts between State values and text. Text to State tries the Canadian province, US state, US
 * territory and Mexican state converters in that order and keeps the first match; State to text is
 * simply the enum name.
 */
namespace Vellalor.digiTICKET.Decoding.States
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

	public class StateConverter : CustomTypeConverter<State>
	{
		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, State value, out string result)
		{
			return TryConvert(value, out result);
		}

		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out State result)
		{
			return TryConvert(value, out result);
		}

		public static State Convert(string value)
		{
			State result;

			// Null, empty or unmatched text ends in an InvalidOperationException that names the
			// converter, the value and the target type.
			if(!TryConvert(value, out result))
				throw new InvalidOperationException(String.Format(
					CultureInfo.InvariantCulture,
					"TypeConverter '{0}' cannot convert value '{1}' to type '{2}'",
					typeof(StateConverter).FriendlyName(),
					value, 
					typeof(State).FriendlyName()));

			return result;
		}

		public static string Convert(State value)
		{
			return value.ToString();
		}
		
		public static State? ConvertOrNull(string value)
		{
			State? result = null;
			State buffer;
			
			if(TryConvert(value, out buffer))
				result = buffer;
			
			return result;
		}
		
		public static bool TryConvert(string value, out State result)
		{
			var converted = false;
			// result is State.AK whenever conversion fails, so only the return value tells
			// success. ConvertOrNull turns that failure into null.
			result = State.AK;
			
			if(!String.IsNullOrEmpty(value))
			{
				// The || operators stop at the first converter that recognises the text. A
				// spelling known to more than one table therefore takes the earliest table's
				// State: Canadian before US, territory and Mexican.
				converted = CanadianProvinceStateConverter.TryConvert(value, out result) ||
				            UsStateConverter.TryConvert(value, out result) ||
				            UsTerritoryStateConverter.TryConvert(value, out result) ||
				            MexicanStateConverter.TryConvert(value, out result);
			}
			
			return converted;
		}

		public static bool TryConvert(State value, out string result)
		{
			result = value.ToString();
			return true;
		}
	}
}
