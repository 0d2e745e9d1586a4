/*
 * Draws SVG commands onto a System.Drawing Graphics surface as one continuous page. Each page
 * starts by clearing to white, and images, lines, rectangles and text are each drawn after null
 * checks on the command and the target. Pens are cached per width and fonts per family, size and
 * style. The cached objects, the text brush and any target image are disposed together when the
 * renderer is disposed. A nested comparer ranks images, then rectangles, then text, then every
 * other command.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Providers;

#endregion

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
    internal abstract class SvgGraphicsRenderer : SvgRenderer<Graphics>
    {
        #region Fields

        /// <summary>
        /// Supplied to the base class through the Comparer override.
        /// </summary>
        private readonly IComparer<ISvgCommand> _Comparer = new DefaultGraphicsComparer();
        /// <summary>
        /// Every string is painted with this single black brush.
        /// </summary>
        private Brush _TextBrush = new SolidBrush(Color.Black);
        private IDictionary<float, Pen> _PenCache = new Dictionary<float, Pen>();
        /// <summary>
        /// Font cache nested by family, then size, then style; family lookup ignores case, so Arial
        /// and arial share an entry.
        /// </summary>
        private IDictionary<string, IDictionary<float, IDictionary<FontStyle, Font>>> _FontCache = new Dictionary<string, IDictionary<float, IDictionary<FontStyle, Font>>>(StringComparer.OrdinalIgnoreCase);

        #endregion
        #region Properties

        #region Overrides of SvgRenderer<Graphics>

        protected override IComparer<ISvgCommand> Comparer
        {
            get { return this._Comparer; }
        }

        protected override bool TargetSupportsMultiplePages
        {
            get
            {
                // graphics has no notion of pages
                return false;
            }
        }

        #endregion
        protected Image TargetImage
        {
            get; private set;
        }

        #endregion
        #region Methods

        #region Overrides of SvgRenderer<Graphics>

        protected override void RenderPageHeader(ISvgPage page, Graphics target)
        {
            if(page == null)
            {
                throw new ArgumentNullException("page");
            }
            if(target == null)
            {
                throw new ArgumentNullException("target");
            }
            // Fills the whole surface with white before anything is drawn on the page.
            target.Clear(Color.White);
        }

        protected override void Render(SvgImage value, Graphics target)
        {
            if(value == null)
            {
                throw new ArgumentNullException("value");
            }
            if(target == null)
            {
                throw new ArgumentNullException("target");
            }
            if(value.HasImage)
            {
                // draw image
                target.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                // The SourceCopy mode set just above replaces target pixels instead of blending
                // them, and it stays set on the target after this method returns.
                using(var image = value.GetRawImage())
                {
                    // determine destination
                    var source = value.Bounds.ToRectangle();
                    Rectangle destination;
                    // Quarter turns swap width and height. With bounds at (100,20) sized 40 by 10,
                    // Right gives (90,20) sized 10 by 40, Left gives (100,20) sized 10 by 40, and
                    // Inverted keeps the bounds.
                    switch(value.Rotate)
                    {
                        case Rotation.None:
                            destination = source;
                            break;
                        case Rotation.Right:
                            destination = new Rectangle(source.X - source.Height, source.Y, source.Height, source.Width);
                            image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            break;
                        case Rotation.Inverted:
                            destination = source;
                            image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                            break;
                        case Rotation.Left:
                            destination = new Rectangle(source.X, source.Y, source.Height, source.Width);
                            image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                            break;
                        default:
                            // Any other rotation value throws.
                            throw new ArgumentOutOfRangeException();
                    }

                    // determine source
                    var actualSource = new Rectangle(0, 0, image.Width, image.Height);

                    // The source rectangle is taken after RotateFlip, so the whole rotated bitmap
                    // is stretched into the destination in pixels.
                    target.DrawImage(image, destination, actualSource, GraphicsUnit.Pixel);
                }
            }
        }

        protected override void Render(SvgLine value, Graphics target)
        {
            if(value == null)
            {
                throw new ArgumentNullException("value");
            }
            if(target == null)
            {
                throw new ArgumentNullException("target");
            }
            // Draws between the computed end points with a cached black pen at the line's scaled
            // stroke width.
            target.DrawLine(this.GetPen(value.StrokeWidth), value.X1, value.Y1, value.X2, value.Y2);
        }

        protected override void Render(SvgRectangle value, Graphics target)
        {
            if(value == null)
            {
                throw new ArgumentNullException("value");
            }
            if(target == null)
            {
                throw new ArgumentNullException("target");
            }
            // Only the outline is drawn, using the same pen cache.
            target.DrawRectangle(this.GetPen(value.StrokeWidth), value.X, value.Y, value.Width, value.Height);
        }

        protected override void Render(SvgText value, Graphics target)
        {
            if(value == null)
            {
                throw new ArgumentNullException("value");
            }
            if(target == null)
            {
                throw new ArgumentNullException("target");
            }

            // The font comes from the cache, and the text is measured with it to size the layout
            // rectangle.
            var font = this.GetFont(value);
            var size = font.GetTextSize(value.Value).ToSizeF();

            // determine location of text
            float x, y;
            // The command's Y acts as the baseline, so with no rotation the box moves up by the
            // ascent, which is line height minus cell descent: a 20 px line height with a 4 px
            // descent starts the box 16 above Y. The rotated cases shift X instead, by the
            // descent, the text width or that same ascent.
            switch(value.Rotate)
            {
                case Rotation.None:
                    y = value.Y - (font.GetHeight(target) - font.GetCellDescent(target));
                    x = value.X;
                    break;
                case Rotation.Right:
                    x = value.X - font.GetCellDescent(target);
                    y = value.Y;
                    break;
                case Rotation.Inverted:
                    x = value.X - value.Width;
                    y = value.Y;
                    break;
                case Rotation.Left:
                    x = value.X - (font.GetHeight(target) - font.GetCellDescent(target));
                    y = value.Y;
                    break;
                default:
                    throw new InvalidOperationException();
            }
            var layoutRectangle = new RectangleF(x, y, size.Width, size.Height);

            // The format is created on each call and disposed once the string is drawn.
            var format = GetDefaultStringFormat();
            using(format)
            {
                // The rotation enum is passed to DrawRotatedString as its integer value.
                target.DrawRotatedString(value.Value, font, (int)value.Rotate, this._TextBrush, layoutRectangle, format);
            }
        }

        /// <summary>
        /// Nothing is needed after a page on a Graphics target.
        /// </summary>
        protected override void RenderPageFooter(ISvgPage page, Graphics target)
        {
        }

        /// <summary>
        /// A Graphics surface has no output stream, so none is returned.
        /// </summary>
        protected override System.IO.Stream GetTargetOutput(Graphics target)
        {
            return null;
        }

        #endregion

        #region Helper

        /// <summary>
        /// Pens are looked up by exact float width and kept until Dispose; a width seen for the
        /// first time creates and stores a new black pen.
        /// </summary>
        private Pen GetPen(float width)
        {
            Pen pen;
            if(!this._PenCache.TryGetValue(width, out pen))
            {
                pen = new Pen(Color.Black, width);
                this._PenCache[width] = pen;
            }
            return pen;
        }

        #endregion

        #region Overrides of SvgRenderer<Graphics>

        /// <summary>
        /// Disposes the Graphics and releases any image held in TargetImage.
        /// </summary>
        protected override void DestroyTarget(Graphics target)
        {
            if(target == null)
            {
                throw new ArgumentNullException("target");
            }
            target.Dispose();
            if(this.TargetImage != null)
            {
                this.TargetImage.Dispose();
                this.TargetImage = null;
            }
        }

        #endregion

        #region Overrides of Disposable

        /// <summary>
        /// Each resource is disposed once and its field set to null, so a second call skips it.
        /// After this call the caches are null and the renderer cannot draw again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(this._TextBrush != null)
            {
                this._TextBrush.Dispose();
                this._TextBrush = null;
            }

            if(this._FontCache != null)
            {
                // Flattens the family, size and style levels to reach every cached font.
                foreach(var font in this._FontCache
                    .Values.SelectMany(x => x.Values.SelectMany(y => y.Values)))
                {
                    font.Dispose();
                }
                this._FontCache = null;
            }
            if(this._PenCache != null)
            {
                foreach(var pen in this._PenCache.Values)
                {
                    pen.Dispose();
                }
                this._PenCache = null;
            }
            if(this.TargetImage != null)
            {
                this.TargetImage.Dispose();
                this.TargetImage = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Walks or creates each cache level in turn (family, size, style), so a font is built only
        /// once per combination. A miss creates the font through SvgTextFontProvider in pixel
        /// units.
        /// </summary>
        protected virtual Font GetFont(SvgText value)
        {
            IDictionary<float, IDictionary<FontStyle, Font>> sizeDictionary;
            if(!this._FontCache.TryGetValue(value.FontFamily, out sizeDictionary))
            {
                sizeDictionary = new Dictionary<float, IDictionary<FontStyle, Font>>();
                this._FontCache[value.FontFamily] = sizeDictionary;
            }
            IDictionary<FontStyle, Font> styleDictionary;
            if(!sizeDictionary.TryGetValue(value.FontSize, out styleDictionary))
            {
                styleDictionary = new Dictionary<FontStyle, Font>();
                sizeDictionary[value.FontSize] = styleDictionary;
            }
            var fontStyle = value.GetFontStyle();
            Font font;
            if(!styleDictionary.TryGetValue(fontStyle, out font))
            {
                font = new SvgTextFontProvider()
                    .GetItem(value.FontFamily, value.FontSize, fontStyle, GraphicsUnit.Pixel);
                styleDictionary[fontStyle] = font;
            }
            return font;
        }

        /// <summary>
        /// Distance from the top of a line of text to its baseline, the same offset the text
        /// rendering computes inline.
        /// </summary>
        private static float GetFontBaselineHeight(Font font, Graphics graphics)
        {
            return font.GetHeight(graphics) - font.GetCellDescent(graphics);
        }

        /// <summary>
        /// Left and top aligned, with no wrapping, clipping or trimming; the caller owns the
        /// returned format and must dispose it.
        /// </summary>
        private static StringFormat GetDefaultStringFormat()
        {
            return new StringFormat
                {
                    Alignment = StringAlignment.Near,
                    FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip,
                    LineAlignment = StringAlignment.Near,
                    Trimming = StringTrimming.None
                };
        }


        #endregion
        #region Nested

        /// <summary>
        /// Orders commands by type rank: images 1, rectangles 2, text 3, anything else 4. Nulls
        /// sort before any command, and two nulls are equal.
        /// </summary>
        private class DefaultGraphicsComparer : IComparer<ISvgCommand>
        {
            public int Compare(ISvgCommand x, ISvgCommand y)
            {
                int result;
                if(x == null)
                {
                    result = y == null ? 0 : -1;
                }
                else if(y == null)
                {
                    result = 1;
                }
                else
                {
                    result = GetCompareValue(x).CompareTo(GetCompareValue(y));
                }
                return result;
            }

            private static int GetCompareValue(ISvgCommand command)
            {
                int value;
                if(command is SvgImage)
                {
                    value = 1;
                }
                else if(command is SvgRectangle)
                {
                    value = 2;
                }
                else if(command is SvgText)
                {
                    value = 3;
                }
                else
                {
                    value = 4;
                }
                return value;
            }
        }

        #endregion
    }
}
