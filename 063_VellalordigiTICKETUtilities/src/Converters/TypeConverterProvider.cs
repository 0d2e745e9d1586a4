/*
 * Supplies a System.ComponentModel TypeConverter for a requested type: the handler overrides give
 * string converters for bool, the integer types, decimal, double, float, Guid, DateTime, TimeSpan,
 * byte arrays, enums, nullables and IXmlConvertable types. TryGetHandler first asks the base
 * lookup, then falls back to a TypeConverterAttribute on the type and passes that converter to
 * Add, all under SyncRoot. Each nested converter pairs TryConvertFrom (value to text) with
 * TryConvertTo (text to value) and reports a failed parse as false with a default result; where
 * they catch an exception, they pass it to ExceptionHandler with Ignore importance. The generic
 * converters are closed over the requested type by reflection, and NullableConverter finds its
 * inner converter through the shared Default instance. The file also declares converters that
 * treat text starting with '<' and ending with '>' as serialized XML and all other text as plain
 * text.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Helpers;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Utilities.Converters
{
    /// <summary>
    /// Provides handlers for <see cref="System.ComponentModel.TypeConverter"/>.
    /// </summary>
    internal class TypeConverterProvider : CachedTypeHandlerSelector<TypeConverter>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="TypeConverterProvider"/> class.
        /// </summary>
        public TypeConverterProvider()
        {
        }

        /// <summary>
        /// Types beyond the fixed handlers that this provider claims; GetOtherSupportedTypeHandler
        /// has a branch only for IXmlConvertable, so any other type listed here would reach its
        /// NotSupportedException.
        /// </summary>
        private Type[] _OtherSupportedTypes = new[]
        {
            typeof(IXmlConvertable),
        };

        /// <summary>
        /// Shared instance; every NullableConverter&lt;T&gt; resolves its inner converter through
        /// this object, so the nullable path uses this provider's handlers whichever code created
        /// the nullable converter.
        /// </summary>
        public static readonly TypeConverterProvider Default = new TypeConverterProvider();

        #region Overrides of CachedTypeHandlerSelector<TypeConverter>

        #region Handlers

        /// <summary>
        /// Gets a handler for a <see cref="bool"/>.
        /// </summary>
        protected override TypeConverter BooleanHandler
        {
            // Each handler getter builds a new converter on every read; none of them keeps an
            // instance in a field.
            get { return new BooleanConverter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="byte"/>.
        /// </summary>
        protected override TypeConverter ByteHandler
        {
            get { return new ByteConverter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="byte"/>[].
        /// </summary>
        protected override TypeConverter ByteArrayHandler
        {
            // Byte arrays map to Base64 text; BinaryHexConverter below is the hex alternative, and
            // no handler in this class returns it.
            get { return new Base64Converter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="DateTime"/>.
        /// </summary>
        protected override TypeConverter DateTimeHandler
        {
            get { return new DateTimeConverter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="decimal"/>.
        /// </summary>
        protected override TypeConverter DecimalHandler
        {
            get { return new DecimalConverter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="double"/>.
        /// </summary>
        protected override TypeConverter DoubleHandler
        {
            get { return new DoubleConverter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="float"/>.
        /// </summary>
        protected override TypeConverter FloatHandler
        {
            get { return new FloatConverter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="Guid"/>.
        /// </summary>
        protected override TypeConverter GuidHandler
        {
            // Guid text is written in the 32-digit "N" form, and the reader rejects anything
            // shorter than that.
            get { return new GuidConverter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="short"/>.
        /// </summary>
        protected override TypeConverter Int16Handler
        {
            get { return new Int16Converter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="int"/>.
        /// </summary>
        protected override TypeConverter Int32Handler
        {
            // The integer converters write with the invariant culture, so 1234567 becomes
            // "1234567" with no group separators.
            get { return new Int32Converter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="long"/>.
        /// </summary>
        protected override TypeConverter Int64Handler
        {
            get { return new Int64Converter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="string"/>.
        /// </summary>
        protected override TypeConverter StringHandler
        {
            get { return new StringConverter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="TimeSpan"/>.
        /// </summary>
        protected override TypeConverter TimeSpanHandler
        {
            get { return new TimeSpanConverter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="ushort"/>.
        /// </summary>
        protected override TypeConverter UnsignedInt16Handler
        {
            get { return new UnsignedInt16Converter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="uint"/>.
        /// </summary>
        protected override TypeConverter UnsignedInt32Handler
        {
            get { return new UnsignedInt32Converter(); }
        }

        /// <summary>
        /// Gets a handler for a <see cref="ulong"/>.
        /// </summary>
        protected override TypeConverter UnsignedInt64Handler
        {
            get { return new UnsignedInt64Converter(); }
        }

        #endregion

        /// <summary>
        /// Gets a collection of types that may be supported, but are not actually implemented in <see cref="GetOtherSupportedTypeHandler"/>, but will be put in the base cache if <see cref="GetOtherSupportedTypeHandler"/> returns a value.
        /// </summary>
        protected override Type[] OtherSupportedTypes
        {
            get { return (_OtherSupportedTypes); }
        }

        /// <summary>
        /// Looks up a converter for value. A hit in the base lookup wins. Otherwise a
        /// TypeConverterAttribute on the type supplies one, which is handed to Add. If neither
        /// gives a converter, false is returned.
        /// </summary>
        public override bool TryGetHandler(Type value, out TypeConverter result)
        {
            bool rtn = true;
            // The check and the Add run under one lock, so two calls of this method for the same
            // attributed type cannot both miss the base lookup and both create and add a
            // converter.
            lock (SyncRoot)
            {
                if (!base.TryGetHandler(value, out result))
                {
                    TypeConverterAttribute customTypeConverter;
                    // The converter comes from the attribute on the type itself through
                    // CreateTypeConverter. A type with no such attribute falls to the else branch.
                    if (ExtensionMethods.TryGetCustomAttribute(value, out customTypeConverter))
                    {
                        result = customTypeConverter.CreateTypeConverter();
                        // The attribute's converter is registered under the same Type key the base
                        // lookup was asked for.
                        Add(value, result);
                    }
                    else
                    {
                        // rtn starts true and only this branch clears it; result then holds
                        // whatever the base lookup left in it.
                        rtn = false;
                    }
                }
            }
            
            return (rtn);
        }

        /// <summary>
        /// Flags enums get a converter that writes and reads the numeric value instead of member
        /// names, closed over the enum type by CreateGeneric.
        /// </summary>
        protected override TypeConverter GetFlagsEnumHandler(Type enumType)
        {
            return (CreateGeneric(enumType, typeof(FlagsEnumConverter<>)));
        }

        /// <summary>
        /// Plain enums get a converter closed over the enum type; it writes member names and parses
        /// names without regard to case.
        /// </summary>
        protected override TypeConverter GetEnumHandler(Type enumType)
        {
            return (CreateGeneric(enumType, typeof(EnumConverter<>)));
        }

        /// <summary>
        /// baseType becomes the T of NullableConverter&lt;T&gt;, so it must be a value type;
        /// MakeGenericType throws ArgumentException when the struct constraint is not met.
        /// </summary>
        protected override TypeConverter GetNullableHandler(Type baseType)
        {
            return (CreateGeneric(baseType, typeof(NullableConverter<>)));
        }

        protected override TypeConverter GetOtherSupportedTypeHandler(Type type)
        {
            TypeConverter converter;
            // IsAssignableFrom accepts the interface itself and any class or struct implementing
            // it, and each of these meets the IXmlConvertable constraint of
            // XmlConvertableConverter<T>.
            if (typeof (IXmlConvertable).IsAssignableFrom(type))
            {
                converter = (TypeConverter)Activator.CreateInstance(typeof (XmlConvertableConverter<>).MakeGenericType(type));
            }
            else
            {
                // Any type other than an IXmlConvertable one throws here instead of returning
                // null.
                throw new NotSupportedException();
            }

            return (converter);
        }

        private static TypeConverter CreateGeneric(Type type, Type converterTypeDefinition)
        {
            // For example, EnumConverter<> closed over an enum E gives EnumConverter<E>; Activator
            // then calls its parameterless constructor, and the new object is cast to
            // TypeConverter.
            Type closedType = converterTypeDefinition.MakeGenericType(type);
            return ((TypeConverter) Activator.CreateInstance(closedType));
        }

        #endregion
        

        #region Custom ConverterTypes

        private class BooleanConverter : CustomTypeConverter<bool>
        {
            #region Overrides of CustomTypeConverter<bool>

            public override bool TryConvertFrom(bool value, out string result)
            {
                // bool.ToString gives "True" or "False"; lower-casing yields "true" or "false",
                // which bool.TryParse reads back.
                result = value.ToString().ToLowerInvariant();
                return (true);
            }

            public override bool TryConvertTo(string value, out bool result)
            {
                bool rtn = false;
                result = false;

                // Null and empty text fail, with result false.
                if (!string.IsNullOrEmpty(value))
                {
                    switch (value)
                    {
                        // Digits are accepted as well as words: "0" succeeds as false and "1" as
                        // true. Any other text, such as "yes" or "2", goes to bool.TryParse, which
                        // fails for it.
                        case "0":
                            rtn = true;
                            break;

                        case "1":
                            result = true;
                            rtn = true;
                            break;

                        default:
                            rtn = bool.TryParse(value, out result);
                            break;
                    }
                }
                
                return (rtn);
            }

            #endregion
        }

        private class ByteConverter : CustomTypeConverter<byte>
        {
            #region Overrides of CustomTypeConverter<byte>

            public override bool TryConvertFrom(byte value, out string result)
            {
                result = value.ToString(CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out byte result)
            {
                bool rtn;
                // Empty text is rejected before parsing; byte.TryParse also fails for values
                // outside 0 to 255, such as "256".
                if (!string.IsNullOrEmpty(value))
                {
                    rtn = byte.TryParse(value, out result);
                }
                else
                {
                    result = 0;
                    rtn = false;
                }

                return (rtn);
            }

            #endregion
        }

        private class Base64Converter : CustomTypeConverter<byte[]>
        {
            /// <summary>
            /// Keeps null apart from empty: a null array fails with null text, while an empty array
            /// succeeds with an empty string.
            /// </summary>
            public override bool TryConvertFrom(byte[] value, out string result)
            {
                bool rtn;
                if (value == null)
                {
                    result = null;
                    rtn = false;
                }
                else if (value.Length == 0)
                {
                    result = string.Empty;
                    rtn = true;
                }
                else
                {
                    // Each 3 input bytes become 4 characters, padded with '=' at the end, so 5
                    // bytes give 8 characters.
                    result = Convert.ToBase64String(value, 0, value.Length);
                    rtn = true;
                }
                return (rtn);
            }

            public override bool TryConvertTo(string value, out byte[] result)
            {
                if (value == null)
                {
                    result = null;
                }
                else if (value.Length == 0)
                {
                    // An empty string becomes a zero-length array, not null, so the final null
                    // test treats it as success.
                    result = new byte[0];
                }
                else
                {
                    // Bad Base64 text is passed to ExceptionHandler with Ignore importance and
                    // becomes a false return.
                    try
                    {
                        result = Convert.FromBase64String(value);
                    }
                    catch (Exception ex)
                    {
                        result = null;
                        ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
                    }
                }
                // Null input and bad Base64 text return false; empty input gives a zero-length
                // array and succeeds.
                return (result != null);
            }

            private static int CalculateOutputLength(int inputLength, bool insertLineBreaks)
            {
                // Whole 3-byte groups give 4 characters each, and any remainder adds one more
                // padded group of 4. For 7 bytes: 7 / 3 = 2 groups give 8, and 7 % 3 = 1 adds 4,
                // for 12.
                int outputLength = inputLength / 3 * 4;
                outputLength += inputLength % 3 != 0 ? 4 : 0;
                // A zero length needs no line breaks, so the adjustment is skipped.
                if (outputLength != 0)
                {
                    if (insertLineBreaks)
                    {
                        // One two-character break goes between 76-character lines, with none after
                        // the last line. For 152 characters, 152 / 76 = 2, less 1 because the
                        // division is exact, gives 1 break and 154 in all. For 156 characters, the
                        // third line holds 4 characters, giving 2 breaks and 160 in all.
                        int lineBreaks = outputLength / 76;
                        if (outputLength % 76 == 0)
                        {
                            lineBreaks--;
                        }
                        outputLength += lineBreaks * 2;
                    }
                }
                return (outputLength);
            }
        }

        private class StringConverter : CustomTypeConverter<string>
        {
            #region Overrides of CustomTypeConverter<string>

            public override bool TryConvertFrom(string value, out string result)
            {
                // Both directions are the same identity mapping, so TryConvertFrom reuses
                // TryConvertTo.
                return (TryConvertTo(value, out result));
            }

            public override bool TryConvertTo(string value, out string result)
            {
                // Only null fails; an empty string passes through and succeeds.
                result = value;
                return (result != null);
            }

            #endregion
        }

        /// <summary>
        /// Hex counterpart of Base64Converter with the same null and empty rules. Both directions
        /// use HexHelper.TryParse overloads, and a false from either makes the result null and the
        /// return false.
        /// </summary>
        internal class BinaryHexConverter : CustomTypeConverter<byte[]>
        {
            #region Overrides of CustomTypeConverter<byte[]>

            public override bool TryConvertFrom(byte[] value, out string result)
            {
                if (value == null)
                {
                    result = null;
                }
                else if (value.Length == 0)
                {
                    result = string.Empty;
                }
                else if (!HexHelper.TryParse(value, out result))
                {
                    result = null;
                }

                return(result != null);
            }

            public override bool TryConvertTo(string value, out byte[] result)
            {
                if (value == null)
                {
                    result = null;
                }
                else if (value.Length == 0)
                {
                    result = new byte[0];
                }
                else if (!HexHelper.TryParse(value, out result))
                {
                    result = null;
                }
                return (result != null);
            }

            #endregion
        }

        private class DateTimeConverter : CustomTypeConverter<DateTime>
        {
            #region Overrides of CustomTypeConverter<DateTime>

            private const int MIN_CHAR_LENGTH = 8;

            public override bool TryConvertFrom(DateTime value, out string result)
            {
                // Writes the date, a literal T, 24-hour time and three fraction digits, with no
                // offset or Kind marker. Ticks below a millisecond are dropped, so a round trip
                // can give back a slightly earlier value.
                result = value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out DateTime result)
            {
                bool rtn;
                // Text shorter than MIN_CHAR_LENGTH, null included, fails with DateTime.MinValue
                // before any parsing.
                if (value != null && value.Length >= MIN_CHAR_LENGTH)
                {
                    // The parse is not tied to the pattern written above; DateTime.TryParse uses
                    // the current culture's rules and accepts other layouts too.
                    rtn = DateTime.TryParse(value, out result);
                }
                else
                {
                    result = DateTime.MinValue;
                    rtn = false;
                }
                return (rtn);
            }

            #endregion
        }

        private class DecimalConverter : CustomTypeConverter<decimal>
        {
            #region Overrides of CustomTypeConverter<decimal>

            public override bool TryConvertFrom(decimal value, out string result)
            {
                result = value.ToString(CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out decimal result)
            {
                bool rtn;
                if (!string.IsNullOrEmpty(value))
                {
                    // NumberStyles.Number allows a sign, a decimal point and thousands separators
                    // but no exponent, so "1,234.5" parses to 1234.5 while "1e3" fails.
                    rtn = decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
                }
                else
                {
                    result = default(decimal);
                    rtn = false;
                }

                return (rtn);
            }
            #endregion
        }

        private class DoubleConverter : CustomTypeConverter<double>
        {
            #region Overrides of CustomTypeConverter<double>

            public override bool TryConvertFrom(double value, out string result)
            {
                // The "r" round-trip format writes enough digits for a parse to give back the same
                // double.
                result = value.ToString("r", CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out double result)
            {
                bool rtn;
                if (!string.IsNullOrEmpty(value))
                {
                    // Float allows a sign, decimal point, exponent and surrounding white space,
                    // and AllowThousands adds ',' groups, so "1,000.5" gives 1000.5 and "1.5e3"
                    // gives 1500.
                    rtn = double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
                }
                else
                {
                    result = 0.0;
                    rtn = false;
                }
                return (rtn);
            }

            #endregion
        }

        private class EnumConverter<TEnum> : CustomTypeConverter<TEnum> where TEnum : struct, IConvertible
        {
            #region Overrides of CustomTypeConverter<TEnum>

            public override bool TryConvertFrom(TEnum value, out string result)
            {
                // Enum.ToString writes the member name, a comma-separated list of names for a
                // combined value of a [Flags] enum, or the number when no name matches.
                result = value.ToString();
                return (true);
            }

            public override bool TryConvertTo(string value, out TEnum result)
            {
                bool rtn;
                if (!string.IsNullOrEmpty(value))
                {
                    // Parsing ignores case, so "red" and "RED" give the same member. Enum.TryParse
                    // also accepts numeric text, even a number with no defined member.
                    rtn = Enum.TryParse(value, true, out result);
                }
                else
                {
                    result = default(TEnum);
                    rtn = false;
                }

                return (rtn);
            }

            #endregion
        }

        /// <summary>
        /// Flags enums are written and read as the plain number of their underlying type, so
        /// members 1 and 4 together become "5", and "5" reads back to that combination.
        /// TryConvertTo does not accept member names.
        /// </summary>
        private class FlagsEnumConverter<TEnum> : EnumConverter<TEnum> where TEnum : struct, IConvertible
        {
            public override bool TryConvertFrom(TEnum value, out string result)
            {
                result = _EnumToStringDelegate.Invoke(value);
                return (true);
            }

            public override bool TryConvertTo(string value, out TEnum result)
            {
                return (_TryGetEnumValueDelegate.Invoke(value, out result));
            }

            /// <summary>
            /// Both delegates are built once per closed TEnum by the static initializers. An
            /// underlying type outside the six handled, such as byte or sbyte, raises
            /// NotSupportedException there, and the runtime reports it as a
            /// TypeInitializationException when the closed type is first used.
            /// </summary>
            private static readonly Func<TEnum, string> _EnumToStringDelegate = GetEnumToStringDelegate();
            private static readonly TryGetValueDelegate<string, TEnum> _TryGetEnumValueDelegate = GetTryGetValueDelegate();

            #region Handlers

            private static Func<TEnum, string> GetEnumToStringDelegate()
            {
                var underlyingType = Enum.GetUnderlyingType(typeof (TEnum));
                Func<TEnum, string> toStringDelegate;
                // Each branch calls the IConvertible method for the enum's own integer width, so a
                // ulong value above long.MaxValue is still written without overflow.
                if (underlyingType == typeof(short))
                {
                    toStringDelegate = x => x.ToInt16(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
                else if (underlyingType == typeof(ushort))
                {
                    toStringDelegate = x => x.ToUInt16(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
                else if (underlyingType == typeof(int))
                {
                    toStringDelegate = x => x.ToInt32(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
                else if (underlyingType == typeof(uint))
                {
                    toStringDelegate = x => x.ToUInt32(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
                else if (underlyingType == typeof(long))
                {
                    toStringDelegate = x => x.ToInt64(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
                else if (underlyingType == typeof(ulong))
                {
                    toStringDelegate = x => x.ToUInt64(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    throw new NotSupportedException();
                }

                return (toStringDelegate);
            }

            private static TryGetValueDelegate<string, TEnum> GetTryGetValueDelegate()
            {
                var underlyingType = Enum.GetUnderlyingType(typeof (TEnum));
                TryGetValueDelegate<string, TEnum> toValueDelegate;
                // Each reader parses into the enum's underlying type because unboxing with
                // (TEnum)(object) succeeds only when the boxed value already has that type; a
                // boxed int unboxed into a ushort-based enum would throw InvalidCastException.
                if (underlyingType == typeof(short))
                {
                    toValueDelegate = TryGetValueInt16;
                }
                else if (underlyingType == typeof(ushort))
                {
                    toValueDelegate = TryGetValueUInt16;
                }
                else if (underlyingType == typeof(int))
                {
                    toValueDelegate = TryGetValueInt32;
                }
                else if (underlyingType == typeof(uint))
                {
                    toValueDelegate = TryGetValueUInt32;
                }
                else if (underlyingType == typeof(long))
                {
                    toValueDelegate = TryGetValueInt64;
                }
                else if (underlyingType == typeof(ulong))
                {
                    toValueDelegate = TryGetValueUInt64;
                }
                else
                {
                    throw new NotSupportedException();
                }

                return (toValueDelegate);
            }

            private static bool TryGetValueUInt16(string key, out TEnum result)
            {
                bool rtn;
                ushort castedResult;
                if (ushort.TryParse(key, out castedResult))
                {
                    // Text out of range, such as "70000" for a ushort-based enum, fails in
                    // ushort.TryParse and gives default(TEnum).
                    result = (TEnum) (object) castedResult;
                    rtn = true;
                }
                else
                {
                    result = default(TEnum);
                    rtn = false;
                }

                return (rtn);
            }

            private static bool TryGetValueInt16(string key, out TEnum result)
            {
                bool rtn;
                short castedResult;
                if (short.TryParse(key, out castedResult))
                {
                    result = (TEnum)(object)castedResult;
                    rtn = true;
                }
                else
                {
                    result = default(TEnum);
                    rtn = false;
                }

                return (rtn);
            }

            private static bool TryGetValueUInt32(string key, out TEnum result)
            {
                bool rtn;
                uint castedResult;
                if (uint.TryParse(key, out castedResult))
                {
                    result = (TEnum)(object)castedResult;
                    rtn = true;
                }
                else
                {
                    result = default(TEnum);
                    rtn = false;
                }

                return (rtn);
            }

            private static bool TryGetValueInt32(string key, out TEnum result)
            {
                bool rtn;
                int castedResult;
                // Any int is accepted, even with bits that match no defined member.
                if (int.TryParse(key, out castedResult))
                {
                    result = (TEnum)(object)castedResult;
                    rtn = true;
                }
                else
                {
                    result = default(TEnum);
                    rtn = false;
                }

                return (rtn);
            }

            private static bool TryGetValueUInt64(string key, out TEnum result)
            {
                bool rtn;
                ulong castedResult;
                if (ulong.TryParse(key, out castedResult))
                {
                    result = (TEnum)(object)castedResult;
                    rtn = true;
                }
                else
                {
                    result = default(TEnum);
                    rtn = false;
                }

                return (rtn);
            }

            private static bool TryGetValueInt64(string key, out TEnum result)
            {
                bool rtn;
                long castedResult;
                if (long.TryParse(key, out castedResult))
                {
                    result = (TEnum)(object)castedResult;
                    rtn = true;
                }
                else
                {
                    result = default(TEnum);
                    rtn = false;
                }

                return (rtn);
            }
            #endregion
        }

        private class FloatConverter : CustomTypeConverter<float>
        {
            #region Overrides of CustomTypeConverter<float>

            public override bool TryConvertFrom(float value, out string result)
            {
                // Uses the round-trip format, like the double converter, so the text parses back
                // to the same float.
                result = value.ToString("r", CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out float result)
            {
                // There is no separate null or empty check here: float.TryParse returns false for
                // both and sets result to 0.
                return (float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result));
            }

            #endregion
        }

        private class GuidConverter : CustomTypeConverter<Guid>
        {
            private const int MIN_CHAR_LENGTH = 32;

            #region Overrides of CustomTypeConverter<Guid>

            public override bool TryConvertFrom(Guid value, out string result)
            {
                result = value.ToString("N");
                return (true);
            }

            public override bool TryConvertTo(string value, out Guid result)
            {
                bool rtn;
                if (value != null && value.Length >= MIN_CHAR_LENGTH)
                {
                    // Guid.TryParse also accepts the hyphenated, braced and parenthesised forms,
                    // all longer than 32 characters, so they pass the length check.
                    rtn = Guid.TryParse(value, out result);
                }
                else
                {
                    result = Guid.Empty;
                    rtn = false;
                }
                return (rtn);
            }

            #endregion
        }

        private class Int16Converter : CustomTypeConverter<short>
        {
            #region Overrides of CustomTypeConverter<short>

            private const int MIN_CHAR_LENGTH = 1;

            public override bool TryConvertFrom(short value, out string result)
            {
                result = value.ToString(CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out short result)
            {
                bool rtn;
                // A minimum length of 1 only rules out empty text, and the null check is separate;
                // short.TryParse then fails for numbers outside -32768 to 32767, such as "40000".
                if (value != null && value.Length >= MIN_CHAR_LENGTH)
                {
                    rtn = short.TryParse(value, out result);
                }
                else
                {
                    result = 0;
                    rtn = false;
                }
                return (rtn);
            }

            #endregion
        }

        private class Int32Converter : CustomTypeConverter<int>
        {
            #region Overrides of CustomTypeConverter<int>

            private const int MIN_CHAR_LENGTH = 1;

            public override bool TryConvertFrom(int value, out string result)
            {
                result = value.ToString(CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out int result)
            {
                bool rtn;
                if (value != null && value.Length >= MIN_CHAR_LENGTH)
                {
                    rtn = int.TryParse(value, out result);
                }
                else
                {
                    // 0 is also what int.TryParse leaves on failure, so both failure paths give
                    // the same result.
                    result = 0;
                    rtn = false;
                }
                return (rtn);
            }

            #endregion
        }

        private class Int64Converter : CustomTypeConverter<long>
        {
            #region Overrides of CustomTypeConverter<long>

            private const int MIN_CHAR_LENGTH = 1;

            public override bool TryConvertFrom(long value, out string result)
            {
                result = value.ToString(CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out long result)
            {
                bool rtn;
                if (value != null && value.Length >= MIN_CHAR_LENGTH)
                {
                    rtn = long.TryParse(value, out result);
                }
                else
                {
                    result = 0L;
                    rtn = false;
                }
                return (rtn);
            }

            #endregion
        }

        private class NullableConverter<T> : CustomTypeConverter<Nullable<T>> where T : struct
        {
            /// <summary>
            /// Resolved once per closed T through the shared Default provider, before first use of
            /// the class, so all NullableConverter&lt;T&gt; instances for one T share this inner
            /// converter.
            /// </summary>
            private static readonly TypeConverter _NonNullableConverter = TypeConverterProvider.Default.GetHandler(typeof(T));
            #region Overrides of CustomTypeConverter<Nullable<T>>

            public override bool TryConvertFrom(Nullable<T> value, out string result)
            {
                // rtn starts true, so a null value succeeds with null text; only an exception from
                // the inner converter makes the conversion fail.
                bool rtn = true;
                if (value.HasValue)
                {
                    try
                    {
                        result = _NonNullableConverter.ConvertToInvariantString(value.Value);
                    }
                    catch (Exception ex)
                    {
                        result = null;
                        rtn = false;
                        ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
                    }
                }
                else
                {
                    result = null;
                }                
                return (rtn);
            }

            public override bool TryConvertTo(string value, out Nullable<T> result)
            {
                bool rtn;
                // Null and empty text both succeed as an absent value, not as a failure.
                if (string.IsNullOrEmpty(value))
                {
                    result = null;
                    rtn = true;
                }
                else
                {
                    try
                    {
                        // The boxed T from the inner converter unboxes directly into Nullable<T>.
                        // A null return gives a null result and makes rtn false. A boxed value of
                        // another type throws InvalidCastException, which the catch turns into
                        // false.
                        result = (Nullable<T>)_NonNullableConverter.ConvertFromInvariantString(value);
                        rtn = result != null;
                    }
                    catch (Exception ex)
                    {
                        result = null;
                        rtn = false;
                        ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
                    }
                }
                return (rtn);
            }

            #endregion
        }

        private class TimeSpanConverter : CustomTypeConverter<TimeSpan>
        {
            #region Overrides of CustomTypeConverter<TimeSpan>

            /// <summary>
            /// 8 is the length of "hh:mm:ss", the shortest form TimeSpan.ToString writes.
            /// "01:30:00" passes, but "1:30:00" has 7 characters and is rejected before
            /// TimeSpan.TryParse, which would have accepted it.
            /// </summary>
            private const int MIN_CHAR_LENGTH = 8;

            public override bool TryConvertFrom(TimeSpan value, out string result)
            {
                // TimeSpan.ToString uses the constant format [-][d.]hh:mm:ss[.fffffff], so one and
                // a half days gives "1.12:00:00".
                result = value.ToString();
                return (true);
            }

            public override bool TryConvertTo(string value, out TimeSpan result)
            {
                bool rtn;
                if (value != null && value.Length >= MIN_CHAR_LENGTH)
                {
                    rtn = TimeSpan.TryParse(value, out result);
                }
                else
                {
                    result = TimeSpan.Zero;
                    rtn = false;
                }
                return (rtn);
            }

            #endregion
        }

        private class UnsignedInt16Converter : CustomTypeConverter<ushort>
        {
            #region Overrides of CustomTypeConverter<ushort>

            private const int MIN_CHAR_LENGTH = 1;

            public override bool TryConvertFrom(ushort value, out string result)
            {
                result = value.ToString(CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out ushort result)
            {
                bool rtn;
                if (value != null && value.Length >= MIN_CHAR_LENGTH)
                {
                    // ushort.TryParse fails for negative text such as "-1" and for values above
                    // 65535.
                    rtn = ushort.TryParse(value, out result);
                }
                else
                {
                    result = 0;
                    rtn = false;
                }
                return (rtn);
            }

            #endregion
        }

        private class UnsignedInt32Converter : CustomTypeConverter<uint>
        {
            #region Overrides of CustomTypeConverter<uint>

            private const int MIN_CHAR_LENGTH = 1;

            public override bool TryConvertFrom(uint value, out string result)
            {
                result = value.ToString(CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out uint result)
            {
                bool rtn;
                if (value != null && value.Length >= MIN_CHAR_LENGTH)
                {
                    rtn = uint.TryParse(value, out result);
                }
                else
                {
                    result = 0;
                    rtn = false;
                }
                return (rtn);
            }

            #endregion
        }

        private class UnsignedInt64Converter : CustomTypeConverter<ulong>
        {
            #region Overrides of CustomTypeConverter<ulong>

            private const int MIN_CHAR_LENGTH = 1;

            public override bool TryConvertFrom(ulong value, out string result)
            {
                result = value.ToString(CultureInfo.InvariantCulture);
                return (true);
            }

            public override bool TryConvertTo(string value, out ulong result)
            {
                bool rtn;
                if (value != null && value.Length >= MIN_CHAR_LENGTH)
                {
                    // Values above 18446744073709551615 and negative numbers fail in
                    // ulong.TryParse.
                    rtn = ulong.TryParse(value, out result);
                }
                else
                {
                    result = 0L;
                    rtn = false;
                }
                return (rtn);
            }

            #endregion
        }

        /// <summary>
        /// Writes an IXmlConvertable through Serialization into a StringBuilder and reads it back
        /// through a StringReader. In both directions success is judged from the value: a default
        /// value fails on writing, and a default result fails on reading.
        /// </summary>
        private class XmlConvertableConverter<T> : CustomTypeConverter<T> where T : IXmlConvertable
        {
            #region Overrides of CustomTypeConverter<T>

            public override bool TryConvertFrom(T value, out string result)
            {
                // For a reference type T, default(T) is null, so a null value fails without being
                // serialized.
                if (Equals(value, default(T)))
                {
                    result = null;
                }
                else
                {
                    try
                    {
                        var builder = new StringBuilder();
                        Serialization.Serialize(value, builder);
                        result = builder.ToString();
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
                        result = null;
                    }
                }
                return (result != null);
            }

            public override bool TryConvertTo(string value, out T result)
            {
                try
                {
                    // A null string makes the StringReader constructor throw
                    // ArgumentNullException, and the catch below turns that into a false result.
                    using (TextReader reader = new StringReader(value))
                    {
                        result = Serialization.Deserialize<T>(reader, new Type[0]);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
                    result = default(T);
                }
                return (!Equals(result, default(T)));
            }

            #endregion
        }

        #endregion
    }

    /// <summary>
    /// Converts text. If the first character is a &lt; and last character is a &gt; then it is assumed to already be serialized as composite XML.
    /// </summary>
    /// <typeparam name="TTo">Is the conversion type should be constrained to this type.</typeparam>
    /// <typeparam name="TXmlConvertable">A type that implements <see cref="IXmlConvertable"/> and also implements <typeparamref name="TTo"/> or <typeparamref name="TTo"/> itself.</typeparam>
    public abstract class ContentMayBeSerializedTypeConverter<TTo, TXmlConvertable> : CustomTypeConverter<TTo, XmlReader> where TXmlConvertable : TTo, IXmlConvertable
    {       
        /// <summary>
        /// Will convert <paramref name="value"/> to <paramref name="result"/>. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        protected abstract bool TryConvertText(string value, out TTo result);

        /// <summary>
        /// Will convert already serialized <paramref name="reader" /> to <paramref name="result" />. 
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        protected virtual bool TryConvertSerialized(XmlReader reader, out TTo result)
        {
            // Reports success without checking the value read; the element content is read as
            // TXmlConvertable and stored as TTo through the TXmlConvertable : TTo constraint.
            result = reader.ReadElementContentAs<TXmlConvertable>();
            return (true);
        }

        private bool TryConvert(string value, out TTo result)
        {
            bool rtn;
            // A non-empty string that starts with '<' and ends with '>' is parsed as XML from its
            // own bytes; all other text, null and empty included, goes to the subclass's
            // TryConvertText. "<a/>" takes the XML path, while " <a/>" with a leading space is
            // plain text.
            if (!string.IsNullOrEmpty(value) && value[0] == '<' && value[value.Length - 1] == '>')
            {
                // The text is encoded with digiTICKETEncoding.Default and read by XmlReader.Create
                // from the stream. Both are disposed when the using blocks end, so
                // TryConvertSerialized must finish reading before it returns.
                using (var mem = new MemoryStream(digiTICKETEncoding.Default.GetBytes(value)))
                using (XmlReader reader = XmlReader.Create(mem))
                {
                    // A new XmlReader starts before the first node, so it is moved to the content to
                    // stand on the root element before it is deserialized.
                    reader.MoveToContent();
                    rtn = TryConvertSerialized(reader, out result);
                }
            }
            else
            {
                rtn = TryConvertText(value, out result);
            }
            return (rtn);
        }

        #region Overrides of CustomTypeConverter<TTo,XmlReader>

        /// <summary>
        /// Converts <paramref name="value"/> to <paramref name="result"/>. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public sealed override bool TryConvertTo(XmlReader value, out TTo result)
        {
            // A null reader throws instead of returning false.
            if (value == null)
                throw new ArgumentNullException("value");

            bool rtn;
            // Dispatches on the node the caller's reader stands on. An element is deserialized in
            // place. A text node is read as a string that may itself hold escaped XML. Any other
            // node type, such as an attribute, whitespace or CDATA, fails with default(TTo).
            switch (value.NodeType)
            {
                case XmlNodeType.Element:
                    rtn = TryConvertSerialized(value, out result);
                    break;

                case XmlNodeType.Text:
                    // ReadContentAsString moves the caller's reader past the text, so the reader's
                    // position changes even when the conversion then fails.
                    rtn = TryConvert(value.ReadContentAsString(), out result);
                    break;

                default:
                    rtn = false;
                    result = default(TTo);
                    break;
            }
            return (rtn);
        }

        /// <summary>
        /// Converts <paramref name="value"/> to <paramref name="result"/>. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public sealed override bool TryConvertFrom(TTo value, out XmlReader result)
        {
            // There is no conversion back to an XmlReader: this direction always fails with a null
            // reader.
            result = null;
            return (false);
        }

        #endregion
    }

    /// <summary>
    /// Converts text. If the first character is a &lt; and last character is a &gt; then it is assumed to already be serialized as composite XML.
    /// </summary>
    public class ContentMayBeSerializedTypeConverter : ContentMayBeSerializedTypeConverter<object, IXmlConvertable>
    {
        /// <summary>
        /// Shared instance for callers that need no subclass behaviour.
        /// </summary>
        public static readonly ContentMayBeSerializedTypeConverter Default = new ContentMayBeSerializedTypeConverter();

        #region Overrides of CustomTypeConverter<object>

        protected override bool TryConvertText(string value, out object result)
        {
            // Non-XML text is kept as the string itself, so the object result is either that
            // string or the IXmlConvertable read from the XML path.
            result = value;
            return (true);
        }

        #endregion
    }

    /// <summary>
    /// Converts text and objects implementing <see cref="IXmlConvertable"/>. If the first character is a &lt; and last character is a &gt; then it is assumed to already be serialized as composite XML.
    /// </summary>
    /// <typeparam name="TTo"></typeparam>
    public abstract class ContentMayBeSerializedTypeConverter<TTo> : CustomTypeConverter<TTo, string> where TTo : IXmlConvertable
    {
        /// <summary>
        /// Will convert <paramref name="value"/> to <paramref name="result"/>. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        protected abstract bool TryConvertText(string value, out TTo result);

        #region Overrides of CustomTypeConverter<TTo,string>

        /// <summary>
        /// Converts <paramref name="value"/> to <paramref name="result"/>. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool TryConvertFrom(TTo value, out string result)
        {
            // The text form is the ToString of what Serialization.SerializeAsText returns for the
            // value.
            result = Serialization.SerializeAsText(value).ToString();
            return (result != null);
        }

        /// <summary>
        /// Converts <paramref name="value"/> to <paramref name="result"/>. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool TryConvertTo(string value, out TTo result)
        {
            bool rtn;
            // Uses the same angle-bracket test as the XmlReader-based converter: text wrapped in
            // '<' and '>' is deserialized straight from the string, and all other text, null and
            // empty included, goes to TryConvertText.
            if (!string.IsNullOrEmpty(value) && value[0] == '<' && value[value.Length - 1] == '>')
            {
                result = Serialization.Deserialize<TTo>(new StringBuilder(value), new Type[0]);
                // Success is reported whatever Deserialize returns, and exceptions from it are not
                // caught here, so they reach the caller.
                rtn = true;
            }
            else
            {
                rtn = TryConvertText(value, out result);
            }
            return (rtn);
        }

        #endregion
    }
}
