/*
 * Maps CLR types to TypeConverter instances that turn values into text and back for theme
 * properties, and exposes one shared instance through Default. A lookup can start from a Type,
 * from an ITypeDescriptorContext (the property's type decides), or from a plain object, and every
 * route ends in the Type overload of TryGetItem. Font properties are the exception: they take the
 * converter held by the Theme of the component being edited. Most concrete converters derive from
 * the nested SimpleTypeConverter<T>, which handles the direction of each call and leaves only
 * parsing and formatting to subclasses. Enum converters are built lazily, one per enum type, and
 * kept in a static cache.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    /// <summary>
    /// Implements the typed, semi-typed and untyped provider interfaces, and all three lead to the
    /// same lookup logic.
    /// </summary>
    internal class MetroTypeConverterProvider :
        IAssociatedItemProvider<Type, TypeConverter>,
        IAssociatedItemProvider<TypeConverter>,
        IAssociatedItemProvider
    {
        #region Static Fields

        /// <summary>
        /// Held as the interface type. ConvertFromInvariantString resolves non-Font property types
        /// through this instance.
        /// </summary>
        private static IAssociatedItemProvider<Type, TypeConverter> _Default = new MetroTypeConverterProvider();

        /// <summary>
        /// Cache of one EnumTypeConverter per enum type. It is static, so all provider instances
        /// share it. GetEnumTypeConverter fills it on first use and never removes entries.
        /// </summary>
        private static IDictionary<Type, TypeConverter> _EnumTypeConverters = new Dictionary<Type, TypeConverter>();

        #endregion

        #region Fields

        /// <summary>
        /// Each field holds one converter that this provider returns for every lookup of its type,
        /// so callers share these instances.
        /// </summary>
        private TypeConverter _BooleanTypeConverter = new BooleanTypeConverter();

        private TypeConverter _BorderColorsTypeConverter = new BorderColorsConverter();

        /// <summary>
        /// Color conversion reuses the shared HexColorTypeConverter.Default instance rather than
        /// creating a converter of its own.
        /// </summary>
        private TypeConverter _ColorTypeConverter = HexColorTypeConverter.Default;

        private TypeConverter _CursorTypeConverter = new CursorTypeConverter();

        private TypeConverter _DecimalTypeConverter = new DecimalTypeConverter();

        private TypeConverter _DoubleTypeConverter = new DoubleTypeConverter();

        private TypeConverter _FloatTypeConverter = new FloatTypeConverter();

        private TypeConverter _Int32TypeConverter = new Int32TypeConverter();

        private TypeConverter _PaddingTypeConverter = new PaddingTypeConverter();

        private TypeConverter _PointTypeConverter = new PointTypeConverter();

        private TypeConverter _RectangleTypeConverter = new RectangleTypeConverter();

        private TypeConverter _SizeTypeConverter = new SizeTypeConverter();

        private TypeConverter _StringTypeConverter = new StringTypeConverter();

        #endregion

        #region Static Properties

        public static IAssociatedItemProvider<Type, TypeConverter> Default
        {
            get
            {
                return _Default;
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Parses a two-number text such as "3,4" into 3 and 4. Any other count, for example
        /// "3,4,5", throws InvalidOperationException, and a non-numeric part fails inside
        /// int.Parse. Point and Size parsing depend on this.
        /// </summary>
        private static void Convert(
                            string value,
                            out int result1,
                            out int result2)
        {
            int[] values = Split(value);

            if (values.Length != 2)
            {
                throw new InvalidOperationException();
            }

            result1 = values[0];
            result2 = values[1];
        }

        /// <summary>
        /// Inverse of the pair parser: (3, 4) becomes "3,4", with no spaces, so the output can be
        /// read back by Convert(string, ...).
        /// </summary>
        private static String Convert(
                                int value1,
                                int value2)
        {
            return string.Format("{0},{1}", value1, value2);
        }

        /// <summary>
        /// Static entry point that turns text into a value for the property described by context.
        /// It needs a context that carries a PropertyDescriptor, and it throws
        /// NotSupportedException when either is missing or when no converter is found. The result
        /// is the chosen converter's ConvertFromInvariantString, so for a bool property "True"
        /// yields true.
        /// </summary>
        public static object ConvertFromInvariantString(
            ITypeDescriptorContext context,
            string value)
        {
            if (context == null)
            {
                throw new NotSupportedException();
            }

            var propertyDescriptor = context.PropertyDescriptor;

            if (propertyDescriptor == null)
            {
                throw new NotSupportedException();
            }

            TypeConverter typeConverter;

            // Font is checked first because the Type lookup has no Font branch. The converter
            // comes from the theme of context.Instance, so the same text can parse differently
            // under different themes.
            if (propertyDescriptor.PropertyType == typeof(Font))
            {
                if (!TryGetCachedFontConverter(context.Instance, out typeConverter))
                {
                    throw new NotSupportedException();
                }
            }
            else if (!Default.TryGetItem(propertyDescriptor.PropertyType, out typeConverter))
            {
                throw new NotSupportedException();
            }

            return typeConverter.ConvertFromInvariantString(value);
        }

        /// <summary>
        /// Returns the cached converter for enumType, creating and storing one on the first
        /// request. A later request for the same enum gets the same instance.
        /// </summary>
        private static TypeConverter GetEnumTypeConverter(Type enumType)
        {
            TypeConverter typeConverter;

            if (!_EnumTypeConverters.TryGetValue(enumType, out typeConverter))
            {
                typeConverter = _EnumTypeConverters[enumType] = new EnumTypeConverter(enumType);
            }

            return typeConverter;
        }

        /// <summary>
        /// Splits on commas and parses each piece with int.Parse, which tolerates surrounding
        /// blanks: "5, 10" gives [5, 10]. An empty piece, as in "5,,10", throws FormatException.
        /// The count is not checked here; each caller enforces its own.
        /// </summary>
        private static int[] Split(string value)
        {
            string[] values = value.Split(',');

            int[] result = new int[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = int.Parse(values[i]);
            }

            return result;
        }

        /// <summary>
        /// Succeeds only when instance implements IMetroComponent and its Style has a non-null
        /// Theme. The return value reports only that a theme was found; result is whatever
        /// CachedFontConverter that theme holds.
        /// </summary>
        private static bool TryGetCachedFontConverter(object instance,
                                                      out TypeConverter result)
        {
            bool handled = false;

            result = null;

            var component = instance as IMetroComponent;

            if (component != null && component.Style.Theme != null)
            {
                result = component.Style.Theme.CachedFontConverter;

                handled = true;
            }

            return handled;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Explicit interface member that forwards to the private object overload. Because value is
        /// typed object, overload resolution picks that overload and not the Type one.
        /// </summary>
        bool IAssociatedItemProvider<TypeConverter>.TryGetItem(
            object value,
            out TypeConverter result)
        {
            return TryGetItem(value, out result);
        }

        /// <summary>
        /// Untyped form: runs the same lookup and hands back the converter as an object. On failure
        /// result stays null and false is returned.
        /// </summary>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            bool handled = false;

            result = null;

            TypeConverter typeConverter;

            if (TryGetItem(value, out typeConverter))
            {
                result = typeConverter;

                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// Accepts either an ITypeDescriptorContext or a Type, and the context test comes first.
        /// Any other object, or a context without a PropertyDescriptor, yields false with a null
        /// result.
        /// </summary>
        private bool TryGetItem(
            object value,
            out TypeConverter result)
        {
            bool handled = false;

            result = null;

            var typeDescriptorContext = value as ITypeDescriptorContext;

            if (typeDescriptorContext != null)
            {
                var propertyDescriptor = typeDescriptorContext.PropertyDescriptor;

                if (propertyDescriptor != null)
                {
                    // Font properties bypass the Type table and use the instance's theme
                    // converter, the same rule as in ConvertFromInvariantString.
                    if (propertyDescriptor.PropertyType == typeof(Font))
                    {
                        handled = TryGetCachedFontConverter(
                                    typeDescriptorContext.Instance,
                                    out result);
                    }
                    else
                    {
                        // PropertyType is statically a Type, so this calls the public Type
                        // overload and does not recurse into this method.
                        handled = TryGetItem(
                                    propertyDescriptor.PropertyType,
                                    out result);
                    }
                }
            }
            else
            {
                var type = value as Type;

                if (type != null)
                {
                    handled = TryGetItem(
                                type,
                                out result);
                }
            }

            return handled;
        }

        /// <summary>
        /// Picks a converter by exact type equality, so subclasses and Nullable&lt;T&gt; wrappers
        /// match nothing. Enums match through IsEnum, whatever their type. Unsupported types such
        /// as long or Font, and a null type, return false with a null result.
        /// </summary>
        public bool TryGetItem(
            Type value,
            out TypeConverter result)
        {
            result = null;

            if (value != null)
            {
                if (value == typeof(string))
                {
                    result = _StringTypeConverter;
                }
                else if (value.IsEnum)
                {
                    // Each enum type gets its own cached converter because the converter is bound
                    // to a single enum type.
                    result = GetEnumTypeConverter(value);
                }
                else if (value == typeof(bool))
                {
                    result = _BooleanTypeConverter;
                }
                else if (value == typeof(BorderColors))
                {
                    result = _BorderColorsTypeConverter;
                }
                else if (value == typeof(Color))
                {
                    result = _ColorTypeConverter;
                }
                else if (value == typeof(decimal))
                {
                    result = _DecimalTypeConverter;
                }
                else if (value == typeof(double))
                {
                    result = _DoubleTypeConverter;
                }
                else if (value == typeof(float))
                {
                    result = _FloatTypeConverter;
                }
                else if (value == typeof(int))
                {
                    result = _Int32TypeConverter;
                }
                else if (value == typeof(Padding))
                {
                    result = _PaddingTypeConverter;
                }
                else if (value == typeof(Point))
                {
                    result = _PointTypeConverter;
                }
                else if (value == typeof(Size))
                {
                    result = _SizeTypeConverter;
                }
                else if (value == typeof(Rectangle))
                {
                    result = _RectangleTypeConverter;
                }
                else if (value == typeof(Cursor))
                {
                    result = _CursorTypeConverter;
                }
            }

            // Success is inferred from whether any branch assigned a converter.
            return result != null;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Base for converters that only go between T and its text form; context and culture are
        /// ignored. Subclasses supply ConvertToImpl (text to T) and ConvertFromImpl (T to text).
        /// Instance creation, properties and standard values are all reported as unsupported.
        /// </summary>
        private abstract class SimpleTypeConverter<T> : TypeConverter
        {
            #region Abstract Methods

            protected abstract string ConvertFromImpl(T value);

            protected abstract T ConvertToImpl(string value);

            #endregion

            #region Methods

            /// <summary>
            /// Only T itself and string are accepted as sources; any other source type reports
            /// false.
            /// </summary>
            public override bool CanConvertFrom(
                ITypeDescriptorContext context,
                Type sourceType)
            {
                return
                    (sourceType == typeof(T) || sourceType == typeof(string));
            }

            public override bool CanConvertTo(
                ITypeDescriptorContext context,
                Type destinationType)
            {
                return
                    (destinationType == typeof(T) ||
                     destinationType == typeof(string));
            }

            /// <summary>
            /// The direction follows the input's runtime type: a string is parsed into T and a T is
            /// formatted into text. For the Boolean subclass, "True" gives true and true gives
            /// "True". The string test comes first, so for T = string the parse path is taken. Null
            /// throws ArgumentNullException and any other type throws the base class's conversion
            /// exception.
            /// </summary>
            public override object ConvertFrom(
                ITypeDescriptorContext context,
                CultureInfo culture,
                object value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                object result;

                var s = value as string;

                if (s != null)
                {
                    result = ConvertToImpl(s);
                }
                else if (value is T)
                {
                    result = ConvertFromImpl((T) value);
                }
                else
                {
                    throw GetConvertFromException(value);
                }

                return result;
            }

            /// <summary>
            /// Converting to T requires a string input, and converting to string requires a T
            /// input. So ConvertTo(true, typeof(bool)) throws, while ConvertTo("true",
            /// typeof(bool)) returns true. Any destination other than T or string throws.
            /// </summary>
            public override object ConvertTo(
                ITypeDescriptorContext context,
                CultureInfo culture,
                [NotNull] object value,
                Type destinationType)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (destinationType == null)
                {
                    throw new ArgumentNullException("destinationType");
                }

                object result;

                if (destinationType == typeof(T))
                {
                    var s = value as string;

                    if (s == null)
                    {
                        throw GetConvertToException(value, destinationType);
                    }

                    result = ConvertToImpl(s);
                }
                else if (destinationType == typeof(string))
                {
                    if (!(value is T))
                    {
                        throw GetConvertFromException(value);
                    }

                    result = ConvertFromImpl((T) value);
                }
                else
                {
                    throw GetConvertFromException(value);
                }

                return result;
            }

            /// <summary>
            /// Returning false tells designers not to offer instance creation for these simple
            /// values.
            /// </summary>
            public override bool GetCreateInstanceSupported(
                ITypeDescriptorContext context)
            {
                return false;
            }

            /// <summary>
            /// Returning false hides expandable sub-properties, so values are edited only as text.
            /// </summary>
            public override bool GetPropertiesSupported(
                ITypeDescriptorContext context)
            {
                return false;
            }

            /// <summary>
            /// Returning false means no drop-down list of fixed values is offered.
            /// </summary>
            public override bool GetStandardValuesSupported(
                ITypeDescriptorContext context)
            {
                return false;
            }

            /// <summary>
            /// Checks only the runtime type and never tries to parse, so "abc" counts as valid for
            /// bool. A null value throws rather than returning false.
            /// </summary>
            public override bool IsValid(
                ITypeDescriptorContext context,
                object value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                var type = value.GetType();

                return (type == typeof(T) || type == typeof(string));
            }

            #endregion
        }

        /// <summary>
        /// Formatting gives "True" or "False". bool.Parse ignores case and surrounding blanks and
        /// throws on anything else, such as "yes".
        /// </summary>
        private class BooleanTypeConverter : SimpleTypeConverter<bool>
        {
            #region Methods

            protected override string ConvertFromImpl(bool value)
            {
                return value.ToString();
            }

            protected override bool ConvertToImpl(string value)
            {
                return bool.Parse(value);
            }

            #endregion
        }

        /// <summary>
        /// Converts the standard Cursors members to and from their property names. A custom cursor
        /// has no text form.
        /// </summary>
        private class CursorTypeConverter : SimpleTypeConverter<Cursor>
        {
            #region Methods

            /// <summary>
            /// Matches by native handle, comparing against the standard cursors in this order, so
            /// the first cursor with the same handle decides the name. A cursor that matches none
            /// of them throws the base conversion exception.
            /// </summary>
            protected override string ConvertFromImpl([NotNull] Cursor value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                string result;

                if (value.Handle == Cursors.AppStarting.Handle)
                {
                    result = "AppStarting";
                }
                else if (value.Handle == Cursors.Arrow.Handle)
                {
                    result = "Arrow";
                }
                else if (value.Handle == Cursors.Cross.Handle)
                {
                    result = "Cross";
                }
                else if (value.Handle == Cursors.Default.Handle)
                {
                    result = "Default";
                }
                else if (value.Handle == Cursors.IBeam.Handle)
                {
                    result = "IBeam";
                }
                else if (value.Handle == Cursors.No.Handle)
                {
                    result = "No";
                }
                else if (value.Handle == Cursors.SizeAll.Handle)
                {
                    result = "SizeAll";
                }
                else if (value.Handle == Cursors.SizeNESW.Handle)
                {
                    result = "SizeNESW";
                }
                else if (value.Handle == Cursors.SizeNS.Handle)
                {
                    result = "SizeNS";
                }
                else if (value.Handle == Cursors.SizeNWSE.Handle)
                {
                    result = "SizeNWSE";
                }
                else if (value.Handle == Cursors.SizeWE.Handle)
                {
                    result = "SizeWE";
                }
                else if (value.Handle == Cursors.UpArrow.Handle)
                {
                    result = "UpArrow";
                }
                else if (value.Handle == Cursors.WaitCursor.Handle)
                {
                    result = "WaitCursor";
                }

                else if (value.Handle == Cursors.Help.Handle)
                {
                    result = "Help";
                }
                else if (value.Handle == Cursors.HSplit.Handle)
                {
                    result = "HSplit";
                }
                else if (value.Handle == Cursors.VSplit.Handle)
                {
                    result = "VSplit";
                }
                else if (value.Handle == Cursors.NoMove2D.Handle)
                {
                    result = "NoMove2D";
                }
                else if (value.Handle == Cursors.NoMoveHoriz.Handle)
                {
                    result = "NoMoveHoriz";
                }
                else if (value.Handle == Cursors.NoMoveVert.Handle)
                {
                    result = "NoMoveVert";
                }
                else if (value.Handle == Cursors.PanEast.Handle)
                {
                    result = "PanEast";
                }
                else if (value.Handle == Cursors.PanNE.Handle)
                {
                    result = "PanNE";
                }
                else if (value.Handle == Cursors.PanNorth.Handle)
                {
                    result = "PanNorth";
                }
                else if (value.Handle == Cursors.PanNW.Handle)
                {
                    result = "PanNW";
                }
                else if (value.Handle == Cursors.PanSE.Handle)
                {
                    result = "PanSE";
                }
                else if (value.Handle == Cursors.PanSouth.Handle)
                {
                    result = "PanSouth";
                }
                else if (value.Handle == Cursors.PanSW.Handle)
                {
                    result = "PanSW";
                }
                else if (value.Handle == Cursors.PanWest.Handle)
                {
                    result = "PanWest";
                }
                else if (value.Handle == Cursors.Hand.Handle)
                {
                    result = "Hand";
                }
                else
                {
                    throw GetConvertFromException(value);
                }

                return result;
            }

            /// <summary>
            /// Lower-cases with the invariant culture, so matching ignores case: "IBEAM" and
            /// "ibeam" both give Cursors.IBeam. Surrounding blanks are not trimmed, so " Hand"
            /// falls to the default branch and throws.
            /// </summary>
            protected override Cursor ConvertToImpl([NotNull] string value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                Cursor result;

                switch (value.ToLowerInvariant())
                {
                    case "appstarting":
                        result = Cursors.AppStarting;

                        break;

                    case "arrow":
                        result = Cursors.Arrow;

                        break;

                    case "cross":
                        result = Cursors.Cross;

                        break;

                    case "default":
                        result = Cursors.Default;

                        break;

                    case "ibeam":
                        result = Cursors.IBeam;

                        break;

                    case "no":
                        result = Cursors.No;

                        break;

                    case "sizeall":
                        result = Cursors.SizeAll;

                        break;

                    case "sizenesw":
                        result = Cursors.SizeNESW;

                        break;

                    case "sizens":
                        result = Cursors.SizeNS;

                        break;

                    case "sizenwse":
                        result = Cursors.SizeNWSE;

                        break;

                    case "sizewe":
                        result = Cursors.SizeWE;

                        break;

                    case "uparrow":
                        result = Cursors.UpArrow;

                        break;

                    case "waitcursor":
                        result = Cursors.WaitCursor;

                        break;

                    case "help":
                        result = Cursors.Help;

                        break;

                    case "hsplit":
                        result = Cursors.HSplit;

                        break;

                    case "vsplit":
                        result = Cursors.VSplit;

                        break;

                    case "nomove2d":
                        result = Cursors.NoMove2D;

                        break;

                    case "nomovehoriz":
                        result = Cursors.NoMoveHoriz;

                        break;

                    case "nomovevert":
                        result = Cursors.NoMoveVert;

                        break;

                    case "paneast":
                        result = Cursors.PanEast;

                        break;

                    case "panne":
                        result = Cursors.PanNE;

                        break;

                    case "pannorth":
                        result = Cursors.PanNorth;

                        break;

                    case "pannw":
                        result = Cursors.PanNW;

                        break;

                    case "panse":
                        result = Cursors.PanSE;

                        break;

                    case "pansouth":
                        result = Cursors.PanSouth;

                        break;

                    case "pansw":
                        result = Cursors.PanSW;

                        break;

                    case "panwest":
                        result = Cursors.PanWest;

                        break;

                    case "hand":
                        result = Cursors.Hand;

                        break;

                    default:
                        throw GetConvertToException(value, typeof(Cursor));
                }

                return result;
            }

            #endregion
        }

        /// <summary>
        /// Both directions use the invariant culture, so 1.5m is always "1.5" whatever the user's
        /// locale, and "1,5" does not parse as one and a half.
        /// </summary>
        private class DecimalTypeConverter : SimpleTypeConverter<decimal>
        {
            #region Methods

            protected override string ConvertFromImpl(decimal value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }

            protected override decimal ConvertToImpl(string value)
            {
                return decimal.Parse(value, CultureInfo.InvariantCulture);
            }

            #endregion
        }

        /// <summary>
        /// Invariant culture both ways, so the decimal separator is always '.' and theme text reads
        /// the same on every machine.
        /// </summary>
        private class DoubleTypeConverter : SimpleTypeConverter<double>
        {
            #region Methods

            protected override string ConvertFromImpl(double value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }

            protected override double ConvertToImpl(string value)
            {
                return double.Parse(value, CultureInfo.InvariantCulture);
            }

            #endregion
        }

        /// <summary>
        /// Converter bound to one enum type. Values of that exact enum become their names, and
        /// names become values. Unlike the SimpleTypeConverter family, it also reports whether text
        /// can be converted by trying to parse it.
        /// </summary>
        private class EnumTypeConverter : TypeConverter
        {
            #region Fields

            private readonly Type _EnumType;

            #endregion

            #region Constructors

            public EnumTypeConverter(Type enumType)
            {
                _EnumType = enumType;
            }

            #endregion

            #region Methods

            /// <summary>
            /// A string source counts as convertible only when context.Instance is a string that
            /// parses as this enum. With a null context, string sources report false and only the
            /// enum type itself reports true.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context,
                                                Type sourceType)
            {
                return (sourceType == typeof(string) && CanConvertFromImpl(context)) || sourceType == _EnumType;
            }

            /// <summary>
            /// The text to test is read from context.Instance, not from any value argument. The
            /// check ignores case, so it accepts more spellings than ConvertFrom does.
            /// </summary>
            private bool CanConvertFromImpl(ITypeDescriptorContext context)
            {
                bool handled = false;

                if (context != null)
                {
                    string sourceText = context.Instance as string;

                    if (sourceText != null)
                    {
                        object result;

                        handled = TryParseEnum(_EnumType,
                                               sourceText,
                                               true,
                                               out result);
                    }
                }

                return handled;
            }

            /// <summary>
            /// String is always a permitted destination. The enum type is permitted only under the
            /// same context-based parse check as CanConvertFrom.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context,
                                              Type destinationType)
            {
                return (destinationType == _EnumType && CanConvertFromImpl(context)) || destinationType == typeof(string);
            }

            /// <summary>
            /// Strings go through Enum.Parse and are case-sensitive. A value must be exactly this
            /// enum type, so a boxed underlying integer such as 1 throws even when it is a defined
            /// member value. An enum value becomes its ToString text.
            /// </summary>
            public override object ConvertFrom(
                ITypeDescriptorContext context,
                CultureInfo culture,
                object value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                object result;

                var s = value as string;

                if (s != null)
                {
                    result = ConvertToImpl(s, _EnumType);
                }
                else
                {
                    if (value.GetType() != _EnumType)
                    {
                        throw GetConvertFromException(value);
                    }

                    result = ConvertFromImpl(value);
                }

                return result;
            }

            /// <summary>
            /// Enum.ToString gives the member name, a comma-separated list for flag combinations,
            /// or the number when no name fits.
            /// </summary>
            private string ConvertFromImpl(object value)
            {
                return value.ToString();
            }

            /// <summary>
            /// Any destination other than string is handed to Enum.Parse with the value as text,
            /// using destinationType rather than the bound enum type. A non-enum destination
            /// therefore surfaces as Enum.Parse's ArgumentException. Converting to string requires
            /// a value of exactly the bound enum type.
            /// </summary>
            public override object ConvertTo(
                ITypeDescriptorContext context,
                CultureInfo culture,
                [NotNull] object value,
                Type destinationType)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (destinationType == null)
                {
                    throw new ArgumentNullException("destinationType");
                }

                object result;

                if (destinationType != typeof(string))
                {
                    var s = value as string;

                    if (s == null)
                    {
                        throw GetConvertToException(value, destinationType);
                    }

                    result = ConvertToImpl(s, destinationType);
                }
                else
                {
                    if (value.GetType() != _EnumType)
                    {
                        throw GetConvertFromException(value);
                    }

                    result = ConvertFromImpl(value);
                }

                return result;
            }

            /// <summary>
            /// Enum.Parse here is case-sensitive and accepts a member name, a comma-separated list
            /// of names, or a numeric string.
            /// </summary>
            private object ConvertToImpl(string value, Type destinationType)
            {
                return Enum.Parse(destinationType, value);
            }

            public override bool GetCreateInstanceSupported(
                ITypeDescriptorContext context)
            {
                return false;
            }

            public override bool GetPropertiesSupported(
                ITypeDescriptorContext context)
            {
                return false;
            }

            public override bool GetStandardValuesSupported(
                ITypeDescriptorContext context)
            {
                return false;
            }

            /// <summary>
            /// A null value returns false rather than throwing, unlike SimpleTypeConverter. Only
            /// the runtime type is checked, so any string passes.
            /// </summary>
            public override bool IsValid(
                ITypeDescriptorContext context,
                object value)
            {
                Type type;

                return value != null &&
                       ((type = value.GetType()) == _EnumType ||
                        type == typeof(string));
            }

            /// <summary>
            /// Parses text without throwing and reports success through the return value. The text
            /// is trimmed, and empty text fails. A leading digit or sign selects numeric parsing;
            /// otherwise the text is treated as comma-separated names whose values are OR-combined.
            /// With A = 1 and B = 2, "A, b" with ignoreCase gives 3.
            /// </summary>
            private static bool TryParseEnum(Type enumType,
                                             string value,
                                             bool ignoreCase,
                                             out object result)
            {
                bool handled = false;

                result = null;

                if (value != null)
                {
                    value = value.Trim();

                    if (value.Length > 0)
                    {
                        ulong parsedValue = 0;

                        // Numeric text is converted to the underlying integer type and then to the
                        // enum, and this does not check that the number names a defined member, so
                        // "42" succeeds.
                        if (char.IsDigit(value[0]) || value[0] == '-'
                                                   || value[0] == '+')
                        {
                            var underlyingType =
                                Enum.GetUnderlyingType(enumType);

                            // Overflow (for example "300" for a byte-backed enum) and format
                            // failures are both swallowed, so they leave handled false instead of
                            // escaping to the caller.
                            try
                            {
                                result =
                                    Enum.ToObject(
                                        enumType,
                                        System.Convert.ChangeType(
                                            value,
                                            underlyingType,
                                            CultureInfo.InvariantCulture));

                                handled = true;
                            }
                            catch (FormatException)
                            {
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            var values = value.Split(',');

                            // GetNames and GetValues list members in the same order, so index j
                            // pairs a name with its value.
                            var names = Enum.GetNames(enumType);

                            // Member values are widened to ulong so that several matched names can
                            // be OR-combined in one accumulator.
                            var enumValues =
                                Enum
                                    .GetValues(enumType)
                                    .Cast<IConvertible>()
                                    .Select(x => x.ToUInt64(null))
                                    .ToArray();

                            var comparisonType =
                                ignoreCase
                                    ? StringComparison.OrdinalIgnoreCase
                                    : StringComparison.Ordinal;

                            // success is reset for each piece and the outer loop stops at the
                            // first unmatched piece, so one unknown or empty name (as in "A,,B")
                            // fails the whole text.
                            var success = true;

                            for (var i = 0; i < values.Length; i++)
                            {
                                values[i] = values[i].Trim();

                                success = false;

                                for (var j = 0; j < names.Length; j++)
                                {
                                    if (string.Compare(
                                        names[j],
                                        values[i],
                                        comparisonType) == 0)
                                    {
                                        var enumValue = enumValues[j];

                                        parsedValue |= enumValue;

                                        success = true;

                                        break;
                                    }
                                }

                                if (!success)
                                {
                                    break;
                                }
                            }

                            // Rebuilds the enum from the combined bits. Any failure here is
                            // swallowed and leaves handled false.
                            if (success)
                            {
                                try
                                {
                                    result = Enum.ToObject(enumType, parsedValue);

                                    handled = true;
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }

                return handled;
            }

            #endregion
        }

        /// <summary>
        /// Invariant culture both ways, so the text uses '.' as the decimal separator everywhere.
        /// </summary>
        private class FloatTypeConverter : SimpleTypeConverter<float>
        {
            #region Methods

            protected override string ConvertFromImpl(float value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }

            protected override float ConvertToImpl(string value)
            {
                return float.Parse(value, CultureInfo.InvariantCulture);
            }

            #endregion
        }

        /// <summary>
        /// Formatting uses the invariant culture, while int.Parse without a culture argument uses
        /// the current culture.
        /// </summary>
        private class Int32TypeConverter : SimpleTypeConverter<int>
        {
            #region Methods

            protected override string ConvertFromImpl(int value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }

            protected override int ConvertToImpl(string value)
            {
                return int.Parse(value);
            }

            #endregion
        }

        /// <summary>
        /// Writes the shortest of three forms and reads all three back. Padding.All is -1 unless
        /// all four sides are equal. Padding(5) gives "5", (3,7,3,7) gives "3,7", and (1,2,3,4)
        /// gives "1,2,3,4".
        /// </summary>
        private class PaddingTypeConverter : SimpleTypeConverter<Padding>
        {
            #region Methods

            protected override string ConvertFromImpl(Padding value)
            {
                string result;

                if (value.All != -1)
                {
                    result = value.All.ToString();
                }
                else if (value.Left == value.Right &&
                         value.Top == value.Bottom)
                {
                    // The two-number form is left/right, then top/bottom, matching the 2-value
                    // parse branch below.
                    result = string.Format("{0},{1}",
                                           value.Left,
                                           value.Top);
                }
                else
                {
                    result = string.Format("{0},{1},{2},{3}",
                                           value.Left,
                                           value.Top,
                                           value.Right,
                                           value.Bottom);
                }

                return result;
            }

            /// <summary>
            /// One number sets all sides. Two numbers mean left=right and top=bottom, so "3,7"
            /// gives left 3, top 7, right 3, bottom 7. Four are taken in left, top, right, bottom
            /// order. Three or five numbers throw.
            /// </summary>
            protected override Padding ConvertToImpl(string value)
            {
                Padding result;

                var values = Split(value);

                switch (values.Length)
                {
                    case 1:
                        result = new Padding(values[0]);

                        break;

                    case 2:
                        result = new Padding(values[0],
                                             values[1],
                                             values[0],
                                             values[1]);

                        break;

                    case 4:
                        result = new Padding(values[0],
                                             values[1],
                                             values[2],
                                             values[3]);

                        break;

                    default:
                        throw GetConvertToException(value, typeof(Padding));
                }

                return result;
            }

            #endregion
        }

        /// <summary>
        /// Text form "x,y". A wrong number count surfaces as InvalidOperationException from the
        /// shared pair parser, not as a conversion exception.
        /// </summary>
        private class PointTypeConverter : SimpleTypeConverter<Point>
        {
            #region Methods

            protected override string ConvertFromImpl(Point value)
            {
                return Convert(value.X, value.Y);
            }

            protected override Point ConvertToImpl(string value)
            {
                int x, y;

                Convert(value, out x, out y);

                return new Point(x, y);
            }

            #endregion
        }

        /// <summary>
        /// Text form "x,y,width,height". Parsing requires exactly four numbers: "0,0,10,20" gives a
        /// 10 by 20 rectangle at the origin.
        /// </summary>
        private class RectangleTypeConverter : SimpleTypeConverter<Rectangle>
        {
            #region Methods

            protected override string ConvertFromImpl(Rectangle value)
            {
                return string.Format("{0},{1},{2},{3}",
                          value.X, value.Y, value.Width, value.Height);
            }

            /// <summary>
            /// Null is rejected here explicitly before splitting, and any count other than four
            /// throws the base conversion exception.
            /// </summary>
            protected override Rectangle ConvertToImpl(
                [NotNull] string value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                var values = Split(value);

                if (values.Length != 4)
                {
                    throw GetConvertToException(value, typeof(Rectangle));
                }

                return new Rectangle(values[0], values[1], values[2], values[3]);
            }

            #endregion
        }

        /// <summary>
        /// Text form "width,height", read and written through the same pair helpers as Point, so
        /// "10,20" gives width 10 and height 20.
        /// </summary>
        private class SizeTypeConverter : SimpleTypeConverter<Size>
        {
            #region Methods

            protected override string ConvertFromImpl(Size value)
            {
                return Convert(value.Width, value.Height);
            }

            protected override Size ConvertToImpl(string value)
            {
                int width, height;

                Convert(value, out width, out height);

                return new Size(width, height);
            }

            #endregion
        }

        /// <summary>
        /// Identity in both directions, so text passes through unchanged and an empty string stays
        /// empty. Null never arrives here because the base ConvertFrom and ConvertTo reject it
        /// first.
        /// </summary>
        private class StringTypeConverter : SimpleTypeConverter<String>
        {
            #region Methods

            protected override string ConvertFromImpl(string value)
            {
                return value;
            }

            protected override string ConvertToImpl(string value)
            {
                return value;
            }

            #endregion
        }

        #endregion
    }
}
