/*
 * Sizes and paints a horizontal tab header strip whose items are measured and drawn as child
 * components. GetPreferredSize adds up item widths and takes the tallest of the items and the two
 * arrow glyph buttons. Each render pass calls the base implementation first. The background and
 * border passes then fill the strip to the right of the last visible item with that item's
 * normal-state look, using GetLastVisibleItem and TryGetRemainingBounds, and the content pass
 * draws the items. One instance with no per-owner state is shared through Default.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroTabHeaderRenderer : MetroRendererBase<IMetroTabHeader>
    {
        /// <summary>
        /// Shared instance; the renderer keeps no other fields, so one object can be reused for any
        /// header.
        /// </summary>
        private static IMetroRenderer _Default = new MetroTabHeaderRenderer();

        /// <inheritdoc />
        protected override bool IsChildComponent
        {
            get { return true; }
        }

        public static IMetroRenderer Default
        {
            get { return MetroTabHeaderRenderer._Default; }
        }

        /// <inheritdoc />
        protected override Size GetPreferredSize(IMetroTabHeader owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            // Widths are summed and the height is the largest; each item counts with its margin
            // applied through ShapeHelper.Inflate.
            Size size = default(Size);
            foreach (IMetroTabHeaderItem metroTabHeaderItem in owner.Items)
            {
                Size itemSize = ShapeHelper.Inflate(metroTabHeaderItem.Size, metroTabHeaderItem.Margin);
                size.Width += itemSize.Width;
                if (itemSize.Height > size.Height)
                {
                    size.Height = itemSize.Height;
                }
            }
            // The LeftArrow glyph button counts as the down button and RightArrow as the up
            // button; a missing button contributes Size.Empty.
            IMetroComponent downButton;
            Size downSize = MetroTabHeaderRenderer.TryGetDownButton(owner, out downButton) ? ShapeHelper.Inflate(downButton.GetPreferredSize(Size.Empty), downButton.Margin) : Size.Empty;
            IMetroComponent upButton;
            Size upSize = MetroTabHeaderRenderer.TryGetUpButton(owner, out upButton) ? ShapeHelper.Inflate(upButton.GetPreferredSize(Size.Empty), upButton.Margin) : Size.Empty;
            // Height is the tallest of the items and both buttons under every constraint.
            Size result = new Size
            {
                Height = Math.Max(size.Height, Math.Max(downSize.Height, upSize.Height))
            };
            // Without a width constraint the strip asks for all items side by side. With one it
            // takes the proposed width, but never less than both buttons plus 10: buttons 20 and
            // 20 wide with a proposed width of 30 give 50, and with 120 give 120.
            switch (ProposedSizeHelper.GetConstraintType(proposedSize))
            {
                case ConstraintType.None:
                case ConstraintType.Height:
                    result.Width = size.Width;
                    break;
                case ConstraintType.Width:
                case ConstraintType.Both:
                    result.Width = Math.Max(downSize.Width + upSize.Width + 10, proposedSize.Width);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return result;
        }

        /// <inheritdoc />
        protected override void RenderBackground(Graphics graphics, IMetroTabHeader owner, Rectangle bounds)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            base.RenderBackground(graphics, owner, bounds);
            int itemCount = owner.Items.Count;
            if (itemCount > 0)
            {
                IMetroTabHeaderItem metroTabHeaderItem;
                Rectangle result;
                // Paints only when there is a gap between the last visible item and the right edge
                // of bounds.
                if (MetroTabHeaderRenderer.TryGetRemainingBounds(owner, bounds, MetroBoundsPortion.Background, out metroTabHeaderItem, out result))
                {
                    MetroTabHeaderRenderer.RenderRemainingBackground(graphics, metroTabHeaderItem, result);
                }
            }
        }

        /// <inheritdoc />
        protected override void RenderBorder(Graphics graphics, IMetroTabHeader owner, Rectangle bounds)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            base.RenderBorder(graphics, owner, bounds);
            int itemCount = owner.Items.Count;
            if (itemCount > 0)
            {
                // The border gap is measured against the owner's background portion rather than
                // the bounds passed in, and its vertical extent comes from the item's Borders
                // portion.
                Rectangle backgroundBounds = GetBounds(owner, MetroBoundsPortion.Background);
                IMetroTabHeaderItem metroTabHeaderItem;
                Rectangle result;
                if (MetroTabHeaderRenderer.TryGetRemainingBounds(owner, backgroundBounds, MetroBoundsPortion.Borders, out metroTabHeaderItem, out result))
                {
                    MetroTabHeaderRenderer.RenderRemainingBorder(graphics, metroTabHeaderItem, result);
                }
            }
        }

        /// <inheritdoc />
        protected override void RenderContent(Graphics graphics, IMetroTabHeader owner, Rectangle bounds)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            base.RenderContent(graphics, owner, bounds);
            // Items are drawn after the strip's own background and border, so they paint over
            // them.
            RenderingHelper.RenderComponents(graphics, owner.Items, true);
        }

        /// <summary>
        /// Scans items in collection order and keeps the latest visible one whose Left lies before
        /// bounds.Right. Once one is found, the next visible item at or past that edge ends the
        /// scan. For example, visible items at Left 0, 100 and 200 with bounds.Right 150 yield the
        /// item at 100. Returns null when no visible item starts inside bounds.
        /// </summary>
        private static IMetroTabHeaderItem GetLastVisibleItem(IMetroTabHeader owner, Rectangle bounds)
        {
            IMetroTabHeaderItem result = null;
            foreach (IMetroTabHeaderItem metroTabHeaderItem in owner.Items)
            {
                if (metroTabHeaderItem.Visible)
                {
                    if (metroTabHeaderItem.Left < bounds.Right)
                    {
                        result = metroTabHeaderItem;
                    }
                    else if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        private static void RenderRemainingBackground(Graphics graphics, IMetroTabHeaderItem item, Rectangle bounds)
        {
            // Each colour first tries the item's normal display state and falls back to its
            // current colour when the helper supplies none; border thickness and border colours
            // below follow the same rule.
            Color backColor;
            if (!NormalDisplayStateHelper.TryGetBackColor(item, out backColor))
            {
                backColor = item.CurrentBackColor;
            }
            Color foreColor;
            if (!NormalDisplayStateHelper.TryGetForeColor(item, out foreColor))
            {
                foreColor = item.CurrentForeColor;
            }
            BackgroundRendering.Render(graphics, item, item.TabControl, backColor, foreColor, bounds, bounds);
        }

        private static void RenderRemainingBorder(Graphics graphics, IMetroTabHeaderItem item, Rectangle bounds)
        {
            Padding borderThickness;
            if (!NormalDisplayStateHelper.TryGetBorderThickness(item, out borderThickness))
            {
                borderThickness = item.CurrentBorderThickness;
            }
            BorderColors borderColors;
            if (!NormalDisplayStateHelper.TryGetBorderColor(item, out borderColors))
            {
                borderColors = item.CurrentBorderColor;
            }
            BorderRendering.Render(graphics, item.Style.Theme, borderColors, borderThickness, bounds);
        }

        private static bool TryGetDownButton(IMetroTabHeader owner, out IMetroComponent result)
        {
            return RenderingHelper.TryGetGlyphButton(owner, GlyphType.LeftArrow, out result);
        }

        /// <summary>
        /// Returns true only when the last visible item ends before bounds.Right and the resulting
        /// rectangle is not Rectangle.Empty. lastVisibleItem may still be set when it returns
        /// false.
        /// </summary>
        private static bool TryGetRemainingBounds(IMetroTabHeader owner, Rectangle bounds, MetroBoundsPortion itemPortion, out IMetroTabHeaderItem lastVisibleItem, out Rectangle result)
        {
            lastVisibleItem = null;
            result = Rectangle.Empty;
            if (owner != null)
            {
                lastVisibleItem = MetroTabHeaderRenderer.GetLastVisibleItem(owner, bounds);
                if (lastVisibleItem != null && lastVisibleItem.Bounds.Right < bounds.Right)
                {
                    // The requested portion is relative to the item, so it is shifted by the
                    // item's Location into owner coordinates. The gap starts after the item's
                    // right margin and keeps the portion's top and bottom. For example, portion
                    // (0,0,80,30) at Location (100,0) with right margin 2 and bounds.Right 300
                    // gives left 182, right 300 and height 30.
                    Rectangle itemBounds = lastVisibleItem.GetBounds(itemPortion);
                    itemBounds.Offset(lastVisibleItem.Location);
                    result = Rectangle.FromLTRB(itemBounds.Right + lastVisibleItem.Margin.Right, itemBounds.Y, bounds.Right, itemBounds.Bottom);
                }
            }
            return !result.IsEmpty;
        }

        private static bool TryGetUpButton(IMetroTabHeader owner, out IMetroComponent result)
        {
            return RenderingHelper.TryGetGlyphButton(owner, GlyphType.RightArrow, out result);
        }
    }
}
