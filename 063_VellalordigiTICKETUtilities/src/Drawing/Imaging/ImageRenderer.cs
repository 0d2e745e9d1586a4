/*
 * Records text blocks and lines as drawing commands, then lays them out and paints them into a
 * Graphics or a new Bitmap. Add and Append calls store entries in _RenderInfos with unpadded
 * coordinates and the default color and thickness current at that moment; nothing is measured
 * until CreateImage or RenderTo runs. Each render pass builds a separate list in which positions
 * are shifted by Padding and text is split into lines, optionally word-wrapped, and measured. The
 * extent of that content sets the final size, and the entries are drawn in ZOrder, with text
 * before lines, possibly through a temporary bitmap for a 180-degree rotation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Text;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Utilities.Drawing.Imaging
{
    public class ImageRenderer
    {
        /// <summary>
        /// Marker subclass with no members of its own. Layout uses it to start the block beneath
        /// the last text line already laid out, not at the top padding.
        /// </summary>
        private class AppendTextBlockInfo : TextBlockInfo
        {
        }

        private class TextBlockInfo : RenderInfo
        {
            private string _Text;
            private Font _Font;

            public string Text
            {
                get { return this._Text; }
                set { this._Text = value; }
            }
            public Font Font
            {
                get { return this._Font; }
                set { this._Font = value; }
            }

            /// <summary>
            /// Text sorts at 10 and lines at 20, so lines are painted over any text they cross.
            /// </summary>
            public override int ZOrder
            {
                get { return 10; }
            }

            public override void Render(Graphics graphics)
            {
                // Drawing uses only Begin; End holds the measured extent, which layout uses to
                // size the image and to place appended blocks.
                GraphicsExtends.DrawString(graphics, this.Text, this.Font, this.Color, this.Begin.X, this.Begin.Y);
            }
        }

        private class LineInfo : RenderInfo
        {
            private float _Thickness;
            public float Thickness
            {
                get { return this._Thickness; }
                set { this._Thickness = value; }
            }

            public override int ZOrder
            {
                get { return 20; }
            }

            public override void Render(Graphics graphics)
            {
                // A new pen is built from this entry's color for every line and disposed right
                // after drawing.
                using (var pen = GetPen(this.Thickness)) {
                    graphics.DrawLine(pen, this.Begin, this.End);
                }
            }
        }

        private abstract class RenderInfo : IComparable<RenderInfo>
        {
            public abstract int ZOrder { get; }
            public abstract void Render(Graphics graphics);

            private Color _Color;
            public Color Color
            {
                get { return this._Color; }
                set { this._Color = value; }
            }

            private PointF _Begin;
            public PointF Begin
            {
                get { return this._Begin; }
                set { this._Begin = value; }
            }
            /// <summary>
            /// Only layout fills End for text, as Begin plus the measured size; for lines it is the
            /// second endpoint.
            /// </summary>
            private PointF _End;
            public PointF End
            {
                get { return this._End; }
                set { this._End = value; }
            }

            public int CompareTo(RenderInfo other)
            {
                // Orders by ZOrder alone, and a non-null entry compares as less than null.
                return ((other == null) ? -1 : this.ZOrder.CompareTo(other.ZOrder));
            }

            protected Pen GetPen(float thickness)
            {
                return new Pen(this.Color, thickness);
            }
        }

        /// <summary>
        /// Entries are kept in call order with caller coordinates; render passes only read them and
        /// never change them.
        /// </summary>
        private List<RenderInfo> _RenderInfos;
        /// <summary>
        /// Captured when an entry is added, so SetCurrentForeColor and SetCurrentPenThickness
        /// affect only later Add and Append calls.
        /// </summary>
        private Color _DefaultForeground = Color.Black;
        private float _DefaultPenThickness = 1f;

        private static int VerticalScrollbarWidth
        {
            // The system's vertical scroll bar arrow height is the width taken from the wrap width
            // when content overflows the viewport height.
            get { return SystemInformation.VerticalScrollBarArrowHeight; }
        }
        public Padding Padding { get; set; }

        public Color BackColor { get; set; }
        /// <summary>
        /// Only 0 and 180 render; 90 and 270 throw NotSupportedException and any other value throws
        /// InvalidOperationException at render time.
        /// </summary>
        public int Rotation { get; set; }
        public bool WordWrap { get; set; }

        public ImageRenderer()
        {
            _RenderInfos = new List<RenderInfo>();
            this.BackColor = Color.Transparent;
            this.WordWrap = true;
        }

        public void SetCurrentForeColor(Color value)
        {
            this._DefaultForeground = value;
        }
        public void SetCurrentPenThickness(float value)
        {
            this._DefaultPenThickness = value;
        }

        public Image CreateImage(Size viewportSize)
        {
            Size finalSize;
            var renderInfos = GetFinalRenderInfos(viewportSize, out finalSize);

            // If rendering throws, the bitmap is disposed before the exception is rethrown; on
            // success the caller owns the returned image.
            var result = new Bitmap(finalSize.Width, finalSize.Height);
            try {
                using (var graphics = Graphics.FromImage(result)) {
                    RenderTo(graphics, renderInfos, finalSize);
                }
            }
            catch { result.Dispose(); throw; }
            return result;
        }
        /// <summary>
        /// The given size serves as the viewport for layout, and the returned size is the computed
        /// content size, which may differ from the area drawn into.
        /// </summary>
        public Size RenderTo(Graphics graphics, Size finalSize)
        {
            Size size;
            var renderInfos = GetFinalRenderInfos(finalSize, out size);
            RenderTo(graphics, renderInfos, finalSize);
            return size;
        }
        private void RenderTo(Graphics graphics, IEnumerable<RenderInfo> finalRenderInfos, Size finalSize)
        {
            switch (this.Rotation) {
                case 0:
                    RenderToInternal(graphics, finalRenderInfos);
                    break;

                default:
                    throw new InvalidOperationException();

                case 180:
                    // The temporary bitmap has the size passed in, so content outside it is
                    // clipped before rotating, and the rotated image is drawn at the origin.
                    using (var image = new Bitmap(finalSize.Width, finalSize.Height)) {
                        using (var imageGraphics = Graphics.FromImage(image)) {
                            RenderToInternal(imageGraphics, finalRenderInfos);
                        }
                        image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        graphics.DrawImage(image, 0, 0);
                    }
                    break;

                case 270:
                    throw new NotSupportedException();

                case 90:
                    throw new NotSupportedException();
            }
        }
        private void RenderToInternal(Graphics graphics, IEnumerable<RenderInfo> finalRenderInfos)
        {
            // The surface is cleared to BackColor first, which stays transparent unless changed.
            graphics.Clear(this.BackColor);
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // LINQ orderby is stable, so entries with equal ZOrder keep the order in which layout
            // produced them.
            foreach (var info in from x in finalRenderInfos orderby x.ZOrder select x) {
                info.Render(graphics);
            }
        }

        /// <summary>
        /// Example: viewport 300 wide, Padding 10 on each side, so num = 280. If the lowest extent
        /// is taller than the viewport, wrapping is redone at 280 minus the scroll bar width, for
        /// example 263. Width then becomes 263 + 10 = 273, and 283 once Padding.Right is added.
        /// </summary>
        private IEnumerable<RenderInfo> GetFinalRenderInfos(Size viewPortSize, out Size finalSize)
        {
            IEnumerable<RenderInfo> finalRenderInfos;
            int width;
            if (this.WordWrap) {
                int num = viewPortSize.Width - this.Padding.Horizontal;
                finalRenderInfos = GetFinalRenderInfos(num).ToArray<RenderInfo>();
                // The test uses the lowest Y of any entry, which already includes Padding.Top.
                if (finalRenderInfos.Max(x => Math.Max(x.Begin.Y, x.End.Y)) > viewPortSize.Height) {
                    num -= VerticalScrollbarWidth;
                    finalRenderInfos = GetFinalRenderInfos(num);
                }
                width = num + this.Padding.Left;
            }
            else {
                // With WordWrap off, maxWidth is never used for splitting; the width comes from
                // the rightmost X, which already includes Padding.Left.
                finalRenderInfos = GetFinalRenderInfos(0x7fffffff).ToArray<RenderInfo>();
                width = (int)finalRenderInfos.Max(x => Math.Max(x.Begin.X, x.End.X));
            }
            // Height is the lowest Y, which already includes Padding.Top, plus Padding.Bottom;
            // coordinates are truncated to int.
            finalSize = new Size(width + this.Padding.Right, (int)(finalRenderInfos.Max(x => Math.Max(x.Begin.Y, x.End.Y)) + this.Padding.Bottom));
            return finalRenderInfos;
        }
        /// <summary>
        /// Produces a fresh list of padded copies for one layout width, so it can run twice per
        /// pass and any number of times across renders. Entries that are neither lines nor text
        /// blocks throw NotSupportedException.
        /// </summary>
        private IEnumerable<RenderInfo> GetFinalRenderInfos(int maxWidth)
        {
            LineInfo lineInfo;
            TextBlockInfo textBlockInfo;
            var finalRenderInfos = new List<RenderInfo>();
            foreach (var renderInfo in this._RenderInfos) {
                if ((lineInfo = (renderInfo as LineInfo)) != null) {
                    finalRenderInfos.Add(new LineInfo { 
                        Begin = lineInfo.Begin.Add(Padding.Left, Padding.Top), 
                        End = lineInfo.End.Add(Padding.Left, Padding.Top), 
                        Thickness = lineInfo.Thickness, 
                        Color = lineInfo.Color 
                    });
                }
                else {
                    if ((textBlockInfo = (renderInfo as TextBlockInfo)) == null) {
                        throw new NotSupportedException();
                    }

                    int height = textBlockInfo.Font.Height;
                    var begin = textBlockInfo.Begin.Add(this.Padding.Left, this.Padding.Top);
                    // An appended block is moved down by the bottom of the last text line produced
                    // so far in this pass. Padding.Top is subtracted because that End.Y already
                    // contains it and begin has just added it again. Example: top padding 5, last
                    // line ends at Y 45, offset 0, so begin is 5 + 40 = 45. With no earlier text
                    // the block keeps its plain offset.
                    if (textBlockInfo is AppendTextBlockInfo) {
                        var lastTextBlock = finalRenderInfos.OfType<TextBlockInfo>().LastOrDefault();
                        if (lastTextBlock != null) {
                            begin = begin.Add(0f, lastTextBlock.End.Y - this.Padding.Top);
                        }
                    }
                    // Only CRLF separates lines; a lone newline stays inside a line and goes to
                    // measuring and wrapping as it is.
                    foreach (var textLine in textBlockInfo.Text.Split(new[] { "\r\n" })) {
                        // With WordWrap on, each line is broken by the WordWrap extension for this
                        // font and maxWidth; otherwise the whole line is kept as one piece.
                        foreach (var wrappedLine in (!this.WordWrap) ? new[] { textLine } : textLine.WordWrap(textBlockInfo.Font, maxWidth)) {
                            var size = TextRenderer.MeasureText(wrappedLine, textBlockInfo.Font);
                            finalRenderInfos.Add(new TextBlockInfo {
                                Text = wrappedLine, 
                                Font = textBlockInfo.Font, 
                                Begin = begin, 
                                End = begin.Add(size.Width, size.Height), 
                                Color = textBlockInfo.Color 
                            });
                            // Lines advance by Font.Height, while End uses the measured height, so
                            // the extent of a line can differ from the step to the next line.
                            begin = begin.Add(0, height);
                        }
                    }
                }
            }
            return finalRenderInfos;
        }

        //-------------------- Append --------------------

        /// <summary>
        /// 現在の前景色で指定したテキストを、指定したフォントで追加します。
        /// </summary>
        /// <param name="text">描画するテキスト</param>
        /// <param name="font">テキストの描画に使用するフォント</param>
        public void AddText(string text, Font font)
        {
            this.AddText(text, font, this._DefaultForeground, PointF.Empty);
        }

        /// <summary>
        /// 指定した色で指定したテキストを、指定したフォントで追加します。
        /// </summary>
        /// <param name="text">描画するテキスト</param>
        /// <param name="font">テキストの描画に使用するフォント</param>
        /// <param name="foreground">テキストの色</param>
        public void AddText(string text, Font font, Color foreground)
        {
            this.AddText(text, font, foreground, PointF.Empty);
        }

        /// <summary>
        /// 現在の前景色で指定したテキストを、指定したフォントで、描画オフセットから描いて追加します。
        /// </summary>
        /// <param name="text">描画するテキスト</param>
        /// <param name="font">テキストの描画に使用するフォント</param>
        /// <param name="offset">描画オフセット</param>
        public void AddText(string text, Font font, PointF offset)
        {
            this.AddText(text, font, this._DefaultForeground, offset);
        }

        /// <summary>
        /// 指定した色で指定したテキストを、指定したフォントで、描画オフセットから描いて追加します。
        /// </summary>
        /// <param name="text">描画するテキスト</param>
        /// <param name="font">テキストの描画に使用するフォント</param>
        /// <param name="foreground">テキストの色</param>
        /// <param name="offset">描画オフセット</param>
        public void AddText(string text, Font font, Color foreground, PointF offset)
        {
            // Only the raw offset is stored; Padding, WordWrap and the viewport are applied each
            // time an image is rendered, so they can still change after this call.
            this._RenderInfos.Add(new TextBlockInfo { Text = text, Font = font, Color = foreground, Begin = offset });
        }

        /// <summary>
        /// 指定した色で指定したテキストを、指定したフォントで追加します。
        /// </summary>
        /// <param name="text">描画するテキスト</param>
        /// <param name="font">テキストの描画に使用するフォント</param>
        /// <param name="foreground">テキストの色</param>
        public void AppendText(string text, Font font, Color foreground)
        {
            this.AppendText(text, font, foreground, PointF.Empty);
        }

        /// <summary>
        /// 現在の前景色で指定したテキストを、指定したフォントで、描画オフセットから描いて追加します。
        /// </summary>
        /// <param name="text">描画するテキスト</param>
        /// <param name="font">テキストの描画に使用するフォント</param>
        /// <param name="offset">描画オフセット</param>
        public void AppendText(string text, Font font, PointF offset)
        {
            this.AppendText(text, font, this._DefaultForeground, offset);
        }

        /// <summary>
        /// 指定した色で指定したテキストを、指定したフォントで、描画オフセットから描いて追加します。
        /// </summary>
        /// <param name="text">描画するテキスト</param>
        /// <param name="font">テキストの描画に使用するフォント</param>
        /// <param name="foreground">テキストの色</param>
        /// <param name="offset">描画オフセット</param>
        public void AppendText(string text, Font font, Color foreground, PointF offset)
        {
            // Stored as the marker subclass so that layout places this offset below the previous
            // text line instead of at the top padding.
            this._RenderInfos.Add(new AppendTextBlockInfo { Text = text, Font = font, Color = foreground, Begin = offset });
        }

        /// <summary>
        /// 2点を結ぶ線を追加します。
        /// </summary>
        /// <param name="point1">線の始点</param>
        /// <param name="point2">線の終点</param>
        public void AddLine(PointF point1, PointF point2)
        {
            this.AddLine(point1, point2, this._DefaultForeground, this._DefaultPenThickness);
        }
        /// <summary>
        /// 2点を結ぶ線を追加します。
        /// </summary>
        /// <param name="point1">線の始点</param>
        /// <param name="point2">線の終点</param>
        /// <param name="foreColor">線の色</param>
        public void AddLine(PointF point1, PointF point2, Color foreColor)
        {
            this.AddLine(point1, point2, foreColor, this._DefaultPenThickness);
        }
        /// <summary>
        /// 2点を結ぶ線を追加します。
        /// </summary>
        /// <param name="point1">線の始点</param>
        /// <param name="point2">線の終点</param>
        /// <param name="thickness">線の太さ</param>
        public void AddLine(PointF point1, PointF point2, float thickness)
        {
            this.AddLine(point1, point2, this._DefaultForeground, thickness);
        }
        /// <summary>
        /// 2点を結ぶ線を追加します。
        /// </summary>
        /// <param name="point1">線の始点</param>
        /// <param name="point2">線の終点</param>
        /// <param name="foreColor">線の色</param>
        /// <param name="thickness">線の太さ</param>
        public void AddLine(PointF point1, PointF point2, Color foreColor, float thickness)
        {
            // Line points are stored as given; the render pass adds Padding.Left and Padding.Top
            // to both ends.
            this._RenderInfos.Add(new LineInfo { Begin = point1, End = point2, Color = foreColor, Thickness = thickness });
        }
    }
}
