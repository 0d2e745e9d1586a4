using System; 
using System.ComponentModel; 
using System.Globalization; 
using Vellalor.Activity.digiTICKET.System.Windows.Data;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding { 
 
	/// <summary>
	/// Wraps one TypeConverter for binding between two fixed types; the targetType passed at call
	/// time is ignored in favour of the types given to the constructor.
	/// </summary>
	public class TypeConverterValueConverter : IValueConverter { 

		private readonly TypeConverter _Converter; 
		private readonly Type _FromType; 
		private readonly Type _ToType; 
 
		public TypeConverterValueConverter(TypeConverter converter, Type fromType, Type toType) { 
			_Converter = converter; 
			_FromType = fromType; 
			_ToType = toType; 
		} 
 
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture) { 
			// With a String target, the converter's string methods are used in both directions;
			// otherwise ConvertTo is used here and ConvertFrom on the way back.
			return _ToType == typeof(String) 
			           ? _Converter.ConvertToString(null, culture, value) 
			           : _Converter.ConvertTo(null, culture, value, _ToType); 
		} 
 
		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture) { 
			return _ToType == typeof(String) 
			           ? _Converter.ConvertFromString(null, culture, (String)value) 
			           : _Converter.ConvertFrom(null, culture, value); 
		} 
	} 
}
