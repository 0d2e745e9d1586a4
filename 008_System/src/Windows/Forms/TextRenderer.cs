/*
 * Draws and measures text on a GDI+ Graphics by turning TextFormatFlags into a StringFormat and
 * calling DrawString and MeasureString. Every DrawText overload funnels into the rectangle form
 * with seven parameters, supplying Color.Empty for no background and Default for flags; the point
 * forms first measure the text to build that rectangle. MeasureText overloads without a Graphics
 * use one shared instance backed by a 1x1 bitmap. Color helpers at the end pick a disabled text
 * color by comparing the HLS luminosity of the background with the system control color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms
{
    public sealed class TextRenderer
    {
        /// <summary>
        /// A 1x1 bitmap is enough because it only serves as the surface behind _CachedGraphics;
        /// measuring draws nothing onto it.
        /// </summary>
        private static readonly Bitmap _Image = new Bitmap(1, 1);
        /// <summary>
        /// Shared by every MeasureText overload that takes no Graphics, and created once together
        /// with the type.
        /// </summary>
        private static readonly Graphics _CachedGraphics = Graphics.FromImage(_Image);

        /// <summary>
        /// Padding modes read by GetTextMargins; GlyphOverhangPadding is 0, so the default value of
        /// this enum selects it.
        /// </summary>
        internal enum TextPaddingOptions
        {
            GlyphOverhangPadding = 0,
            NoPadding = 0x01,
            LeftAndRightPadding = 0x2
        }

        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private TextRenderer()
        {
        }
        public static void DrawText(Graphics dc, String text, Font font, Point pt, Color foreColor)
        {
            TextRenderer.DrawText(dc, text, font, pt, foreColor, Color.Empty, TextFormatFlags.Default);
        }
        public static void DrawText(Graphics dc, String text, Font font, Point pt, Color foreColor, Color backColor)
        {
            TextRenderer.DrawText(dc, text, font, pt, foreColor, backColor, TextFormatFlags.Default);
        }
        public static void DrawText(Graphics dc, String text, Font font, Point pt, Color foreColor, TextFormatFlags flags)
        {
            TextRenderer.DrawText(dc, text, font, pt, foreColor, Color.Empty, flags);
        }
        /// <summary>
        /// The rectangle's size comes from measuring with Default flags, not the flags passed in;
        /// at point (10, 20) with text measured as 40 x 16, the bounds become (10, 20, 40, 16).
        /// </summary>
        public static void DrawText(Graphics dc, String text, Font font, Point pt, Color foreColor, Color backColor, TextFormatFlags flags)
        {
            Size size = TextRenderer.MeasureText(dc, text, font, Size.Empty, TextFormatFlags.Default);
            TextRenderer.DrawText(dc, text, font, new Rectangle(pt.X, pt.Y, size.Width, size.Height), foreColor, backColor, flags);
        }
        public static void DrawText(Graphics dc, String text, Font font, Rectangle bounds, Color foreColor)
        {
            TextRenderer.DrawText(dc, text, font, bounds, foreColor, Color.Empty, TextFormatFlags.Default);
        }
        public static void DrawText(Graphics dc, String text, Font font, Rectangle bounds, Color foreColor, Color backColor)
        {
            TextRenderer.DrawText(dc, text, font, bounds, foreColor, backColor, TextFormatFlags.Default);
        }
        public static void DrawText(Graphics dc, String text, Font font, Rectangle bounds, Color foreColor, TextFormatFlags flags)
        {
            TextRenderer.DrawText(dc, text, font, bounds, foreColor, Color.Empty, flags);
        }
        public static void DrawText(Graphics dc, String text, Font font, Rectangle bounds, Color foreColor, Color backColor, TextFormatFlags flags)
        {
            // The Graphics is needed for both the fill and the draw below, so a null value is
            // rejected before any brush is created.
            if (dc == null)
                throw new ArgumentNullException("dc");

            var format = GetStringFormat(flags);
            // Color.Empty means no background: the fill is skipped and whatever is already under
            // bounds stays visible.
            if (backColor != System.Drawing.Color.Empty)
            {
                using (Brush b = new SolidBrush(backColor))
                {
                    dc.FillRectangle(b, bounds);
                }
            }

            // A brush is created for each call and disposed by the using block once drawing ends.
            using (Brush b = new SolidBrush(foreColor))
            {
                dc.DrawString(text, font, b, bounds, format);
            }
        }

        public static Size MeasureText(String text, Font font)
        {
            return TextRenderer.MeasureText(_CachedGraphics, text, font, Size.Empty, TextFormatFlags.Default);
        }
        public static Size MeasureText(String text, Font font, Size proposedSize)
        {
            return TextRenderer.MeasureText(_CachedGraphics, text, font, proposedSize, TextFormatFlags.Default);
        }
        public static Size MeasureText(String text, Font font, Size proposedSize, TextFormatFlags flags)
        {
            return TextRenderer.MeasureText(_CachedGraphics, text, font, proposedSize, flags);
        }
        public static Size MeasureText(Graphics dc, String text, Font font)
        {
            return TextRenderer.MeasureText(dc, text, font, Size.Empty, TextFormatFlags.Default);
        }
        public static Size MeasureText(Graphics dc, String text, Font font, Size proposedSize)
        {
            return TextRenderer.MeasureText(dc, text, font, proposedSize, TextFormatFlags.Default);
        }
        public static Size MeasureText(Graphics dc, String text, Font font, Size proposedSize, TextFormatFlags flags)
        {
            // Null or empty text returns 0 x 0 before dc is used.
            if (string.IsNullOrEmpty(text))
            {
                return Size.Empty;
            }

            // The measurement is taken from text and font alone; proposedSize and flags do not
            // enter this call.
            var size = dc.MeasureString(text, font);
            // The size is rounded up, so 12.7 x 15.9 becomes 13 x 16, which keeps the last pixel
            // when used as draw bounds.
            return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
        }

        /// <summary>
        /// Builds a new StringFormat on each call. Only the alignment flags, SingleLine and
        /// NoClipping change it; for the other flags tested below, the format stays as created.
        /// </summary>
        private static StringFormat GetStringFormat(TextFormatFlags textFormatFlags)
        {
            var stringFormat = new StringFormat();

            // Set horizontal alignment
            if ((textFormatFlags & TextFormatFlags.HorizontalCenter) == TextFormatFlags.HorizontalCenter)
            {
                // HorizontalCenter is tested first, so it wins when Right is also set; with
                // neither, the StringFormat default near alignment stays.
                stringFormat.Alignment = StringAlignment.Center;
            }
            else if ((textFormatFlags & TextFormatFlags.Right) == TextFormatFlags.Right)
            {
                stringFormat.Alignment = StringAlignment.Far;
            }

            // Set vertical alignment
            if ((textFormatFlags & TextFormatFlags.VerticalCenter) == TextFormatFlags.VerticalCenter)
            {
                // Same precedence vertically: VerticalCenter beats Bottom, and with neither the
                // text stays at the default near (top) position.
                stringFormat.LineAlignment = StringAlignment.Center;
            }
            else if ((textFormatFlags & TextFormatFlags.Bottom) == TextFormatFlags.Bottom)
            {
                stringFormat.LineAlignment = StringAlignment.Far;
            }

            if ((textFormatFlags & TextFormatFlags.WordBreak) == TextFormatFlags.WordBreak)
            {
            }

            if ((textFormatFlags & TextFormatFlags.SingleLine) == TextFormatFlags.SingleLine)
            {
                // FormatFlags is assigned rather than combined, but NoClipping below sets the same
                // NoWrap value, so the order of these two checks does not change the result.
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            }

            if ((textFormatFlags & TextFormatFlags.ExpandTabs) == TextFormatFlags.ExpandTabs)
            {
            }

            if ((textFormatFlags & TextFormatFlags.NoClipping) == TextFormatFlags.NoClipping)
            {
                // NoClipping maps to NoWrap too, giving the same format as SingleLine.
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            }

            if ((textFormatFlags & TextFormatFlags.ExternalLeading) == TextFormatFlags.ExternalLeading)
            {
            }

            if ((textFormatFlags & TextFormatFlags.NoPrefix) == TextFormatFlags.NoPrefix)
            {
            }

            if ((textFormatFlags & TextFormatFlags.Internal) == TextFormatFlags.Internal)
            {
            }

            if ((textFormatFlags & TextFormatFlags.TextBoxControl) == TextFormatFlags.TextBoxControl)
            {
            }

            if ((textFormatFlags & TextFormatFlags.PathEllipsis) == TextFormatFlags.PathEllipsis)
            {
            }

            if ((textFormatFlags & TextFormatFlags.EndEllipsis) == TextFormatFlags.EndEllipsis)
            {
            }

            if ((textFormatFlags & TextFormatFlags.ModifyString) == TextFormatFlags.ModifyString)
            {
            }

            if ((textFormatFlags & TextFormatFlags.RightToLeft) == TextFormatFlags.RightToLeft)
            {
            }

            if ((textFormatFlags & TextFormatFlags.WordEllipsis) == TextFormatFlags.WordEllipsis)
            {
            }

            if ((textFormatFlags & TextFormatFlags.NoFullWidthCharacterBreak) == TextFormatFlags.NoFullWidthCharacterBreak)
            {
            }

            if ((textFormatFlags & TextFormatFlags.HidePrefix) == TextFormatFlags.HidePrefix)
            {
            }

            if ((textFormatFlags & TextFormatFlags.PrefixOnly) == TextFormatFlags.PrefixOnly)
            {
            }

            if ((textFormatFlags & TextFormatFlags.PreserveGraphicsClipping) == TextFormatFlags.PreserveGraphicsClipping)
            {
            }

            if ((textFormatFlags & TextFormatFlags.PreserveGraphicsTranslateTransform) == TextFormatFlags.PreserveGraphicsTranslateTransform)
            {
            }

            if ((textFormatFlags & TextFormatFlags.NoPadding) == TextFormatFlags.NoPadding)
            {
            }

            if ((textFormatFlags & TextFormatFlags.LeftAndRightPadding) == TextFormatFlags.LeftAndRightPadding)
            {
            }

            return stringFormat;
        }

        private static Rectangle GetAdjustment(Font font, TextFormatFlags textFormatFlags)
        {
            Rectangle adjustment = Rectangle.Empty;

            // Set horizontal alignment
            if ((textFormatFlags & TextFormatFlags.HorizontalCenter) == TextFormatFlags.HorizontalCenter)
            {
            }
            else if ((textFormatFlags & TextFormatFlags.Right) == TextFormatFlags.Right)
            {
            }

            // Set vertical alignment
            if ((textFormatFlags & TextFormatFlags.VerticalCenter) == TextFormatFlags.VerticalCenter)
            {
            }
            else if ((textFormatFlags & TextFormatFlags.Bottom) == TextFormatFlags.Bottom)
            {
            }

            if ((textFormatFlags & TextFormatFlags.WordBreak) == TextFormatFlags.WordBreak)
            {
            }

            if ((textFormatFlags & TextFormatFlags.SingleLine) == TextFormatFlags.SingleLine)
            {
            }

            if ((textFormatFlags & TextFormatFlags.ExpandTabs) == TextFormatFlags.ExpandTabs)
            {
            }

            if ((textFormatFlags & TextFormatFlags.NoClipping) == TextFormatFlags.NoClipping)
            {
            }

            if ((textFormatFlags & TextFormatFlags.ExternalLeading) == TextFormatFlags.ExternalLeading)
            {
            }

            if ((textFormatFlags & TextFormatFlags.NoPrefix) == TextFormatFlags.NoPrefix)
            {
            }

            if ((textFormatFlags & TextFormatFlags.Internal) == TextFormatFlags.Internal)
            {
            }

            if ((textFormatFlags & TextFormatFlags.TextBoxControl) == TextFormatFlags.TextBoxControl)
            {
            }

            if ((textFormatFlags & TextFormatFlags.PathEllipsis) == TextFormatFlags.PathEllipsis)
            {
            }

            if ((textFormatFlags & TextFormatFlags.EndEllipsis) == TextFormatFlags.EndEllipsis)
            {
            }

            if ((textFormatFlags & TextFormatFlags.ModifyString) == TextFormatFlags.ModifyString)
            {
            }

            if ((textFormatFlags & TextFormatFlags.RightToLeft) == TextFormatFlags.RightToLeft)
            {
            }

            if ((textFormatFlags & TextFormatFlags.WordEllipsis) == TextFormatFlags.WordEllipsis)
            {
            }

            if ((textFormatFlags & TextFormatFlags.NoFullWidthCharacterBreak) == TextFormatFlags.NoFullWidthCharacterBreak)
            {
            }

            if ((textFormatFlags & TextFormatFlags.HidePrefix) == TextFormatFlags.HidePrefix)
            {
            }

            if ((textFormatFlags & TextFormatFlags.PrefixOnly) == TextFormatFlags.PrefixOnly)
            {
            }

            if ((textFormatFlags & TextFormatFlags.PreserveGraphicsClipping) == TextFormatFlags.PreserveGraphicsClipping)
            {
            }

            if ((textFormatFlags & TextFormatFlags.PreserveGraphicsTranslateTransform) == TextFormatFlags.PreserveGraphicsTranslateTransform)
            {
            }

            if ((textFormatFlags & TextFormatFlags.NoPadding) == TextFormatFlags.NoPadding)
            {
            }

            if ((textFormatFlags & TextFormatFlags.LeftAndRightPadding) == TextFormatFlags.LeftAndRightPadding)
            {
            }

            return adjustment;
        }

        /// <summary>
        /// Returns extra width as Key and extra height as Value, both scaled from one sixth of the
        /// font size and rounded up. For font size 12 the base is 2: GlyphOverhangPadding gives 2 x
        /// 3, and LeftAndRightPadding gives 4 x 5.
        /// </summary>
        private static KeyValuePair<int, int> GetTextMargins(Font font, TextPaddingOptions paddingOptions)
        {
            int extraWidth = 0;
            int extraHeight = 0;

            // For size 10 the base is about 1.67, so GlyphOverhangPadding yields ceil(1.67) = 2
            // wide and ceil(2.5) = 3 high.
            float height = font.Size / 6f;

            // NoPadding has no case here, so it, like any other unlisted value, returns 0 x 0.
            switch (paddingOptions)
            {
                case TextPaddingOptions.GlyphOverhangPadding:
                    {
                        extraWidth = (int)Math.Ceiling(height);
                        extraHeight = (int)Math.Ceiling(height * 1.5f);
                        break;
                    }
                case TextPaddingOptions.LeftAndRightPadding:
                    {
                        extraWidth = (int)Math.Ceiling(2 * height);
                        extraHeight = (int)Math.Ceiling(height * 2.5f);
                        break;
                    }
            }

            return new KeyValuePair<int, int>(extraWidth, extraHeight);
        }

        /// <summary>
        /// Determines whether <paramref name="c1"/> is darker than <paramref name="c2"/>.
        /// </summary>
        internal static Boolean IsDarker(Color c1, Color c2)
        {
            ControlPaint.HlsColor hlsColor1 = new ControlPaint.HlsColor(c1);
            ControlPaint.HlsColor hlsColor2 = new ControlPaint.HlsColor(c2);
            // The comparison is strict: two colors of equal luminosity are not darker in either
            // order.
            return hlsColor1.Luminosity < hlsColor2.Luminosity;
        }

        /// <summary>
        /// Returns SystemColors.ControlDark unless backColor has lower luminosity than
        /// SystemColors.Control; in that case the result comes from Dark(backColor). A background
        /// whose luminosity equals Control's keeps the ControlDark default.
        /// </summary>
        internal static Color DisabledTextColor(Color backColor)
        {
            var disabledTextColor = SystemColors.ControlDark;
            if (IsDarker(backColor, System.Drawing.SystemColors.Control))
            {
                disabledTextColor = Dark(backColor);
            }
            return disabledTextColor;
        }

        /// <summary>
        /// Converts baseColor to HLS and returns what HlsColor.Darker gives for a factor of 0.5.
        /// </summary>
        public static Color Dark(Color baseColor)
        {
            var hls = new ControlPaint.HlsColor(baseColor);
            return hls.Darker(.5f);
        }
    }
} 
