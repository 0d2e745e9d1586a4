namespace Vellalor.digiTICKET.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Contains methods to assist in <see cref="Enum"/> helper for the belsaTro applications.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Gets the names of <see cref="Enum"/> of the given type.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <returns>Array of strings containing the names of the <see cref="Enum"/> values.</returns>
        public static string[] GetNames<T>() where T : struct, IConvertible
        {
            // The constraint does not limit T to enums. Enum.GetNames throws ArgumentException for
            // any other struct, and the same holds for the other members here.
            return Enum.GetNames(typeof(T));
        }

        /// <summary>
        /// Gets the values of <see cref="Enum"/> of the given type.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <returns>Array of typed values.</returns>
        public static T[] GetValues<T>() where T : struct, IConvertible
        {
            // Aliases are included, so two names with one value yield that value twice. The values
            // come sorted by their unsigned magnitude.
            return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>
        /// Parses the string value to a <see cref="Enum"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="value">String to parse.</param>
        /// <returns><see cref="Enum"/> value from the string representation.</returns>
        public static T Parse<T>(string value) where T : struct, IConvertible
        {
            return Parse<T>(value, false);
        }
        
        /// <summary>
        /// Parses the string value to a <see cref="Enum"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="value">String to parse.</param>
        /// <param name="ignoreCase">Whether case is considered when parsing the string value.</param>
        /// <returns><see cref="Enum"/> value from the string representation.</returns>
        public static T Parse<T>(string value, bool ignoreCase) where T : struct, IConvertible
        {
            // Enum.Parse throws ArgumentNullException for null and ArgumentException for an
            // unknown name. Numeric strings are accepted even when no member has that value, e.g.
            // "42" gives (T)42. Comma-separated names are combined as flags.
            return (T)Enum.Parse(typeof(T), value, ignoreCase);
        }

        /// <summary>
        /// Parses the string value to a <see cref="Enum"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="value">String to parse.</param>
        /// <returns><see cref="Enum"/> value from the string representation.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="value"/> is null.</exception>
        public static T Parse<T>(object value) where T : struct, IConvertible
        {
            return Parse<T>(value, false);
        }
        
        /// <summary>
        /// Parses the string value to a <see cref="Enum"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="value">String to parse.</param>
        /// <param name="ignoreCase">Whether case is considered when parsing the string value.</param>
        /// <returns><see cref="Enum"/> value from the string representation.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="value"/> is null.</exception>
        public static T Parse<T>(object value, bool ignoreCase) where T : struct, IConvertible
        {
            // Checked here because value.ToString() below would otherwise throw
            // NullReferenceException.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Parsing goes through ToString, so both a boxed member and a boxed number work, e.g.
            // a boxed int 3 becomes "3" and then (T)3.
            return (T)Enum.Parse(typeof(T), value.ToString(), ignoreCase);
        }

        /// <summary>
        /// Tries to parse a string to an <see cref="Enum"/> value.  If the string is not an actual <see cref="Enum"/>
        /// value, then the given default value will be used.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="value">String representation of an <see cref="Enum"/> value.</param>
        /// <param name="defaultValue">Default value if the string is not an <see cref="Enum"/> value.</param>
        /// <returns>
        /// If the string parses succesfuly, it will be the <see cref="Enum"/> value the string represents.  If the
        /// string is not an <see cref="Enum"/> value, then the default value will be returned. 
        /// </returns>
        public static T Parse<T>(string value, T defaultValue) where T : struct, IConvertible
        {
            return Parse<T>(value, defaultValue, false);
        }

        /// <summary>
        /// Tries to parse a string to an <see cref="Enum"/> value.  If the string is not an actual <see cref="Enum"/>
        /// value, then the given default value will be used.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="value">String representation of an <see cref="Enum"/> value.</param>
        /// <param name="defaultValue">Default value if the string is not an <see cref="Enum"/> value.</param>
        /// <param name="ignoreCase">Whether case is considered when parsing the string value.</param>
        /// <returns>
        /// If the string parses succesfuly, it will be the <see cref="Enum"/> value the string represents.  If the
        /// string is not an <see cref="Enum"/> value, then the default value will be returned. 
        /// </returns>
        public static T Parse<T>(string value, T defaultValue, bool ignoreCase) where T : struct, IConvertible
        {
            T result;

            // Enum.TryParse does not throw on null or unknown names, so any such failure falls
            // back to defaultValue. An undefined numeric string still parses, so the default is
            // not used for it.
            if (!TryParse(value, ignoreCase, out result))
            {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Tries to parse a string to an <see cref="Enum"/> value.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="value">String representation of an <see cref="Enum"/> value.</param>
        /// <param name="result">Output result of the parsed values..</param>
        /// <returns><see langword="true"/> if the string represents an <see cref="Enum"/> value;  Otherwise,
        /// <see langword="false"/>.</returns>
        public static bool TryParse<T>(string value, out T result) where T : struct, IConvertible
        {
            return Enum.TryParse<T>(value, out result);
        }

        /// <summary>
        /// Tries to parse a string to an <see cref="Enum"/> value.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="value">String representation of an <see cref="Enum"/> value.</param>
        /// <param name="result">Output result of the parsed values..</param>
        /// <param name="ignoreCase">Whether case is considered when parsing the string value.</param>
        /// <returns><see langword="true"/> if the string represents an <see cref="Enum"/> value;  Otherwise,
        /// <see langword="false"/>.</returns>
        public static bool TryParse<T>(string value, bool ignoreCase, out T result) where T : struct, IConvertible
        {
            return Enum.TryParse<T>(value, ignoreCase, out result);
        }

        /// <summary>
        /// Checks for the existence of a given flag within a <see cref="Enum"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="source">The <see cref="Enum"/> source to check for the flag.</param>
        /// <param name="value">The flag to look for in the <paramref name="source"/>.</param>
        /// <returns><see langword="true"/> if the <paramref name="value"/> is set in the <paramref name="source"/>;
        ///  Otherwise, <see langword="false"/>.</returns>
        public static bool IsFlagSet<T>(T source, T value) where T : struct, IConvertible
        {
            // Only these six underlying types are handled; byte and sbyte enums reach the
            // NotSupportedException below.
            Type undT = Enum.GetUnderlyingType(typeof(T));
            if (undT == typeof(short))
            {
                // The runtime allows unboxing a boxed enum straight to its underlying primitive,
                // which is why the double cast works without any conversion.
                var val = (short)(object)value;
                // Every bit of value must be present in source. With source 0110, value 0010 gives
                // true, while value 0011 gives false because 0010 is not 0011. A zero value is
                // always reported as set.
                return (((short)(object)source) & val) == val;
            }

            if (undT == typeof(ushort))
            {
                var val = (ushort)(object)value;
                return (((ushort)(object)source) & val) == val;
            }

            if (undT == typeof(int))
            {
                var val = (int)(object)value;
                return (((int)(object)source) & val) == val;
            }

            if (undT == typeof(uint))
            {
                var val = (uint)(object)value;
                return (((uint)(object)source) & val) == val;
            }

            if (undT == typeof(long))
            {
                var val = (long)(object)value;
                return (((long)(object)source) & val) == val;
            }

            if (undT == typeof(ulong))
            {
                var val = (ulong)(object)value;
                return (((ulong)(object)source) & val) == val;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Checks for the existence of a given flag within a <see cref="Enum"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="source">The nullable <see cref="Enum"/> source to check for the flag.</param>
        /// <param name="value">The flag to look for in the <paramref name="source"/>.</param>
        /// <returns><see langword="true"/> if the <paramref name="value"/> is set in the <paramref name="source"/>;
        /// Otherwise, <see langword="false"/>.</returns>
        public static bool IsFlagSet<T>(T? source, T value) where T : struct, IConvertible
        {
            // A null source never has any flag set, not even zero.
            return source.HasValue && IsFlagSet(source.Value, value);
        }

        /// <summary>
        /// Adds a flag to an existing <see cref="Enum"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="source">The <see cref="Enum"/> source to add the flag to.</param>
        /// <param name="value">The value to add as a flag to the <paramref name="source"/>.</param>
        /// <returns><paramref name="source"/> including the <paramref name="value"/> flag.</returns>
        /// <exception cref="NotSupportedException">Thrown if the <paramref name="source"/> <see cref="Enum"/>
        /// is not of a supported underlying type that may contains flags.</exception>
        public static T AddFlag<T>(T source, T value) where T : struct, IConvertible
        {
            Type enumType = Enum.GetUnderlyingType(typeof(T));
            if (enumType == typeof(short))
            {
                // The | on short operands yields an int, so the result is cast back to short
                // before boxing; the boxed type must match the underlying type for the unbox to T
                // to succeed. E.g. 0100 | 0001 gives 0101.
                return (T)(object)(short)(source.ToInt16(null) | value.ToInt16(null));
            }

            if (enumType == typeof(ushort))
            {
                return (T)(object)(ushort)(source.ToUInt16(null) | value.ToUInt16(null));
            }

            if (enumType == typeof(int))
            {
                // int, uint, long and ulong are not widened by |, so no cast back is needed.
                return (T)(object)(source.ToInt32(null) | value.ToInt32(null));
            }

            if (enumType == typeof(uint))
            {
                return (T)(object)(source.ToUInt32(null) | value.ToUInt32(null));
            }

            if (enumType == typeof(long))
            {
                return (T)(object)(source.ToInt64(null) | value.ToInt64(null));
            }

            if (enumType == typeof(ulong))
            {
                return (T)(object)(source.ToUInt64(null) | value.ToUInt64(null));
            }

            // Also reached for byte and sbyte enums.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds a flag to an existing <see cref="Enum"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="source">The nullable <see cref="Enum"/> source to add the flag to.</param>
        /// <param name="value">The value to add as a flag to the <paramref name="source"/>.</param>
        /// <returns><paramref name="source"/> including the <paramref name="value"/> flag; Or
        /// <paramref name="value"/> if <paramref name="source"/> is <see langword="null"/>.</returns>
        /// <exception cref="NotSupportedException">Thrown if the <paramref name="source"/> <see cref="Enum"/>
        /// is not of a supported underlying type that may contains flags.</exception>
        public static T AddFlag<T>(T? source, T value) where T : struct, IConvertible
        {
            // A null source yields value alone, as if the flag were added to an empty set.
            return source.HasValue ? AddFlag<T>(source.Value, value) : value;
        }

        /// <summary>
        /// Removes the given flag from a <see cref="Enum"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="source">The <see cref="Enum"/> source to remove the flag to.</param>
        /// <param name="value">The value of the flag to remove from the <paramref name="source"/>.</param>
        /// <returns><paramref name="source"/> without the <paramref name="value"/> flag.</returns>
        /// <exception cref="NotSupportedException">Thrown if the <paramref name="source"/> <see cref="Enum"/>
        /// is not of a supported underlying type that may contains flags.</exception>
        public static T RemoveFlag<T>(T source, T value) where T : struct, IConvertible
        {
            Type enumType = Enum.GetUnderlyingType(typeof(T));
            if (enumType == typeof(short))
            {
                // The ~ widens the short to int, and the cast after & brings it back. E.g. source
                // 0111 with value 0010 gives 0101. Removing a flag that is not set leaves source
                // unchanged.
                return (T)(object)(short)(source.ToInt16(null) & ~value.ToInt16(null));
            }

            if (enumType == typeof(ushort))
            {
                return (T)(object)(ushort)(source.ToUInt16(null) & ~value.ToUInt16(null));
            }

            if (enumType == typeof(int))
            {
                return (T)(object)(source.ToInt32(null) & ~value.ToInt32(null));
            }

            if (enumType == typeof(uint))
            {
                return (T)(object)(source.ToUInt32(null) & ~value.ToUInt32(null));
            }

            if (enumType == typeof(long))
            {
                return (T)(object)(source.ToInt64(null) & ~value.ToInt64(null));
            }

            if (enumType == typeof(ulong))
            {
                return (T)(object)(source.ToUInt64(null) & ~value.ToUInt64(null));
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes the given flag from a <see cref="Enum"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <see cref="Enum"/>.</typeparam>
        /// <param name="source">The nullable <see cref="Enum"/> source to remove the flag to.</param>
        /// <param name="value">The value of the flag to remove from the <paramref name="source"/>.</param>
        /// <returns><paramref name="source"/> without the <paramref name="value"/> flag; Or
        /// <see langword="null"/> if <paramref name="source"/> is <see langword="null"/>.</returns>
        /// <exception cref="NotSupportedException">Thrown if the <paramref name="source"/> <see cref="Enum"/>
        /// is not of a supported underlying type that may contains flags.</exception>
        public static T? RemoveFlag<T>(T? source, T value) where T : struct, IConvertible
        {
            // Unlike AddFlag, a null source stays null instead of becoming value.
            return source.HasValue ? RemoveFlag(source.Value, value) : (T?)null;
        }

        /// <summary>
        /// Gets a dictionary of (flag -> description) representing values and descriptions of an
        /// <see cref="Enum"/> type.
        /// </summary>
        /// <param name="enumType">Type of the <see cref="Enum"/> for which to get a dictionary of
        /// (flag -> description) representatation.</param>
        /// <returns>Dictionary of (flag -> description) representatation of the <see cref="Enum"/> type.</returns>
        public static IEnumerable<KeyValuePair<Enum, string>> GetValuesWithDescriptions(Type enumType)
        {
            // The public overload always nulls the descriptions of members marked
            // [Browsable(false)].
            return GetValuesWithDescriptions(enumType, true);
        }

        /// <summary>
        /// Gets a dictionary of (flag -> description) representing values and descriptions of an
        /// <see cref="Enum"/> type.
        /// </summary>
        /// <param name="enumType">Type of the <see cref="Enum"/> for which to get a dictionary of
        /// (flag -> description) representatation.</param>
        /// <param name="makeNonBrowsableMembersDescriptionsNull">Indicates if non-browsable member descriptions should
        /// be nulled out.</param>
        /// <returns>Dictionary of (flag -> description) representatation of the <see cref="Enum"/> type.</returns>
        private static IEnumerable<KeyValuePair<Enum, string>> GetValuesWithDescriptions(
            Type enumType, bool makeNonBrowsableMembersDescriptionsNull)
        {
            List<KeyValuePair<Enum, string>> valuesWithDescriptions = new List<KeyValuePair<Enum, string>>();

            // Get the Description attribute value for the enum value.
            FieldInfo[] fields = enumType.GetFields(BindingFlags.Static | BindingFlags.Public);
            // The public static fields of an enum type are exactly its named members; the instance
            // field holding the value is left out. Reflection does not guarantee the order of
            // GetFields, so the order of the result should not be relied on.
            foreach (var field in fields)
            {
                // Parsing by name gives each member its own value. Aliases produce separate
                // entries with equal keys, so the result is a list that may hold duplicate keys.
                Enum value = (Enum)Enum.Parse(enumType, field.Name, false);
                DescriptionAttribute descriptionAttribute = field.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>().FirstOrDefault();
                // Without a DescriptionAttribute, the member name is used.
                string description = descriptionAttribute != null ? descriptionAttribute.Description : field.Name;
                
                // Make sure the item is browsable.
                if (makeNonBrowsableMembersDescriptionsNull)
                {
                    BrowsableAttribute browsable = field.GetCustomAttributes(typeof(BrowsableAttribute), false).Cast<BrowsableAttribute>().FirstOrDefault();
                    // Only an explicit [Browsable(false)] nulls the description; the entry is
                    // still returned, with a null value.
                    if (browsable != null && !browsable.Browsable)
                    {
                        description = null;
                    }
                }

                valuesWithDescriptions.Add(new KeyValuePair<Enum, string>(value, description));
            }

            // Built eagerly, so reflection and parse errors surface at the call rather than during
            // enumeration.
            return valuesWithDescriptions;
        }
    }
}
