/*
 * Sizes and paints controls that show text beside a check indicator, which is found among the
 * owner's child renderers. The preferred size puts the indicator and the text side by side or
 * stacked, depending on the indicator's horizontal alignment. The result is then grown by the
 * owner's padding and border. Content painting draws the text across the whole bounds after the
 * base content.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Validation;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal abstract class MetroCheckableTextRendererBase<T> : MetroTextRendererBase<T>
        where T: class,IMetroText,IMetroCheckable
    {
        protected override Size GetPreferredSize([NotNull] T owner, Size proposedSize)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            Size result;
            IMetroCheckIndicator indicator;
            // A hidden indicator takes no space, so the text alone decides the size.
            if (TryGetCheckIndicator(owner, out indicator) && indicator.Visible)
            {
                // The indicator's footprint includes its margin; e.g. 16×16 with a margin of 2 on
                // every side gives 20×20.
                result = indicator.Size.Inflate(indicator.Margin);
                HorizontalAlign horizontal;
                VerticalAlignment vertical;
                ContentAlignmentExtends.Split(indicator.Alignment, out horizontal, out vertical);
                switch (horizontal)
                {
                    case HorizontalAlign.Left:
                    case HorizontalAlign.Right:
                        // The text gets the proposed width minus the indicator; e.g. 20×20 beside
                        // 50×13 text gives 70×20.
                        var textV = MeasureText(owner, proposedSize.Reduce(result.Width, 0));
                        result.Width += textV.Width;
                        if (textV.Height > result.Height) { result.Height = textV.Height; }
                        break;
                    case HorizontalAlign.Center:
                        // For centered indicators the text sits above or below, so heights add and
                        // the wider part sets the width.
                        var textH = MeasureText(owner, proposedSize.Reduce(0, result.Height));
                        result.Height += textH.Height;
                        if (textH.Width > result.Width) { result.Width = textH.Width; }
                        break;
                    default:
                        // Only Left, Right and Center are handled; any other split result throws.
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                result = MeasureText(owner, proposedSize);
            }
            return result.Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        protected override void RenderContent(Graphics graphics, T owner, Rectangle bounds)
        {
            base.RenderContent(graphics, owner, bounds);
            RenderForegroundText(graphics, owner, bounds);
        }

        protected static bool TryGetCheckIndicator(T owner, out IMetroCheckIndicator result)
        {
            // Takes the first child renderer implementing the indicator interface; a null owner
            // gives false.
            result = owner == null ? null : owner.ChildRenderers.OfType<IMetroCheckIndicator>().FirstOrDefault();
            return result != null;
        }
    }
}
