/*
 * Repositions the items of each flow line along the line's main axis according to the
 * Justification setting. The base flow layout breaks items into lines first. When the flow is not
 * horizontal, the target bounds and item padding are rotated so every line can be handled as a
 * horizontal row. JustifyAxis then rewrites only the X of each rectangle in place, keeping widths,
 * Y and heights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace Vellalor.digiTICKET.Controls.Layout
{
    /// <summary>
    /// Provides a base class for <see cref="ILayoutProvider{T}"/>s that fit items next to one another and allow each row of items to be justified (ie. aligned to lines at the start/end).
    /// </summary>
    /// <typeparam name="T">The type of the source item.</typeparam>
    public abstract class JustifiedFlowLayoutProviderBase<T> : FlowLayoutProviderBase<T>
    {
        public Justification Justification { get; set; }

        protected JustifiedFlowLayoutProviderBase()
        {
            // New providers default to full justification, so each line spreads out to touch both
            // edges.
            Justification = Justification.Full;
        }

        protected override IList<IList<Rectangle>> GetNormalizedAxes(IList<T> items, Rectangle targetBounds)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            // The base result is modified in place and returned, so the lines and their item order
            // come from the base flow layout.
            IList<IList<Rectangle>> normAxes = base.GetNormalizedAxes(items, targetBounds);

            // normalize bounds
            Rectangle normTargetBounds = targetBounds;
            Padding normItemPadding = ItemPadding;
            // Rotating the bounds and padding as well as the items keeps every measurement in the
            // same normalized orientation as the rectangles.
            if (!IsHorizontal)
            {
                Rotate(ref normTargetBounds);
                RotateCw(ref normItemPadding);
            }

            // for each normalized line...
            foreach (IList<Rectangle> normAxis in normAxes)
                JustifyAxis(normAxis, normTargetBounds, normItemPadding, Justification);
            return normAxes;
        }

        /// <summary>
        /// Sums width plus left and right padding for indices offset through count - 1, since count
        /// is an exclusive end index and not a length. Example: widths 10 and 20 with padding 2 on
        /// each side give 14 + 24 = 38.
        /// </summary>
        private static int GetAllocated(IList<Rectangle> normAxis, Padding normItemPadding, int offset, int count)
        {
            int result = 0;
            for (int i = offset; i < count; i++)
                result += normAxis[i].Width + normItemPadding.Horizontal;
            return result;
        }

        /// <summary>
        /// Every case advances by rect.Right plus right padding plus the next item's left padding,
        /// so neighbouring items are separated by the sum of both paddings. An undefined
        /// Justification value throws ArgumentOutOfRangeException.
        /// </summary>
        private static void JustifyAxis(IList<Rectangle> normAxis, Rectangle normTargetBounds, Padding normItemPadding, Justification justification)
        {
            int count = normAxis.Count;
            switch (justification)
            {
                // Packs items from the left edge. Example: X = 0, padding 2, widths 10 and 20
                // place the first item at 2 (right 12) and the next at 12 + 2 + 2 = 16.
                case Justification.Near:
                    int x = normTargetBounds.X + normItemPadding.Left;
                    for (int i = 0; i < count; i++)
                    {
                        Rectangle rect = normAxis[i];
                        rect.X = x;

                        x = rect.Right + normItemPadding.Right + normItemPadding.Left;
                        normAxis[i] = rect;
                    }
                    break;
                // Half of the unused width goes in front of the row. Example: width 100, padding
                // 2, widths 10 and 20 leave 100 - 38 = 62, so the row starts at 31 + 2 = 33. The
                // odd pixel of an odd remainder is dropped by integer division.
                case Justification.Center:
                    int beforeWidth = normTargetBounds.Width;
                    int allocatedWidth = GetAllocated(normAxis, normItemPadding, 0, count);
                    int remWidth = beforeWidth - allocatedWidth;
                    x = normTargetBounds.X + remWidth / 2 + normItemPadding.Left;
                    for (int i = 0; i < count; i++)
                    {
                        Rectangle rect = normAxis[i];
                        rect.X = x;

                        x = rect.Right + normItemPadding.Right + normItemPadding.Left;
                        normAxis[i] = rect;
                    }
                    break;
                // Walks backwards from the right edge so the last item ends exactly at Right minus
                // right padding. Example: Right 100, padding 2, a width 20 last item sits at 78,
                // and the next x is 74.
                case Justification.Far:
                    x = normTargetBounds.Right - normItemPadding.Right;
                    for (int i = count - 1; i > -1; i--)
                    {
                        Rectangle rect = normAxis[i];
                        rect.X = x - rect.Width;

                        x = rect.X - normItemPadding.Left - normItemPadding.Right;
                        normAxis[i] = rect;
                    }
                    break;
                // A single-item line is left where the base placed it. With two or more items, the
                // last item is pinned to the far edge, and the computed left position of the first
                // item serves as the anchor for any middle items.
                case Justification.Full:
                    if (count > 1)
                    {
                        Rectangle firstItem = normAxis[0];
                        firstItem.X = normTargetBounds.X + normItemPadding.Left;

                        Rectangle lastItem = normAxis[count - 1];
                        lastItem.X = normTargetBounds.Right - normItemPadding.Right - lastItem.Width;
                        normAxis[count - 1] = lastItem;

                        if (count > 2)
                        {
                            // This is the free span between the first and last items' padded
                            // edges. Example: bounds 0 to 100, no padding, widths 10, 10, 10 give
                            // 90 - 10 = 80.
                            int beforeWidth2 = lastItem.Left - normItemPadding.Left - (firstItem.Right +
                                                             normItemPadding.Right);
                            allocatedWidth = GetAllocated(normAxis, normItemPadding, 1, count - 1);
                            remWidth = beforeWidth2 - allocatedWidth;
                            // The spare width is split into count - 1 equal gaps, and the
                            // integer-division remainder is left unused. In the example above, 80
                            // - 10 = 70 spare gives a step of 35, so the middle item lands at 10 +
                            // 35 = 45.
                            int step = remWidth / (count - 1);
                            x = firstItem.Right + normItemPadding.Right + normItemPadding.Left;
                            for (int i = 1; i < count - 1; i++)
                            {
                                Rectangle rect = normAxis[i];
                                rect.X = x + step;

                                x = rect.Right + normItemPadding.Right + normItemPadding.Left;
                                normAxis[i] = rect;
                            }
                        }
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("justification", justification, null);
            }
        }
    }
}
