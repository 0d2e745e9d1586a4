/*
 * Converts a value between any two types by picking a TypeConverter for the pair. A String on
 * either side uses the converter of the non-string type directly. Identical types pass the value
 * through unchanged. Any other pair goes through an invariant-culture string, using the source
 * converter to format and the target converter to parse. ConvertBack runs the same logic, so the
 * direction comes only from the targetType argument.
 */
using System; 
using System.ComponentModel; 
using System.Globalization; 
using Vellalor.Activity.digiTICKET.Utilities;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters; 
using Vellalor.Activity.digiTICKET.System.Windows.Data;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding {  
	public class SystemTypeValueConverter : IValueConverter 
	{ 
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture) 
		{ 
			// A null value yields targetType's default. A string bound for a non-string type is
			// parsed with ConvertFrom. Every other case uses ConvertTo, including identity and the
			// two-step path, which does its work only in ConvertTo.
			return value != null ? (value is String && targetType != typeof(String) ? GetTypeConverter(value.GetType(), targetType).ConvertFrom(null, culture, value) : GetTypeConverter(value.GetType(), targetType).ConvertTo(null, culture, value, targetType)) : targetType.GetDefaultValue(); 
		} 

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture) 
		{ 
			// The pair-based lookup is symmetric, so converting back needs only the caller's new
			// targetType.
			return Convert(value, targetType, parameter, culture); 
		} 

		public static SystemTypeValueConverter Default 
		{ 
			get { return _Default; } 
		} 

		private static TypeConverter GetTypeConverter(Type sourceType, Type targetType) 
		{ 
			if (sourceType == null) 
				throw new ArgumentNullException("sourceType"); 
			if (targetType == null) 
				throw new ArgumentNullException("targetType"); 

			// Order matters: the equality test comes first, so String to String is treated as
			// identity. Because of this, the single-type overload is never asked for a converter
			// for String.
			return sourceType == targetType
				? _IdentityTypeConverter
				: sourceType == typeof(String) 
					? GetTypeConverter(targetType) 
					: targetType == typeof(String) 
						? GetTypeConverter(sourceType) 
						: new TwoStepTypeConverter(GetTypeConverter(sourceType), GetTypeConverter(targetType)); 
		} 

		private static TypeConverter GetTypeConverter(Type type) 
		{ 
			// Callers pass only the non-string side, so a String here means a misuse.
			if (type == typeof(String)) 
				throw new ArgumentOutOfRangeException("type"); 

			TypeConverterAttribute customAttribute; 
			
			// A TypeConverterAttribute on the type wins over the default converter for that type.
			return type.TryGetCustomAttribute<TypeConverterAttribute>(out customAttribute)
				? customAttribute.CreateTypeConverter() 
				: SystemTypeConverter.GetDefault(type); 
		} 

		private static readonly SystemTypeValueConverter _Default = new SystemTypeValueConverter(); 
		private static readonly IdentityTypeConverter _IdentityTypeConverter = new IdentityTypeConverter(); 

		/// <summary>
		/// Returns the value untouched in both directions and claims it can convert any type; it is
		/// used only when source and target types are equal.
		/// </summary>
		private class IdentityTypeConverter : TypeConverter 
		{ 
			public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
			{ 
				return true; 
			} 

			public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
			{ 
				return true; 
			} 

			public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value) 
			{ 
				return value; 
			} 

			public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType) 
			{ 
				return value; 
			} 
		} 

		private class TwoStepTypeConverter : TypeConverter 
		{ 
			private readonly TypeConverter _SourceTypeConverter; 
			private readonly TypeConverter _TargetTypeConverter; 

			public TwoStepTypeConverter(TypeConverter sourceTypeConverter, TypeConverter targetTypeConverter) 
			{ 
				_SourceTypeConverter = sourceTypeConverter; 
				_TargetTypeConverter = targetTypeConverter; 
			} 

			public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
			{ 
				return _SourceTypeConverter.CanConvertFrom(sourceType); 
			} 

			public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
			{ 
				return _TargetTypeConverter.CanConvertTo(destinationType); 
			} 

			public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value) 
			{ 
				return value; 
			} 

			public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType) 
			{ 
				// For example, a value is first formatted by the source converter as invariant
				// text, and that text is then parsed by the target converter. A null string falls
				// back to the destination type's default.
				var invariantString = _SourceTypeConverter.ConvertToInvariantString(context, value); 
				return invariantString != null ? _TargetTypeConverter.ConvertFromInvariantString(context, invariantString) : destinationType.GetDefaultValue(); 
			} 
		} 
	} 
}
