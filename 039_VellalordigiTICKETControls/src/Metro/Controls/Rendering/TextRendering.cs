/*
 * Text measurement and drawing helpers shared by the Metro renderers. The MeasureText overloads
 * derive a ConstraintType from the proposed size and end in one core method that maps the
 * constraint onto TextRenderer.MeasureText. RenderForeground picks the owner's text, or its
 * watermark when the text is empty, and hands it to Render. Render uses TextRenderer directly for
 * unrotated text, and for quarter turns uses a rotation transform with DrawString and a
 * StringFormat built by CreateStringFormat.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Annotations = Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    /// <summary>
    /// Static helpers that measure and draw control text through TextRenderer (rotated text is
    /// drawn through GDI+), falling back to a watermark or default text when the text is empty.
    /// </summary>
    internal static class TextRendering
    {
        #region Вспомогательные методы

        /// <summary>
        /// Used by every overload that takes no rotation, so all of them go down the TextRenderer
        /// path.
        /// </summary>
        private const RotateFlipType DEFAULT_ROTATE_FLIP_TYPE = RotateFlipType.RotateNoneFlipNone;

        #region MeasureText

        public static Size MeasureText(this Font font, string text, string defaultText, TextFormatFlags textFormatFlags, Size proposedSize)
        {
            // The constraint kind is worked out from proposedSize by ProposedSizeHelper before the
            // core overload runs.
            return MeasureText(font, text, defaultText, textFormatFlags,
                               ProposedSizeHelper.GetConstraintType(proposedSize), proposedSize);
        }

        public static Size MeasureText(this Font font, string text, TextFormatFlags textFormatFlags, Size proposedSize)
        {
            // Passes no default text, so empty text measures as Size.Empty.
            return MeasureText(font, text, null, textFormatFlags,
                               ProposedSizeHelper.GetConstraintType(proposedSize), proposedSize);
        }

        public static Size MeasureText(this Font font, string text, string defaultText, TextFormatFlags textFormatFlags, ConstraintType constraint, Size proposedSize)
        {
            // Empty text measures defaultText instead; for example, text "" with default "Measure"
            // measures "Measure". If both are empty, the result is Size.Empty.
            var t = (string.IsNullOrEmpty(text) ? defaultText : text);
            if (string.IsNullOrEmpty(t))
                return Size.Empty;

            switch (constraint)
            {
                case ConstraintType.Both:
                    return TextRenderer.MeasureText(t, font, proposedSize, textFormatFlags);
                // int.MaxValue on the free axis leaves only the constrained side to limit wrapping
                // and layout.
                case ConstraintType.Width:
                    return TextRenderer.MeasureText(t, font, new Size(proposedSize.Width, int.MaxValue), textFormatFlags);
                case ConstraintType.Height:
                    return TextRenderer.MeasureText(t, font, new Size(int.MaxValue, proposedSize.Height), textFormatFlags);
                case ConstraintType.None:
                    // textFormatFlags are not passed here, so the unconstrained measurement uses
                    // TextRenderer's default formatting.
                    return TextRenderer.MeasureText(t, font);
                default:
                    // An unknown constraint value throws.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Render

        public static void Render([Annotations.NotNull] Graphics graphics,
                                  [Annotations.CanBeNull] string text, [Annotations.NotNull] Font font, Color color, TextFormatFlags textFormatFlags,
                                  Rectangle bounds)
        {
            Render(graphics, text, font, color, textFormatFlags, bounds, DEFAULT_ROTATE_FLIP_TYPE);
        }

        /// <summary>
        /// Draws text within bounds, rotated by 0, 90, 180 or 270 degrees; flipped variants throw
        /// NotSupportedException.
        /// </summary>
        public static void Render([Annotations.NotNull] Graphics graphics,
                                  [Annotations.CanBeNull] string text, [Annotations.NotNull] Font font, Color color, TextFormatFlags textFormatFlags,
                                  Rectangle bounds, RotateFlipType rotate)
        {
            // Graphics and font are checked before the early exit, so a null still throws even
            // when nothing would be drawn.
            if (graphics is null)
                throw new System.ArgumentNullException(nameof(graphics));
            if (font is null)
                throw new System.ArgumentNullException(nameof(font));

            // Alpha is a byte, so this skips only fully transparent colour; null or empty text
            // also draws nothing.
            if (color.A <= 0 || string.IsNullOrEmpty(text))
                return;

            switch (rotate)
            {
                case RotateFlipType.RotateNoneFlipNone:
                    {
                        // PreserveGraphicsClipping and PreserveGraphicsTranslateTransform make
                        // TextRenderer honour the clip and translation the caller has already set
                        // on the Graphics.
                        TextRenderer.DrawText(graphics, text, font, bounds, color,
                                              textFormatFlags | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform);
                    }
                    break;
                case RotateFlipType.Rotate90FlipNone:
                case RotateFlipType.Rotate180FlipNone:
                case RotateFlipType.Rotate270FlipNone:
                    float rotateAngle;
                    Size measureBounds;
                    Point origin;
                    switch (rotate)
                    {
                        // Worked example for 90 degrees: bounds (10, 20, 100, 30) give a 30 by 100
                        // layout box with origin (110, 20). After rotation its corners land on x
                        // 10 to 110 and y 20 to 50, exactly covering bounds.
                        case RotateFlipType.Rotate90FlipNone:
                            rotateAngle = 90.0f;
                            measureBounds = new Size(bounds.Height, bounds.Width);
                            origin = new Point(bounds.Right, bounds.Top);
                            break;
                        case RotateFlipType.Rotate180FlipNone:
                            rotateAngle = 180.0f;
                            measureBounds = bounds.Size;
                            origin = new Point(bounds.Right, bounds.Bottom);
                            break;
                        case RotateFlipType.Rotate270FlipNone:
                            rotateAngle = -90.0f;
                            measureBounds = new Size(bounds.Height, bounds.Width);
                            origin = new Point(bounds.Left, bounds.Bottom);
                            break;
                        // Only the three quarter turns reach this switch, so these arms are not
                        // hit.
                        case RotateFlipType.RotateNoneFlipNone:
                        case RotateFlipType.RotateNoneFlipX:
                        case RotateFlipType.RotateNoneFlipY:
                            throw new System.InvalidOperationException();
                        default:
                            throw new System.ArgumentOutOfRangeException(nameof(rotate), rotate, null);
                    }

                    // ResetTransform discards the caller's transform so that bounds are used as
                    // given; Save and Restore return the Graphics to its earlier state once the
                    // text is drawn.
                    var gsPrev = graphics.Save();
                    graphics.ResetTransform();
                    graphics.RotateTransform(rotateAngle);
                    // Append applies the translation after the rotation, so the rotated origin is
                    // moved to the corner of bounds that the rotation turns the layout box's
                    // top-left to, and the turned box covers bounds.
                    graphics.TranslateTransform(origin.X, origin.Y, System.Drawing.Drawing2D.MatrixOrder.Append);

                    // Text is laid out at the origin of the rotated space and drawn through GDI+,
                    // so the transform set up above is what places and turns it.
                    using (var brush = new SolidBrush(color))
                    using (var format = CreateStringFormat(textFormatFlags))
                        graphics.DrawString(text, font, brush,
                                            new RectangleF(0, 0, measureBounds.Width, measureBounds.Height), format);

                    graphics.Restore(gsPrev);
                    break;
                case RotateFlipType.RotateNoneFlipX:
                case RotateFlipType.RotateNoneFlipY:
                    throw new System.NotSupportedException();
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(rotate), rotate, null);
            }
        }

        /// <summary>
        /// Translates only the alignment, wrapping and end-ellipsis flags into a new StringFormat
        /// that the caller disposes; every other flag is ignored. TextFormatFlags.Left and Top are
        /// zero, so they leave the Near defaults in place. HorizontalCenter and VerticalCenter win
        /// over Right and Bottom when both are set.
        /// </summary>
        private static StringFormat CreateStringFormat(TextFormatFlags flags)
        {
            var format = new StringFormat();
            if ((flags & TextFormatFlags.HorizontalCenter) != 0) format.Alignment = StringAlignment.Center;
            else if ((flags & TextFormatFlags.Right) != 0) format.Alignment = StringAlignment.Far;
            if ((flags & TextFormatFlags.VerticalCenter) != 0) format.LineAlignment = StringAlignment.Center;
            else if ((flags & TextFormatFlags.Bottom) != 0) format.LineAlignment = StringAlignment.Far;
            // Without WordBreak, long lines are not wrapped.
            if ((flags & TextFormatFlags.WordBreak) == 0) format.FormatFlags |= StringFormatFlags.NoWrap;
            if ((flags & TextFormatFlags.EndEllipsis) != 0) format.Trimming = StringTrimming.EllipsisCharacter;
            return format;
        }

        #endregion

        #region RenderForeground

        /// <summary>
        /// These overloads fill in owner.Text or the default no-rotation value, or both, and
        /// forward to the full overload.
        /// </summary>
        public static void RenderForeground<T>(Graphics graphics, T owner, Rectangle textBounds, TextFormatFlags textFormatFlags)
            where T : class, IMetroText
        {
            RenderForeground(graphics, owner, owner.Text, textBounds, textFormatFlags, DEFAULT_ROTATE_FLIP_TYPE);
        }

        public static void RenderForeground<T>(Graphics graphics, T owner, string text, Rectangle textBounds,
                                               TextFormatFlags textFormatFlags)
            where T : class, IMetroText
        {
            RenderForeground(graphics, owner, text, textBounds, textFormatFlags, DEFAULT_ROTATE_FLIP_TYPE);
        }

        public static void RenderForeground<T>(Graphics graphics, T owner, Rectangle textBounds,
                                               TextFormatFlags textFormatFlags, RotateFlipType rotation)
            where T : class, IMetroText
        {
            RenderForeground(graphics, owner, owner.Text, textBounds, textFormatFlags, rotation);
        }

        public static void RenderForeground<T>(Graphics graphics, T owner, string text, Rectangle textBounds,
                                               TextFormatFlags textFormatFlags, RotateFlipType rotation)
            where T : class, IMetroText
        {
            // Non-empty text is drawn in the owner's current font and fore colour. Otherwise, an
            // owner that also implements IMetroWatermark with a non-empty watermark has that
            // watermark drawn instead, in its watermark font and colour but with the same flags,
            // bounds and rotation. With neither, nothing is drawn.
            if (!string.IsNullOrEmpty(text))
            {
                Render(graphics, text, owner.CurrentFont, owner.CurrentForeColor, textFormatFlags, textBounds,
                       rotation);
            }
            else
            {
                var watermark = owner as IMetroWatermark;
                if (watermark != null && !string.IsNullOrEmpty(watermark.Watermark))
                {
                    Render(graphics, watermark.Watermark, watermark.WatermarkFont, watermark.WatermarkForeColor,
                           textFormatFlags, textBounds, rotation);
                }
            }
        }

        #endregion

        #endregion
    }
}
