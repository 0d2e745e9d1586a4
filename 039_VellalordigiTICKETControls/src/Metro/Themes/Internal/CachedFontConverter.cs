/*
 * Converts between font description strings and Font objects for the component model, and hands
 * out one shared Font per distinct description. ConvertFrom parses "name, size units, style=..."
 * text using the culture's list separator. It then rebuilds a canonical key with the invariant
 * culture and looks it up in a case-insensitive disposable cache, which creates missing fonts
 * through the framework FontConverter. ConvertTo turns a Font back into the same text layout, or
 * into an InstanceDescriptor for the shortest Font constructor that keeps every non-default
 * setting. Disposing the converter disposes every cached Font, so fonts it returned must not be
 * used afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    internal class CachedFontConverter : TypeConverter, IDisposable
    {
        /// <summary>
        /// The four FontStyle flags combined: Bold, Italic, Underline and Strikeout.
        /// </summary>
        private const FontStyle ALL_STYLES = (FontStyle) 15;

        private const FontStyle DEFAULT_FONT_STYLE = (FontStyle) 0;

        private const GraphicsUnit DEFAULT_GRAPHICS_UNIT = GraphicsUnit.Point;

        private const float DEFAULT_SIZE = 8.25f;

        private const string INVALID_ARGUMENT = "Value of '{1}' is not valid for '{0}'.";

        private const string STYLE_HDR = "style=";

        private const string TEXT_PARSE_FAILED_FORMAT = "Text \"{0}\" cannot be parsed. The expected text format is \"{1}\".";

        private const string TO_STRING_NONE = "(none)";

        /// <summary>
        /// Created lazily on the first string conversion and disposed together with the converter.
        /// </summary>
        private FontConverter.FontNameConverter _FontNameConverter;

        /// <summary>
        /// Keys are compared with OrdinalIgnoreCase, so descriptions that differ only in letter
        /// case share one Font.
        /// </summary>
        private DisposableCache<string, Font> _FontCache = new DisposableCache<string, Font>(new Func<string, Font>(CreateFont), StringComparer.OrdinalIgnoreCase);

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
        }

        [CanBeNull]
        public override object ConvertFrom([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, object value)
        {
            object result;
            string text = value as string;
            culture = (culture ?? CultureInfo.CurrentCulture);
            // Null, non-string and blank input skip parsing and go to the base TypeConverter,
            // which throws for conversions it does not support.
            if (text != null && (text = text.Trim()).Length > 0)
            {
                // Only the first character of the list separator is used, for example ',' under
                // en-US.
                char separator = culture.TextInfo.ListSeparator[0];
                string familyName = text;
                string styleText = null;
                // These defaults apply when the text names only a family: 8.25 points, regular
                // style.
                float fontSize = 8.25f;
                FontStyle fontStyle = DEFAULT_FONT_STYLE;
                GraphicsUnit graphicsUnit = GraphicsUnit.Point;
                int separatorIndex = text.IndexOf(separator);
                // A separator at position 0 or at the very end does not count, so text like ",10"
                // or "Arial," is taken whole as the family name.
                if (separatorIndex > 0 && separatorIndex < text.Length - 1)
                {
                    familyName = text.Substring(0, separatorIndex);
                    // Example with separator ',': for "Arial, 10pt, style=Bold, Italic" the family
                    // is "Arial", the size text is " 10pt, " and the style text is "style=Bold,
                    // Italic".
                    int styleIndex = text.IndexOf("style=", StringComparison.Ordinal);
                    string sizeText;
                    if (styleIndex > -1)
                    {
                        styleText = text.Substring(styleIndex, text.Length - styleIndex);
                        if (!styleText.StartsWith("style=", StringComparison.Ordinal))
                        {
                            throw GetFormatException(text, separator);
                        }
                        sizeText = text.Substring(separatorIndex + 1, styleIndex - separatorIndex - 1);
                    }
                    else
                    {
                        sizeText = text.Substring(separatorIndex + 1, text.Length - separatorIndex - 1);
                    }
                    // ParseSizeTokens then gives "10" and "pt"; a missing number or unit leaves
                    // that default in place.
                    string[] sizeTokens = ParseSizeTokens(sizeText, separator);
                    if (sizeTokens[0] != null)
                    {
                        try
                        {
                            // The float is parsed in the caller's culture, and any parse failure
                            // is reported as the format exception that shows the expected layout.
                            fontSize = ConvertToFloat(context, culture, sizeTokens[0]);
                        }
                        catch
                        {
                            throw GetFormatException(text, separator);
                        }
                    }
                    if (sizeTokens[1] != null)
                    {
                        // The unit text must be known to GraphicsUnitHelper; otherwise
                        // ParseGraphicsUnits throws an ArgumentException.
                        graphicsUnit = ParseGraphicsUnits(sizeTokens[1]);
                    }
                    if (styleText != null)
                    {
                        fontStyle = DEFAULT_FONT_STYLE;
                        int equalsIndex = styleText.IndexOf("=", StringComparison.Ordinal);
                        // Skips the "style=" header, leaving for example "Bold, Italic".
                        styleText = styleText.Substring(equalsIndex + 1, styleText.Length - "style=".Length);
                        string[] styleTokens = styleText.Split(separator);
                        foreach (string styleToken in styleTokens)
                        {
                            string styleName = styleToken.Trim();
                            try
                            {
                                // Each token is parsed case-insensitively and OR-ed in, so "bold,
                                // ITALIC" yields Bold | Italic. An empty token, as after a
                                // trailing separator, fails to parse and becomes a format
                                // exception.
                                fontStyle |= (FontStyle)Enum.Parse(typeof(FontStyle), styleName, ignoreCase: true);
                            }
                            catch (Exception ex)
                            {
                                if (ex is InvalidEnumArgumentException)
                                {
                                    throw;
                                }
                                throw GetFormatException(text, separator);
                            }
                            // Numeric tokens can parse to bits outside the four style flags, and
                            // any such bit rejects the text.
                            if (((int)fontStyle | 15) != 15)
                            {
                                throw new InvalidOperationException("Invalid font style");
                            }
                        }
                    }
                }
                if (_FontNameConverter == null)
                {
                    _FontNameConverter = new FontConverter.FontNameConverter();
                }
                // The family name passes through the framework's font name converter before it
                // enters the key.
                familyName = (string)_FontNameConverter.ConvertFrom(context, culture, familyName);
                // The key is formatted with the invariant culture, so the same font parsed under
                // different cultures maps to one entry, and CreateFont reads it back with
                // ConvertFromInvariantString.
                string cacheKey = Normalize(context, CultureInfo.InvariantCulture, familyName, fontSize, graphicsUnit, fontStyle);
                // On a miss the Font is created and stored. The cache keeps ownership and returns
                // the same instance for every later equal key.
                result = _FontCache[cacheKey];
            }
            else
            {
                result = base.ConvertFrom(context, culture, value);
            }
            return result;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            object result;
            if (destinationType == typeof(string))
            {
                Font font = value as Font;
                // A non-Font value, including null, becomes "(none)". A Font is written in the
                // caller's culture, or the current culture when none is given, in the layout
                // ConvertFrom reads.
                result = ((font == null) ? "(none)" : Normalize(context, culture ?? CultureInfo.CurrentCulture, font.Name, font.Size, font.Unit, font.Style));
            }
            else
            {
                // If no descriptor can be built, the base converter handles the request.
                result = ((destinationType == typeof(InstanceDescriptor) && TryCreateInstanceDescriptor(value as Font, out var result2)) ? result2 : base.ConvertTo(context, culture, value, destinationType));
            }
            return result;
        }

        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            // Fonts cannot be rebuilt from property values, and GetCreateInstanceSupported reports
            // false to match.
            throw new NotSupportedException();
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(Font), attributes);
            // The named properties come first in this order, and Sort places any others after them
            // in the collection's default order.
            return properties.Sort(new string[4] { "Name", "Size", "Unit", "Weight" });
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        ~CachedFontConverter()
        {
            // The finalizer path releases nothing; cached fonts are disposed only through
            // Dispose().
            Dispose(disposing: false);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Interlocked.Exchange clears each field before disposal, so a second Dispose
                // finds null and the using blocks do nothing.
                using (System.Threading.Interlocked.Exchange(ref _FontNameConverter, null))
                {
                }
                using (System.Threading.Interlocked.Exchange(ref _FontCache, null))
                {
                }
            }
        }

        private static float ConvertToFloat(ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            // The text goes through the float TypeConverter. A result that is not a float raises
            // InvalidOperationException, which ConvertFrom turns into a format exception.
            if (!(TypeDescriptor.GetConverter(typeof(float)).ConvertFromString(context, culture, text) is float result))
            {
                throw new InvalidOperationException($"Cannot convert value '{text}' to float");
            }
            return result;
        }

        /// <summary>
        /// Cache factory: each key is parsed by a new framework FontConverter with the invariant
        /// culture, matching how the keys are built.
        /// </summary>
        private static Font CreateFont(string value)
        {
            FontConverter fontConverter = new FontConverter();
            return (Font)fontConverter.ConvertFromInvariantString(value);
        }

        private static ArgumentException GetFormatException(string text, char separator)
        {
            // The expected layout uses the same separator as the rejected text, for example "name,
            // size[units[, style=style1[, style2, ...]]]" for ','.
            string expectedFormat = string.Format(CultureInfo.CurrentCulture, "name{0} size[units[{0} style=style1[{0} style2{0} ...]]]", separator);
            return new ArgumentException(string.Format("Text \"{0}\" cannot be parsed. The expected text format is \"{1}\".", text, expectedFormat));
        }

        private static string GetGraphicsUnitText(GraphicsUnit units)
        {
            if (GraphicsUnitHelper.TryGetValue(units, out var value))
            {
                return value;
            }
            // Units unknown to the helper add no text to the description.
            return string.Empty;
        }

        private static string Normalize(ITypeDescriptorContext context, CultureInfo culture, string familyName, float fontSize, GraphicsUnit graphicsUnit, FontStyle style)
        {
            familyName = familyName.Trim();
            // The size goes through the float converter in the given culture, so 8.25 prints as
            // "8,25" under a culture whose decimal separator is a comma.
            string text = TypeDescriptor.GetConverter(fontSize).ConvertToString(context, culture, fontSize);
            string graphicsUnitText = GetGraphicsUnitText(graphicsUnit);
            // Regular style leaves the style part out. Example with ',' and unit text u: Arial,
            // size 10, Bold|Italic gives "Arial, 10u, style=Bold, Italic", and regular style gives
            // "Arial, 10u".
            return ((style == FontStyle.Regular) ? string.Format("{1}{0} {2}{3}", culture.TextInfo.ListSeparator, familyName, text, graphicsUnitText) : string.Format("{1}{0} {2}{3}{0} {4}{5:G}", culture.TextInfo.ListSeparator, familyName, text, graphicsUnitText, "style=", style));
        }

        private static GraphicsUnit ParseGraphicsUnits(string units)
        {
            if (!GraphicsUnitHelper.TryGetValue(units, out var value))
            {
                throw new ArgumentException(string.Format("Value of '{1}' is not valid for '{0}'.", "units", units));
            }
            return value;
        }

        private static string[] ParseSizeTokens(string text, char separator)
        {
            // Splits the size text at its first letter: everything before it forms the number and
            // the rest is the unit.
            text = text.Trim();
            int length = text.Length;
            string[] tokens = new string[2];
            if (length > 0)
            {
                // Stray separators and spaces are trimmed from both ends of the number and from
                // the end of the unit.
                char[] trimChars = new char[2] { separator, ' ' };
                int letterIndex = 0;
                while (letterIndex < length && !char.IsLetter(text[letterIndex]))
                {
                    letterIndex++;
                }
                // Examples: "10pt," gives "10" and "pt"; "12" gives "12" and null; "pt" gives null
                // and "pt"; empty text gives two nulls.
                if (letterIndex > 0)
                {
                    tokens[0] = text.Substring(0, letterIndex);
                    tokens[0] = tokens[0].Trim(trimChars);
                }
                if (letterIndex < length)
                {
                    tokens[1] = text.Substring(letterIndex);
                    tokens[1] = tokens[1].TrimEnd(trimChars);
                }
            }
            return tokens;
        }

        private static bool TryCreateInstanceDescriptor(Font font, out InstanceDescriptor result)
        {
            result = null;
            if (font != null)
            {
                int argumentCount;
                // The first non-default setting found, checked from the last constructor argument
                // (the vertical flag) back to style, fixes the argument count, and every argument
                // before it is included too.
                if (font.GdiVerticalFont)
                {
                    argumentCount = 6;
                }
                else if (font.GdiCharSet != 1)
                {
                    argumentCount = 5;
                }
                else if (font.Unit != GraphicsUnit.Point)
                {
                    argumentCount = 4;
                }
                else if (font.Style != 0)
                {
                    argumentCount = 3;
                }
                else
                {
                    // Example: a bold, point-sized font with character set 1 that is not vertical
                    // gets 3 arguments: name, size and style.
                    argumentCount = 2;
                }
                object[] arguments = new object[argumentCount];
                Type[] argumentTypes = new Type[argumentCount];
                arguments[0] = font.Name;
                argumentTypes[0] = typeof(string);
                arguments[1] = font.Size;
                argumentTypes[1] = typeof(float);
                if (argumentCount > 2)
                {
                    arguments[2] = font.Style;
                    argumentTypes[2] = typeof(FontStyle);
                }
                if (argumentCount > 3)
                {
                    arguments[3] = font.Unit;
                    argumentTypes[3] = typeof(GraphicsUnit);
                }
                if (argumentCount > 4)
                {
                    arguments[4] = font.GdiCharSet;
                    argumentTypes[4] = typeof(byte);
                }
                if (argumentCount > 5)
                {
                    arguments[5] = font.GdiVerticalFont;
                    argumentTypes[5] = typeof(bool);
                }
                // The constructor is looked up by these exact parameter types. Without a match no
                // descriptor is produced, and ConvertTo falls back to the base converter.
                var constructorInfo = MetroMemberInfoCache.GetConstructor<Font>(argumentTypes);
                if (constructorInfo != null)
                {
                    result = new InstanceDescriptor(constructorInfo, arguments);
                }
            }
            return result != null;
        }
    }
}
