/*
 * Paints WinForms tool strips, menus, status strips and their items in the Metro look by
 * overriding the ToolStripRenderer hooks. WinForms calls each OnRender method with event args; the
 * method casts the item or strip to a Metro interface, reads its theme and current colors, and
 * draws through the shared rendering helpers. Background hooks funnel into
 * DrawBackgroundWithBorderImpl, which fills the back color, then draws an optional background
 * image, then the border, so later layers cover earlier ones. The IMetroRenderer members only
 * forward to public methods that throw NotSupportedException, so all painting goes through the
 * overrides.
 */
#region using

using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroToolStripRenderer : ToolStripRenderer, IMetroRenderer
    {
        /// <summary>
        /// Shared instance handed out by the Default property, so strips can share one renderer.
        /// </summary>
        private static MetroToolStripRenderer _Default = new MetroToolStripRenderer();
        /// <summary>
        /// Inset for dropdown menu item backgrounds: 2 pixels on the left, 1 on the right, none at
        /// top or bottom.
        /// </summary>
        private static readonly Padding _ScaledDropDownMenuItemPaintPadding = new Padding(2, 0, 1, 0);
        private const int DROP_DOWN_MENU_ITEM_PAINT_PADDING_SIZE = 1;
        /// <summary>
        /// Used as the empty space at each end of the grip, as the spacing between grip dots, and
        /// as the total height trimmed from the image margin.
        /// </summary>
        private const int GRIP_PADDING = 4;
        private const int OFFSET_2_X = 2;
        private const int OFFSET_2_Y = 2;
        private const int OFFSET_4_Y = 4;
        /// <summary>
        /// The overflow arrow is laid out in a 9 by 5 box whose top sits 8 pixels above the item's
        /// bottom edge.
        /// </summary>
        private const int OVERFLOW_ARROW_HEIGHT = 5;
        private const int OVERFLOW_ARROW_OFFSET_Y = 8;
        private const int OVERFLOW_ARROW_WIDTH = 9;
        /// <summary>
        /// Width of the strip kept for the overflow chevron, measured along the strip's length.
        /// </summary>
        private const int OVERFLOW_BUTTON_WIDTH = 12;

        /// <summary>
        /// Each explicit IMetroRenderer member casts the owner to IMetroToolStrip, so any other
        /// component type fails with InvalidCastException before forwarding.
        /// </summary>
        Size IMetroRenderer.GetPreferredSize(IMetroComponent owner, Size proposedSize)
        {
            return GetPreferredSize((IMetroToolStrip)owner, proposedSize);
        }

        void IMetroRenderer.Render(IMetroComponent owner, Graphics graphics, Boolean renderBackground)
        {
            Render((IMetroToolStrip)owner, graphics, renderBackground);
        }

        void IMetroRenderer.RenderBackground(IMetroComponent owner, Graphics graphics)
        {
            RenderBackground((IMetroToolStrip)owner, graphics);
        }

        #region Public members

        public Size GetPreferredSize(IMetroToolStrip owner, Size proposedSize)
        {
            throw new NotSupportedException();
        }

        public void Render(IMetroToolStrip owner, Graphics graphics, Boolean renderBackground)
        {
            throw new NotSupportedException();
        }

        public void RenderBackground(IMetroToolStrip owner, Graphics graphics)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Support methods

        /// <summary>
        /// Draws dropdown and submenu arrows in the item's current fore color. Style.Ensure runs
        /// before the theme's cached brush is fetched.
        /// </summary>
        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            IMetroToolStripItem item = (IMetroToolStripItem)e.Item;
            item.Style.Ensure();

            DrawArrow(e.Graphics, e.ArrowRectangle, e.Direction, item.Style.Theme.GetCachedBrush(item.CurrentForeColor), true);
        }

        /// <summary>
        /// Unchecked buttons get the common item background. Checked or indeterminate buttons get a
        /// bordered background whose image layer fills only the content rectangle while selected
        /// and the whole button otherwise.
        /// </summary>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            IMetroToolStripButton item = (IMetroToolStripButton)e.Item;

            Rectangle boundsRect = new Rectangle(Point.Empty, item.Size);

            if(item.CheckState == CheckState.Unchecked)
            {
                RenderItemInternal(e);
            }
            else
            {
                item.Style.Ensure();

                Rectangle fillRect = ((IMetroToolStripItem)item).Selected ? ((IMetroToolStripItem)item).ContentRectangle : boundsRect;

                DrawBackgroundWithBorder((IMetroToolStripItem)item, e.Graphics, boundsRect, fillRect);
            }
        }

        /// <summary>
        /// Draws a bordered background without the background image only while the dropdown is
        /// pressed and has items to show. Every other state, including items that are not
        /// IMetroToolStripDropDownItem, goes through RenderItemInternal.
        /// </summary>
        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            IMetroToolStripDropDownItem item = e.Item as IMetroToolStripDropDownItem;
            if(item != null && item.Pressed && item.HasDropDownItems)
            {
                item.Style.Ensure();

                Rectangle boundsRect = new Rectangle(Point.Empty, e.Item.Size);

                DrawBackgroundWithBorder(item, e.Graphics, boundsRect);
            }
            else
            {
                RenderItemInternal(e);
            }
        }

        /// <summary>
        /// Draws the grip as two passes of 2x2 dots, a light set and a dark set offset by one
        /// pixel, which gives a raised look.
        /// </summary>
        protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
        {
            Rectangle bounds = e.GripBounds;

            Boolean isRightToLeft = e.ToolStrip.RightToLeft == RightToLeft.Yes;

            Size gripBoundSize = bounds.Size;

            // For vertical strips the grip size goes through ShapeHelper.Rotate before the dot
            // count is taken, so one Height-based formula serves both orientations.
            if(e.ToolStrip.Orientation == Orientation.Vertical)
            {
                ShapeHelper.Rotate(ref gripBoundSize);
            }

            // Dot count is the usable length over the 4 pixel pitch. Example: a length of 25 gives
            // (25 - 8) / 4 = 4 dots; a length of 11 or less gives zero or fewer, and nothing is
            // drawn.
            Int32 height = (gripBoundSize.Height - 2 * GRIP_PADDING) / GRIP_PADDING;

            if(height > 0)
            {
                // Menu strips start their dots 2 pixels further in than other strips.
                var xOffset = (e.ToolStrip is MetroMenuStrip ? OFFSET_2_X : 0);

                Rectangle[] gripRectangles = new Rectangle[height];
                Size gripSize = new Size(OFFSET_2_X, OFFSET_2_Y);
                Point location = e.ToolStrip.Orientation == Orientation.Horizontal
                                     ? new Point(gripBoundSize.Width / 2, 5 + xOffset)
                                     : new Point(5 + xOffset, gripBoundSize.Width / 2);

                Point pointOffset = e.ToolStrip.Orientation == Orientation.Horizontal ? new Point(0, GRIP_PADDING) : new Point(GRIP_PADDING, 0);

                for(Int32 i = 0; i < height; i++)
                {
                    gripRectangles[i] = new Rectangle(location, gripSize);
                    location.X += pointOffset.X;
                    location.Y += pointOffset.Y;
                }

                // Right to left gives a factor of 1, left to right gives -1. The light pass is
                // shifted left by one pixel only in right to left layout.
                Int32 directionFactor = isRightToLeft ? OFFSET_2_X - 1 : -1;

                if(isRightToLeft)
                {
                    for(Int32 i = 0; i < height; i++)
                    {
                        gripRectangles[i].Offset(-directionFactor, 0);
                    }
                }

                IMetroToolStrip toolStrip = (IMetroToolStrip)e.ToolStrip;

                ShapeRendering.RenderFilledRectangles(e.Graphics, toolStrip.Style.Theme.GetCachedBrush(toolStrip.GripLightColor), gripRectangles);

                // Moves each dot by the direction factor sideways and one pixel up. In left to
                // right layout the dark dots land one pixel left and up of the light ones; in
                // right to left they land one pixel right and up.
                for(Int32 i = 0; i < height; i++)
                {
                    gripRectangles[i].Offset(directionFactor, -OFFSET_2_X + 1);
                }

                ShapeRendering.RenderFilledRectangles(e.Graphics, toolStrip.Style.Theme.GetCachedBrush(toolStrip.GripDarkColor), gripRectangles);
            }
        }

        /// <summary>
        /// Fills the image margin with the strip's back color, inset 2 pixels at the top and 2 at
        /// the bottom. Example: affected bounds of height 100 starting at 0 become a band from y 2
        /// to y 98.
        /// </summary>
        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            Rectangle rect = e.AffectedBounds;

            rect.Y += OFFSET_2_Y;
            rect.Height -= GRIP_PADDING;

            IMetroToolStrip item = (IMetroToolStrip)e.ToolStrip;
            RenderBackground(item, e.Graphics, rect);
        }

        /// <summary>
        /// Draws the check box frame around the image area, then the check image in the item's fore
        /// color. Example: an image rectangle at x 4, width 16, on an item 22 high gives a frame at
        /// (2, 1) of size 20 by 20.
        /// </summary>
        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            Rectangle rect = new Rectangle(e.ImageRectangle.Left - OFFSET_2_X, 1, e.ImageRectangle.Width + 4, e.Item.Height - OFFSET_2_X);

            IMetroToolStripItem item = (IMetroToolStripItem)e.Item;
            item.Style.Ensure();

            DrawBackgroundWithBorder(item, e.Graphics, rect);

            // An empty image rectangle or a null image leaves only the frame.
            if(e.ImageRectangle != Rectangle.Empty && e.Image != null)
            {
                ImageRendering.Render(e.Graphics, item.Style.Theme, item.CurrentForeColor, e.Image, e.ImageRectangle);
            }
        }

        /// <summary>
        /// Draws an item's image in its current fore color. Non-Metro items get nothing drawn.
        /// </summary>
        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            IMetroToolStripItem item= e.Item as IMetroToolStripItem;
            if(item != null)
            {
                IMetroToolStripMenuItem menuItem = item as IMetroToolStripMenuItem;

                if(menuItem != null)
                {
                    // A checked menu item whose dropdown shows an image margin but no check margin
                    // has no check column, so a bordered frame drawn in the menu's colors marks
                    // the image instead.
                    if(menuItem.CheckState != CheckState.Unchecked)
                    {
                        IMetroToolStripDropDownMenu stripDropDownMenu = menuItem.Parent as IMetroToolStripDropDownMenu;

                        if(stripDropDownMenu != null && !stripDropDownMenu.ShowCheckMargin && stripDropDownMenu.ShowImageMargin)
                        {
                            stripDropDownMenu.Style.Ensure();

                            // Same geometry as the check frame in OnRenderItemCheck but starting
                            // at y 1: 2 pixels wider on each side of the image and 2 pixels
                            // shorter than the item.
                            Rectangle rect = new Rectangle(e.ImageRectangle.Left - OFFSET_2_X, OFFSET_2_Y - 1, e.ImageRectangle.Width + 4, e.Item.Height - OFFSET_2_X);

                            DrawBackgroundWithBorder(stripDropDownMenu, e.Graphics, rect);
                        }
                    }
                }

                Image image = e.Image;
                if(e.ImageRectangle != Rectangle.Empty && image != null)
                {
                    ((IMetroComponent)e.Item).Style.Ensure();

                    ImageRendering.Render(e.Graphics, item.Style.Theme, item.CurrentForeColor, e.Image, e.ImageRectangle);
                }
            }
        }

        /// <summary>
        /// Maps a tool strip text direction to the rotation TextRendering applies. Inherit is drawn
        /// like Horizontal, and any value outside the enum throws ArgumentOutOfRangeException.
        /// </summary>
        private static RotateFlipType Convert(ToolStripTextDirection value)
        {
            RotateFlipType result;

            switch(value)
            {
                case ToolStripTextDirection.Horizontal:
                case ToolStripTextDirection.Inherit:
                    result = RotateFlipType.RotateNoneFlipNone;
                    break;

                case ToolStripTextDirection.Vertical90:
                    result = RotateFlipType.Rotate90FlipNone;
                    break;

                case ToolStripTextDirection.Vertical270:
                    result = RotateFlipType.Rotate270FlipNone;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("value", value, null);
            }

            return result;
        }

        /// <summary>
        /// Draws item text in the item's current font and fore color, aligned by its TextAlign.
        /// Null or empty text returns before any style work, and a text rectangle with no width or
        /// height draws nothing.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            IMetroText item = (IMetroText)e.Item;

            if(String.IsNullOrEmpty(item.Text))
            {
                return;
            }

            Rectangle textRectangle = e.TextRectangle;

            item.Style.Ensure();

            if(textRectangle.Width > 0 && textRectangle.Height > 0)
            {
                TextFormatFlags flags = Convert(item.TextAlign);
                RotateFlipType textDirection = Convert(e.TextDirection);
                Rectangle boundsRect = item.GetBounds(MetroBoundsPortion.Content);

                // For vertical text both rectangles go through ShapeHelper.Rotate, so the layout
                // below works in the rotated frame.
                if(e.TextDirection != ToolStripTextDirection.Horizontal)
                {
                    ShapeHelper.Rotate(ref textRectangle);
                    ShapeHelper.Rotate(ref boundsRect);
                }

                // Keeps the horizontal span WinForms computed for the text but takes the vertical
                // span from the item's content bounds, so the alignment flags center text over the
                // full content height.
                Rectangle adjustedTextRect = Rectangle.FromLTRB(textRectangle.X, boundsRect.Y, textRectangle.Right, boundsRect.Bottom);

                // With an image, the span is rebuilt from the content bounds less the image width
                // and the padding. Example: bounds of 100 by 22 at the origin, a 16 pixel image
                // and padding 2 on each side give left 18, right 100 - 16 - 2 = 82, bottom 22.
                if(e.Item.Image != null)
                {
                    adjustedTextRect = Rectangle.FromLTRB(e.Item.Image.Width + e.Item.Padding.Left, boundsRect.Y, boundsRect.Width - e.Item.Image.Width - e.Item.Padding.Right, boundsRect.Height);
                }

                Font font = item.CurrentFont;
                Color foreColor = item.CurrentForeColor;

                TextRendering.Render(e.Graphics, item.Text, font, foreColor, flags, adjustedTextRect, textDirection);
            }
        }

        /// <summary>
        /// Labels only get a background when they have a background image; see
        /// RenderLabelInternalImpl.
        /// </summary>
        protected override void OnRenderLabelBackground(ToolStripItemRenderEventArgs e)
        {
            RenderLabelInternalImpl(e);
        }

        /// <summary>
        /// Zero-width or zero-height items draw nothing.
        /// </summary>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            Rectangle boundsRect = new Rectangle(Point.Empty, e.Item.Size);

            if(boundsRect.Width > 0 && boundsRect.Height > 0)
            {
                IMetroToolStripItem item = (IMetroToolStripItem)e.Item;

                item.Style.Ensure();

                // Items inside a dropdown are inset by the dropdown padding and drawn without the
                // background image layer. Top-level menu items use their full bounds and draw the
                // image layer over the whole rectangle.
                if(item.IsOnDropDown)
                {
                    ShapeHelper.Deflate(ref boundsRect, _ScaledDropDownMenuItemPaintPadding);

                    DrawBackgroundWithBorder(item, e.Graphics, boundsRect);
                }
                else
                {
                    DrawBackgroundWithBorder(item, e.Graphics, boundsRect, boundsRect);
                }
            }
        }

        /// <summary>
        /// Paints the back color behind the overflow chevron, then draws a down arrow (right arrow
        /// on vertical strips) with a short bar above or beside it.
        /// </summary>
        protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripOverflowButton item = (ToolStripOverflowButton)e.Item;
            IMetroToolStrip toolStrip = (IMetroToolStrip)e.ToolStrip;
            Boolean isRightToLeft = e.Item.RightToLeft == RightToLeft.Yes;
            Rectangle boundsRect = new Rectangle(Point.Empty, e.Item.Size);

            Rectangle overflowRect = boundsRect;
            Boolean isHorizontalOrientation = e.ToolStrip.Orientation == Orientation.Horizontal;

            // Horizontal strips keep a 12 pixel slice at the far end. Example: an item 16 wide
            // gives X = 16 - 12 + 1 = 5 and width 12. In right to left the slice is mirrored, X =
            // 16 - 17 = -1.
            if(isHorizontalOrientation)
            {
                overflowRect.X += overflowRect.Width - OVERFLOW_BUTTON_WIDTH + OFFSET_2_X - 1;
                overflowRect.Width = OVERFLOW_BUTTON_WIDTH;
                if(isRightToLeft)
                {
                    overflowRect = new Rectangle(boundsRect.Width - overflowRect.Right, overflowRect.Y, overflowRect.Width, overflowRect.Height);
                }
            }
            else
            {
                // Vertical strips keep a 12 pixel slice at the bottom, starting at height - 11.
                overflowRect.Y = overflowRect.Height - OVERFLOW_BUTTON_WIDTH + OFFSET_2_X - 1;
                overflowRect.Height = OVERFLOW_BUTTON_WIDTH;
            }

            RenderBackground(toolStrip, e.Graphics, overflowRect);

            // The arrow box hugs the left edge in right to left layout and sits 12 pixels in from
            // the right edge otherwise, in both cases 8 pixels above the bottom.
            Rectangle arrowRectangle = isRightToLeft
                                           ? new Rectangle(0, item.Height - OVERFLOW_ARROW_OFFSET_Y, OVERFLOW_ARROW_WIDTH, OVERFLOW_ARROW_HEIGHT)
                                           : new Rectangle(item.Width - OVERFLOW_BUTTON_WIDTH, item.Height - OVERFLOW_ARROW_OFFSET_Y, OVERFLOW_ARROW_WIDTH, OVERFLOW_ARROW_HEIGHT);

            ArrowDirection direction = isHorizontalOrientation ? ArrowDirection.Down : ArrowDirection.Right;

            // Shifts the arrow one pixel up and one pixel toward the item's far edge: left in
            // normal layout, right in right to left horizontal layout.
            Int32 directionFactor = isRightToLeft && isHorizontalOrientation ? -1 : 1;

            arrowRectangle.Offset(-1 * directionFactor, -1);

            Color foreColor = toolStrip.CurrentForeColor;

            // DrawArrow returns the arrow's center, which places the bar.
            Point middle = DrawArrow(e.Graphics, arrowRectangle, direction, toolStrip.Style.Theme.GetCachedBrush(foreColor), false);

            Point[] lineStartPoints = new Point[2];
            Point[] lineEndPoints = new Point[2];

            // Horizontal strips get a 5 pixel bar two pixels above the arrow box, centered on the
            // arrow. Vertical strips get a 5 pixel vertical bar on the box's left edge, centered
            // on the arrow's middle row.
            if(isHorizontalOrientation)
            {
                directionFactor = isRightToLeft ? -2 : 0;
                lineStartPoints[0] = new Point(middle.X - OFFSET_2_X, arrowRectangle.Y - OFFSET_2_X);
                lineStartPoints[1] = new Point(middle.X + OFFSET_2_X, arrowRectangle.Y - OFFSET_2_X);
                lineEndPoints[0] = new Point(middle.X - OFFSET_2_X + 1 + directionFactor, arrowRectangle.Y - OFFSET_2_X + 1);
                lineEndPoints[1] = new Point(middle.X + OFFSET_2_X + 1 + directionFactor, arrowRectangle.Y - OFFSET_2_X + 1);
            }
            else
            {
                lineStartPoints[0] = new Point(arrowRectangle.X, middle.Y - OFFSET_2_X);
                lineStartPoints[1] = new Point(arrowRectangle.X, middle.Y + OFFSET_2_X);
                lineEndPoints[0] = new Point(arrowRectangle.X + 1, middle.Y - OFFSET_2_X + 1);
                lineEndPoints[1] = new Point(arrowRectangle.X + 1, middle.Y + OFFSET_2_X + 1);
            }

            ShapeRendering.RenderLine(e.Graphics, toolStrip.Style.Theme.GetCachedPen(foreColor, 1), lineStartPoints[0], lineStartPoints[1]);
        }

        /// <summary>
        /// Draws a one pixel separator line across the middle of the item in its fore color, after
        /// trimming the bounds for the kind of strip it sits on.
        /// </summary>
        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            Rectangle boundsRect = new Rectangle(Point.Empty, e.Item.Size);
            IMetroToolStripItem item = (IMetroToolStripItem)e.Item;
            item.Style.Ensure();

            Boolean horizontalSeparator = false;

            if(item is IMetroToolStripSeparator)
            {
                if(e.Vertical)
                {
                    // Vertical separators outside dropdowns lose 3 pixels at each end; Math.Max
                    // keeps the height at zero or more for items shorter than 6.
                    if(!e.Item.IsOnDropDown)
                    {
                        boundsRect.Y += 3;
                        boundsRect.Height = Math.Max(0, boundsRect.Height - 6);
                    }
                }
                else
                {
                    // Horizontal separators in a Metro dropdown menu span from just inside the
                    // menu's left padding to the menu's right edge, or from 2 pixels in to the
                    // right padding in right to left layout. Elsewhere they are flagged for a 2
                    // pixel side inset below.
                    MetroToolStripDropDownMenu menu = e.Item.GetCurrentParent() as MetroToolStripDropDownMenu;
                    if(menu != null)
                    {
                        if(menu.RightToLeft == RightToLeft.No)
                        {
                            boundsRect.X += menu.Padding.Left - OFFSET_2_X;
                            boundsRect.Width = menu.Width - boundsRect.X;
                        }
                        else
                        {
                            boundsRect.X += OFFSET_2_X;
                            boundsRect.Width = menu.Width - boundsRect.X - menu.Padding.Right;
                        }
                    }
                    else
                    {
                        horizontalSeparator = true;
                    }
                }
            }

            Pen pen = item.Style.Theme.GetCachedPen(item.CurrentForeColor, 1);

            // Vertical lines are drawn at half the width and shortened by 2 at each end once at
            // least 4 pixels tall. Example: height 25 off a dropdown becomes y 3 height 19, then y
            // 5 height 15, and the line runs from 5 to 19.
            if(e.Vertical)
            {
                if(boundsRect.Height >= OFFSET_4_Y)
                {
                    boundsRect.Inflate(0, -OFFSET_2_X);
                }

                Int32 x = boundsRect.Width / OFFSET_2_X;

                ShapeRendering.RenderLine(e.Graphics, pen, x, boundsRect.Top, x, boundsRect.Bottom - 1);
            }
            else
            {
                if(horizontalSeparator && boundsRect.Width >= OFFSET_4_Y)
                {
                    boundsRect.Inflate(-OFFSET_2_X, 0);
                }

                // The horizontal line sits at half the height and keeps the trimmed left and right
                // edges, so the menu padding set above shifts it.
                Int32 y = boundsRect.Height / OFFSET_2_X;

                ShapeRendering.RenderLine(e.Graphics, pen, boundsRect.Left, y, boundsRect.Right - 1, y);
            }
        }

        /// <summary>
        /// Builds the split button in layers: optional background image, the state-dependent fills,
        /// then the dropdown arrow, which is drawn in every state.
        /// </summary>
        protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
        {
            IMetroToolStripSplitButton splitButton = e.Item as IMetroToolStripSplitButton;
            if(splitButton != null)
            {
                splitButton.Style.Ensure();

                Rectangle boundsRect = new Rectangle(Point.Empty, splitButton.Size);

                if(splitButton.BackgroundImage != null)
                {
                    Rectangle fillRect = ((IMetroToolStripItem)splitButton).Selected ? ((IMetroToolStripItem)splitButton).ContentRectangle : boundsRect;

                    BackgroundRendering.Render(e.Graphics, splitButton, splitButton.CurrentBackColor, splitButton.CurrentForeColor, splitButton.BackgroundImage, splitButton.BackgroundImageLayout, boundsRect, fillRect);
                }

                // When any part is pressed or hovered, the whole button first gets the common
                // bordered background, and the parts are then filled again with the back color as
                // the state requires.
                if(splitButton.Pressed || splitButton.ButtonPressed || splitButton.Selected || splitButton.ButtonSelected)
                {
                    RenderItemInternal(e);

                    if(splitButton.ButtonPressed)
                    {
                        Rectangle buttonBounds = splitButton.ButtonBounds;

                        // Keeps the 1 pixel outer border on the side facing away from the dropdown
                        // part (left in normal layout, right in right to left) plus top and
                        // bottom, so the fill does not cover it.
                        Padding outerBorder = splitButton.RightToLeft == RightToLeft.Yes ? new Padding(0, 1, 1, 1) : new Padding(1, 1, 0, 1);

                        ShapeHelper.Deflate(ref buttonBounds, outerBorder);

                        if(buttonBounds.Width > 0 && buttonBounds.Height > 0)
                        {
                            RenderBackground(splitButton, e.Graphics, buttonBounds);
                        }
                    }
                    else if(splitButton.Pressed)
                    {
                        RenderBackground(splitButton, e.Graphics, boundsRect);
                    }

                    // The splitter strip is refilled unless the dropdown part is pressed.
                    if(splitButton.Pressed == false)
                    {
                        RenderBackground(splitButton, e.Graphics, splitButton.SplitterBounds);
                    }
                }

                DrawArrow(e.Graphics, splitButton.DropDownButtonBounds, ArrowDirection.Down, splitButton.Style.Theme.GetCachedBrush(splitButton.CurrentForeColor), true);
            }
        }

        /// <summary>
        /// Context menu strips get a PerformLayout pass before their background is filled. Every
        /// strip is then filled over its whole size with its back color.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            IMetroContextMenuStrip item = e.ToolStrip as IMetroContextMenuStrip;
            if(item != null)
            {
                ((MetroContextMenuStrip)e.ToolStrip).PerformLayout();
            }

            RenderBackground((IMetroComponent)e.ToolStrip, e.Graphics, new Rectangle(Point.Empty, e.ToolStrip.Size));
        }

        /// <summary>
        /// Draws the strip border according to its kind. The checks run in order: dropdowns first
        /// (context menus and overflow windows are dropdowns too), then menu strips, then status
        /// strips, then every other strip.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            Rectangle rectangle = new Rectangle(Point.Empty, e.ToolStrip.Size);

            IMetroToolStrip toolstrip = (IMetroToolStrip)e.ToolStrip;

            toolstrip.Style.Ensure();

            // The connected-area fill uses the left border color for the whole area.
            Brush fillBrush = toolstrip.Style.Theme.GetCachedBrush(toolstrip.CurrentBorderColor.Left);

            if(e.ToolStrip is ToolStripDropDown)
            {
                BorderRendering.Render(toolstrip, e.Graphics, rectangle);

                if(!(e.ToolStrip is ToolStripOverflow))
                {
                    // ConnectedArea is the gap joining a dropdown to the item that opened it;
                    // overflow windows skip this fill.
                    ShapeRendering.RenderFilledRectangle(e.Graphics, fillBrush, e.ConnectedArea);
                }

                return;
            }

            if(e.ToolStrip is MenuStrip)
            {
                return;
            }

            if(e.ToolStrip is StatusStrip)
            {
                ShapeRendering.RenderFilledRectangle(e.Graphics, fillBrush, e.ConnectedArea);

                return;
            }

            // Plain strips get a single line along the bottom (horizontal) or right edge
            // (vertical), as thick as that side's border thickness. Example: a bottom thickness of
            // 1 on a strip 25 high draws at y 24; zero thickness draws nothing.
            Padding borderThickness = toolstrip.CurrentBorderThickness;

            if(e.ToolStrip.Orientation == Orientation.Horizontal)
            {
                if(borderThickness.Bottom > 0)
                {
                    Pen borderBrush = toolstrip.Style.Theme.GetCachedPen(toolstrip.CurrentBorderColor.Left, borderThickness.Bottom);

                    ShapeRendering.RenderLine(e.Graphics, borderBrush, rectangle.X, rectangle.Bottom - borderThickness.Bottom, rectangle.Right, rectangle.Bottom - borderThickness.Bottom);
                }
            }
            else
            {
                if(borderThickness.Right > 0)
                {
                    Pen borderBrush = toolstrip.Style.Theme.GetCachedPen(toolstrip.CurrentBorderColor.Left, borderThickness.Right);

                    ShapeRendering.RenderLine(e.Graphics, borderBrush, rectangle.Right - borderThickness.Right, rectangle.Y, rectangle.Right - borderThickness.Right, rectangle.Bottom);
                }
            }
        }

        /// <summary>
        /// Marks the event handled so WinForms skips its own panel painting, then clears the panel
        /// with the back color of its first IMetroToolStrip child. A panel with no such child makes
        /// First throw InvalidOperationException.
        /// </summary>
        protected override void OnRenderToolStripContentPanelBackground(ToolStripContentPanelRenderEventArgs e)
        {
            e.Handled = true;

            IMetroToolStrip toolStrip = GetToolStrip(e.ToolStripContentPanel);

            toolStrip.Style.Ensure();

            e.Graphics.Clear(toolStrip.CurrentBackColor);
        }

        /// <summary>
        /// Same as the content panel handler, for ToolStripPanel: handled, then cleared with the
        /// first Metro strip's back color, throwing if none is present.
        /// </summary>
        protected override void OnRenderToolStripPanelBackground(ToolStripPanelRenderEventArgs e)
        {
            e.Handled = true;

            IMetroToolStrip toolStrip = GetToolStrip(e.ToolStripPanel);

            toolStrip.Style.Ensure();

            e.Graphics.Clear(toolStrip.CurrentBackColor);
        }

        /// <summary>
        /// Status labels draw the label background layer, then their border over the full item
        /// bounds.
        /// </summary>
        protected override void OnRenderToolStripStatusLabelBackground(ToolStripItemRenderEventArgs e)
        {
            IMetroToolStripStatusLabel item = (IMetroToolStripStatusLabel)e.Item;

            Rectangle boundsRect = new Rectangle(0, 0, item.Width, item.Height);

            RenderLabelInternalImpl(e);

            BorderRendering.Render(item, e.Graphics, boundsRect);
        }

        #endregion

        #region Support properties

        public static MetroToolStripRenderer Default
        {
            get
            {
                return _Default;
            }
        }

        #endregion

        #region Support methods

        /// <summary>
        ///     Apply bounds and size constraints to the specified values.
        /// </summary>
        /// <param name="suggestedX">Suggested X position.</param>
        /// <param name="suggestedY">Suggested Y position.</param>
        /// <param name="proposedWidth">Proposed width.</param>
        /// <param name="proposedHeight">Proposed height.</param>
        /// <returns>
        ///     Constrained bounds, which the specified size and position constraints applied.
        /// </returns>
        /// <remarks>
        ///     Note: the resulting X and Y positions will be the same as suggested, and the constraints are applied only to the width and height values.
        /// </remarks>
        private static Rectangle ApplyBoundsConstraints(IMetroToolStrip owner, Int32 suggestedX, Int32 suggestedY, Int32 proposedWidth, Int32 proposedHeight)
        {
            // Clamps the proposed size to MaximumSize, where a zero dimension counts as no limit,
            // then widens it to MinimumSize, so the minimum wins when the two conflict. The
            // position is passed through unchanged; with both sizes empty the proposed values are
            // returned as they are.
            if(!owner.MaximumSize.IsEmpty || !owner.MinimumSize.IsEmpty)
            {
                return new Rectangle(new Point(suggestedX, suggestedY), LayoutUtils.UnionSizes(LayoutUtils.IntersectSizes(new Size(proposedWidth, proposedHeight), LayoutUtils.ConvertZeroToUnbounded(owner.MaximumSize)), owner.MinimumSize));
            }
            else
            {
                return new Rectangle(suggestedX, suggestedY, proposedWidth, proposedHeight);
            }
        }

        /// <summary>
        ///     Apply size constraints to the specified size.
        /// </summary>
        /// <param name="proposedSize">Suggested size to be corrected.</param>
        /// <returns>Corrected size.</returns>
        private static Size ApplySizeConstraints(IMetroToolStrip owner, Int32 width, Int32 height)
        {
            // Both ApplySizeConstraints overloads run the bounds check at the origin and keep only
            // the size.
            return ApplyBoundsConstraints(owner, 0, 0, width, height).Size;
        }

        private static Size ApplySizeConstraints(IMetroToolStrip owner, Size proposedSize)
        {
            return ApplyBoundsConstraints(owner, 0, 0, proposedSize.Width, proposedSize.Height).Size;
        }

        /// <summary>
        /// Maps a content alignment to text flags by OR-ing onto TextFormatFlags.Default, so
        /// top-left adds nothing. The mapping is the same as GetTextFormatFlags, but any unlisted
        /// value returns Default instead of throwing.
        /// </summary>
        private static TextFormatFlags Convert(ContentAlignment textAlign)
        {
            TextFormatFlags result = TextFormatFlags.Default;

            switch(textAlign)
            {
                case ContentAlignment.TopLeft:
                    result |= TextFormatFlags.Default;
                    break;

                case ContentAlignment.TopCenter:
                    result |= TextFormatFlags.HorizontalCenter;
                    break;

                case ContentAlignment.TopRight:
                    result |= TextFormatFlags.Right;
                    break;

                case ContentAlignment.MiddleLeft:
                    result |= TextFormatFlags.VerticalCenter;
                    break;

                case ContentAlignment.MiddleCenter:
                    result |= TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                    break;

                case ContentAlignment.MiddleRight:
                    result |= TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                    break;

                case ContentAlignment.BottomLeft:
                    result |= TextFormatFlags.Bottom;
                    break;

                case ContentAlignment.BottomCenter:
                    result |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;

                case ContentAlignment.BottomRight:
                    result |= TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Fills a small triangle centered in the given rectangle and returns that center for
        /// callers that draw around the arrow.
        /// </summary>
        private static Point DrawArrow(Graphics g, Rectangle dropDownRect, ArrowDirection direction, Brush brush, Boolean isOverflow)
        {
            Point middle = new Point(dropDownRect.Left + dropDownRect.Width / 2, dropDownRect.Top + dropDownRect.Height / 2);

            // Without the overflow flag, odd widths push the center one pixel right. Example: a
            // rectangle at x 0, width 9 gives a middle X of 4 + 1 = 5.
            if(!isOverflow)
            {
                middle.X += dropDownRect.Width % 2;
            }

            g.FillPolygon(brush, GetArrowPoints(direction, middle, isOverflow));

            return middle;
        }

        /// <summary>
        /// The background image layer is added only when the item has a background image; it covers
        /// the whole bounds but fills only fillRect.
        /// </summary>
        private static void DrawBackgroundWithBorder(IMetroToolStripItem owner, Graphics graphics, Rectangle bounds, Rectangle fillRect)
        {
            Action afterDrawBackground = owner.BackgroundImage != null ? () => BackgroundRendering.Render(graphics, owner, owner.CurrentBackColor, owner.CurrentForeColor, owner.BackgroundImage, owner.BackgroundImageLayout, bounds, fillRect) : (Action)null;
            DrawBackgroundWithBorderImpl(owner, graphics, bounds, afterDrawBackground);
        }

        private static void DrawBackgroundWithBorder(IMetroComponent owner, Graphics graphics, Rectangle bounds)
        {
            DrawBackgroundWithBorderImpl(owner, graphics, bounds, null);
        }

        /// <summary>
        /// Does nothing for an empty rectangle. Otherwise it draws in a fixed order: back color
        /// fill, optional image callback, border. The border comes last so fills never cover it.
        /// </summary>
        private static void DrawBackgroundWithBorderImpl(IMetroComponent owner, Graphics graphics, Rectangle bounds, Action afterDrawBackground)
        {
            if(bounds.Width > 0 && bounds.Height > 0)
            {
                RenderBackground(owner, graphics, bounds);

                if(afterDrawBackground != null)
                {
                    afterDrawBackground();
                }

                BorderRendering.Render(owner, graphics, bounds);
            }
        }

        /// <summary>
        /// Returns the triangle for a direction around the given middle point. Down and Up arrows
        /// are 6 pixels wide and 3 tall. Left and Right arrows are 7 pixels tall with the overflow
        /// flag clear and 9 tall with it set. Unknown directions are drawn as Down.
        /// </summary>
        private static Point[] GetArrowPoints(ArrowDirection direction, Point middle, Boolean isOverflow)
        {
            switch(direction)
            {
                case ArrowDirection.Up:
                    return new[] { new Point(middle.X - OFFSET_2_X, middle.Y + 1), new Point(middle.X + OFFSET_2_X + 1, middle.Y + 1), new Point(middle.X, middle.Y - OFFSET_2_X) };

                case ArrowDirection.Left:
                    if(!isOverflow)
                    {
                        return new[] { new Point(middle.X + OFFSET_2_X, middle.Y - OFFSET_2_X - 1), new Point(middle.X + OFFSET_2_X, middle.Y + OFFSET_2_X + 1), new Point(middle.X - 1, middle.Y) };
                    }
                    else
                    {
                        return new[] { new Point(middle.X + OFFSET_2_X, middle.Y - OFFSET_2_X * 2), new Point(middle.X + OFFSET_2_X, middle.Y + OFFSET_2_X * 2), new Point(middle.X - OFFSET_2_X, middle.Y) };
                    }

                case ArrowDirection.Right:
                    if(!isOverflow)
                    {
                        return new[] { new Point(middle.X - OFFSET_2_X, middle.Y - OFFSET_2_X - 1), new Point(middle.X - OFFSET_2_X, middle.Y + OFFSET_2_X + 1), new Point(middle.X + 1, middle.Y) };
                    }
                    else
                    {
                        return new[] { new Point(middle.X - OFFSET_2_X, middle.Y - OFFSET_2_X * 2), new Point(middle.X - OFFSET_2_X, middle.Y + OFFSET_2_X * 2), new Point(middle.X + OFFSET_2_X, middle.Y) };
                    }

                case ArrowDirection.Down:
                default:
                    return new[] { new Point(middle.X - OFFSET_2_X, middle.Y - 1), new Point(middle.X + OFFSET_2_X + 1, middle.Y - 1), new Point(middle.X, middle.Y + OFFSET_2_X) };
            }
        }

        /// <summary>
        ///     Gets the <see cref="TextFormatFlags" /> to use when rendering menu item text.
        /// </summary>
        /// <param name="align">The <see cref="ContentAlignment" /> to use when writing the menu item text.</param>
        /// <returns>The <see cref="TextFormatFlags" /> to use when rendering menu item text.</returns>
        private static TextFormatFlags GetTextFormatFlags(ContentAlignment align)
        {
            // Unlike Convert(ContentAlignment), this throws ArgumentOutOfRangeException for any
            // value that is not one of the nine single alignments.
            switch(align)
            {
                case ContentAlignment.TopLeft:
                    return TextFormatFlags.Default;

                case ContentAlignment.TopCenter:
                    return TextFormatFlags.HorizontalCenter;

                case ContentAlignment.TopRight:
                    return TextFormatFlags.Right;

                case ContentAlignment.MiddleLeft:
                    return TextFormatFlags.VerticalCenter;

                case ContentAlignment.MiddleCenter:
                    return TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;

                case ContentAlignment.MiddleRight:
                    return TextFormatFlags.VerticalCenter | TextFormatFlags.Right;

                case ContentAlignment.BottomLeft:
                    return TextFormatFlags.Bottom;

                case ContentAlignment.BottomCenter:
                    return TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;

                case ContentAlignment.BottomRight:
                    return TextFormatFlags.Bottom | TextFormatFlags.Right;

                default:
                    throw new ArgumentOutOfRangeException("align", align, null);
            }
        }

        /// <summary>
        /// Both overloads return the first child implementing IMetroToolStrip; LINQ First throws
        /// when there is none.
        /// </summary>
        private static IMetroToolStrip GetToolStrip(ToolStripContentPanel value)
        {
            return value.Controls.OfType<IMetroToolStrip>().First();
        }

        private static IMetroToolStrip GetToolStrip(ToolStripPanel value)
        {
            return value.Controls.OfType<IMetroToolStrip>().First();
        }

        /// <summary>
        ///     Renders the background.
        /// </summary>
        /// <param name="owner">The component.</param>
        /// <param name="graphics">The graphics.</param>
        /// <param name="clientRectangle">The client rectangle.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Microsoft.VisualStudio.Diagnostics.Assert(System.Boolean,System.String,System.String)")]
        private static void RenderBackground([NotNull] IMetroComponent owner, [NotNull] Graphics graphics, Rectangle clientRectangle)
        {
            #region Argument check

            // Rejects null arguments before the theme is read, then fills the rectangle with the
            // owner's current back color.
            if(owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if(graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            #endregion

            ShapeRendering.RenderFilledRectangle(graphics, owner.Style.Theme, owner.CurrentBackColor, clientRectangle);
        }

        /// <summary>
        ///     Render toolstrip item
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemRenderEventArgs" /> instance containing the event data.</param>
        private static void RenderItemInternal(ToolStripItemRenderEventArgs e)
        {
            // Common item background: bordered fill over the whole item, with the background image
            // layer limited to the content rectangle while the item is selected.
            Rectangle boundsRect = new Rectangle(Point.Empty, e.Item.Size);
            Rectangle fillRect = e.Item.Selected ? e.Item.ContentRectangle : boundsRect;

            IMetroToolStripItem item = ((IMetroToolStripItem)e.Item);
            item.Style.Ensure();

            DrawBackgroundWithBorder(item, e.Graphics, boundsRect, fillRect);
        }

        /// <summary>
        ///     Renders the label internal implementation.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemRenderEventArgs" /> instance containing the event data.</param>
        private static void RenderLabelInternalImpl(ToolStripItemRenderEventArgs e)
        {
            // Draws only the background image layer; with no background image the label gets no
            // fill at all, and Style.Ensure is skipped.
            Rectangle boundsRect = new Rectangle(Point.Empty, e.Item.Size);

            IMetroToolStripItem item = (IMetroToolStripItem)e.Item;

            Rectangle fillRect = item.Selected ? item.ContentRectangle : boundsRect;

            if(item.BackgroundImage != null)
            {
                item.Style.Ensure();
                BackgroundRendering.Render(e.Graphics, item, item.CurrentBackColor, item.CurrentForeColor, item.BackgroundImage, item.BackgroundImageLayout, boundsRect, fillRect);
            }
        }

        #endregion
    }
}
