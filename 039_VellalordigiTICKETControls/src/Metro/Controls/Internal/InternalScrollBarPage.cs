/*
 * Models the two clickable track regions of a custom-drawn scroll bar: one lies between the start
 * of the track and the thumb, the other between the thumb and the end. The static AddRemove
 * creates or disposes each region as visibility changes and registers it with the owning control's
 * message router. The static Update then recomputes bounds and enabled state and drops any region
 * that became hidden. Bounds come from the thumb's current bounds and margin, so the thumb must be
 * positioned before Update runs. A click asks the parent scroll bar to page up or down.
 */
using System;
using System.Drawing;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    [MetroStyleName("*.Page")]
    internal class InternalScrollBarPage : InternalScrollBarChild
    {
        /// <summary>
        /// A track region is a plain area, so it draws no arrow or other glyph.
        /// </summary>
        protected override GlyphType GlyphType
        {
            get { return GlyphType.None; }
        }

        public InternalScrollBarPage([NotNull]InternalScrollBar scrollBar, bool isIncrease)
            : base(scrollBar, isIncrease)
        {
        }

        /// <summary>
        /// The page scroll happens before the base click handling runs, so that handling sees the
        /// new position.
        /// </summary>
        protected override void OnClick()
        {
            if (IsIncrease)
            {
                MetroParent.PageIncrease();
            }
            else
            {
                MetroParent.PageDecrease();
            }
            base.OnClick();
        }

        /// <summary>
        /// If the base cannot supply a name, the parent scroll bar's own style name is used. The
        /// method succeeds only when the chosen name is non-empty.
        /// </summary>
        protected override bool TryGetParentStyleName(out string result)
        {
            string name;
            result = base.TryGetParentStyleName(out name) ? name : MetroParent.Style.Name;
            return !string.IsNullOrEmpty(result);
        }

        /// <summary>
        /// Bounds are derived from the thumb. If they come out empty, the region is only hidden
        /// here; the static Update then removes and disposes it.
        /// </summary>
        internal void Update(InternalScrollBarThumb thumb, Rectangle scrollableArea, ref SCROLLBARINFO scrollBarInfo, ref SCROLLINFO scrollInfo)
        {
            Rectangle rcBounds;
            if (TryCalculateBounds(thumb, scrollableArea, Margin, IsIncrease, out rcBounds))
            {
                // The region is enabled only while there is a page size and the track position can
                // still move toward its end. For example, with nMax 100 and nPage 10 on a
                // non-RichEdit window, the maximum is 91. The increase region stays enabled while
                // nTrackPos is below 91, and the decrease region while nTrackPos is above nMin.
                var state = GetState(Orientation, IsIncrease, ref scrollBarInfo);
                Enabled = ScrollBarHelper.IsEnabled(state) && scrollInfo.nPage > 0 && (IsIncrease
                                                                                           ? scrollInfo.nTrackPos < ScrollBarHelper.GetMaximum(IsRichEdit, scrollInfo.nMax, scrollInfo.nPage)
                                                                                           : scrollInfo.nTrackPos > scrollInfo.nMin);
                Bounds = rcBounds;
            }
            else
            {
                Visible = false;
            }
        }

        /// <summary>
        /// A region exists only while the scroll bar is visible and GetIsVisible agrees. Otherwise
        /// the reference is cleared, and any previous instance is taken out of the message router
        /// and disposed. The using statement tolerates a null result.
        /// </summary>
        private static void AddRemove(ref InternalScrollBarPage pageComponent, [NotNull] InternalScrollBar scrollBar, [CanBeNull] InternalScrollBarThumb thumb, bool scrollBarVisible,
                                      bool isIncrease, ref SCROLLBARINFO scrollBarInfo, ref SCROLLINFO scrollInfo)
        {
            if (scrollBarVisible && GetIsVisible(thumb, isIncrease, ref scrollBarInfo, ref scrollInfo))
            {
                if (pageComponent == null)
                {
                    pageComponent = new InternalScrollBarPage(scrollBar, isIncrease);
                    ((IMetroControl) scrollBar.MetroParent).MessageRouter.Add(pageComponent);
                }
            }
            else
            {
                using (var result = Interlocked.Exchange(ref pageComponent, null))
                {
                    if (result != null)
                    {
                        ((IMetroControl) scrollBar.MetroParent).MessageRouter.Remove(result);
                    }
                }
            }
        }

        /// <summary>
        /// The decrease region is handled first, then the increase region, each with its own
        /// reference, which may be created or cleared.
        /// </summary>
        internal static void AddRemove(ref InternalScrollBarPage decreaseComponent, ref InternalScrollBarPage increaseComponent, [NotNull] InternalScrollBar scrollBar,
                                       [CanBeNull] InternalScrollBarThumb thumb, bool scrollBarVisible, ref SCROLLBARINFO scrollBarInfo, ref SCROLLINFO scrollInfo)
        {
            AddRemove(ref decreaseComponent, scrollBar, thumb, scrollBarVisible, false, ref scrollBarInfo, ref scrollInfo);
            AddRemove(ref increaseComponent, scrollBar, thumb, scrollBarVisible, true, ref scrollBarInfo, ref scrollInfo);
        }

        /// <summary>
        /// A thumb must exist, the system must not report the page part as invisible, and the page
        /// size must be positive.
        /// </summary>
        public static bool GetIsVisible(InternalScrollBarThumb thumb, bool isIncrease, ref SCROLLBARINFO scrollBarInfo, ref SCROLLINFO scrollInfo)
        {
            return thumb != null && ScrollBarHelper.IsVisible(GetState(thumb.Orientation, isIncrease, ref scrollBarInfo)) && scrollInfo.nPage > 0;
        }

        /// <summary>
        /// The increase region maps to the right or down page part of the system scroll bar state,
        /// and the decrease region to the left or up part.
        /// </summary>
        private static STATE_SYSTEM GetState(Orientation orientation, bool isIncrease, ref SCROLLBARINFO scrollBarInfo)
        {
            return isIncrease ? scrollBarInfo.GetPageRightOrDownState(orientation) : scrollBarInfo.GetPageLeftOrUpState(orientation);
        }

        /// <summary>
        /// Horizontal increase example: the thumb at X 50 with width 20 has Right 70. With a thumb
        /// right margin of 1 and a region left margin of 2, the region starts at 73 and runs to the
        /// scrollable area's right edge minus the region's right margin. A null thumb leaves the
        /// result Empty, and the method returns true only for a positive width and height.
        /// </summary>
        private static bool TryCalculateBounds(InternalScrollBarThumb thumb, Rectangle scrollableArea, Padding margin, bool isIncrease, out Rectangle result)
        {
            result = Rectangle.Empty;
            if (thumb != null)
            {
                var orientation = thumb.Orientation;
                var thumbBounds = thumb.Bounds;
                var thumbMargin = thumb.Margin;
                switch (orientation)
                {
                    case Orientation.Horizontal:
                        if (isIncrease)
                        {
                            result = Rectangle.FromLTRB(thumbBounds.Right + thumbMargin.Right + margin.Left, scrollableArea.Y + margin.Top, scrollableArea.Right - margin.Right,
                                                        scrollableArea.Bottom - margin.Bottom);
                        }
                        else
                        {
                            result = Rectangle.FromLTRB(scrollableArea.X + margin.Left, scrollableArea.Y + margin.Top, thumbBounds.X - thumbMargin.Left - margin.Right,
                                                        scrollableArea.Bottom - margin.Bottom);
                        }
                        break;

                    case Orientation.Vertical:
                        if (isIncrease)
                        {
                            result = Rectangle.FromLTRB(scrollableArea.X + margin.Left, thumbBounds.Bottom + thumbMargin.Bottom + margin.Top, scrollableArea.Right - margin.Right,
                                                        scrollableArea.Bottom - margin.Bottom);
                        }
                        else
                        {
                            result = Rectangle.FromLTRB(scrollableArea.X + margin.Left, scrollableArea.Y + margin.Top, scrollableArea.Right - margin.Right,
                                                        thumbBounds.Y - thumbMargin.Top - margin.Bottom);
                        }
                        break;

                    default:
                        // Only horizontal and vertical orientations are handled.
                        throw new ArgumentOutOfRangeException();
                }
            }
            return result.Width > 0 && result.Height > 0;
        }

        /// <summary>
        /// Refreshes only regions that already exist; AddRemove is what creates them. A region that
        /// Update hid is removed from the message router, disposed and set to null through its ref
        /// parameter.
        /// </summary>
        internal static void Update([NotNull] InternalScrollBar scrollBar, [CanBeNull] InternalScrollBarThumb thumb, Rectangle scrollableArea, ref SCROLLBARINFO scrollBarInfo,
                                    ref SCROLLINFO scrollInfo, [CanBeNull] ref InternalScrollBarPage pageDecrease, [CanBeNull] ref InternalScrollBarPage pageIncrease)
        {
            if (scrollBar == null)
            {
                throw new ArgumentNullException(nameof(scrollBar));
            }
            if (pageDecrease != null)
            {
                pageDecrease.Update(thumb, scrollableArea, ref scrollBarInfo, ref scrollInfo);
                if (!pageDecrease.Visible)
                {
                    using (var result = Interlocked.Exchange(ref pageDecrease, null))
                    {
                        if (result != null)
                        {
                            ((IMetroControl) scrollBar.MetroParent).MessageRouter.Remove(result);
                        }
                    }
                }
            }
            if (pageIncrease != null)
            {
                pageIncrease.Update(thumb, scrollableArea, ref scrollBarInfo, ref scrollInfo);
                if (!pageIncrease.Visible)
                {
                    using (var result = Interlocked.Exchange(ref pageIncrease, null))
                    {
                        if (result != null)
                        {
                            ((IMetroControl) scrollBar.MetroParent).MessageRouter.Remove(result);
                        }
                    }
                }
            }
        }
    }
}
