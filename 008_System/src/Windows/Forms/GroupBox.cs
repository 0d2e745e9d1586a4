/*
 * A Panel-derived group box that draws its own background, caption and border in OnPaint. Each
 * change that affects the drawing (border style, font, enabled state, size, text) calls
 * Invalidate, and OnPaint then recomputes the whole layout from scratch. OnPaint measures the
 * caption and centres the top border line on it, leaving a gap where the text sits. It then draws
 * either a DPI-scaled single-colour border or a two-tone 3D border.
 */
using System.Drawing;

namespace System.Windows.Forms
{
    // Overall style is based on standard groupbox display


    public class GroupBox : Panel, IWin32Window
    {
        /// <summary>
        /// A value outside FixedSingle and Fixed3D, such as None, matches no case in the OnPaint
        /// switch, so no border is drawn.
        /// </summary>
        private BorderStyle _BorderStyleValue = BorderStyle.FixedSingle;

        public BorderStyle BorderStyle
        {
            get
            {
                return (_BorderStyleValue);
            }
            set
            {
                // Sanity check parameter
                if (!System.Enum.IsDefined(
                    typeof(System.Windows.Forms.BorderStyle), value))
                {
                    // Reached when an out-of-range integer is cast to BorderStyle, because
                    // IsDefined rejects values that name no enum member.
                    throw new System.ComponentModel.InvalidEnumArgumentException(
                    "The BorderStyle property must be one of the System.Windows.Forms.BorderStyle values.");
                }

                // Repaints only on an actual change, so setting the current style costs nothing.
                if (!_BorderStyleValue.Equals(value))
                {
                    _BorderStyleValue = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A single static Font shared by every instance as its starting value.
        /// </summary>
        private static readonly Font _DefaultFontValue = new Font("Tahoma", 9, FontStyle.Bold);
        private Font _FontValue = _DefaultFontValue;
        public override Font Font
        {
            get
            {
                return (_FontValue);
            }
            set
            {
                // The comparison is by reference, so assigning an equal but distinct Font still
                // repaints. A null font is stored, and OnPaint then skips the caption but still
                // draws the border.
                if (!ReferenceEquals(_FontValue, value))
                {
                    _FontValue = value;
                    Invalidate();
                }
            }
        }

        IntPtr IWin32Window.Handle
        {
            get
            {
                // Explicit implementation that just forwards the base control's handle.
                return base.Handle;
            }
        }

        /// <summary>
        /// The caption and border switch to GrayText when disabled, so a repaint is needed on every
        /// toggle.
        /// </summary>
        protected override void OnEnabledChanged(System.EventArgs e)
        {
            // visual order
            Invalidate();

            // base
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Integer division truncates: 96 and 144 DPI both give 1, 192 gives 2, and anything
            // below 96 gives 0, which collapses the caption gaps and the pen width.
            int scaling = (int)(e.Graphics.DpiX / 96);
            bool displayText = false;
            Font font = this.Font;
            int pixelBorderTop = 0;
            // At scaling 1, the short top-left border segment is 8 px long and the padding is 4
            // px, so the caption starts at x = 12.
            int pixelBorderRight = 8 * scaling;
            int pixelBorderLeft = 4 * scaling;                  // space between border & text
            int textLineY = 0;
            Rectangle textRectangle = Rectangle.Empty;
            string text =  this.Text;

            // Layout
            if (!string.IsNullOrEmpty(text) && font != null) // Only print if text was provided
            {
                displayText = true;

                SizeF textSize = e.Graphics.MeasureString(text, font);
                // Half the text height, so the top line runs through the middle of the caption.
                // The side borders also start at this y.
                textLineY = (int)(textSize.Height / 2);                  // offset for border line

                // Insets the caption by 12 px on both sides at scaling 1. On a control narrower
                // than 24 px the width goes negative.
                textRectangle = new Rectangle(
                    pixelBorderRight + pixelBorderLeft, 0,
                    ClientRectangle.Width - ((pixelBorderRight + pixelBorderLeft) * 2), ClientRectangle.Height);

                // The x where the top line resumes after the caption, capped at the text
                // rectangle's right edge. For width 200 and text width 50: min(12 + 176, 8 + 50 +
                // 8) = 66.
                pixelBorderTop = Math.Min(textRectangle.X + textRectangle.Width,
                    pixelBorderRight + Convert.ToInt32(textSize.Width) + (pixelBorderLeft * 2));

            }

            // Erase GroupBox
            using (SolidBrush brush = new SolidBrush(this.BackColor))
                e.Graphics.FillRectangle(brush, 0, 0, this.Width, this.Height);

            // Print text
            if (displayText)
            {
                // The caption is greyed when disabled, matching the border colour chosen below.
                Color textColor = Enabled ? this.ForeColor : SystemColors.GrayText;
                using (SolidBrush brush = new SolidBrush(textColor))
                {
                    e.Graphics.DrawString(text, font, brush, textRectangle);
                }
            }

            // Paint border
            switch (this.BorderStyle)
            {
                case BorderStyle.FixedSingle:
                    Color penColor = Enabled ? Color.Black : SystemColors.GrayText;
                    using (Pen pen = new Pen(penColor, (float)scaling))
                    {
                        // Half the pen width, truncated. At scaling 1 it is 0, so right and bottom
                        // edges use size - 1 to stay inside the client area. At scaling 2 it is 1,
                        // shifting the 2 px stroke inward.
                        int adjust = (int)(pen.Width / 2f);
                        Size size = this.ClientRectangle.Size;

                        if (displayText)
                        {
                            // top border when using text
                            using (SolidBrush brush = new SolidBrush(penColor))
                                e.Graphics.FillRectangle(brush, 0, textLineY, pixelBorderRight, scaling);

                            // The left stub was filled as a rectangle from 0 to pixelBorderRight.
                            // This line resumes at pixelBorderTop, and the space between them is
                            // the caption gap.
                            e.Graphics.DrawLine(pen, pixelBorderTop, textLineY + adjust,
                                size.Width - (adjust == 0 ? 1 : adjust), textLineY + adjust);
                        }
                        else
                        {
                            // top border when no text
                            e.Graphics.DrawLine(pen, 0, adjust,
                                size.Width - (adjust == 0 ? 1 : adjust), adjust);
                        }

                        // Right
                        e.Graphics.DrawLine(pen,
                                        size.Width - (adjust == 0 ? 1 : adjust), textLineY,
                                        size.Width - (adjust == 0 ? 1 : adjust), size.Height - 1);

                        // Bottom
                        e.Graphics.DrawLine(pen,
                                        0, size.Height - (adjust == 0 ? 1 : adjust),
                                        size.Width - 1, size.Height - (adjust == 0 ? 1 : adjust));

                        // Left
                        e.Graphics.DrawLine(pen,
                                        adjust, textLineY,
                                        adjust, size.Height - 1);
                    }
                    break;
                // Uses unscaled 1 px pens. Each edge is a dark line plus a bright line offset by
                // one pixel, giving an etched look.
                case BorderStyle.Fixed3D:
                    using (Pen darkPen = new Pen(SystemColors.ControlDark))
                    using (Pen brightPen = new Pen(SystemColors.ControlLightLight))
                    {
                        Size size = this.ClientRectangle.Size;

                        if (displayText)
                        {
                            // top border when using text
                            e.Graphics.DrawLine(darkPen, 0, textLineY, pixelBorderRight, textLineY);
                            e.Graphics.DrawLine(darkPen, pixelBorderTop, textLineY, size.Width - 2, textLineY);

                            e.Graphics.DrawLine(brightPen, 1, textLineY + 1, pixelBorderRight, textLineY + 1);
                            // Ends one pixel short of the dark line above, so the right border's
                            // bright line stays visible at the corner.
                            e.Graphics.DrawLine(brightPen, pixelBorderTop, textLineY + 1, size.Width - 3, textLineY + 1);
                        }
                        else
                        {
                            // top border when no text
                            e.Graphics.DrawLine(darkPen, 0, 0, size.Width - 2, 0);
                            e.Graphics.DrawLine(brightPen, 1, 1, size.Width - 3, 1);
                        }

                        // Right border
                        e.Graphics.DrawLine(darkPen, size.Width - 2, textLineY, size.Width - 2, size.Height - 2);
                        e.Graphics.DrawLine(brightPen, size.Width - 1, textLineY, size.Width - 1, size.Height - 1);

                        // Bottom border
                        e.Graphics.DrawLine(darkPen, 0, size.Height - 2, size.Width - 2, size.Height - 2);
                        e.Graphics.DrawLine(brightPen, 0, size.Height - 1, size.Width - 1, size.Height - 1);

                        // Left border
                        e.Graphics.DrawLine(darkPen, 0, textLineY, 0, size.Height - 2);
                        e.Graphics.DrawLine(brightPen, 1, textLineY + 1, 1, size.Height - 3);
                    }
                    break;
            }
            // Base painting runs after the custom drawing, so anything it draws lands on top.
            base.OnPaint(e);
        }

        // WM_ERASEBKG handled separately by OnPaint
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Layout depends on ClientRectangle: the caption width and every border coordinate come
        /// from it, so a resize must repaint.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            Invalidate();

            // base
            base.OnResize(e);
        }
        /// <summary>
        /// New text changes the measured caption size and therefore where the gap in the top border
        /// sits.
        /// </summary>
        protected override void OnTextChanged(System.EventArgs e)
        {
            Invalidate();

            // base
            base.OnTextChanged(e);
        }
    }
}
