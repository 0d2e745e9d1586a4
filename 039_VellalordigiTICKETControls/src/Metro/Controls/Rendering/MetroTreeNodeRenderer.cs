/*
 * Renders tree view nodes: each row's background, border and text, plus the navigation column of
 * dotted connector lines and expand/collapse triangles to the left of the node. Background bounds
 * widen to the whole row when the tree uses FullRowSelect. Before the border is drawn,
 * DrawNavigation walks from the node up through its ancestors. For each ancestor's indent column,
 * GetDrawNavItems decides which glyph and line segments belong on this row. The text is shifted
 * right past the node's image and check indicator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroTreeNodeRenderer : MetroCheckableTextRendererBase<IMetroTreeNode>
    {
        public static IMetroRenderer Default
        {
            get
            {
                return _Default;
            }
        }
        private static IMetroRenderer _Default = new MetroTreeNodeRenderer();

        /// <summary>
        /// Gap in pixels between the image and the text, added to the image width when the text
        /// bounds are narrowed.
        /// </summary>
        private const int IMAGE_RIGHT_MARGIN = 4;
        /// <summary>
        /// Gap in pixels kept between a triangle glyph and the connector lines that meet it.
        /// </summary>
        private const int PLUS_MINUS_PAD = 2;

        protected override string MeasureEmptyTextValue
        {
            get
            {
                return "MeasureText";
            }
        }

        protected override Rectangle GetBounds([NotNull] IMetroTreeNode owner, MetroBoundsPortion portion)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            Rectangle rtn;
            switch (portion)
            {
                // Content keeps the base calculation; only background and border portions are
                // tree-specific.
                case MetroBoundsPortion.Content:
                    rtn = base.GetBounds(owner, portion);
                    break;
                case MetroBoundsPortion.BackgroundContainer:
                case MetroBoundsPortion.Background:
                    // With FullRowSelect, the background spans the whole row; otherwise it covers
                    // only the node's own bounds.
                    rtn = owner.TreeView.FullRowSelect ? owner.RowBounds : owner.Bounds;
                    break;
                case MetroBoundsPortion.Borders:
                    rtn = owner.RowBounds;
                    break;
                default:
                    // Any unlisted portion throws rather than returning an empty rectangle.
                    throw new ArgumentOutOfRangeException("portion", portion, null);
            }
            return rtn;
        }

        protected override Size GetPreferredSize(IMetroTreeNode owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            // The preferred size is delegated to the check-indicator/image-list helper, using the
            // same flags that drawing uses, so measurement and rendering agree.
            return CheckIndicatorWithImageListItemHelper.GetPreferredSize(owner, owner.Text, GetTextFormatFlags(owner), proposedSize);
        }

        protected override System.Windows.Forms.TextFormatFlags GetTextFormatFlags([NotNull] IMetroTreeNode owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            return TextFormatFlagsConverter.Convert(owner.TextAlign, false);
        }

        protected override void RenderBackgroundContainer(Graphics graphics, IMetroTreeNode owner, Rectangle bounds)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            // The passed bounds are not used. The background portion is queried again so the
            // FullRowSelect choice in GetBounds decides the painted area.
            Rectangle backgroundBounds = owner.GetBounds(MetroBoundsPortion.Background);
            DrawBackground(graphics, owner, backgroundBounds);
        }

        protected override void RenderBorder(Graphics graphics, IMetroTreeNode owner, Rectangle bounds)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            // Navigation glyphs and lines are drawn first, in the indent column to the left of the
            // node, before the border.
            DrawNavigation(owner, graphics);

            // The border is drawn around the node's own bounds rather than the bounds passed in.
            Rectangle drawBorderBounds = owner.Bounds;
            base.RenderBorder(graphics, owner, drawBorderBounds);
        }

        protected override void RenderContent(Graphics graphics, [NotNull] IMetroTreeNode owner, Rectangle bounds)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            IMetroTreeView parentTreeView = owner.TreeView;
            Image image;
            int ownerImageIndex, treeViewImageIndex;
            string ownerImageKey, treeViewImageKey;
            // A selected node uses the Selected image index and key from both the node and the
            // tree. Otherwise the normal ones are used. Both pairs go to ImageListHelper to
            // resolve the image.
            if (owner.IsSelected)
            {
                ownerImageIndex = owner.SelectedImageIndex;
                treeViewImageIndex = parentTreeView.SelectedImageIndex;
                ownerImageKey = owner.SelectedImageKey;
                treeViewImageKey = parentTreeView.SelectedImageKey;
            }
            else
            {
                ownerImageIndex = owner.ImageIndex;
                treeViewImageIndex = parentTreeView.ImageIndex;
                ownerImageKey = owner.ImageKey;
                treeViewImageKey = parentTreeView.ImageKey;
            }
            Rectangle modifiedBounds = bounds;
            if (ImageListHelper.TryGetImage(parentTreeView.ImageList, ownerImageIndex, ownerImageKey, treeViewImageIndex, treeViewImageKey, false, out image))
            {
                Size size = parentTreeView.ImageList.ImageSize;
                // Only space is reserved here. Example: with 16x16 images, the text bounds lose 16
                // + 4 = 20 pixels on the left.
                modifiedBounds = modifiedBounds.Deflate(size.Width + IMAGE_RIGHT_MARGIN, 0, 0, 0);
            }
            IMetroCheckIndicator checkIndicator;
            if (TryGetCheckIndicator(owner, out checkIndicator))
            {
                Size checkIndicatorSize = checkIndicator.Size;
                // When a check indicator exists, its width is removed from the left as well, after
                // the image space.
                modifiedBounds = modifiedBounds.Deflate(checkIndicatorSize.Width, 0, 0, 0);
            }
            Rectangle foregroundTextBounds = modifiedBounds;
            RenderForegroundText(graphics, owner, foregroundTextBounds);
        }

        private static IEnumerable<IMetroTreeNode> GetAncestorsAndSelf(IMetroTreeNode value)
        {
            // Yields the node first, then each parent in turn, lazily. It stops at a null parent
            // or at a parent that is not an IMetroTreeNode, since the as cast yields null there.
            IMetroTreeNode current = value;
            while (current != null)
            {
                yield return current;
                current = current.Parent as IMetroTreeNode;
            }
        }

        private static void DrawNavigation([NotNull] IMetroTreeNode owner, Graphics graphics)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            bool drawLines = GetDrawLines(owner);
            bool drawPlusMinus = GetDrawPlusMinus(owner);
            // When neither lines nor glyphs apply, nothing is drawn and the navigation rectangle
            // is not computed.
            if (drawLines || drawPlusMinus)
            {
                Rectangle navigationDrawBounds = GetNavigationRectangle(owner);
                Brush plusMinusBrush = owner.Style.Theme.GetCachedBrush(owner.TreeView.PlusMinusColor);
                Pen linePen = owner.Style.Theme.GetCachedPen(new PenDescriptor()
                {
                    Color = owner.TreeView.LineColor,
                    Width = 1.0f,
                    DashStyle = DashStyle.Dot
                });
                // The vertical extent comes from the owner's row. The column width is the tree's
                // Indent, from GetNavigationRectangle.
                int top = navigationDrawBounds.Y, height = navigationDrawBounds.Height, indent = navigationDrawBounds.Width;

                foreach(IMetroTreeNode node in GetAncestorsAndSelf(owner))
                {
                    // Each ancestor draws in its own indent column, one Indent to the left of that
                    // ancestor's bounds. Deeper levels therefore land further right.
                    int left = node.Bounds.X - indent;
                    // The owner's level is passed so the owner's own column gets its glyph and
                    // horizontal line, while ancestor columns get only continuation lines.
                    DrawNavItems drawNavItems = GetDrawNavItems(owner.Level, node);
                    // By default, lines start and end at the column centre, so with no glyph the
                    // segments meet at the midpoint.
                    int midX = left + (indent / 2), midY = top + (height / 2), lineStartPaddedX = midX, lineEndPaddedXAdd = midY, lineEndPaddedXSubstract = midY;
                    if (drawNavItems.HasFlag(DrawNavItems.Minus))
                    {
                        // Collapse glyph. Example: height 24 gives height/6 = 4 and height/4 = 6.
                        // The corners are (midX+4, midY-6), (midX+4, midY+4) and (midX-6, midY+4).
                        // The first point repeats to close the shape.
                        Point[] triangle = new[]
                        {
                            new Point(midX + (height / 6), midY - (height / 4)), 
                            new Point(midX + (height / 6), midY + (height / 6)), 
                            new Point(midX - (height / 4), midY + (height / 6)), 
                            new Point(midX + (height / 6), midY - (height / 4))
                        };
                        ShapeRendering.RenderFilledPolygon(graphics, plusMinusBrush, triangle);
                        // Line ends move past the glyph plus PLUS_MINUS_PAD. With height 24, the
                        // horizontal starts at midX+6, the top segment stops at midY-8, and the
                        // bottom segment starts at midY+6.
                        lineStartPaddedX = midX + (height / 6) + PLUS_MINUS_PAD;
                        lineEndPaddedXAdd = midY - (height / 4) - PLUS_MINUS_PAD;
                        lineEndPaddedXSubstract = midY + (height / 6) + PLUS_MINUS_PAD;
                    }
                    if (drawNavItems.HasFlag(DrawNavItems.Plus))
                    {
                        // Expand glyph, a right-pointing triangle. Example: height 24 gives
                        // height/8 = 3 and height/4 = 6. The corners are (midX-3, midY-6),
                        // (midX-3, midY+6) and (midX+3, midY).
                        Point[] triangle = new[]
                        {
                            new Point(midX - (height / 8), midY - (height / 4)),
                            new Point(midX - (height / 8), midY + (height / 4)), 
                            new Point(midX - (height / 8) + (height / 4), midY), 
                            new Point(midX - (height / 8), midY - (height / 4))
                        };
                        ShapeRendering.RenderFilledPolygon(graphics, plusMinusBrush, triangle);
                        // With height 24, the horizontal starts at midX+5, the top segment stops
                        // at midY-8, and the bottom segment starts at midY+8.
                        lineStartPaddedX = midX - (height / 8) + (height / 4) + PLUS_MINUS_PAD;
                        lineEndPaddedXAdd = midY - (height / 4) - PLUS_MINUS_PAD;
                        lineEndPaddedXSubstract = midY + (height / 4) + PLUS_MINUS_PAD;
                    }
                    if (drawNavItems.HasFlag(DrawNavItems.HorizontalLine))
                    {
                        // The horizontal connector runs from past the glyph, or from the centre,
                        // to the right edge of the column at mid height.
                        ShapeRendering.RenderLine(graphics, linePen, lineStartPaddedX, midY, left + indent, midY);
                    }
                    // When neither glyph was drawn and both halves are flagged, one line spans the
                    // full row height.
                    if ((drawNavItems & DrawNavItems.PlusMinus) == DrawNavItems.None && drawNavItems.HasFlag(DrawNavItems.VerticalTopBottom))
                    {
                        ShapeRendering.RenderLine(graphics, linePen, midX, top, midX, top + height);
                    }
                    if (drawNavItems.HasFlag(DrawNavItems.VerticalTop))
                    {
                        // The top segment runs from the row top to midY, or to just above the
                        // glyph.
                        ShapeRendering.RenderLine(graphics, linePen, midX, top, midX, lineEndPaddedXAdd);
                    }
                    if (drawNavItems.HasFlag(DrawNavItems.VerticalBottom))
                    {
                        // The bottom segment runs from midY, or from just below the glyph, to the
                        // row bottom.
                        ShapeRendering.RenderLine(graphics, linePen, midX, lineEndPaddedXSubstract, midX, top + height);
                    }
                }
            }
        }

        private static bool GetDrawLines([NotNull] IMetroTreeNode owner)
        {
            // Lines need ShowLines. Root nodes (Level 0) also need ShowRootLines.
            return owner.TreeView.ShowLines && (owner.Level > 0 || owner.TreeView.ShowRootLines);
        }

        private static DrawNavItems GetDrawNavItems(int sourceLevel, IMetroTreeNode node)
        {
            DrawNavItems drawNavItems = DrawNavItems.None;
            // Only the owner's own row gets a glyph. Ancestors always have children, so without
            // the level check they would draw one too.
            if (node.Level == sourceLevel && GetDrawPlusMinus(node))
            {
                drawNavItems |= node.IsExpanded ? DrawNavItems.Minus : DrawNavItems.Plus;
            }
            if (GetDrawLines(node))
            {
                if (node.Level == sourceLevel)
                {
                    drawNavItems |= DrawNavItems.HorizontalLine;
                    // The connector rises to the row above unless this is a root node with no
                    // previous sibling.
                    if (node.Level > 0 || node.PrevNode != null)
                    {
                        drawNavItems |= DrawNavItems.VerticalTop;
                    }
                }
                // An ancestor column gets a top segment only when that ancestor has a later
                // sibling. Together with the bottom segment below, this gives a line through the
                // row down to that sibling. Example: for a level-2 node, a parent with a next
                // sibling gives a full vertical line in the parent's column, and a grandparent
                // without one gives nothing in its column.
                if (node.Level != sourceLevel && node.NextNode != null)
                {
                    drawNavItems |= DrawNavItems.VerticalTop;
                }
                // Any node with a later sibling extends its line down to the next row.
                if (node.NextNode != null)
                {
                    drawNavItems |= DrawNavItems.VerticalBottom;
                }
            }
            return drawNavItems;
        }
        private static bool GetDrawPlusMinus([NotNull] IMetroTreeNode owner)
        {
            // A glyph needs child nodes and ShowPlusMinus. Root nodes also need ShowRootLines.
            return owner.Nodes.Count > 0 && owner.TreeView.ShowPlusMinus && (owner.Level > 0 || owner.TreeView.ShowRootLines);
        }
        private static Rectangle GetNavigationRectangle([NotNull] IMetroTreeNode owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            bool drawLines = GetDrawLines(owner), drawPlusMinus = GetDrawPlusMinus(owner);
            Rectangle navigationDrawBounds;
            if (drawLines || drawPlusMinus)
            {
                Rectangle bounds = owner.Bounds;
                int indent = owner.TreeView.Indent;
                // The column is one Indent wide and sits just left of the node. Example: Bounds.X
                // 60 and Indent 19 give X 41 and width 19.
                navigationDrawBounds = new Rectangle(bounds.X - indent, bounds.Y, indent, bounds.Height);
            }
            else
            {
                // Empty when nothing is drawn, which also makes the indent read by DrawNavigation
                // zero.
                navigationDrawBounds = Rectangle.Empty;
            }
            return navigationDrawBounds;
        }

        /// <summary>
        /// Bit flags for the items drawn in one column of one row. PlusMinus and VerticalTopBottom
        /// are combinations used as masks.
        /// </summary>
        [Flags]
        private enum DrawNavItems
        {
            None = 0,
            Plus = 1 << 0,
            Minus = 1 << 1,
            PlusMinus = Plus | Minus,
            HorizontalLine = 1 << 2,
            VerticalTop = 1 << 3,
            VerticalBottom = 1 << 4,
            VerticalTopBottom = VerticalTop | VerticalBottom
        }
    }
}
