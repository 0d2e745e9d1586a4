/*
 * Maps CLR types to TypeConverter instances that turn values into invariant text and back, for
 * primitives, GUIDs, dates, colors, geometry structs, file system paths, versions, enums, nullable
 * values, arrays and collections. Every lookup goes through one static dictionary. It starts with
 * shared built-in converters and grows, under a lock, with converters built by reflection for
 * enums, arrays, nullables, types carrying a TypeConverterAttribute and types that implement list,
 * collection or enumerable interfaces. Each nested converter class hands both directions to a
 * private static helper, so a type's text format is defined once. Collection converters share a
 * comma-delimited, backslash-escaped item format written by Encode and read by TryRead, and they
 * fetch their item converter recursively through the same dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Vellalor.Activity.belsaTro.Utilities.Annotations;
using Vellalor.Activity.belsaTro.Utilities.Converters.TypeConverters;
using Vellalor.Activity.belsaTro.Utilities.Providers;

namespace Vellalor.Activity.belsaTro.Utilities.Converters
{
    /// <summary>
    /// Exposes the lookup through three provider interfaces. Every path ends in TryGetDefault, so
    /// all instances share the static cache and no instance holds state of its own.
    /// </summary>
    public class TypeConverterProvider : IAssociatedItemProvider<Type, TypeConverter>, IAssociatedItemProvider<TypeConverter>, IAssociatedItemProvider
    {
        // Note: Make sure all TypeConverters that are built-in are singletons.

        #region Fields

        private const int DATE_TIME_MIN_CHAR_LENGTH = 8;
        /// <summary>
        /// Escape character for item lists. Encode doubles it and puts it in front of each
        /// delimiter, and TryRead strips it out again while reading.
        /// </summary>
        private const char ENUMERABLE_ESCAPE_CHAR = '\\';
        /// <summary>
        /// Separates the items of a list. In untyped lists it also separates an item's type name
        /// from its value, so each untyped item takes two tokens.
        /// </summary>
        private const char ENUMERABLE_ITEM_DELIMITER = ',';
        /// <summary>
        /// Equals the length of the 32-digit "N" form that the Guid writer produces, which is the
        /// shortest form Guid.TryParse accepts. Longer forms with hyphens or braces pass this check
        /// too.
        /// </summary>
        private const int GUID_MIN_CHAR_LENGTH = 32;
        /// <summary>
        /// Equals the length of "00:00:00", the shortest text TimeSpan.ToString produces. Shorter
        /// input such as "1:30" is rejected before TimeSpan.TryParse is called.
        /// </summary>
        private const int TIME_SPAN_MIN_CHAR_LENGTH = 8;
        /// <summary>
        /// Five-part form, used when the revision has a non-zero high 16 bits: major, minor, build,
        /// then the high and low halves of the revision.
        /// </summary>
        private const string VERSION_EXTENDED_FORMAT = "{0}.{1}.{2}.{3}.{4}";
        private const string VERSION_STANDARD_FORMAT = "{0}.{1}.{2}.{4}";

        /// <summary>
        /// Holds the built-in converters and also caches converters found by reflection.
        /// TryGetDefault reads and writes it only inside a lock on the dictionary itself, and every
        /// caller shares the same entries. A built-in type is therefore never sent to the
        /// reflection path.
        /// </summary>
        private static IDictionary<Type, TypeConverter> _TypeConverterDictionary = new Dictionary<Type, TypeConverter>
        {
            {typeof(bool), new BooleanTypeConverter()},
            {typeof(byte), new ByteTypeConverter()},
            {typeof(byte []), new Base64TypeConverter()},
            {typeof(Color), new ColorTypeConverter()},
            {typeof(DateTime), new DateTimeTypeConverter()},
            {typeof(decimal), new DecimalTypeConverter()},
            {typeof(DirectoryInfo), new DirectoryInfoTypeConverter()},
            {typeof(double), new DoubleTypeConverter()},
            {typeof(FileInfo), new FileInfoTypeConverter()},
            {typeof(float), new FloatTypeConverter()},
            {typeof(Guid), new GuidTypeConverter()},
            {typeof(short), new Int16TypeConverter()},
            {typeof(int), new Int32TypeConverter()},
            {typeof(long), new Int64TypeConverter()},
            {typeof(Point), new PointTypeConverter()},
            {typeof(Rectangle), new RectangleTypeConverter()},
            {typeof(Size), new SizeTypeConverter()},
            {typeof(string), new StringTypeConverter()},
            {typeof(TimeSpan), new TimeSpanTypeConverter()},
            {typeof(ushort), new UInt16TypeConverter()},
            {typeof(uint), new UInt32TypeConverter()},
            {typeof(ulong), new UInt64TypeConverter()},
            {typeof(Version), new VersionConverter()}
        };

        #endregion

        #region Methods

        /// <see cref="IAssociatedItemProvider"/>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            TypeConverter r;
            // This untyped entry point casts its key to Type. A key of another type throws
            // InvalidCastException, while a null key reaches TryGetDefault and yields false with a
            // null result.
            result = TryGetItem((Type)value, out r) ? (object)r : null;

            return result != null;
        }

        /// <see cref="IAssociatedItemProvider{T, T2}"/>
        public bool TryGetItem(Type value, out TypeConverter result)
        {
            // Typed and untyped lookups all end here. A type is looked up in the cache first and
            // built by reflection only on a miss.
            return TryGetDefault(value, out result);
        }

        /// <see cref="IAssociatedItemProvider{T, T2}"/>
        bool IAssociatedItemProvider<TypeConverter>.TryGetItem(object value, out TypeConverter result)
        {
            // Uses the same cast rule as the untyped overload: a key that is not a Type throws
            // instead of returning false.
            return TryGetItem((Type)value, out result);
        }

        /// <summary>
        /// Instantiates a converter type by reflection, passing args to the matching constructor.
        /// It is used for the generic converters closed over a runtime type, and any exception from
        /// construction reaches the caller.
        /// </summary>
        private static TypeConverter Create(Type type, params object[] args)
        {
            return (TypeConverter)Activator.CreateInstance(type, args);
        }

        private static TypeConverter CreateEnumTypeConverter(Type enumType)
        {
            // Closes EnumTypeConverter over the runtime enum type. Every enum meets its struct and
            // IConvertible constraints, so the generic type can always be formed.
            return Create(typeof(EnumTypeConverter<>).MakeGenericType(enumType));
        }

        private static TypeConverter CreateFlagsEnumTypeConverter(Type enumType)
        {
            // Counterpart for enums that declare FlagsAttribute. It yields the converter that
            // reads and writes comma-joined flag names.
            return Create(typeof(EnumFlagsTypeConverter<>).MakeGenericType(enumType));
        }

        /// <summary>
        /// Escapes value so TryRead can restore it. Escape characters are doubled first, and then
        /// each delimiter gets one escape character in front. The order matters, because doubling
        /// afterwards would also double the escapes just added. With ',' and '\', "a,b\c" becomes
        /// "a,b\\c" and then "a\,b\\c". Null or empty input returns null.
        /// </summary>
        private static string Encode(string value, [NotNull] char[] delimiters, char escapeChar)
        {
            // The delimiter checks run even when value is empty, so a null or empty delimiter
            // array always throws.
            if (delimiters == null) {
                throw new ArgumentNullException(nameof(delimiters));
            }
            if (delimiters.Length == 0) {
                throw new ArgumentException("Value is empty", nameof(delimiters));
            }

            string result = null;
            if (!string.IsNullOrEmpty(value))
            {
                var escapeString = escapeChar.ToString();
                result = value.Replace(escapeString, escapeString + escapeString);

                foreach (var escapeDelimiter in delimiters) {
                    result = result.Replace(escapeDelimiter.ToString(), escapeString + escapeDelimiter.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Maps one hex digit of either case to 0 through 15, for example 'c' to 12 and 'F' to 15.
        /// TryConvertHex only calls it after IsHex has accepted the whole range.
        /// </summary>
        private static int FromHex(char value)
        {
            if (value >= '0' && value <= '9') {
                return value - '0';
            }
            if (value >= 'A' && value <= 'F') {
                return (value - 'A') + 10;
            }
            if (value >= 'a' && value <= 'f') {
                return (value - 'a') + 10;
            }
            throw new ArgumentException(nameof(value));
        }

        /// <summary>
        /// Builds a function that turns a numeric object into TEnum. It converts the object to the
        /// enum's underlying integer type and unboxes that as TEnum, which the runtime allows
        /// because a boxed integer of the underlying type unboxes to the enum. Enums based on byte
        /// or sbyte get NotSupportedException. A value outside the underlying range makes the
        /// Convert call throw OverflowException when the function runs.
        /// </summary>
        private static Func<object, TEnum> GetToEnumDelegate<TEnum>() where TEnum : struct
        {
            Func<object, TEnum> result;
            var enumType = Enum.GetUnderlyingType(typeof(TEnum));
            if (enumType == typeof(short)) {
                result = x => (TEnum)(object)Convert.ToInt16(x);
            }
            else if (enumType == typeof(ushort)) {
                result = x => (TEnum)(object)Convert.ToUInt16(x);
            }
            else if (enumType == typeof(int)) {
                result = x => (TEnum)(object)Convert.ToInt32(x);
            }
            else if (enumType == typeof(uint)) {
                result = x => (TEnum)(object)Convert.ToUInt32(x);
            }
            else if (enumType == typeof(long)) {
                result = x => (TEnum)(object)Convert.ToInt64(x);
            }
            else if (enumType == typeof(ulong)) {
                result = x => (TEnum)(object)Convert.ToUInt64(x);
            }
            else {
                throw new NotSupportedException();
            }

            return result;
        }

        /// <summary>
        /// Accepts ASCII digits and letters a to f in either case, which is exactly the set FromHex
        /// decodes.
        /// </summary>
        private static bool IsHex(char value)
        {
            return (value >= '0' && value <= '9') || (value >= 'A' && value <= 'F') || (value >= 'a' && value <= 'f');
        }

        /// <summary>
        /// The range checks require offset inside the array, length of at least 1 and offset plus
        /// length within bounds. The loop stops at the first non-hex character.
        /// </summary>
        private static bool IsHex(char[] value, int offset, int length)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var valueLength = value.Length;
            if (offset >= valueLength)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }
            if (length > valueLength)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }
            if (length < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }
            if (offset + length > valueLength)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }

            var result = true;
            // The loop covers only the requested slice, so a "0x" prefix before the offset is
            // never tested.
            for (var i = offset; i < offset + length; i++)
            {
                if (!IsHex(value[i]))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }


        /// <summary>
        /// Splits a flags string into name or number tokens. Any character other than a letter,
        /// digit or underscore is a separator, so "Read | Write", "Read,Write" and "Read Write" all
        /// yield "Read" and "Write". Runs of separators never produce empty tokens. The method is
        /// lazy, so each enumeration scans the string again.
        /// </summary>
        private static IEnumerable<string> SplitEnumFlags(string value)
        {
            var current = 0;
            var startIndex = 0;
            var length = value.Length;

            while (current < length)
            {
                var character = value[current];
                if (!char.IsLetterOrDigit(character) && character != '_')
                {
                    // Emits only a non-empty run, so several separators in a row produce nothing.
                    if (startIndex < current)
                        yield return value.Substring(startIndex, current - startIndex);

                    startIndex = current + 1;
                }

                current++;
            }

            // Emits the last token, which ends at the end of the string rather than at a
            // separator.
            if (startIndex < current)
                yield return value.Substring(startIndex, current - startIndex);
        }

        /// <summary>
        /// Shared by every integer reader: null or empty text fails with the type's default value.
        /// Other text goes to the type's TryParse, which uses the integer number style and the
        /// current culture, while the writers use the invariant culture.
        /// </summary>
        private static bool TryConvert(string value, out byte result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(byte);
                success = false;
            }
            else
            {
                success = byte.TryParse(value, out result);
            }

            return success;
        }

        private static bool TryConvert(byte value, out string result)
        {
            // Writing a byte cannot fail, so it always returns true. The same holds for every
            // numeric writer below.
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// A null string fails, and an empty string is read as the empty color with success. Other
        /// text is tried first as a known color name and then as hex digits.
        /// </summary>
        private static bool TryConvert(string value, out Color result)
        {
            result = Color.Empty;

            var success = false;
            if (value != null)
            {
                if (value == string.Empty)
                {
                    success = true;
                }
                else
                {
                    // Note: The following parsing only works for names in the format of 'red', 'blue, 'green', 'lightgray', etc. Can't handle a comma delimited ARGB value.
                    KnownColor knownColor;
                    int number;
                    // The int.TryParse guard is needed because Enum.TryParse also accepts numeric
                    // strings, so "5" would otherwise map to a KnownColor by its numeric value.
                    // Digit-only text goes to the hex parser instead, where "123456" reads as red
                    // 0x12, green 0x34, blue 0x56. Name lookup ignores case, so "Red" and "red"
                    // give the same color.
                    if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && Enum.TryParse(value, true, out knownColor))
                    {
                        result = Color.FromKnownColor(knownColor);
                        success = true;
                    }
                    else if (TryParseHexColor(value, out result))
                    {
                        success = true;
                    }
                }
            }

            return success;
        }

        /// <summary>
        ///     Attempts to convert the invariant <see cref="DateTime"/> value to a native type.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="result">Converted value.</param>
        private static bool TryConvert(string value, out DateTime result)
        {
            bool success;
            // Input shorter than eight characters fails at once. Longer input goes to
            // DateTime.TryParse with the current culture, which also reads the ISO-style text the
            // writer produces.
            if ((value == null) || (value.Length < DATE_TIME_MIN_CHAR_LENGTH))
            {
                result = DateTime.MinValue;
                success = false;
            }
            else
            {
                success = DateTime.TryParse(value, out result);
            }

            return success;
        }

        private static bool TryConvert(DateTime value, out string result)
        {
            // Writes a fixed invariant pattern with millisecond precision and no offset or kind
            // marker. Ticks below a millisecond and the DateTimeKind are therefore not part of the
            // text.
            result = value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
            return true;
        }

        private static bool TryConvert(string value, out decimal result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(decimal);
                success = false;
            }
            else
            {
                // NumberStyles.Number allows signs, thousands separators and a decimal point but
                // no exponent. The invariant culture fixes '.' as the decimal separator and ',' as
                // the group separator, so "1,234.5" parses.
                success = decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
            }

            return success;
        }

        private static bool TryConvert(decimal value, out string result)
        {
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        private static bool TryConvert(string value, out double result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(double);
                success = false;
            }
            else
            {
                // Float with AllowThousands accepts exponents as well as grouped digits, so both
                // "1e3" and "1,000" read as 1000.
                success = double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
            }

            return success;
        }

        private static bool TryConvert(double value, out string result)
        {
            // "r" is the round-trip format, so the reader above turns this text back into the same
            // double.
            result = value.ToString("r", CultureInfo.InvariantCulture);
            return true;
        }

        private static bool TryConvert(string value, out float result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(float);
                success = false;
            }
            else
            {
                success = float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
            }

            return success;
        }

        private static bool TryConvert(float value, out string result)
        {
            // Same round-trip format for float, so the reader above gives back the same
            // single-precision value.
            result = value.ToString("r", CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        ///     Attempts to convert the invariant <see cref="Guid"/> value to a native type.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="result">Converted value.</param>
        private static bool TryConvert(string value, out Guid result)
        {
            bool success;
            if ((value == null) || (value.Length < GUID_MIN_CHAR_LENGTH))
            {
                result = Guid.Empty;
                success = false;
            }
            else
            {
                // Guid.TryParse accepts the N, D, B, P and X forms, so a Guid written by another
                // tool with hyphens still reads.
                success = Guid.TryParse(value, out result);
            }

            return success;
        }

        private static bool TryConvert(Guid value, out string result)
        {
            // "N" writes 32 hex digits with no hyphens or braces, which matches
            // GUID_MIN_CHAR_LENGTH.
            result = value.ToString("N");
            return true;
        }

        private static bool TryConvert(string value, out short result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(short);
                success = false;
            }
            else
            {
                success = short.TryParse(value, out result);
            }

            return success;
        }

        private static bool TryConvert(short value, out string result)
        {
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        private static bool TryConvert(string value, out int result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(int);
                success = false;
            }
            else
            {
                success = int.TryParse(value, out result);
            }

            return success;
        }

        private static bool TryConvert(int value, out string result)
        {
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        private static bool TryConvert(string value, out long result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(long);
                success = false;
            }
            else
            {
                success = long.TryParse(value, out result);
            }

            return success;
        }

        private static bool TryConvert(long value, out string result)
        {
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// Null fails. An empty string gives an empty array. Any other value must be valid Base64,
        /// or it fails.
        /// </summary>
        private static bool TryConvert(string value, out byte[] result)
        {
            if (value == null)
            {
                result = null;
            }
            else if (value.Length == 0)
            {
                result = new byte[0];
            }
            else
            {
                try
                {
                    // Convert.FromBase64String throws on malformed input. The catch turns any
                    // exception into a null result and therefore a failure.
                    result = Convert.FromBase64String(value);
                }
                catch
                {
                    result = null;
                }
            }

            // The null check is also the success flag, which is why the empty case needs a real
            // zero-length array.
            return result != null;
        }

        private static bool TryConvert(byte[] value, out string result)
        {
            // Null and empty arrays both become an empty string, so a null array reads back as an
            // empty array and not as null.
            if ((value == null) || (value.Length == 0))
            {
                result = string.Empty;
            }
            else
            {
                result = Convert.ToBase64String(value, 0,  value.Length);
            }

            return true;
        }

        private static bool TryConvert(bool value, out string result)
        {
            // bool.ToString gives "True" or "False", and lowering it produces "true" or "false",
            // which bool.TryParse reads back because it ignores case.
            result = value.ToString().ToLowerInvariant();
            return true;
        }

        private static bool TryConvert(string value, out bool result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(bool);
                success = false;
            }
            else
            {
                // "0" and "1" are accepted in addition to the words bool.TryParse takes. That
                // parser ignores case and surrounding white space, so " TRUE " succeeds as well.
                switch (value)
                {
                    case "0":
                        result = false;
                        success = true;
                        break;

                    case "1":
                        result = true;
                        success = true;
                        break;

                    default:
                        success = bool.TryParse(value, out result);
                        break;
                }
            }

            return success;
        }

        /// <summary>
        /// Writes the empty color as an empty string, a known color by its name, and any other
        /// color as hex digits after '#'. That is six digits when alpha is 255 and eight, alpha
        /// first, otherwise. For example, alpha 128, red 255, green 0, blue 16 becomes "#80ff0010"
        /// in the lowercase digits TryConvertHex produces, and the reader rebuilds the same four
        /// channels from it.
        /// </summary>
        private static bool TryConvert(Color value, out string result)
        {
            if (value == Color.Empty)
            {
                result = string.Empty;
            }
            else if (value.IsKnownColor)
            {
                result = value.Name;
            }
            else
            {
                byte[] bytes;
                // Leaving out an opaque alpha keeps the text short. The reader treats six digits
                // as opaque, so the round trip keeps alpha at 255.
                if (value.A == 255)
                {
                    bytes = new [] {value.R, value.G, value.B};
                }
                else
                {
                    bytes = new [] {value.A, value.R, value.G, value.B};
                }

                string hex;
                result = TryConvertHex(bytes, out hex) ? string.Format(CultureInfo.InvariantCulture, "#{0}", hex) : null;
            }

            return result != null;
        }

        /// <summary>
        /// Null or empty text is a successful read of a null value. Other text goes to the default
        /// converter of the underlying struct, and any exception it throws becomes a failure with a
        /// null result.
        /// </summary>
        private static bool TryConvert<T>(string value, out T? result) where T : struct
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = null;
                success = true;
            }
            else
            {
                try
                {
                    result = (T?)SystemTypeConverter<T>.Default.ConvertFromInvariantString(value);
                    success = result.HasValue;
                }
                catch
                {
                    result = null;
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// A missing value writes null but still reports success, unlike most writers here, which
        /// tie success to a non-null result. A conversion exception becomes failure with a null
        /// result.
        /// </summary>
        private static bool TryConvert<T>(T? value, out string result) where T : struct
        {
            var success = true;
            if (!value.HasValue)
            {
                result = null;
            }
            else
            {
                try
                {
                    result = SystemTypeConverter<T>.Default.ConvertToInvariantString(value.Value);
                }
                catch
                {
                    result = null;
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Reads "x,y", splitting on the first character of the invariant list separator, which is
        /// a comma. Exactly two tokens are required, so "3" or "1,2,3" fail. Each token goes
        /// through the default int converter, and a null from it becomes 0.
        /// </summary>
        private static bool TryConvert(string value, out Point result)
        {
            var success = false;
            result = new Point();

            if (value != null)
            {
                value = value.Trim();
                if (value.Length > 0)
                {
                    var delimiter = CultureInfo.InvariantCulture.TextInfo.ListSeparator[0];
                    var tokens = value.Split(delimiter);

                    if (tokens.Length == 2)
                    {
                        result = new Point((int)(SystemTypeConverter<int>.Default.ConvertFromInvariantString(tokens[0]) ?? 0), (int)(SystemTypeConverter<int>.Default.ConvertFromInvariantString(tokens[1]) ?? 0));
                        success = true;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Joins X and Y with the invariant list separator plus a space, so Point(3, 4) becomes "3,
        /// 4". When this text is read back, the space stays on the second token because the reader
        /// splits on the separator alone.
        /// </summary>
        private static bool TryConvert(Point value, out string result)
        {
            var delimiter = CultureInfo.InvariantCulture.TextInfo.ListSeparator + " ";
            var tokens = new [] {SystemTypeConverter<int>.Default.ConvertToInvariantString(value.X), SystemTypeConverter<int>.Default.ConvertToInvariantString(value.Y)};

            result = string.Join(delimiter, tokens);
            return true;
        }

        /// <summary>
        /// Writes X, Y, Width and Height in that order, so a rectangle at 1, 2 sized 30 by 40
        /// becomes "1, 2, 30, 40".
        /// </summary>
        private static bool TryConvert(Rectangle value, out string result)
        {
            var delimiter = CultureInfo.InvariantCulture.TextInfo.ListSeparator + " ";
            var tokens = new[] { SystemTypeConverter<int>.Default.ConvertToInvariantString(value.X), SystemTypeConverter<int>.Default.ConvertToInvariantString(value.Y), SystemTypeConverter<int>.Default.ConvertToInvariantString(value.Width), SystemTypeConverter<int>.Default.ConvertToInvariantString(value.Height) };

            result = string.Join(delimiter, tokens);
            return true;
        }

        /// <summary>
        /// Needs exactly four tokens in the order the writer uses: X, Y, Width, Height. Any other
        /// count fails and leaves an empty rectangle.
        /// </summary>
        private static bool TryConvert(string value, out Rectangle result)
        {
            var success = false;
            result = new Rectangle();

            if (value != null)
            {
                value = value.Trim();
                if (value.Length > 0)
                {
                    var delimiter = CultureInfo.InvariantCulture.TextInfo.ListSeparator[0];
                    var tokens = value.Split(delimiter);

                    if (tokens.Length == 4)
                    {
                        result = new Rectangle((int)(SystemTypeConverter<int>.Default.ConvertFromInvariantString(tokens[0]) ?? 0), (int)(SystemTypeConverter<int>.Default.ConvertFromInvariantString(tokens[1]) ?? 0), (int)(SystemTypeConverter<int>.Default.ConvertFromInvariantString(tokens[2]) ?? 0), (int)(SystemTypeConverter<int>.Default.ConvertFromInvariantString(tokens[3]) ?? 0));
                        success = true;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Writes Width then Height, so a 30 by 40 size becomes "30, 40".
        /// </summary>
        private static bool TryConvert(Size value, out string result)
        {
            var delimiter = CultureInfo.InvariantCulture.TextInfo.ListSeparator + " ";
            var tokens = new [] {SystemTypeConverter<int>.Default.ConvertToInvariantString(value.Width), SystemTypeConverter<int>.Default.ConvertToInvariantString(value.Height)};

            result = string.Join(delimiter, tokens);
            return true;
        }

        /// <summary>
        /// Needs exactly two tokens, Width then Height. A null token value from the int converter
        /// becomes 0.
        /// </summary>
        private static bool TryConvert(string value, out Size result)
        {
            var success = false;
            result = new Size();

            if (value != null)
            {
                value = value.Trim();
                if (value.Length > 0)
                {
                    var delimiter = CultureInfo.InvariantCulture.TextInfo.ListSeparator[0];
                    var tokens = value.Split(delimiter);

                    if (tokens.Length == 2)
                    {
                        result = new Size((int)(SystemTypeConverter<int>.Default.ConvertFromInvariantString(tokens[0]) ?? 0), (int)(SystemTypeConverter<int>.Default.ConvertFromInvariantString(tokens[1]) ?? 0));
                        success = true;
                    }
                }
            }

            return success;
        }

        private static bool TryConvert(string value, out TimeSpan result)
        {
            bool success;
            if ((value == null) || (value.Length < TIME_SPAN_MIN_CHAR_LENGTH))
            {
                result = TimeSpan.Zero;
                success = false;
            }
            else
            {
                // Parses with the current culture's TimeSpan rules. The writer's constant format,
                // such as "1.02:03:04", is read by any culture.
                success = TimeSpan.TryParse(value, out result);
            }

            return success;
        }

        private static bool TryConvert(TimeSpan value, out string result)
        {
            // Parameterless ToString uses the constant "c" format, [-][d.]hh:mm:ss[.fffffff],
            // which keeps every tick.
            result = value.ToString();
            return true;
        }

        private static bool TryConvert(string value, out ushort result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(ushort);
                success = false;
            }
            else
            {
                success = ushort.TryParse(value, out result);
            }

            return success;
        }

        private static bool TryConvert(ushort value, out string result)
        {
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        private static bool TryConvert(string value, out uint result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(uint);
                success = false;
            }
            else
            {
                success = uint.TryParse(value, out result);
            }

            return success;
        }

        private static bool TryConvert(uint value, out string result)
        {
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        private static bool TryConvert(string value, out ulong result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(ulong);
                success = false;
            }
            else
            {
                success = ulong.TryParse(value, out result);
            }

            return success;
        }

        private static bool TryConvert(ulong value, out string result)
        {
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// Splits on '.' to choose the parser. One to four parts go to Version.TryParse, which
        /// itself needs at least major and minor, so "1" fails. Five parts go to the byte-packed
        /// form written by the Version writer, and any other count fails.
        /// </summary>
        private static bool TryConvert(string value, out Version result)
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = null;
                success = false;
            }
            else
            {
                var tokens = value.Split('.');
                switch (tokens.Length)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        success = Version.TryParse(value, out result);
                        break;

                    case 5:
                        byte major;
                        byte minor;
                        byte build;
                        byte hb;
                        byte lb;

                        // In the five-part form every part must fit a byte, 0 to 255. The last two
                        // rebuild the revision as high shifted left 16 plus low, so "1.2.3.4.5"
                        // gives Version(1, 2, 3, 262149).
                        if (TryConvert(tokens[0], out major) && TryConvert(tokens[1], out minor) && TryConvert(tokens[2], out build) && TryConvert(tokens[3], out hb) && TryConvert(tokens[4], out lb))
                        {
                            var revision = lb + (hb << 16);
                            result = new Version(major, minor, build, revision);
                            success = true;
                        }
                        else
                        {
                            result = null;
                            success = false;
                        }
                        break;

                    default:
                        result = null;
                        success = false;
                        break;
                }
            }

            return success;
        }

        /// <summary>
        /// Chooses text the reader above can rebuild. The four-part form is used when the
        /// revision's high half is zero, otherwise the five-part form with the revision split into
        /// 16-bit halves. Version(1, 2, 3, 262149) splits into 4 and 5 and becomes "1.2.3.4.5". A
        /// null version fails.
        /// </summary>
        private static bool TryConvert(Version value, out string result)
        {
            var version = value;
            if (value != null)
            {
                var format =  (version.Revision >> 16) == 0 ? VERSION_STANDARD_FORMAT : VERSION_EXTENDED_FORMAT;
                // Shifting and masking keep bits 16 to 31 of the revision, and the next line keeps
                // bits 0 to 15. Both are used only when the revision is non-negative.
                var hb = (short)((version.Revision >> 16) & 0xffff);
                var lb = (ushort)(version.Revision & 0xffff);
                // A version with fewer than four parts, or with a part the five-part byte form
                // cannot hold, is written in its standard text.
                result = version.Revision < 0 || (format == VERSION_EXTENDED_FORMAT && (version.Major > byte.MaxValue || version.Minor > byte.MaxValue || version.Build > byte.MaxValue || hb > byte.MaxValue || lb > byte.MaxValue))
                    ? version.ToString()
                    : string.Format(CultureInfo.InvariantCulture, format,  version.Major, version.Minor, version.Build, hb, lb);
            }
            else
            {
                result = null;
            }

            return result != null;
        }

        /// <summary>
        /// Writes an untyped sequence as comma-joined items, each encoded by TryWriteEnumerableItem
        /// as a type name and a value. If any item cannot be written, the whole text is discarded
        /// and the method fails. An empty sequence gives an empty string with success, and a null
        /// sequence fails.
        /// </summary>
        private static bool TryConvertEnumerable(ITypeDescriptorContext context, CultureInfo culture, IEnumerable value, out string result)
        {
            result = null;
            if (value != null)
            {
                var builder = new StringBuilder();
                var isFirstItem = true;
                using (TextWriter writer = new StringWriter(builder))
                {
                    foreach (var item in value)
                    {
                        // The comma goes before every item except the first, so a null item still
                        // takes a slot. [null, 5] starts with an empty token followed by a comma.
                        if (!isFirstItem)
                            writer.Write(',');

                        if (!TryWriteEnumerableItem(context, culture, item, writer))
                        {
                            // A null builder is the failure signal checked after the writer has
                            // been disposed.
                            builder = null;
                            break;
                        }
                        isFirstItem = false;
                    }
                }

                if (builder != null)
                    result = builder.ToString();
            }

            return result != null;
        }

        /// <summary>
        /// Reads text made by the untyped writer back into a List. Each item's type is resolved
        /// from its encoded name, and the converter for that type is cached for the rest of this
        /// call. getFinal adapts the list to the requested shape. Empty text or any unreadable item
        /// fails with default(TFinal).
        /// </summary>
        private static bool TryConvertEnumerable<TFinal>(ITypeDescriptorContext context, CultureInfo culture, string value, Func<List, TFinal> getFinal, out TFinal result) where TFinal : IEnumerable
        {
            result = default(TFinal);
            var success = false;

            if(!string.IsNullOrEmpty(value))
            {
                var collection = new List();
                var buffer = new StringBuilder();
                // This cache lives only for one call and saves a repeated SystemTypeConverter
                // lookup when many items share a type.
                var typeConverterCache = new Dictionary<Type, TypeConverter>();

                using (TextReader reader = new StringReader(value))
                {
                    // Each pass consumes exactly one item, so the loop ends once the reader has
                    // nothing left to peek.
                    while (reader.Peek() > -1)
                    {
                        object item;
                        if (!TryReadEnumerableItem(context, culture, buffer, typeConverterCache, reader, out item))
                        {
                            // Clearing the list on failure makes the Count check below report
                            // failure, so a partly read list is never returned.
                            collection.Clear();
                            break;
                        }

                        collection.Add(item);
                    }
                }

                if (collection.Count > 0)
                {
                    success = true;
                    result = getFinal(collection);
                }
            }

            return success;
        }

        /// <summary>
        /// Typed counterpart: every token is read with the single item converter supplied, and an
        /// empty token becomes default(TItem). For an int list, ",5" reads as [0, 5].
        /// </summary>
        private static bool TryConvertEnumerable<TItem, TFinal>(ITypeDescriptorContext context, CultureInfo culture, string value, TypeConverter converter, Func<List<TItem>, TFinal> getFinal, out TFinal result) where TFinal : IEnumerable
        {
            result = default(TFinal);
            var success = false;

            if (!string.IsNullOrEmpty(value))
            {
                var collection = new List<TItem>();
                var buffer = new StringBuilder();

                using (TextReader reader = new StringReader(value))
                {
                    while (reader.Peek() > -1)
                    {
                        TItem item;
                        if (!TryReadEnumerableItem(context, culture, converter, buffer, reader, out item))
                        {
                            collection.Clear();
                            break;
                        }

                        collection.Add(item);
                    }
                }

                if (collection.Count > 0)
                {
                    success = true;
                    result = getFinal(collection);
                }
            }

            return success;
        }

        /// <summary>
        /// Typed writer: items are written as encoded text only, without type names, because the
        /// reader already knows the item type. A default item is written as an empty token, so the
        /// int list [0, 5] becomes ",5".
        /// </summary>
        private static bool TryConvertEnumerable<T>(ITypeDescriptorContext context, CultureInfo culture, IEnumerable<T> value, TypeConverter converter, out string result)
        {
            result = null;
            if (value != null)
            {
                var builder = new StringBuilder();
                var isFirstItem = true;

                using (TextWriter writer = new StringWriter(builder))
                {
                    foreach (var item in value)
                    {
                        if (!isFirstItem)
                            writer.Write(',');

                        if (!TryWriteEnumerableItem(context, culture, item, converter, writer))
                        {
                            builder = null;
                            break;
                        }
                        isFirstItem = false;
                    }
                }

                if (builder != null)
                    result = builder.ToString();
            }

            return result != null;
        }

        /// <summary>
        /// Parses a flags string by adding up the values of its tokens. Numeric tokens are parsed
        /// as ulong, and names are matched without regard to case. For a flags type where A is 1
        /// and B is 2, "a | B" gives 3. A token that is neither a number nor a name sets failure
        /// and ends the loop.
        /// </summary>
        private static bool TryConvertEnumFlags<TEnum>(string value, out TEnum result) where TEnum : struct
        {
            var success = false;
            result = default(TEnum);

            if (!string.IsNullOrEmpty(value))
            {
                // This filtered array is used only to reject input made up of separators alone,
                // such as " | ".
                var names = (from s in SplitEnumFlags(value) where !string.IsNullOrEmpty(s) select s).ToArray();
                if (names.Length != 0)
                {
                    success = true;
                    var toConvert = 0UL;

                    foreach (var name in SplitEnumFlags(value))
                    {
                        // A token is treated as numeric when it starts with a digit, so "12" is
                        // added as twelve, while "1x" fails the ulong parse.
                        if (char.IsDigit(name[0]))
                        {
                            ulong onlyNumbers;
                            if (!ulong.TryParse(name, out onlyNumbers))
                            {
                                success = false;
                                break;
                            }

                            toConvert += onlyNumbers;
                        }
                        else
                        {
                            TEnum singleEnum;
                            if (!Enum.TryParse(name, true, out singleEnum))
                            {
                                success = false;
                                break;
                            }

                            toConvert += Convert.ToUInt64(singleEnum);
                        }
                    }

                    // The summed ulong is narrowed to the enum's underlying type. A sum outside
                    // that range throws OverflowException here.
                    var convert = GetToEnumDelegate<TEnum>();
                    result = convert(toConvert);
                }
            }

            return success;
        }

        /// <summary>
        /// Writes a flags value as comma-joined names. Zero becomes its defined name or "0". Other
        /// values are covered greedily from the largest defined value down, each fully contained
        /// value removing its bits, and any bits no name covers are added as one decimal number.
        /// With A = 1, B = 2 and AB = 3, the value 3 gives "AB" and the value 5 gives "A,4".
        /// </summary>
        private static bool TryConvertEnumFlags<TEnum>(TEnum value, out string result) where TEnum : struct
        {
            var currentValue = Convert.ToUInt64(value);
            if (currentValue == 0UL)
            {
                result = Enum.IsDefined(typeof(TEnum), value) ? value.ToString() : "0";
            }
            else
            {
                var convert = GetToEnumDelegate<TEnum>();
                var names = new List<string>();
                // Enum.GetValues returns values sorted by unsigned magnitude, so after reversing,
                // the largest comes first and combined values are tried before their parts.
                var enumValues = Enum.GetValues(typeof(TEnum)).Cast<object>().Select(Convert.ToUInt64).Reverse().ToArray();

                foreach (var enumValue in enumValues)
                {
                    // Every value contains zero, so a zero member would always match. Skipping it
                    // keeps a name such as None out of non-zero output.
                    if (enumValue == 0UL)
                        continue;

                    if ((currentValue & enumValue) == enumValue)
                    {
                        // Inserting at the front turns the descending scan back into ascending
                        // order in the text.
                        names.Insert(0, convert(enumValue).ToString());
                        currentValue &= ~enumValue;

                        if (currentValue == 0UL)
                        {
                            break;
                        }
                    }
                }

                if (currentValue != 0UL)
                {
                    // Leftover bits are written as one number after the names, and the flags
                    // reader adds that number back in.
                    names.Add(currentValue.ToString());
                }

                result = string.Join(",", names.ToArray());
            }

            return true;
        }

        /// <summary>
        /// Writes FullName, which is an absolute path even when the object was created from a
        /// relative one.
        /// </summary>
        private static bool TryConvertFileSystemInfo<T>(T value, out string result) where T : FileSystemInfo
        {
            result = null;
            if(value != null)
            {
                result = value.FullName;
            }

            return result != null;
        }

        /// <summary>
        /// Builds T through its public constructor that takes a path string, which both FileInfo
        /// and DirectoryInfo have. The path need not exist. Exceptions thrown by that constructor
        /// reach the caller wrapped by reflection.
        /// </summary>
        private static bool TryConvertFileSystemInfo<T>(string value, out T result) where T : FileSystemInfo
        {
            result = null;

            if(!string.IsNullOrEmpty(value))
            {
                var constructor = typeof(T).GetConstructor(new [] {typeof(string)});
                if (constructor != null)
                {
                    result = (T)constructor.Invoke(new object[] {value});
                }
            }

            return result != null;
        }

        /// <summary>
        /// Decodes pairs of hex digits into bytes, skipping a leading "0x" with a lowercase x. An
        /// empty array gives an empty result. A single character, an odd digit count or a non-hex
        /// character fails. "0x1F2a" gives [0x1F, 0x2A].
        /// </summary>
        private static bool TryConvertHex(char[] value, out byte[] result)
        {
            result = null;

            if (value != null)
            {
                switch (value.Length)
                {
                    case 0:
                        result = new byte[0];
                        break;

                    case 1:
                        break;

                    default:
                        // value[1] can be read here because this branch only runs for two or more
                        // characters.
                        var offset = ((value[0] == '0') && (value[1] == 'x')) ? 2 : 0;
                        var length = value.Length - offset;

                        // Failing input falls into the empty branch and leaves result null, which
                        // the final check reports as failure.
                        if (((length < 2) || ((length % 2) != 0)) || !IsHex(value, offset, length))
                        {
                        }
                        else
                        {
                            result = new byte[length/2];

                            for (var i = 0; i < length; i += 2)
                            {
                                // The first digit of each pair is the high nibble. For "1F", 1
                                // shifted left four bits ORed with 15 gives 0x1F.
                                result[i/2] = (byte) ((FromHex(value[i + offset])  << 4) | FromHex(value[i + offset + 1]));
                            }
                        }
                        break;
                }
            }

            return result != null;
        }

        /// <summary>
        /// Encodes each byte as two lowercase hex digits, high nibble first. A null array fails and
        /// an empty array gives an empty character array.
        /// </summary>
        private static bool TryConvertHex(byte[] value, out char[] result)
        {
            result = null;
            if (value != null)
            {
                try
                {
                    var i = 0;
                    result = new char[value.Length*2];
                    foreach (var b in value)
                    {
                        byte bx = (byte)(b >> 4);
                        // Adding 0x30 maps nibbles 0 to 9 onto '0' to '9', and adding 0x37 + 0x20
                        // maps 10 to 15 onto 'a' to 'f'. The byte 0x3C gives '3' and then 'c'.
                        char c = (char)(bx > 9 ? bx + 0x37 + 0x20 : bx + 0x30);
                        result[i++] = c;

                        byte bx2 = (byte)(b & 0xF);
                        char c2 = (char)((bx2 > 9) ? bx2 + 0x37 + 0x20 : bx2 + 0x30);
                        result[i++] = c2;
                    }
                }
                catch { result = null; }
            }

            return result != null;
        }

        /// <summary>
        /// Null fails, an empty array gives an empty string, and any other array gives lowercase
        /// digits without a "0x" prefix.
        /// </summary>
        internal static bool TryConvertHex(byte[] value, out string result)
        {
            if (value == null)
            {
                result = null;
            }
            else if (value.Length == 0)
            {
                result = string.Empty;
            }
            else
            {
                result = null;
                char[] chars;
                if(TryConvertHex(value, out chars))
                {
                    result = new string(chars);
                }
            }

            return result != null;
        }

        /// <summary>
        /// Mirror of the writer above, but it also accepts the prefix and either letter case, so
        /// "0xAB" and "ab" both give [0xAB]. Null fails and empty text gives an empty array.
        /// </summary>
        internal static bool TryConvertHex(string value, out byte[] result)
        {
            if (value == null)
            {
                result = null;
            }
            else if (value.Length == 0)
            {
                result = new byte[0];
            }
            else if(!TryConvertHex(value.ToCharArray(), out result))
            {
                result = null;
            }

            return result != null;
        }
        /// <summary>
        /// Only one-dimensional arrays whose element type resolves through TryGetDefault get a
        /// converter, and that element lookup may itself build and cache a converter.
        /// Multi-dimensional arrays and arrays of unsupported elements fail. byte[] never gets
        /// here, because the dictionary already holds the Base64 converter for it.
        /// </summary>
        private static bool TryCreateArrayTypeConverter(Type value, out TypeConverter result)
        {
            result = null;
            if (value.IsArray)
            {
                int rank = value.GetArrayRank();
                if (rank == 1)
                {
                    var arrayElementType = value.GetElementType();
                    TypeConverter converter;
                    if (TryGetDefault(arrayElementType, out converter))
                    {
                        result = Create(typeof(ArrayTypeConverter<>).MakeGenericType(arrayElementType), converter);
                    }
                }
            }

            return result != null;
        }


        /// <summary>
        /// Fallback for types that implement only the non-generic ICollection. Its items are
        /// written with their type names so they can be read back.
        /// </summary>
        private static bool TryCreateCollectionTypeConverter(Type value, out TypeConverter result)
        {
            result = null;

            if (typeof(ICollection).IsAssignableFrom(value))
            {
                result = new CollectionTypeConverter();
            }

            return result != null;
        }

        /// <summary>
        /// Needs both ICollection of the element type on the target and a converter for the element
        /// type. That converter is found recursively and passed to the
        /// CollectionTypeConverter&lt;T&gt; constructor.
        /// </summary>
        private static bool TryCreateCollectionTypeConverter(Type value, Type elementType, out TypeConverter result)
        {
            result = null;
            var collectionType = typeof(ICollection<>).MakeGenericType(elementType);
            TypeConverter itemConverter;

            if (collectionType.IsAssignableFrom(value) && TryGetDefault(elementType, out itemConverter))
            {
                result = Create(typeof(CollectionTypeConverter<>).MakeGenericType(elementType), itemConverter);
            }

            return result != null;
        }

        /// <summary>
        /// Widest fallback: any IEnumerable is handled with untyped items carrying their type
        /// names.
        /// </summary>
        private static bool TryCreateEnumerableTypeConverter(Type value, out TypeConverter result)
        {
            result = null;

            if (typeof(IEnumerable).IsAssignableFrom(value))
            {
                result = new EnumerableTypeConverter();
            }

            return result != null;
        }

        /// <summary>
        /// Generic form for IEnumerable of the element type. It fails when the element type has no
        /// converter.
        /// </summary>
        private static bool TryCreateEnumerableTypeConverter(Type value, Type elementType, out TypeConverter result)
        {
            result = null;
            var enumerableType = typeof(IEnumerable<>).MakeGenericType(elementType);
            TypeConverter itemConverter;

            if (enumerableType.IsAssignableFrom(value) && TryGetDefault(elementType, out itemConverter))
            {
                result = Create(typeof(EnumerableTypeConverter<>).MakeGenericType(elementType), itemConverter);
            }

            return result != null;
        }

        /// <summary>
        /// Picks the flags converter when FlagsAttribute is declared on the enum itself, and the
        /// plain enum converter otherwise.
        /// </summary>
        private static bool TryCreateEnumTypeConverter(Type value, out TypeConverter result)
        {
            result = null;

            if (value.IsEnum)
            {
                result = value.GetCustomAttributes(typeof(FlagsAttribute), false).Cast<object>().ToArray().Length != 0 ? CreateFlagsEnumTypeConverter(value) : CreateEnumTypeConverter(value);
            }

            return result != null;
        }

        /// <summary>
        /// Non-generic list fallback. Reading produces the private List class, returned as IList.
        /// </summary>
        private static bool TryCreateListTypeConverter(Type value, out TypeConverter result)
        {
            result = null;

            if (typeof(IList).IsAssignableFrom(value))
            {
                result = new ListTypeConverter();
            }

            return result != null;
        }

        /// <summary>
        /// Generic list form: the element converter is found recursively and becomes the item
        /// converter of ListTypeConverter&lt;T&gt;.
        /// </summary>
        private static bool TryCreateListTypeConverter(Type value, Type elementType, out TypeConverter result)
        {
            result = null;
            var listType = typeof(IList<>).MakeGenericType(elementType);
            TypeConverter itemConverter;

            if (listType.IsAssignableFrom(value) && TryGetDefault(elementType, out itemConverter))
            {
                result = Create(typeof(ListTypeConverter<>).MakeGenericType(elementType), itemConverter);
            }

            return result != null;
        }

        private static bool TryCreateNullableTypeConverter(Type value, out TypeConverter result)
        {
            result = null;

            if (value.IsGenericType && (value.GetGenericTypeDefinition() == typeof (Nullable<>)))
            {
                // The single generic argument of Nullable is the underlying struct, which the
                // nullable converter is closed over.
                var valueType = value.GetGenericArguments()[0];
                result = Create(typeof(NullableTypeConverter<>).MakeGenericType(valueType));
            }

            return result != null;
        }

        /// <summary>
        /// Resolves the attribute's converter type name with Type.GetType and builds it through its
        /// parameterless constructor. An unknown name, a missing constructor or a type that is not
        /// a TypeConverter all end in a null result rather than an exception.
        /// </summary>
        private static bool TryCreateTypeConverter(TypeConverterAttribute value, out TypeConverter result)
        {
            try
            {
                var converterType = Type.GetType(value.ConverterTypeName);
                if (converterType == null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to create type converter from '{0}'", value.ConverterTypeName));
                }
                result = (TypeConverter)Activator.CreateInstance(converterType);
            }
            catch
            {
                result = null;
            }

            return result != null;
        }

        /// <summary>
        /// Picks a collection converter from the interfaces the type implements, matched by simple
        /// name. IList&lt;T&gt; comes first, then ICollection&lt;T&gt;, IEnumerable&lt;T&gt;, and
        /// then the non-generic IList, ICollection and IEnumerable. Once a generic interface is
        /// found, its branch alone decides the outcome, so if the element type has no converter the
        /// non-generic forms are not tried. List&lt;int&gt;, for example, gets
        /// ListTypeConverter&lt;int&gt; with the int converter.
        /// </summary>
        private static bool TryCreateTypeConverterBasedOnInterfaces(Type value, out TypeConverter result)
        {
            var success = false;
            result = null;

            var interfaces = value.GetInterfaces();
            var interfaceNames = interfaces.Select(x => x.Name).ToArray();

            int interfaceIndex;

            // Array.IndexOf returns the first match, so a type that implements the same generic
            // interface for several element types uses the one GetInterfaces lists first.
            if ((interfaceIndex = Array.IndexOf(interfaceNames, "IList`1")) > -1)
            {
                success = TryCreateListTypeConverter(value, interfaces[interfaceIndex].GetGenericArguments()[0], out result);
            }
            else if ((interfaceIndex = Array.IndexOf(interfaceNames, "ICollection`1")) > -1)
            {
                success = TryCreateCollectionTypeConverter(value, interfaces[interfaceIndex].GetGenericArguments()[0], out result);
            }
            else if ((interfaceIndex = Array.IndexOf(interfaceNames, "IEnumerable`1")) > -1)
            {
                success = TryCreateEnumerableTypeConverter(value, interfaces[interfaceIndex].GetGenericArguments()[0], out result);
            }
            else if (interfaceNames.Contains("IList"))
            {
                success = TryCreateListTypeConverter(value, out result);
            }
            else if (interfaceNames.Contains("ICollection"))
            {
                success = TryCreateCollectionTypeConverter(value, out result);
            }
            else if (interfaceNames.Contains("IEnumerable"))
            {
                success = TryCreateEnumerableTypeConverter(value, out result);
            }

            return success;
        }

        /// <summary>
        /// Checks run in this order: an explicit TypeConverterAttribute on the type, then enums,
        /// arrays, Nullable&lt;T&gt; and finally collection interfaces. Only successes are stored,
        /// so a type without a converter is searched by reflection again on every lookup.
        /// </summary>
        private static bool TryFindTypeConverter(Type value, out TypeConverter result)
        {
            // Attempts to find the type converter associated with the given type. If it
            // is found the result will be cached.

            result = null;
            var success = false;

            if (value != null)
            {
                // inherit is false, so an attribute on a base type is ignored, and only the first
                // TypeConverterAttribute found is used.
                var attribute = value.GetCustomAttributes(typeof(TypeConverterAttribute), false).Cast<TypeConverterAttribute>().FirstOrDefault();
                if (attribute != null)
                {
                    success = TryCreateTypeConverter(attribute, out result);
                }
                else if (value.IsEnum)
                {
                    success = TryCreateEnumTypeConverter(value, out result);
                }
                else if (value.IsArray)
                {
                    success = TryCreateArrayTypeConverter(value, out result);
                }
                else if (value.IsGenericType && (value.GetGenericTypeDefinition() == typeof(Nullable<>)))
                {
                    success = TryCreateNullableTypeConverter(value, out result);
                }
                else
                {
                    success = TryCreateTypeConverterBasedOnInterfaces(value, out result);
                }

                if (success)
                {
                    // Runs while TryGetDefault holds the dictionary lock, so this write is
                    // serialized with all other access to the cache.
                    _TypeConverterDictionary[value] = result;
                }
            }

            return success;
        }

        /// <summary>
        /// Looks up, or builds and stores, the converter for a type while holding a lock on the
        /// shared dictionary. Building can recurse into this method for element types; Monitor
        /// locks are reentrant, so the same thread re-enters without blocking. A null type fails.
        /// </summary>
        private static bool TryGetDefault(Type value, out TypeConverter result)
        {
            result = null;
            var success = false;

            if (value != null)
            {
                lock (_TypeConverterDictionary)
                {
                    if (_TypeConverterDictionary.TryGetValue(value, out result))
                    {
                        success = true;
                    }
                    else if (TryFindTypeConverter(value, out result))
                    {
                        _TypeConverterDictionary[value] = result;
                        success = true;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Resolves an assembly-qualified type name as written by the untyped item writer. A name
        /// that does not resolve, or any exception from the converter, gives null.
        /// </summary>
        private static bool TryGetType(string encodedType, out Type result)
        {
            try
            {
                result = (Type)TypeTypeConverter.DefaultAssemblyQualified.ConvertFromInvariantString(encodedType);
            }
            catch
            {
                result = null;
            }

            return result != null;
        }

        /// <summary>
        /// IConvertible.ToString on an enum writes the member name, or the decimal value when no
        /// member matches.
        /// </summary>
        private static bool TryParseEnum<TEnum>(TEnum value, out string result) where TEnum : struct, IConvertible
        {
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// Matches names without regard to case. Enum.TryParse also accepts numeric strings and
        /// comma-separated names, so "1" succeeds even when no member has that value.
        /// </summary>
        private static bool TryParseEnum<TEnum>(string value, out TEnum result) where TEnum : struct, IConvertible
        {
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                result = default(TEnum);
                success = false;
            }
            else
            {
                success = Enum.TryParse(value, true, out result);
            }

            return success;
        }

        /// <summary>
        /// The length check runs before '#' is removed, and the switch then needs exactly six or
        /// eight digits. "#ff8000" passes and gives red 255, green 128, blue 0, while "#fff" fails.
        /// Six digits make an opaque color, and eight are read as alpha, red, green, blue.
        /// </summary>
        private static bool TryParseHexColor(string value, out Color result)
        {
            result = Color.Empty;

            bool success;
            if (value.Length < 6)
            {
                success = false;
            }
            else
            {
                // Only one leading '#' is removed. Any other prefix stays and makes the hex
                // decoding or the length switch fail.
                if (value[0] == '#')
                    value = value.Substring(1);

                switch (value.Length)
                {
                    case 6:
                    case 8:
                        byte[] bytes;

                        if (TryConvertHex(value, out bytes) && (bytes != null))
                        {
                            switch (bytes.Length)
                            {
                                case 3:
                                    result = Color.FromArgb(bytes[0], bytes[1], bytes[2]);
                                    success = true;
                                    break;

                                case 4:
                                    result = Color.FromArgb(bytes[0], bytes[1], bytes[2], bytes[3]);
                                    success = true;
                                    break;

                                default:
                                    success = false;
                                    break;
                            }
                        }
                        else
                        {
                            success = false;
                        }

                        break;

                    default:
                        success = false;
                        break;
                }
            }

            return success;
        }

        /// <summary>
        /// Reads one token, up to the next unescaped delimiter or the end of input, into buffer.
        /// The buffer is cleared first, so one buffer can serve every token. An escape makes the
        /// next delimiter or escape literal, and an escape before any other character is dropped.
        /// Reading fails only when an argument is missing or the reader is already at its end.
        /// "a\,b,c" gives "a,b" and then "c".
        /// </summary>
        private static bool TryRead(TextReader reader, StringBuilder buffer, char[] delimiters, char escapeChar, out string result)
        {
            var success = false;
            result = null;
            if ((reader != null) && (buffer != null) && (delimiters != null) && (delimiters.Length != 0) && (reader.Peek() > -1))
            {
                buffer.Length = 0;

                int c;
                var isEndOfItem = false;
                var isEscaping = false;
                while (!isEndOfItem && ((c = reader.Read()) > -1))
                {
                    var append = false;

                    if (Array.IndexOf(delimiters, (char) c) > -1)
                    {
                        if (isEscaping)
                        {
                            append = true;
                            isEscaping = false;
                        }
                        else
                        {
                            // The delimiter that ends a token is consumed but not kept, so the
                            // next call starts right after it.
                            isEndOfItem = true;
                        }
                    }
                    else if (c == escapeChar)
                    {
                        // Two escapes in a row switch escaping off again and append the second
                        // one, so "\\" reads back as a single backslash.
                        isEscaping = !isEscaping;
                        append = !isEscaping;
                    }
                    else
                    {
                        append = true;
                        isEscaping = false;
                    }

                    if(append)
                        buffer.Append((char) c);
                }

                result = buffer.ToString();
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Reads one untyped item as two tokens, a type name followed by a value. An empty type
        /// token stands for a null item and consumes only itself. An item fails when its type does
        /// not resolve, has no system converter, or has no value token. An exception from the value
        /// converter is not caught here.
        /// </summary>
        private static bool TryReadEnumerableItem(ITypeDescriptorContext context, CultureInfo culture, StringBuilder buffer, IDictionary<Type, TypeConverter> typeConverterCache, TextReader reader, out object result)
        {
            var success = false;
            result = null;
            string encodedType;

            if (TryReadEnumerableItem(reader, buffer, out encodedType))
            {
                if (string.IsNullOrEmpty(encodedType))
                {
                    success = true;
                }
                else
                {
                    Type type;
                    if (TryGetType(encodedType, out type))
                    {
                        TypeConverter converter;
                        var hasConverter = typeConverterCache.TryGetValue(type, out converter);
                        // A converter found here is kept only in the per-call cache passed in, not
                        // in the shared dictionary.
                        if (!hasConverter && SystemTypeConverter.TryGetDefault(type, out converter))
                        {
                            typeConverterCache[type] = converter;
                            hasConverter = true;
                        }

                        string encodedValue;
                        if (hasConverter && TryReadEnumerableItem(reader, buffer, out encodedValue))
                        {
                            result = converter.ConvertFromString(context, culture, encodedValue);
                            success = true;
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Both item formats share this reader, which fixes the comma delimiter and the backslash
        /// escape.
        /// </summary>
        private static bool TryReadEnumerableItem(TextReader reader, StringBuilder buffer, out string result)
        {
            return TryRead(reader, buffer, new [] {ENUMERABLE_ITEM_DELIMITER}, ENUMERABLE_ESCAPE_CHAR, out result);
        }

        /// <summary>
        /// Typed reader: an empty token yields default(T) and still counts as success. Converter
        /// exceptions, including a failed cast of the converted value to T, reach the caller.
        /// </summary>
        private static bool TryReadEnumerableItem<T>(ITypeDescriptorContext context, CultureInfo culture, TypeConverter converter, StringBuilder buffer, TextReader reader, out T result)
        {
            var success = false;
            result = default(T);
            string encodedItem;

            if (TryReadEnumerableItem(reader, buffer, out encodedItem))
            {
                if(!string.IsNullOrEmpty(encodedItem))
                {
                    result = (T)converter.ConvertFromString(context, culture, encodedItem);
                }

                success = true;
            }

            return success;
        }

        /// <summary>
        /// A null item is written as nothing, so it becomes an empty token. Otherwise the
        /// assembly-qualified type name and the value text are written, each escaped and separated
        /// by a comma. The item fails when the type has no system converter or either text cannot
        /// be produced.
        /// </summary>
        private static bool TryWriteEnumerableItem(ITypeDescriptorContext context, CultureInfo culture, object value, TextWriter writer)
        {
            var success = false;
            if (value == null)
            {
                success = true;
            }
            else
            {
                var type = value.GetType();
                TypeConverter converter;
                string valueType;
                string valueData;

                // All three steps must succeed, in order: find a converter, write the type name,
                // and convert the value with that converter.
                if (SystemTypeConverter.TryGetDefault(type, out converter) && SystemTypeConverter.TryConvertFrom<object>(type, TypeTypeConverter.DefaultAssemblyQualified, out valueType) && SystemTypeConverter.TryConvertFrom<object>(context, culture, value, converter, out valueData))
                {
                    WriteEnumerableItem(valueType, writer);
                    writer.Write(',');
                    WriteEnumerableItem(valueData, writer);
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Default values such as 0 or null are left as empty tokens, which the typed reader turns
        /// back into default(T). The method returns true in every case.
        /// </summary>
        private static bool TryWriteEnumerableItem<T>(ITypeDescriptorContext context, CultureInfo culture, T value, TypeConverter converter, TextWriter writer)
        {
            string encodedItem;

            if (!Equals(value, default(T)) && SystemTypeConverter.TryConvertFrom<T>(context, culture, value, converter, out encodedItem))
            {
                WriteEnumerableItem(encodedItem, writer);
            }

            return true;
        }

        /// <summary>
        /// Encode returns null for null or empty text, and that null is written as nothing.
        /// </summary>
        private static void WriteEnumerableItem(string value, TextWriter writer)
        {
            writer.Write(Encode(value, new [] {ENUMERABLE_ITEM_DELIMITER}, ENUMERABLE_ESCAPE_CHAR) ?? string.Empty);
        }

        #endregion

        #region Classes

        /// <summary>
        /// Array converter, built for each element type by TryCreateArrayTypeConverter. It writes
        /// items with the element converter, and reads them into a List&lt;T&gt; that is then
        /// copied to an array.
        /// </summary>
        private class ArrayTypeConverter<T> : CustomTypeConverter<T[]>
        {
            #region Fields

            private readonly TypeConverter _Converter;

            #endregion

            #region Constructors

            /// <summary>
            /// Called by reflection through Create, which passes the element converter taken from
            /// the cache.
            /// </summary>
            public ArrayTypeConverter([NotNull] TypeConverter converter)
            {
                if (converter == null)
                    throw new ArgumentNullException(nameof(converter));

                _Converter = converter;
            }

            #endregion

            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, T[] value, out string result)
            {
                return TryConvertEnumerable(context, culture, value, _Converter, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out T[] result)
            {
                // Items are collected in a List<T> first because their count is only known after
                // the whole text has been read.
                return TryConvertEnumerable<T, T[]>(context, culture, value, _Converter, x => x.ToArray(), out result);
            }

            #endregion
        }

        /// <summary>
        /// byte[] is written as Base64 text, not in the item list format.
        /// </summary>
        private class Base64TypeConverter : CustomTypeConverter<byte[]>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, byte[] value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out byte[] result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Writes "true" or "false" and also reads "0" and "1".
        /// </summary>
        private class BooleanTypeConverter : CustomTypeConverter<bool>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, bool value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out bool result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Byte text in decimal, written with the invariant culture.
        /// </summary>
        private class ByteTypeConverter : CustomTypeConverter<byte>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, byte value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out byte result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Non-generic collection converter: items carry their type names, and reading returns the
        /// private List class as ICollection.
        /// </summary>
        private class CollectionTypeConverter : CustomTypeConverter<ICollection>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ICollection value, out string result)
            {
                return TryConvertEnumerable(context, culture, value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out ICollection result)
            {
                return TryConvertEnumerable(context, culture, value, x => x, out result);
            }

            #endregion
        }

        /// <summary>
        /// Generic collection converter: reading builds a List&lt;T&gt; and returns it as
        /// ICollection&lt;T&gt;.
        /// </summary>
        private class CollectionTypeConverter<T> : CustomTypeConverter<ICollection<T>>
        {
            #region Fields

            private readonly TypeConverter _Converter;

            #endregion

            #region Constructors

            public CollectionTypeConverter(TypeConverter converter)
            {
                _Converter = converter;
            }

            #endregion

            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ICollection<T> value, out string result)
            {
                return TryConvertEnumerable(context, culture, value, _Converter, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out ICollection<T> result)
            {
                return TryConvertEnumerable<T, ICollection<T>>(context, culture, value, _Converter, x => x, out result);
            }

            #endregion
        }

        /// <summary>
        /// Colors use known names or '#' hex digits; an empty string stands for the empty color.
        /// </summary>
        private class ColorTypeConverter : CustomTypeConverter<Color>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Color value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Color result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Dates use a millisecond-precision invariant pattern.
        /// </summary>
        private class DateTimeTypeConverter : CustomTypeConverter<DateTime>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, DateTime value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out DateTime result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Decimals are written with the invariant culture and read with the Number style.
        /// </summary>
        private class DecimalTypeConverter : CustomTypeConverter<decimal>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, decimal value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out decimal result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Directories are written as full paths and created from path strings.
        /// </summary>
        private class DirectoryInfoTypeConverter : CustomTypeConverter<DirectoryInfo>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, DirectoryInfo value, out string result)
            {
                return TryConvertFileSystemInfo(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out DirectoryInfo result)
            {
                return TryConvertFileSystemInfo(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Doubles use the round-trip format.
        /// </summary>
        private class DoubleTypeConverter : CustomTypeConverter<double>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, double value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out double result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Untyped enumerable converter: reading returns the private List, which is also an
        /// IEnumerable.
        /// </summary>
        private class EnumerableTypeConverter : CustomTypeConverter<IEnumerable>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IEnumerable value, out string result)
            {
                return TryConvertEnumerable(context, culture, value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IEnumerable result)
            {
                return TryConvertEnumerable(context, culture, value, x => x, out result);
            }

            #endregion
        }

        /// <summary>
        /// Typed enumerable converter: reading builds a List&lt;T&gt; and returns it as
        /// IEnumerable&lt;T&gt;.
        /// </summary>
        private class EnumerableTypeConverter<T> : CustomTypeConverter<IEnumerable<T>>
        {
            #region Fields

            private readonly TypeConverter _Converter;

            #endregion

            #region Constructors

            public EnumerableTypeConverter(TypeConverter converter)
            {
                _Converter = converter;
            }

            #endregion

            #region CustomTypeConverter<IEnumerable<T>> Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IEnumerable<T> value, out string result)
            {
                return TryConvertEnumerable(context, culture, value, _Converter, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IEnumerable<T> result)
            {
                return TryConvertEnumerable<T, IEnumerable<T>>(context, culture, value, _Converter, x => x, out result);
            }

            #endregion
        }

        /// <summary>
        /// Inherits from EnumTypeConverter only to replace both directions with the flags helpers.
        /// TryCreateEnumTypeConverter picks it for enums that declare FlagsAttribute.
        /// </summary>
        private class EnumFlagsTypeConverter<TEnum> : EnumTypeConverter<TEnum> where TEnum : struct, IConvertible
        {

            #region Methods

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TEnum value, out string result)
            {
                return TryConvertEnumFlags(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TEnum result)
            {
                return TryConvertEnumFlags(value, out result);
            }

            #endregion

        }

        /// <summary>
        /// Plain enum converter: writes the member name and reads names or numbers without regard
        /// to case.
        /// </summary>
        private class EnumTypeConverter<TEnum> : CustomTypeConverter<TEnum> where TEnum : struct, IConvertible
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TEnum value, out string result)
            {
                return TryParseEnum(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TEnum result)
            {
                return TryParseEnum(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Files are written as full paths and created from path strings.
        /// </summary>
        private class FileInfoTypeConverter : CustomTypeConverter<FileInfo>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, FileInfo value, out string result)
            {
                return TryConvertFileSystemInfo(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out FileInfo result)
            {
                return TryConvertFileSystemInfo(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Floats use the round-trip format.
        /// </summary>
        private class FloatTypeConverter : CustomTypeConverter<float>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, float value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out float result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// GUIDs are written as 32 digits without hyphens.
        /// </summary>
        private class GuidTypeConverter : CustomTypeConverter<Guid>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Guid value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Guid result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// The Int16, Int32 and Int64 converters below all follow the shared integer pattern.
        /// </summary>
        private class Int16TypeConverter : CustomTypeConverter<short>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, short value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out short result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        private class Int32TypeConverter : CustomTypeConverter<int>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, int value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out int result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        private class Int64TypeConverter : CustomTypeConverter<long>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, long value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out long result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Minimal non-generic IList over a List&lt;object&gt;, used as the result of untyped list
        /// reads. It is not synchronized, and its SyncRoot is the inner list.
        /// </summary>
        private class List : IList
        {
            #region Fields

            private List<object> _Items;

            #endregion

            #region Constructors

            public List()
            {
                _Items = new List<object>();
            }

            #endregion

            #region Properties

            #region ICollection Members

            public int Count
            {
                get { return _Items.Count; }
            }

            bool ICollection.IsSynchronized
            {
                get { return false; }
            }

            object ICollection.SyncRoot
            {
                get { return _Items; }
            }

            #endregion

            #region IList Members

            bool IList.IsFixedSize
            {
                get { return false; }
            }

            bool IList.IsReadOnly
            {
                get { return false; }
            }

            object IList.this[int index]
            {
                get { return _Items[index]; }
                set { _Items[index] = value; }
            }

            #endregion

            #endregion

            #region Methods

            #region IList Members

            public int Add(object value)
            {
                _Items.Add(value);
                return _Items.IndexOf(value);
            }

            public void Clear()
            {
                _Items.Clear();
            }

            bool IList.Contains(object value)
            {
                return _Items.Contains(value);
            }

            int IList.IndexOf(object value)
            {
                return _Items.IndexOf(value);
            }

            void IList.Insert(int index, object value)
            {
                _Items.Insert(index, value);
            }

            void IList.Remove(object value)
            {
                _Items.Remove(value);
            }

            void IList.RemoveAt(int index)
            {
                _Items.RemoveAt(index);
            }

            #endregion

            #region ICollection Members

            /// <summary>
            /// Copies items one by one with Array.SetValue, starting at index. The target's element
            /// type must accept each item, or SetValue throws partway through.
            /// </summary>
            void ICollection.CopyTo(Array array, int index)
            {
                foreach (var item in _Items)
                {
                    array.SetValue(item, index++);
                }
            }

            #endregion

            #region IEnumerable Members

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _Items.GetEnumerator();
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Untyped list converter: reading returns the private List as IList.
        /// </summary>
        private class ListTypeConverter : CustomTypeConverter<IList>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IList value, out string result)
            {
                return TryConvertEnumerable(context, culture, value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IList result)
            {
                return TryConvertEnumerable(context, culture, value, x => x, out result);
            }

            #endregion
        }

        /// <summary>
        /// Typed list converter: reading builds a List&lt;T&gt; and returns it as IList&lt;T&gt;.
        /// </summary>
        private class ListTypeConverter<T> : CustomTypeConverter<IList<T>>
        {
            #region Fields

            private readonly TypeConverter _Converter;

            #endregion

            #region Constructors

            public ListTypeConverter([NotNull] TypeConverter converter)
            {
                if (converter == null)
                    throw new ArgumentNullException(nameof(converter));

                _Converter = converter;
            }

            #endregion

            #region CustomTypeConverter<IList<T>> Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IList<T> value, out string result)
            {
                return TryConvertEnumerable(context, culture, value, _Converter, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IList<T> result)
            {
                return TryConvertEnumerable<T, IList<T>>(context, culture, value, _Converter, x => x, out result);
            }

            #endregion
        }

        /// <summary>
        /// Nullable converter: empty text reads as null, and a null value writes a null string
        /// while still reporting success.
        /// </summary>
        private class NullableTypeConverter<T> : CustomTypeConverter<T?> where T : struct
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, T? value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out T? result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Points are written as "x, y".
        /// </summary>
        private class PointTypeConverter : CustomTypeConverter<Point>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Point value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Point result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Rectangles are written as "x, y, width, height".
        /// </summary>
        private class RectangleTypeConverter : CustomTypeConverter<Rectangle>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Rectangle value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Rectangle result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Sizes are written as "width, height".
        /// </summary>
        private class SizeTypeConverter : CustomTypeConverter<Size>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Size value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Size result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Converter that passes strings and null through unchanged; any other value throws
        /// InvalidOperationException.
        /// </summary>
        internal class StringTypeConverter : TypeConverter
        {
            #region TypeConverter Members

            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return sourceType == typeof(string);
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return destinationType == typeof (string);
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                if ((value != null) && !(value is string))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "TypeConverter '{0}' cannot convert value '{1}' to type '{2}'", GetType().Name, value, typeof(string).Name));
                }
                // No copy or trim is made, so the same string instance is returned.
                return value;
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, [CanBeNull] object value, Type destinationType)
            {
                // Throws for any destination type other than string, whatever the value is.
                if ((destinationType != typeof (string)) || ((value != null) && !(value is string)))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "TypeConverter '{0}' cannot convert value '{1}' to type '{2}'", GetType().Name, value, typeof(string).Name));
                }
                return value;
            }

            public override bool IsValid(ITypeDescriptorContext context, object value)
            {
                // The is test fails for null, so IsValid reports false for null even though both
                // conversions pass null through.
                return value is string;
            }

            #endregion
        }

        /// <summary>
        /// TimeSpans use the constant format, which keeps every tick.
        /// </summary>
        private class TimeSpanTypeConverter : CustomTypeConverter<TimeSpan>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TimeSpan value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TimeSpan result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Converts Type objects to names and back. The untyped item format uses it to record each
        /// item's type.
        /// </summary>
        private class TypeTypeConverter : CustomTypeConverter<Type>
        {
            #region Fields

            /// <summary>
            /// Shared instance that writes assembly-qualified names and resolves them with
            /// case-sensitive matching. The constructor is private, so the class itself creates
            /// this instance.
            /// </summary>
            private static TypeTypeConverter _DefaultAssemblyQualified = new TypeTypeConverter(TypeQualifiedNameType.Assembly, false);

            private readonly bool _IgnoreCase;
            private readonly TypeQualifiedNameType _TypeQualifiedNameType;

            #endregion

            #region Constructors

            private TypeTypeConverter(TypeQualifiedNameType typeQualifiedNameType, bool ignoreCase)
            {
                _TypeQualifiedNameType = typeQualifiedNameType;
                _IgnoreCase = ignoreCase;
            }

            #endregion

            #region Properties

            public static TypeTypeConverter DefaultAssemblyQualified
            {
                get { return _DefaultAssemblyQualified; }
            }

            #endregion

            #region CustomTypeConverter Members

            /// <summary>
            /// The Assembly option gives the assembly-qualified name and Namespace gives FullName.
            /// NamespaceChecked gives FullName only when Type.GetType can resolve it without an
            /// assembly name, and the assembly-qualified name otherwise. A null type fails.
            /// </summary>
            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Type value, out string result)
            {
                if (value == null)
                {
                    result = null;
                }
                else
                {
                    switch (_TypeQualifiedNameType)
                    {
                        case TypeQualifiedNameType.Assembly:
                            result = value.AssemblyQualifiedName;
                            break;

                        case TypeQualifiedNameType.Namespace:
                            result = value.FullName;
                            break;

                        case TypeQualifiedNameType.NamespaceChecked:
                            var ns = value.FullName;
                            if (string.IsNullOrEmpty(ns))
                            {
                                // Generic parameters and some constructed types have no FullName,
                                // so NamespaceChecked throws for them instead of writing an empty
                                // name.
                                throw new InvalidOperationException("Type name is empty");
                            }
                            result = (Type.GetType(ns, false, false) != null) ? ns : value.AssemblyQualifiedName;
                            break;

                        default:
                            throw new InvalidOperationException();
                    }
                }

                return result != null;
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Type result)
            {
                // With throwOnError false an unknown name gives null, but a null name still throws
                // ArgumentNullException, which TryGetType catches.
                result = Type.GetType(value, false, _IgnoreCase);
                return result != null;
            }

            #endregion
        }

        /// <summary>
        /// The UInt16, UInt32 and UInt64 converters below follow the shared integer pattern.
        /// </summary>
        private class UInt16TypeConverter : CustomTypeConverter<ushort>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ushort value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out ushort result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        private class UInt32TypeConverter : CustomTypeConverter<uint>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, uint value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out uint result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        private class UInt64TypeConverter : CustomTypeConverter<ulong>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ulong value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out ulong result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        /// <summary>
        /// Versions use either their standard text or the byte-packed five-part form.
        /// </summary>
        private class VersionConverter : CustomTypeConverter<Version>
        {
            #region CustomTypeConverter Members

            public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Version value, out string result)
            {
                return TryConvert(value, out result);
            }

            public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Version result)
            {
                return TryConvert(value, out result);
            }

            #endregion
        }

        #endregion

        #region Nested type: TypeQualifiedNameType

        /// <summary>
        /// Chooses how TypeTypeConverter writes a type name: fully assembly-qualified,
        /// namespace-qualified, or namespace-qualified only when that short name resolves.
        /// </summary>
        private enum TypeQualifiedNameType
        {
            Assembly,
            Namespace,
            NamespaceChecked
        }

        #endregion
    }
}
