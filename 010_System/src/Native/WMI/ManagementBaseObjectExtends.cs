using System.Management;

namespace System.Native.WMI
{
    /// <summary>
    /// Reads a WMI property as the type the wrapper classes declare: enums and enum arrays from
    /// their integer values, DateTime from the DMTF date string, other values by conversion. A
    /// property with no value gives default(T).
    /// </summary>
    internal static class ManagementBaseObjectExtends
    {
        public static T GetValue<T>(this ManagementBaseObject source, string propertyName)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            object value = source.GetPropertyValue(propertyName);
            return value == null ? default(T) : (T)ConvertTo(value, typeof(T));
        }

        /// <summary>A property read through the caller's converter; no value gives default(T).</summary>
        public static T GetValue<T>(this ManagementBaseObject source, string propertyName, Func<object, T> convert)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            object value = source.GetPropertyValue(propertyName);
            return value == null ? default(T) : convert(value);
        }

        private static object ConvertTo(object value, Type type)
        {
            if (type.IsInstanceOfType(value))
                return value;
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying.IsEnum)
                return Enum.ToObject(underlying, value);
            if (underlying == typeof(DateTime))
                return ManagementDateTimeConverter.ToDateTime((string)value);
            if (underlying == typeof(TimeSpan))
                return ManagementDateTimeConverter.ToTimeSpan((string)value);
            if (underlying.IsArray && value is Array)
            {
                var source = (Array)value;
                var elementType = underlying.GetElementType();
                var result = Array.CreateInstance(elementType, source.Length);
                for (int i = 0; i < source.Length; i++)
                    result.SetValue(ConvertTo(source.GetValue(i), elementType), i);
                return result;
            }
            return Convert.ChangeType(value, underlying, Globalization.CultureInfo.InvariantCulture);
        }
    }
}
