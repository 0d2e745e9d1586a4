using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    /// <summary>
    /// Responsible for rendering <see cref="MetroProgressSpinner"/>.
    /// This type is a singleton class, use the <see cref="Default"/> property.
    /// </summary>
    internal class MetroProgressSpinnerRenderer : MetroRendererBase<IMetroProgressSpinner>
    {
        private static IMetroRenderer _Default = new MetroProgressSpinnerRenderer();

        /// <summary>
        /// Gets the default renderer for metro progress spinner.
        /// </summary>
        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        protected override Size GetPreferredSize(IMetroProgressSpinner owner, Size proposedSize)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // The spinner content is a fixed 20 by 20, grown by padding and border; for example
            // padding 2 and border 1 on every side give 26 by 26.
            var fixedSize = new Size(20, 20);
            return fixedSize.Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        protected override void RenderContent(Graphics graphics, IMetroProgressSpinner owner, Rectangle bounds)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            if (owner == null) throw new ArgumentNullException("owner");

            // The stroke width is a fifth of the width; for 40 pixels that is an 8 pixel stroke
            // and a 4 pixel inset on each side.
            float circleSize = bounds.Width / 5f;
            var padding = new Padding((int)Math.Ceiling(bounds.Width / 10f));
            var wellingBounds = bounds.Deflate(padding);
            // Backwards reverses the sweep direction of every arc.
            int flip = owner.Backwards ? -1 : 1;
            var color = owner.CurrentBackColor;

            // A Value of -1 selects the endless animation; any other value draws a progress arc.
            if (owner.Value != -1)
            {
                // Progress
                var ratio = (owner.Value - owner.Minimum) / (float)(owner.Maximum - owner.Minimum);
                // The sweep runs from 30 degrees at Minimum to 330 at Maximum, so the arc never
                // becomes a full circle; ratio 0.5 gives 180. Maximum equal to Minimum gives a
                // division by zero in floating point.
                var angle = (30 + 300 * ratio) * flip;
                // wheelingBounds always considers all the space is for the wheeling, the ShapeRendering.RenderArc will draw
                // preciselly (with the correct width), assuming the parameters we always pass owner.Angle as starting point.
                var progressPen = new PenDescriptor { Color = color, Width = circleSize };
                var progressPenCached = owner.Style.Theme.GetCachedPen(progressPen);
                ShapeRendering.RenderArc(graphics, progressPenCached, wellingBounds, owner.Angle, angle);
            }
            else
            {
                // Draw the wheeling
                for (int i = 0; i <= 180; i += 15)
                {
                    // Opacity fades along the tail: steps up to i=30 stay fully opaque, then fall
                    // to 290/255 minus 1 at i=180, about 0.14; i=90 gives 145/255, about 0.57.
                    var opacity = (Math.Max(Math.Min(290 - (i * 290 / 180), 255), 0) / 255f);
                    // The tail is spread over 13 segments of 15 degrees behind owner.Angle,
                    // starting 30 degrees ahead of it.
                    var startAngle = owner.Angle + ((i - 30) * -flip);
                    var angle = 15 * -flip;
                    ShapeRendering.RenderArc(graphics, owner.Style.Theme, MetroRendererBase<IMetroProgressSpinner>.ApplyOpacity(color, opacity), circleSize, wellingBounds, startAngle, angle);
                }
            }

            base.RenderContent(graphics, owner, bounds);
        }
    }
}
