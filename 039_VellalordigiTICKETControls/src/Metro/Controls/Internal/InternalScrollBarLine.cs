/*
 * Implements the two arrow buttons at the ends of a custom-drawn scroll bar. The static AddRemove
 * creates a button and registers it with the parent control's message router when the native
 * SCROLLBARINFO reports that arrow visible; otherwise it unregisters and disposes the button. The
 * static Update refreshes each existing button's enabled state and bounds from SCROLLBARINFO and
 * SCROLLINFO, and drops any button that became hidden. It returns the content rectangle shrunk by
 * the space the visible arrows take. Clicking a button asks the parent to scroll one line in its
 * direction.
 */
using System;
using System.Drawing;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    [MetroStyleName("*.Arrows")]
    internal class InternalScrollBarLine : InternalScrollBarChild
    {
        #region Fields

        private readonly GlyphType _GlyphType;

        #endregion Fields

        #region Properties

        protected override GlyphType GlyphType
        {
            get { return _GlyphType; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Orientation is read after the base constructor has run. Horizontal bars get left and
        /// right arrows, vertical bars get up and down arrows, and any other value throws.
        /// </summary>
        public InternalScrollBarLine([NotNull] InternalScrollBar scrollBar, Boolean isIncrease)
            : base(scrollBar, isIncrease)
        {
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    _GlyphType = isIncrease ? GlyphType.RightArrow : GlyphType.LeftArrow;
                    break;
                case Orientation.Vertical:
                    _GlyphType = isIncrease ? GlyphType.DownArrow : GlyphType.UpArrow;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Increase buttons call LineIncrease and decrease buttons call LineDecrease on the parent;
        /// the base click handling runs only afterwards.
        /// </summary>
        protected override sealed void OnClick()
        {
            if (IsIncrease)
            {
                MetroParent.LineIncrease();
            }
            else
            {
                MetroParent.LineDecrease();
            }

            base.OnClick();
        }

        /// <summary>
        /// Enabled needs three things: the native arrow state must be enabled, the page size must
        /// be non-zero, and the track position must not already be at the end this button moves
        /// toward. For increase that end is the maximum from ScrollBarHelper.GetMaximum; for
        /// decrease it is nMin. A container with negative width or height hides the button instead
        /// of placing it, and the static Update then removes it.
        /// </summary>
        private void Update(Rectangle container, ref SCROLLBARINFO scrollBarInfo, ref SCROLLINFO scrollInfo)
        {
            var state = GetState(Orientation, IsIncrease, ref scrollBarInfo);
            Enabled = ScrollBarHelper.IsEnabled(state)
                && scrollInfo.nPage > 0
                && (IsIncrease
                    ? scrollInfo.nTrackPos < ScrollBarHelper.GetMaximum(IsRichEdit, scrollInfo.nMax, scrollInfo.nPage)
                    : scrollInfo.nTrackPos > scrollInfo.nMin);

            var defaultSize = DefaultSize;
            if (container.Width >= 0
                && container.Height >= 0)
            {
                Bounds = CalculateBounds(Orientation, defaultSize, Margin, IsIncrease, container);
            }
            else
            {
                Visible = false;
            }
        }

        /// <summary>
        /// A button is created only when the reference is null, so repeated calls keep the existing
        /// one. On removal, Interlocked.Exchange clears the caller's reference first. The old
        /// button is then taken out of the router inside the using block and disposed when the
        /// block ends.
        /// </summary>
        private static void AddRemove(ref InternalScrollBarLine lineComponent, Boolean scrollBarVisible, InternalScrollBar scrollBar, Boolean isIncrease, ref SCROLLBARINFO scrollBarInfo)
        {
            var orientation = scrollBar.Orientation;
            if (scrollBarVisible
                && GetIsVisible(orientation, isIncrease, ref scrollBarInfo))
            {
                if (lineComponent == null)
                {
                    lineComponent = new InternalScrollBarLine(scrollBar, isIncrease);

                    var messageRouter = ((IMetroControl)scrollBar.MetroParent).MessageRouter;
                    messageRouter.Add(lineComponent);
                }
            }
            else
            {
                using (var previousComponent = Interlocked.Exchange(ref lineComponent, null))
                {
                    if (previousComponent != null)
                    {
                        var messageRouter = ((IMetroControl)scrollBar.MetroParent).MessageRouter;
                        messageRouter.Remove(previousComponent);
                    }
                }
            }
        }

        /// <summary>
        /// The decrease and increase buttons are handled independently, each against its own arrow
        /// state in scrollBarInfo.
        /// </summary>
        internal static void AddRemove(
            ref InternalScrollBarLine decreaseComponent,
            ref InternalScrollBarLine increaseComponent,
            Boolean scrollBarVisible,
            InternalScrollBar scrollBar,
            ref SCROLLBARINFO scrollBarInfo)
        {
            AddRemove(ref decreaseComponent, scrollBarVisible, scrollBar, false, ref scrollBarInfo);
            AddRemove(ref increaseComponent, scrollBarVisible, scrollBar, true, ref scrollBarInfo);
        }

        /// <summary>
        /// Places the button at the start (decrease) or end (increase) of the container along the
        /// scroll axis, inset by the margin, and at the container's top or left edge across the
        /// axis. Example: horizontal, size 16x16, margin 1, container at X 0, Y 0 with width 200.
        /// Increase gets X 200-16-1=183 and decrease gets X 1; both get Y 1.
        /// </summary>
        private static Rectangle CalculateBounds(Orientation orientation, Size size, Padding margin, Boolean isIncrease, Rectangle container)
        {
            var result = new Rectangle(Point.Empty, size);
            switch (orientation)
            {
                case Orientation.Horizontal:
                    result.Y = container.Y + margin.Top;
                    result.X = isIncrease ? container.Right - size.Width - margin.Right : container.X + margin.Left;
                    break;
                case Orientation.Vertical:
                    result.X = container.X + margin.Left;
                    result.Y = isIncrease ? container.Bottom - size.Height - margin.Bottom : container.Y + margin.Top;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        public static Boolean GetIsVisible(Orientation orientation, Boolean isIncrease, ref SCROLLBARINFO scrollBarInfo)
        {
            return ScrollBarHelper.IsVisible(GetState(orientation, isIncrease, ref scrollBarInfo));
        }

        /// <summary>
        /// Increase reads the right-or-down arrow state and decrease reads the left-or-up state for
        /// the given orientation.
        /// </summary>
        private static STATE_SYSTEM GetState(Orientation orientation, Boolean isIncrease, ref SCROLLBARINFO scrollBarInfo)
        {
            return isIncrease
                       ? scrollBarInfo.GetRightOrDownArrowState(orientation)
                       : scrollBarInfo.GetLeftOrUpArrowState(orientation);
        }

        /// <summary>
        /// Both buttons are updated against the full contentBounds, not the already-shrunk result,
        /// so they sit at the two ends of the same rectangle. Each visible button shrinks the
        /// result by its width (horizontal) or height (vertical) plus its margin. A button that
        /// became hidden is swapped out of its ref, removed from the router and disposed. Null refs
        /// are skipped.
        /// </summary>
        internal static Rectangle Update([CanBeNull] ref InternalScrollBarLine lineDecrease, [CanBeNull]  ref InternalScrollBarLine lineIncrease, [NotNull] InternalScrollBar scrollBar, Rectangle contentBounds, ref SCROLLBARINFO scrollBarInfo, ref SCROLLINFO scrollInfo)
        {
            if (scrollBar == null)
            {
                throw new ArgumentNullException("scrollBar");
            }

            var result = contentBounds;
            var orientation = scrollBar.Orientation;
            InternalScrollBarLine previousComponent;

            // lineDecrease button
            if (lineDecrease != null)
            {
                lineDecrease.Update(contentBounds, ref scrollBarInfo, ref scrollInfo);
                if (lineDecrease.Visible)
                {
                    switch (orientation)
                    {
                        case Orientation.Horizontal:
                            ShapeHelper.Deflate(ref result, lineDecrease.Width + lineDecrease.Margin.Horizontal, 0, 0, 0);
                            break;
                        case Orientation.Vertical:
                            ShapeHelper.Deflate(ref result, 0, lineDecrease.Height + lineDecrease.Margin.Vertical, 0, 0);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    previousComponent = Interlocked.Exchange(ref lineDecrease, null);
                    using (previousComponent)
                    {
                        if (previousComponent != null)
                        {
                            var parentMessageRouter = ((IMetroControl)scrollBar.MetroParent).MessageRouter;
                            parentMessageRouter.Remove(previousComponent);
                        }
                    }
                }
            }

            // lineIncrease button
            if (lineIncrease != null)
            {
                lineIncrease.Update(contentBounds, ref scrollBarInfo, ref scrollInfo);
                if (lineIncrease.Visible)
                {
                    switch (orientation)
                    {
                        case Orientation.Horizontal:
                            ShapeHelper.Deflate(ref result, 0, 0, lineIncrease.Width + lineIncrease.Margin.Horizontal, 0);
                            break;
                        case Orientation.Vertical:
                            ShapeHelper.Deflate(ref result, 0, 0, 0, lineIncrease.Height + lineIncrease.Margin.Vertical);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    previousComponent = Interlocked.Exchange(ref lineIncrease, null);
                    using (previousComponent)
                    {
                        if (previousComponent != null)
                        {
                            var parentMessageRouter = ((IMetroControl)scrollBar.MetroParent).MessageRouter;
                            parentMessageRouter.Remove(previousComponent);
                        }
                    }
                }
            }

            return result;
        }

        #endregion Methods
    }
}
