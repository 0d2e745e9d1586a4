/*
 * Converts BorderColors to and from text made of colors joined by the culture's list separator,
 * with each color parsed and written by HexColorTypeConverter. Parsing accepts exactly one, two or
 * four colors. Any other count, an empty or null string, or an unparsable color produces the
 * standard conversion exception. It also lets a property grid expand the value into Left, Top,
 * Right and Bottom and rebuild it from those four values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    public class BorderColorsConverter : TypeConverter
    {
        #region Public Methods

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;

            if (text == null)
            {
                throw GetConvertFromException(value);
            }

            text = text.Trim();

            if (string.IsNullOrEmpty(text))
            {
                throw GetConvertFromException(value);
            }

            if (culture == null)
            {
                culture = CultureInfo.CurrentCulture;
            }

            // Only the first character of the list separator splits the text, while ConvertTo
            // writes the whole separator plus a space. Each part after the first therefore reaches
            // the color converter with that leading space still on it.
            var splitter = culture.TextInfo.ListSeparator[0];
            var parts = text.Split(new[] { splitter });
            var colors = new Color[parts.Length];

            TypeConverter converter = HexColorTypeConverter.Default;

            for (int i = 0; i < colors.Length; i++)
            {
                object color = converter.ConvertFromString(context, culture, parts[i]);

                // A null or non-Color result rejects the whole string, not just that part.
                if (!(color is Color))
                {
                    throw GetConvertFromException(value);
                }

                colors[i] = (Color)color;
            }

            // Three parts, or five or more, fall through to the exception below.
            switch (colors.Length)
            {
                case 1: return new BorderColors(colors[0]);
                case 2: return new BorderColors(colors[0], colors[1]);
                case 4: return new BorderColors(colors[0], colors[1], colors[2], colors[3]);
            }

            throw GetConvertFromException(value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (!(value is BorderColors) || destinationType != typeof(string))
            {
                throw GetConvertToException(value, destinationType);
            }

            if (culture == null)
            {
                culture = CultureInfo.CurrentCulture;
            }

            var c = (BorderColors)value;

            string separator = culture.TextInfo.ListSeparator + " ";
            TypeConverter converter = HexColorTypeConverter.Default;

            var values = new List<string> { converter.ConvertToString(context, culture, c.Left) };

            // Left alone is written when all four edges match. Left and Top are written when Left
            // equals Right and Top equals Bottom but the two pairs differ. Otherwise all four are
            // written. Example: red, blue, red, blue for Left, Top, Right, Bottom writes two
            // entries.
            if (MetroComparerProvider<Color>.Default.Equals(c.Left, c.Right) && MetroComparerProvider<Color>.Default.Equals(c.Top, c.Bottom))
            {
                if (!MetroComparerProvider<Color>.Default.Equals(c.Left, c.Top))
                {
                    values.Add(converter.ConvertToString(context, culture, c.Top));
                }
            }
            else
            {
                // This order, Left, Top, Right, Bottom, is the argument order that ConvertFrom and
                // CreateInstance pass to the four-color constructor.
                values.Add(converter.ConvertToString(context, culture, c.Top));
                values.Add(converter.ConvertToString(context, culture, c.Right));
                values.Add(converter.ConvertToString(context, culture, c.Bottom));
            }

            return string.Join(separator, values);
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (propertyValues == null)
            {
                throw new ArgumentNullException("propertyValues");
            }

            // Each of the four keys must hold a boxed Color; a missing key yields null and the
            // unboxing cast throws.
            return new BorderColors((Color)propertyValues["Left"], (Color)propertyValues["Top"], (Color)propertyValues["Right"], (Color)propertyValues["Bottom"]);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var properties = TypeDescriptor.GetProperties(typeof(BorderColors), attributes);
            // Sorting by these names fixes the grid's row order to match the constructor's
            // argument order instead of the default ordering.
            return properties.Sort(new[] { "Left", "Top", "Right", "Bottom" });
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        #endregion Public Methods
    }
}
