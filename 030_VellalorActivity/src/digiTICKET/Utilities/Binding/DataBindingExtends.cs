/*
 * Extension methods that read or write through an IDataBinding against an object passed in on each
 * call instead of the binding's own Source. The Try methods do the work. They make sure the
 * binding knows its SourceType, go through the binding's Path with the normal or safe accessor,
 * and apply the binding's converter: Convert with typeof(T) after reading, ConvertBack with
 * TargetType before writing. The non-Try methods call these and turn a false result into an
 * InvalidOperationException naming the path.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;
namespace Vellalor.digiTICKET.Utilities.Binding
{
    
    public static class DataBindingExtends
    {
        public static object GetValue([NotNull]this IDataBinding source, object bindingSource)
        {
            object value;
            
            // With value typed object, this resolves to TryGetValue<object>. The converter is
            // therefore asked for typeof(object), and any non-null result passes the type check.
            if (!source.TryGetValue(bindingSource, out value)) {
                throw new InvalidOperationException("Unable to get value at data path '" + source.Path.Path + "'");
            }

            return value;
        }

        public static object GetValueSafe([NotNull]this IDataBinding source, object bindingSource)
        {
            object value;
            
            if (!source.TryGetValueSafe(bindingSource, out value)) {
                throw new InvalidOperationException("Unable to safely get value at data path '" + source.Path.Path + "'");
            }

            return value;
        }

        public static void SetValue([NotNull]this IDataBinding source, object bindingSource, object value)
        {
            if (!source.TrySetValue(bindingSource, value)) {
                throw new InvalidOperationException("Unable to set value at data path '" + source.Path.Path + "'");
            }
        }

        public static void SetValueSafe([NotNull]this IDataBinding source, object bindingSource, object value)
        {
            if (!source.TrySetValueSafe(bindingSource, value)) {
                throw new InvalidOperationException("Unable to safely set value at data path '" + source.Path.Path + "'");
            }
        }

        public static bool TryGetValue<T>([NotNull]this IDataBinding source, object bindingSource, out T result)
        {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            if (bindingSource == null) {
                throw new ArgumentNullException("bindingSource");
            }

            if (source.SourceType == null) {
                // If SourceType is not set we can force it by setting Source.
                source.Source = bindingSource;
                // The second assignment clears Source again. The lookup below passes bindingSource
                // to Path directly rather than relying on Source.
                source.Source = null;
            }

            bool success = false;
            result = default(T);

            object value;
            
            if (source.Path.TryGetValue(bindingSource, out value)) {
                value = source.Converter != null ? source.Converter.Convert(value, typeof(T), source.ConverterParameter, source.Culture) : value;

                // A converted value of the wrong type gives false with result left at default(T),
                // e.g. T string with a converted value of 5.
                if (value is T || (value == null && typeof(T).CanBeNull())) {
                    result = (T)value;
                    success = true;
                }
            }

            return success;
        }

        public static bool TryGetValueSafe<T>([NotNull]this IDataBinding source, object bindingSource, out T result)
        {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            if (bindingSource == null) {
                throw new ArgumentNullException("bindingSource");
            }

            if (source.SourceType == null) {
                // If SourceType is not set we can force it by setting Source.
                source.Source = bindingSource;
                source.Source = null;
            }

            bool success = false;
            result = default(T);

            object value;
            
            if (source.Path.TryGetValueSafe(bindingSource, out value)) {
                value = source.Converter != null ? source.Converter.Convert(value, typeof(T), source.ConverterParameter, source.Culture) : value;

                if (value is T || (value == null && typeof(T).CanBeNull())) {
                    result = (T)value;
                    success = true;
                }
            }

            return success;
        }

        public static bool TrySetValue([NotNull]this IDataBinding source, object bindingSource, object value)
        {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            if (bindingSource == null) {
                throw new ArgumentNullException("bindingSource");
            }

            if (source.SourceType == null) {
                // If SourceType is not set we can force it by setting Source.
                source.Source = bindingSource;
                source.Source = null;
            }

            // ConvertBack targets the path's TargetType, so the result can be checked against that
            // type on the next line.
            var val = source.Converter != null ? source.Converter.ConvertBack(value, source.TargetType, source.ConverterParameter, source.Culture) : value;

            // && short-circuits, so the path is never written when the converted value doesn't fit
            // TargetType.
            return source.TargetType.IsAssignableFromInstance(val) && source.Path.TrySetValue(bindingSource, val);
        }

        /// <summary>
        ///     Determines whether the System.Type is assignable from an object instance
        ///     with typecasting support for value types.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="value">The object instance to test.</param>
        /// <returns>
        ///     True if the source is assignable from the provided object instance,
        ///     otherwise false.
        /// </returns>
        public static bool IsAssignableFromInstance([NotNull]this Type source, [CanBeNull]object value)
        {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            // IsInstanceOfType does no conversion. A boxed long tested against typeof(int) gives
            // false, while a string tested against typeof(object) gives true.
            return value == null ? source.CanBeNull() : source.IsInstanceOfType(value);
        }

        public static bool TrySetValueSafe([NotNull]this IDataBinding source, object bindingSource, object value)
        {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            if (bindingSource == null) {
                throw new ArgumentNullException("bindingSource");
            }

            if (source.SourceType == null) {
                // If SourceType is not set we can force it by setting Source.
                source.Source = bindingSource;
                source.Source = null;
            }

            // Same order as TrySetValue, but with the path's safe setter.
            var val = source.Converter != null ? source.Converter.ConvertBack(value, source.TargetType, source.ConverterParameter, source.Culture) : value;

            return source.TargetType.IsAssignableFromInstance(val) && source.Path.TrySetValueSafe(bindingSource, val);
        }
    }
}
