using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Layout
{
    /// <summary>
    /// Lays items out one after another along the flow direction, wrapping to a new line when
    /// <see cref="CanWrap"/> is set. The work is done on "normalized" axes: a vertical flow is
    /// transposed so that every line runs left to right, then transposed back.
    /// </summary>
    public abstract class FlowLayoutProviderBase<T> : LayoutProviderBase<T>, IFlowLayoutProvider<T>
    {
        protected FlowLayoutProviderBase()
        {
            CanWrap = true;
            FlowDirection = FlowDirection.LeftToRight;
        }

        public bool CanWrap { get; set; }

        public FlowDirection FlowDirection { get; set; }

        protected bool IsHorizontal
        {
            get { return FlowDirection == FlowDirection.LeftToRight || FlowDirection == FlowDirection.RightToLeft; }
        }

        protected override IReadOnlyList<Rectangle> GetLayout(IList<T> items, Rectangle targetBounds)
        {
            var result = new List<Rectangle>();
            foreach (IList<Rectangle> normAxis in GetNormalizedAxes(items, targetBounds))
            {
                foreach (Rectangle normRect in normAxis)
                {
                    Rectangle rect = normRect;
                    if (!IsHorizontal)
                        Rotate(ref rect);
                    if (FlowDirection == FlowDirection.RightToLeft)
                        rect.X = targetBounds.Right - (rect.X - targetBounds.X) - rect.Width;
                    else if (FlowDirection == FlowDirection.BottomUp)
                        rect.Y = targetBounds.Bottom - (rect.Y - targetBounds.Y) - rect.Height;
                    result.Add(rect);
                }
            }
            return result.AsReadOnly();
        }

        /// <summary>
        /// Returns the lines of item bounds in normalized (left to right) space.
        /// </summary>
        protected virtual IList<IList<Rectangle>> GetNormalizedAxes(IList<T> items, Rectangle targetBounds)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            var normTargetBounds = targetBounds;
            var normItemPadding = ItemPadding;
            var normSizes = GetPreferredSizes(items);
            if (!IsHorizontal)
            {
                Rotate(ref normTargetBounds);
                RotateCw(ref normItemPadding);
                Rotate(normSizes);
            }

            var result = new List<IList<Rectangle>>();
            IList<Rectangle> line = null;
            int x = normTargetBounds.X + normItemPadding.Left;
            int y = normTargetBounds.Y + normItemPadding.Top;
            int lineHeight = 0;
            foreach (Size size in normSizes)
            {
                if (line == null || (CanWrap && line.Count > 0 && x + size.Width + normItemPadding.Right > normTargetBounds.Right))
                {
                    if (line != null)
                    {
                        x = normTargetBounds.X + normItemPadding.Left;
                        y += lineHeight + normItemPadding.Vertical;
                        lineHeight = 0;
                    }
                    line = new List<Rectangle>();
                    result.Add(line);
                }
                line.Add(new Rectangle(x, y, size.Width, size.Height));
                x += size.Width + normItemPadding.Horizontal;
                lineHeight = Math.Max(lineHeight, size.Height);
            }
            return result;
        }

        /// <summary>
        /// Swaps the horizontal and vertical parts; applying it twice restores the value.
        /// </summary>
        protected static void Rotate(ref Rectangle value)
        {
            value = new Rectangle(value.Y, value.X, value.Height, value.Width);
        }

        protected static void Rotate(IList<Size> values)
        {
            for (int i = 0; i < values.Count; i++)
                values[i] = new Size(values[i].Height, values[i].Width);
        }

        /// <summary>
        /// Turns a padding the same way <see cref="Rotate(ref Rectangle)"/> turns bounds.
        /// </summary>
        protected static void RotateCw(ref Padding value)
        {
            value = new Padding(value.Top, value.Left, value.Bottom, value.Right);
        }
    }
}
