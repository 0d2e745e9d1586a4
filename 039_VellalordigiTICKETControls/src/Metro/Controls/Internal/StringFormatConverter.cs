/*
 * Builds a new GDI+ StringFormat from either a ContentAlignment or a TextFormatFlags value. The
 * ContentAlignment overloads first turn the alignment into TextFormatFlags through
 * TextFormatFlagsConverter, then go through the TextFormatFlags overload. That overload fills each
 * StringFormat property from its own private mapper: format flags, horizontal and vertical
 * alignment, trimming and hotkey prefix. Each call returns a fresh StringFormat that the caller
 * owns and must dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    /// <summary>
    /// Provides static methods for conversion of flags between <see cref="TextFormatFlags"/> and <see cref="StringFormat"/>.
    /// </summary>
    internal static class StringFormatConverter
    {
        #region [---------- StringFormat members ----------]

        /// <summary>
        /// Returns the corresponding <see cref="StringFormat"/> for the specified <see cref="ContentAlignment"/>.
        /// </summary>
        /// <param name="textAlign">The <see cref="ContentAlignment"/> to convert.</param>
        /// <returns>The corresponding <see cref="StringFormat"/>.</returns>
        public static StringFormat Convert(ContentAlignment textAlign)
        {
            // Behaves the same as the two-argument overload called with wrapToLine set to false.
            return Convert(TextFormatFlagsConverter.Convert(textAlign, false));
        }

        /// <summary>
        /// Returns the corresponding <see cref="StringFormat"/> for the <see cref="TextFormatFlags"/>.
        /// </summary>
        /// <param name="formatFlags">The <see cref="TextFormatFlags"/> to convert</param>
        /// <returns>The corresponding <see cref="StringFormat"/></returns>
        public static StringFormat Convert(TextFormatFlags formatFlags)
        {
            StringFormat stringFormat = new StringFormat();
            // StringFormat is disposable, so if any property mapping throws, the catch disposes
            // the half-built object before rethrowing.
            try
            {
                stringFormat.FormatFlags = StringFormatConverter.GetStringFormatFlags(formatFlags);
                // GetAlignment is called twice: true selects the horizontal flags for Alignment,
                // and false selects the vertical flags for LineAlignment.
                stringFormat.Alignment = StringFormatConverter.GetAlignment(formatFlags, true);
                stringFormat.LineAlignment = StringFormatConverter.GetAlignment(formatFlags, false);
                stringFormat.Trimming = StringFormatConverter.GetStringTrimming(formatFlags);
                stringFormat.HotkeyPrefix = StringFormatConverter.GetHotkeyPrefix(formatFlags);
            }
            catch
            {
                //cleanup on exception
                stringFormat.Dispose();

                //re-throw
                throw;
            }

            // On success, ownership of the StringFormat passes to the caller.
            return stringFormat;
        }

        /// <summary>
        /// Returns the corresponding <see cref="StringFormat"/> for the specified <see cref="ContentAlignment"/>,
        /// converted through <see cref="TextFormatFlags"/>.
        /// </summary>
        /// <param name="textAlign">The <see cref="ContentAlignment"/> to convert.</param>
        /// <param name="wrapToLine">Passed on to the conversion into <see cref="TextFormatFlags"/>.</param>
        /// <returns>The corresponding <see cref="StringFormat"/>.</returns>
        public static StringFormat Convert(ContentAlignment textAlign, bool wrapToLine)
        {
            return Convert(TextFormatFlagsConverter.Convert(textAlign, wrapToLine));
        }

        #endregion

        #region [---------- Alignment/HotKey ----------]

        private static StringAlignment GetAlignment(TextFormatFlags formatFlags, bool horizontal)
        {
            StringAlignment alignment;
            // Center is tested before Right or Bottom, so HorizontalCenter|Right gives Center.
            // TextFormatFlags.Left and Top are zero and cannot be tested by mask, so Near is the
            // fallback.
            if (horizontal
                    ? (formatFlags & TextFormatFlags.HorizontalCenter) == TextFormatFlags.HorizontalCenter
                    : (formatFlags & TextFormatFlags.VerticalCenter) == TextFormatFlags.VerticalCenter)
            {
                alignment = StringAlignment.Center;
            }
            else if (horizontal
                    ? (formatFlags & TextFormatFlags.Right) == TextFormatFlags.Right
                    : (formatFlags & TextFormatFlags.Bottom) == TextFormatFlags.Bottom)
            {
                alignment = StringAlignment.Far;
            }
            else
            {
                //left or top aligned
                alignment = StringAlignment.Near;
            }

            return alignment;
        }

        private static HotkeyPrefix GetHotkeyPrefix(TextFormatFlags formatFlags)
        {
            // HidePrefix takes precedence over NoPrefix. With neither set, Show is returned and an
            // ampersand marks an underlined hotkey.
            return (formatFlags & TextFormatFlags.HidePrefix) == TextFormatFlags.HidePrefix
                ? HotkeyPrefix.Hide
                : (formatFlags & TextFormatFlags.NoPrefix) == TextFormatFlags.NoPrefix
                    ? HotkeyPrefix.None
                    : HotkeyPrefix.Show;
        }
        #endregion

        #region [---------- StringFormatFlags ----------]

        private static StringFormatFlags GetStringFormatFlags(TextFormatFlags formatFlags)
        {
            // The value starts empty, and each matching TextFormatFlags bit adds one
            // StringFormatFlags bit. Bits without a counterpart are ignored, so
            // SingleLine|NoClipping becomes NoWrap|NoClip.
            StringFormatFlags stringFormatFlags = 0;

            // TextBoxControl maps to LineLimit, so only whole lines are laid out.
            if ((formatFlags & TextFormatFlags.TextBoxControl) == TextFormatFlags.TextBoxControl)
                stringFormatFlags |= StringFormatFlags.LineLimit;

            if ((formatFlags & TextFormatFlags.RightToLeft) == TextFormatFlags.RightToLeft)
                stringFormatFlags |= StringFormatFlags.DirectionRightToLeft;

            if ((formatFlags & TextFormatFlags.NoClipping) == TextFormatFlags.NoClipping)
                stringFormatFlags |= StringFormatFlags.NoClip;

            // NoPadding maps to FitBlackBox.
            if ((formatFlags & TextFormatFlags.NoPadding) == TextFormatFlags.NoPadding)
                stringFormatFlags |= StringFormatFlags.FitBlackBox;

            if ((formatFlags & TextFormatFlags.SingleLine) == TextFormatFlags.SingleLine)
                stringFormatFlags |= StringFormatFlags.NoWrap;

            return stringFormatFlags;
        }

        #endregion

        #region [---------- StringTrimming ----------]

        private static StringTrimming GetStringTrimming(TextFormatFlags formatFlags)
        {
            // The test order sets precedence as EndEllipsis, then WordEllipsis, then PathEllipsis,
            // so EndEllipsis|PathEllipsis gives EllipsisCharacter. With none of them set, text is
            // cut off without an ellipsis.
            return (formatFlags & TextFormatFlags.EndEllipsis) == TextFormatFlags.EndEllipsis
                ? StringTrimming.EllipsisCharacter
                : (formatFlags & TextFormatFlags.WordEllipsis) == TextFormatFlags.WordEllipsis
                    ? StringTrimming.EllipsisWord
                    : (formatFlags & TextFormatFlags.PathEllipsis) == TextFormatFlags.PathEllipsis
                        ? StringTrimming.EllipsisPath
                        : StringTrimming.None;
        }

        #endregion
    }
}
