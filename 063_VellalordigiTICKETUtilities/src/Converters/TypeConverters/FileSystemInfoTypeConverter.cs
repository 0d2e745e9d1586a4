/*
 * Converts FileSystemInfo types to and from their full path strings, reporting success by a
 * non-null result.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    internal static class FileSystemInfoTypeConverter
    {
        #region Methods

        internal static bool TryConvertFrom<T>(ITypeDescriptorContext context, CultureInfo culture, T value, out string result)
            where T : FileSystemInfo
        {
            result = null;

            if (value != null)
                result = value.FullName;

            return (result != null);
        }

        internal static bool TryConvertTo<T>(ITypeDescriptorContext context, CultureInfo culture, string value, out T result)
            where T : FileSystemInfo
        {
            result = default(T);

            if (!String.IsNullOrEmpty(value))
            {
                // Looks up a public constructor taking a single string; a type without one, or a
                // null or empty path, yields false.
                ConstructorInfo constructorInfo = typeof(T).GetConstructor(new[] { typeof(String) });

                if (constructorInfo != default(ConstructorInfo))
                {
                    try
                    {
                        // Reflection wraps exceptions thrown inside the constructor in
                        // TargetInvocationException, so those become a false return; other
                        // exceptions are not caught.
                        result = (T)constructorInfo.Invoke(new Object[] { value });
                    }
                    catch (TargetInvocationException)
                    {
                        result = default(T);
                    }
                }
            }

            return (result != null);
        }

        #endregion
    }
}
