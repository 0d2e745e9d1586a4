/*
 * Paints progress bars in three steps: the filled bar, then the foreground text, then the base
 * content. For the Blocks and Continuous styles, the bar width is proportional to Value within
 * Minimum..Maximum. For Marquee, a block one third of the width slides across as Value grows and
 * wraps around. The preferred size is the measured text grown by padding and border thickness. One
 * shared instance is exposed through Default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroProgressBarRenderer : MetroMultiTextRendererBase<IMetroProgressBar>
    {
        public static IMetroMultiRenderer Default
        {
            get
            {
                return _Default;
            }
        }
        private static IMetroMultiRenderer _Default = new MetroProgressBarRenderer();

        protected override string MeasureEmptyTextValue
        {
            get
            {
                return "MeasureText";
            }
        }

        protected override Size GetPreferredSize(IMetroProgressBar owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            return MeasureText(owner, proposedSize).Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        protected override TextFormatFlags GetTextFormatFlags(IMetroProgressBar owner)
        {
            // The alignment is fixed at MiddleCenter, so no owner property changes where the text
            // sits.
            return TextFormatFlagsConverter.Convert(ContentAlignment.MiddleCenter, false);
        }

        protected override void RenderContent(Graphics graphics, IMetroProgressBar owner, Rectangle bounds)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            Rectangle progressRect;
            switch (owner.ProgressBarStyle)
            {
                case ProgressBarStyle.Blocks:
                case ProgressBarStyle.Continuous:
                    // The numerator is cast to float, so the division is not integer division.
                    // Example: Minimum 0, Maximum 200 and Value 50 give 0.25. With bounds 400
                    // wide, the bar is 100 pixels wide and anchored at the left edge.
                    float percent = (((float)owner.Value - (float)owner.Minimum) / (owner.Maximum - owner.Minimum));
                    progressRect = new Rectangle(bounds.X, bounds.Y, (int)(percent * bounds.Width), bounds.Height);
                    break;
                case ProgressBarStyle.Marquee:
                    // Marquee example: a width of 300 gives dx 100 and a period wx of 400. Value
                    // 50 puts the block at -50, half off the left edge. Value 350 puts it at 250.
                    // Value 400 wraps back to -100.
                    int dx = bounds.Width / 3;
                    int wx = bounds.Width + dx;
                    int offx = ((owner.Value % wx) - (dx));
                    progressRect = new Rectangle(offx, bounds.Y, dx, bounds.Height);
                    break;
                default:
                    // Any other style value throws, so nothing is painted for it.
                    throw new InvalidOperationException();
            }
            // The bar is filled before the text is drawn, so the text stays visible over the bar.
            ShapeRendering.RenderFilledRectangle(graphics, owner.Style.Theme.GetCachedBrush(owner.BarColor), progressRect);
            RenderForegroundText(owner, graphics, bounds);
            base.RenderContent(graphics, owner, bounds);
        }
    }
}
