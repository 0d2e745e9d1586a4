using System;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;

namespace Vellalor.digiTICKET.Utilities.Binding
{
    /// <summary>
    /// Reads and writes through an IDataBinding against an explicit source object rather than the
    /// binding's own Source.
    /// </summary>
    public static class DataBindingExtends
    {
        public static void SetValue([NotNull] this IDataBinding source, object bindingSource, object value)
        {
            if (!source.TrySetValue(bindingSource, value))
                throw new InvalidOperationException("Unable to set value at data path '" + source.Path.Path + "'");
        }

        public static bool TryGetValue<T>([NotNull] this IDataBinding source, object bindingSource, out T result)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (bindingSource == null)
                throw new ArgumentNullException("bindingSource");
            // Setting and then clearing Source pushes the source's type into the binding; the
            // second assignment leaves SourceType as it was.
            if (source.SourceType == null)
            {
                source.Source = bindingSource;
                source.Source = null;
            }
            result = default(T);
            object value;
            if (!source.Path.TryGetValue(bindingSource, out value))
                return false;
            value = source.Converter != null ? source.Converter.Convert(value, typeof(T), source.ConverterParameter, source.Culture) : value;
            // A null value succeeds only when T accepts null.
            if (!(value is T) && !(value == null && typeof(T).CanBeNull()))
                return false;
            result = (T)value;
            return true;
        }

        /// <summary>
        /// The value is converted back first and then type-checked; if the check fails, the path
        /// is not written and the method returns false.
        /// </summary>
        public static bool TrySetValue([NotNull] this IDataBinding source, object bindingSource, object value)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (bindingSource == null)
                throw new ArgumentNullException("bindingSource");
            if (source.SourceType == null)
            {
                source.Source = bindingSource;
                source.Source = null;
            }
            var val = source.Converter != null ? source.Converter.ConvertBack(value, source.TargetType, source.ConverterParameter, source.Culture) : value;
            return source.TargetType.IsAssignableFromInstance(val) && source.Path.TrySetValue(bindingSource, val);
        }
    }
}
