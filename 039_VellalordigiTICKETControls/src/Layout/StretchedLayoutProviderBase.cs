/*
 * Lays items out in rows of equal-width cells, rotating the bounds, padding and sizes first so one
 * row algorithm also serves vertical layouts. Pending items are tried as one row at the width of
 * the widest of them. While they do not fit, the last one moves to the front of a remainder list;
 * once a row fits, it is emitted and the remainder becomes the next pending list. The rectangles
 * are returned in the rotated frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Layout
{
    /// <summary>
    /// Specifies layout for streched items.
    /// </summary>
    public abstract class StretchedLayoutProviderBase<T> : FlowLayoutProviderBase<T>
    {
        #region Methods

        protected override sealed IList<IList<Rectangle>> GetNormalizedAxes(
            IList<T> items,
            Rectangle targetBounds)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            var result = new List<IList<Rectangle>>();

            // rotate layout when vertical
            var rotatedTargetBounds = targetBounds;
            var rotatedItemPadding = ItemPadding;
            var rotatedPreferredSizes = GetPreferredSizes(items);
            if (!IsHorizontal)
            {
                Rotate(ref rotatedTargetBounds);
                RotateCw(ref rotatedItemPadding);
                Rotate(rotatedPreferredSizes);
            }

            // wrap layout
            var zones = new List<Size>(rotatedPreferredSizes);
            var remainZones = new List<Size>();

            var start = new Point(rotatedTargetBounds.X + rotatedItemPadding.Left, rotatedTargetBounds.Y + rotatedItemPadding.Top);
            Int32 count;
            while ((count = zones.Count) > 0)
            {
                var targetWidth = rotatedTargetBounds.Width;
                // A lone item always forms a row and keeps the full bounds width, even if it is
                // wider. Example: widths 30, 50 and 40 with Horizontal padding 10 and bounds width
                // 150 give 50*3+10*2=170, which is too wide, so 40 moves out. Then 50*2+10=110
                // fits, so 30 and 50 share a row at width 50 each, and 40 starts the next row.
                if (count == 1 || (targetWidth = zones.Max(x => x.Width)) * count + rotatedItemPadding.Horizontal * (count - 1) <= rotatedTargetBounds.Width)
                {
                    var items2 = new List<Rectangle>();
                    result.Add(items2);

                    var height = 0;
                    foreach (var zone in zones)
                    {
                        items2.Add(new Rectangle(start.X, start.Y, targetWidth, zone.Height));
                        start.X += targetWidth + rotatedItemPadding.Right + rotatedItemPadding.Left;
                        height = Math.Max(height, zone.Height);
                    }

                    start.X = rotatedTargetBounds.X + rotatedItemPadding.Left;
                    // The next row starts below the tallest item of this row plus the bottom and
                    // top padding.
                    start.Y += height + rotatedItemPadding.Bottom + rotatedItemPadding.Top;
                    zones = remainZones;
                    remainZones = new List<Size>();
                }
                else
                {
                    remainZones.Insert(0, zones[count - 1]);
                    zones.RemoveAt(count - 1);
                }
            }

            return result;
        }

        #endregion Methods
    }
}
