/*
 * Sizes a Metro track bar and paints its tick marks. The preferred size comes from the track bar's
 * bar child and thumb child, found by GetBar and GetThumb, plus a fixed length along the track and
 * a fixed allowance for ticks. During border rendering, TryGetTickMarkLines turns the minimum,
 * maximum, tick frequency and tick style into evenly spaced line segments beside the bar.
 * RenderBorder draws those segments with a cached pen in the current fore color before the base
 * border. Vertical track bars reuse the horizontal math: Rotate is applied to the rectangles first
 * and to the finished lines afterward.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroTrackBarRenderer : MetroRendererBase<IMetroTrackBar>
    {
        /// <summary>
        /// Length along the track used by GetPreferredSize before padding and border are added.
        /// DEFAULT_TICK_LENGTH is the extra room across the track reserved for ticks.
        /// </summary>
        private const int DEFAULT_LENGTH = 50;
        private const int DEFAULT_TICK_LENGTH = 4;
        private const float TICK_PEN_WIDTH = 1.0f;

        [Pure]
        private IMetroComponent GetBar(IMetroTrackBar owner)
        {
            IEnumerable<IMetroBar> children;
            if (!RenderingHelper.TryGetChildComponents(owner, out children))
            {
                throw new InvalidOperationException("Unable to locate bar");
            }
            // Single throws InvalidOperationException when there is no bar child or when there is
            // more than one.
            return children.Single();
        }

        [Pure]
        protected override Size GetPreferredSize(IMetroTrackBar owner, Size preferredSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            var bar = GetBar(owner);
            var thumb = GetThumb(owner);

            Size result;
            // Example: a horizontal bar 6 pixels high with a 20-pixel-high thumb gives 50 by 24
            // before inflation. Vertical swaps the roles of width and height.
            switch (owner.Orientation)
            {
                case Orientation.Horizontal:
                    result = new Size(DEFAULT_LENGTH, Math.Max(bar.Height, thumb.Height) + DEFAULT_TICK_LENGTH);
                    break;
                case Orientation.Vertical:
                    result = new Size(Math.Max(bar.Width, thumb.Width) + DEFAULT_TICK_LENGTH, DEFAULT_LENGTH);
                    break;
                default:
                    throw new InvalidOperationException();
            }
            return result.Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        [Pure]
        private IMetroComponent GetThumb(IMetroTrackBar owner)
        {
            IEnumerable<IMetroThumb> children;
            if (!RenderingHelper.TryGetChildComponents(owner, out children))
            {
                throw new InvalidOperationException("Unable to locate bar");
            }
            return children.Single();
        }
        
        protected override void RenderBorder(Graphics graphics, IMetroTrackBar owner, Rectangle bounds)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            Line[] lines;
            // Ticks are drawn before the base border, so the border paints over any overlap.
            // Nothing is drawn when TryGetTickMarkLines returns false.
            if (TryGetTickMarkLines(owner, this.GetBar(owner), TICK_PEN_WIDTH, out lines))
            {
                var pen = owner.Style.Theme.GetCachedPen(owner.CurrentForeColor, TICK_PEN_WIDTH);
                foreach (var line in lines)
                {
                    graphics.DrawLine(pen, line.X1, line.Y1, line.X2, line.Y2);
                }
            }

            base.RenderBorder(graphics, owner, bounds);
        }

        private bool TryGetTickMarkLines(IMetroTrackBar owner, IMetroComponent bar, float penWidth, out Line[] result)
        {
            result = null;
            // A TickStyle of None or a non-positive frequency produces no ticks, and this check
            // also keeps the division below from dividing by zero.
            if (owner.TickStyle != TickStyle.None && (owner.TickFrequency > 0))
            {
                // Integer division: range 0..100 with frequency 30 gives 3 intervals and 4 ticks,
                // with the remainder dropped.
                int tickDivisor = (owner.Maximum - owner.Minimum) / owner.TickFrequency + 1;
                // A single tick is skipped. That happens when the range is smaller than the
                // frequency or when Maximum is below Minimum. The check also keeps tickDivisor - 1
                // below from being zero.
                if (tickDivisor > 1)
                {
                    bool isHorizontial = owner.Orientation == Orientation.Horizontal;
                    var normalizedBounds = this.GetBounds(owner, MetroBoundsPortion.Background);
                    var normalizedBarBounds = bar.Bounds;
                    // The vertical layout is passed through Rotate so the code below can treat the
                    // track as running along X; every finished line is passed through Rotate at
                    // the end as well.
                    if (!isHorizontial)
                    {
                        normalizedBounds.Rotate();
                        normalizedBarBounds.Rotate();
                    }
                    // Spacing between ticks along the bar: a 90-pixel bar with 4 ticks gives 30
                    // pixels.
                    float tickDivisorWidth = ((float)normalizedBarBounds.Width) / ((float)(tickDivisor - 1));
                    // Lines are produced only when the whole-pixel spacing exceeds the whole-pixel
                    // pen width. With pen width 1 the spacing must be at least 2 pixels; otherwise
                    // the method returns false.
                    if ((int)tickDivisorWidth > (int)penWidth)
                    {
                        StartEnd[] startEnds;
                        switch (owner.TickStyle)
                        {
                            case TickStyle.TopLeft:
                                startEnds = new[] { GetLineTopStartEnd(ref normalizedBounds, ref normalizedBarBounds) };
                                break;
                            case TickStyle.BottomRight:
                                startEnds = new[] { GetLineBottomStartEnd(ref normalizedBounds, ref normalizedBarBounds) };
                                break;
                            case TickStyle.Both:
                                startEnds = new[] { GetLineTopStartEnd(ref normalizedBounds, ref normalizedBarBounds), GetLineBottomStartEnd(ref normalizedBounds, ref normalizedBarBounds) };
                                break;
                            default:
                                // TickStyle.None was excluded above, so only values outside the
                                // enum reach this branch.
                                throw new ArgumentOutOfRangeException();
                        }

                        int lineCount = startEnds.Length;
                        // One line per tick per side. With Both, the two sides of tick i sit next
                        // to each other at i * 2 and i * 2 + 1.
                        result = new Line[tickDivisor * lineCount];

                        // Half the pen width, truncated, is subtracted from each position to
                        // center the stroke on it; for pen width 1 the offset is 0.
                        int penOffset = (int)(penWidth / 2.0f);
                        for (int i = 0; i < tickDivisor; i++)
                        {
                            // Continuing the example, x is the bar's X plus 0, 30, 60 and 90, so
                            // the first and last ticks fall on the bar's two ends.
                            int x = normalizedBarBounds.X + ((int)(((float)i) * tickDivisorWidth)) - penOffset;
                            for (int j = 0; j < lineCount; j++)
                            {
                                var startEnd = startEnds[j];
                                result[i * lineCount + j] = new Line
                                {
                                    X1 = x,
                                    Y1 = startEnd.Start,
                                    X2 = x,
                                    Y2 = startEnd.End
                                };
                            }
                        }
                        if (!isHorizontial)
                        {
                            for (int i = 0; i < result.Length; i++)
                            {
                                result[i].Rotate();
                            }
                        }
                    }
                }
            }
            return result != null;
        }

        [Pure]
        private static StartEnd GetLineBottomStartEnd(ref Rectangle normalizedBounds, ref Rectangle normalizedBarBounds)
        {
            // Uses the gap between the bar's bottom and the background's bottom. A 10-pixel gap
            // gives a 5-pixel line starting 2 pixels below the bar, roughly centered in the gap.
            var bottomHeight = normalizedBounds.Bottom - normalizedBarBounds.Bottom;
            var length = bottomHeight / 2;
            var start = normalizedBarBounds.Bottom + ((bottomHeight - length) / 2);
            return new StartEnd
            {
                Start = start,
                End = start + length
            };
        }

        [Pure]
        private static StartEnd GetLineTopStartEnd(ref Rectangle normalizedBounds, ref Rectangle normalizedBarBounds)
        {
            // Mirror of the bottom case for the gap above the bar: the line is half the gap long
            // and starts (gap - length) / 2 below the background's top. A 10-pixel gap gives the
            // span 2 to 7.
            var topHeight = normalizedBarBounds.Y - normalizedBounds.Y;
            var length = topHeight / 2;
            var start = normalizedBounds.Y + ((topHeight - length) / 2);
            return new StartEnd
            {
                Start = start,
                End = start + length
            };
        }

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        /// <summary>
        /// Shared instance returned by Default.
        /// </summary>
        private static IMetroRenderer _Default = new MetroTrackBarRenderer();
    }
}
