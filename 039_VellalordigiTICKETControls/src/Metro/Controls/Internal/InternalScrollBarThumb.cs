/*
 * Draws the draggable thumb of a custom scroll bar and keeps it in step with the native scroll
 * state. Update turns the SCROLLINFO range, page and track position into a rectangle inside the
 * margin-deflated scrollable area, and caches those inputs. OnDrag clamps pointer movement to that
 * area, maps the new thumb start back to a scroll value, and writes it to the parent's
 * TrackPosition. The static AddRemove and Update create and register the thumb, or take it out of
 * the caller's field, unregister it and dispose it.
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
    [MetroStyleName("*.Thumb")]
    internal class InternalScrollBarThumb : InternalScrollBarChild
    {
        /// <summary>
        /// Range, page and area cached by the last successful Update; until one succeeds the area
        /// is empty and drags change no position.
        /// </summary>
        private int _Max;
        private int _Min;
        private int _Page;
        private Rectangle _ScrollableArea;

        /// <summary>
        /// Track position from the last Update only; drags do not refresh it, so a new value is
        /// pushed whenever it differs from that snapshot.
        /// </summary>
        private int _TrackPosition;

        public InternalScrollBarThumb([NotNull] InternalScrollBar scrollBar)
            : base(scrollBar, false)
        {
            ClickBehavior = ClickBehaviorType.Drag;
        }

        protected override GlyphType GlyphType
        {
            get { return GlyphType.None; }
        }

        /// <summary>
        /// Deltas are changed in place before base.OnDrag sees them: the cross-axis delta becomes
        /// zero and the along-axis delta is cut so the thumb stays inside the scrollable area.
        /// </summary>
        protected override void OnDrag(ref int deltaX, ref int deltaY)
        {
            var newBounds = Bounds;
            var orientation = Orientation;
            switch (orientation)
            {
                case Orientation.Horizontal:
                    deltaY = 0;
                    // Example: area X 10 to Right 110, thumb X 20 to Right 50; deltaX -15 becomes
                    // -10 and deltaX 70 becomes 60.
                    if (newBounds.X + deltaX < _ScrollableArea.X) deltaX = _ScrollableArea.X - newBounds.X;
                    else if (newBounds.Right + deltaX > _ScrollableArea.Right)
                        deltaX = _ScrollableArea.Right - newBounds.Right;
                    // A fully clamped drag leaves the delta at 0, so no value is computed.
                    if (deltaX != 0)
                    {
                        var thumbStart = newBounds.X + deltaX;
                        float newValue;
                        if (TryGetValue(orientation, thumbStart, _Min, _Max, _Page, _ScrollableArea, out newValue))
                        {
                            // Adding 0.5 before truncating rounds to nearest for positive values:
                            // min 0, max 99 and area width 200 from X 0 give scale 0.5, so thumb
                            // start 47 maps to 23.5 and then 24.
                            var newTrackPosition = (int)(newValue + 0.5);
                            if (_TrackPosition != newTrackPosition) MetroParent.TrackPosition = newTrackPosition;
                        }
                    }
                    break;
                case Orientation.Vertical:
                    deltaX = 0;
                    // Same clamping as the horizontal case, applied to Y and Bottom.
                    if (newBounds.Y + deltaY < _ScrollableArea.Y)
                        deltaY = _ScrollableArea.Y - newBounds.Y;
                    else if (newBounds.Bottom + deltaY > _ScrollableArea.Bottom)
                        deltaY = _ScrollableArea.Bottom - newBounds.Bottom;
                    if (deltaY != 0)
                    {
                        var thumbStart = newBounds.Y + deltaY;
                        float newValue;
                        if (TryGetValue(orientation, thumbStart, _Min, _Max, _Page, _ScrollableArea, out newValue))
                        {
                            var newTrackPosition = (int)(newValue + 0.5);
                            if (_TrackPosition != newTrackPosition) MetroParent.TrackPosition = newTrackPosition;
                        }
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            base.OnDrag(ref deltaX, ref deltaY);
        }

        internal void Update(Rectangle scrollableArea, ref SCROLLBARINFO scrollBarInfo, ref SCROLLINFO scrollInfo)
        {
            // The margin is removed first so both the bounds and the cached area lie inside it.
            ShapeHelper.Deflate(ref scrollableArea, Margin);
            Rectangle newBounds;
            // When the bounds cannot be computed, the cached state stays as it was and the thumb
            // is hidden, which the static Update treats as the signal to release it.
            if (TryCalculateBounds(scrollableArea, Orientation, ref scrollInfo, out newBounds))
            {
                // Enabled only when the native thumb state is enabled and the page is positive.
                Enabled = ScrollBarHelper.IsEnabled(scrollBarInfo.ThumbState) && scrollInfo.nPage > 0;
                _ScrollableArea = scrollableArea;
                _Min = scrollInfo.nMin;
                _Max = scrollInfo.nMax;
                _Page = scrollInfo.nPage;
                _TrackPosition = scrollInfo.nTrackPos;
                Bounds = newBounds;
            }
            else
                Visible = false;
        }

        internal static void AddRemove(ref InternalScrollBarThumb thumb, bool scrollBarVisible,
                                       InternalScrollBar scrollBar, ref SCROLLBARINFO scrollBarInfo,
                                       ref SCROLLINFO scrollInfo)
        {
            // A thumb exists only while the scroll bar is visible and the native thumb is visible
            // with a positive page; an existing thumb is kept and not registered again.
            if (scrollBarVisible && GetIsVisible(ref scrollBarInfo, ref scrollInfo))
            {
                if (thumb == null)
                {
                    thumb = new InternalScrollBarThumb(scrollBar);
                    ((IMetroControl)scrollBar.MetroParent).MessageRouter.Add(thumb);
                }
            }
            else
            {
                // Interlocked.Exchange nulls the caller's field and returns the old thumb in one
                // step; using disposes it after it leaves the router, and a null old thumb is
                // skipped by both.
                using (var oldThumb = Interlocked.Exchange(ref thumb, null))
                {
                    if (oldThumb != null) ((IMetroControl)scrollBar.MetroParent).MessageRouter.Remove(oldThumb);
                }
            }
        }

        internal static bool GetIsVisible(ref SCROLLBARINFO scrollBarInfo, ref SCROLLINFO scrollInfo)
        {
            return ScrollBarHelper.IsVisible(scrollBarInfo.ThumbState) && scrollInfo.nPage > 0;
        }

        private static bool TryCalculateBounds(Rectangle scrollableArea, Orientation orientation,
                                               ref SCROLLINFO scrollInfo,
                                               out Rectangle result)
        {
            // Result stays Rectangle.Empty and false is returned if the helper fails or the
            // orientation is neither case below, without an exception.
            var success = false;
            result = Rectangle.Empty;

            int thumbStart, thumbLength;
            if (ScrollBarHelper.TryGetThumbStartAndLength(scrollableArea, orientation, scrollInfo.nTrackPos,
                                                          scrollInfo.nMin,
                                                          scrollInfo.nMax, scrollInfo.nPage, out thumbStart,
                                                          out thumbLength))
            {
                switch (orientation)
                {
                    case Orientation.Horizontal:
                        // Horizontal thumbs span the full area height and vertical ones the full
                        // width; only position and length along the axis come from the helper.
                        result = new Rectangle(thumbStart, scrollableArea.Top, thumbLength,
                                               scrollableArea.Height);
                        success = true;
                        break;
                    case Orientation.Vertical:
                        result = new Rectangle(scrollableArea.X, thumbStart, scrollableArea.Width,
                                               thumbLength);
                        success = true;
                        break;
                }
            }
            return success;
        }

        /// <summary>
        /// Measures the thumb at its starting position by passing min as the value.
        /// </summary>
        private static bool TryGetThumbLength(Orientation orientation, int min, int max, int page,
                                              Rectangle scrollableArea, out int thumbLength)
        {
            int thumbStart;
            return TryGetThumbStartAndLength(orientation, min, min, max, page, scrollableArea, out thumbStart,
                                             out thumbLength);
        }

        /// <summary>
        /// With page fixed at 1 the length is the scale truncated, so success needs at least one
        /// pixel per unit of range.
        /// </summary>
        private static bool TryGetThumbStart(Orientation orientation, float value, int min, int max,
                                             Rectangle scrollableArea, out int thumbStart)
        {
            int thumbLength;
            return TryGetThumbStartAndLength(orientation, value, min, max, 1, scrollableArea, out thumbStart,
                                             out thumbLength);
        }

        private static bool TryGetThumbStartAndLength(Orientation orientation, float value, int min, int max,
                                                      int page, Rectangle scrollableArea, out int thumbStart,
                                                      out int thumbLength)
        {
            thumbStart = 0;
            thumbLength = 0;
            // An inverted range, a value outside min to max, a non-positive page or an empty area
            // skips the math and leaves both outputs at 0.
            if (min < max && value >= min && value <= max && page > 0 && scrollableArea.Width > 0 &&
                scrollableArea.Height > 0)
            {
                int thumbAreaSize;
                float scale, offset;
                switch (orientation)
                {
                    case Orientation.Horizontal:
                        thumbAreaSize = scrollableArea.Width;
                        // Pixels per scroll unit over max - min + 1 units: width 200, min 0 and
                        // max 99 give scale 2, so value 30 starts 60 pixels in and page 10 gives
                        // length 20.
                        scale = thumbAreaSize/((float)(max - min + 1));
                        offset = (value - min)*scale;
                        thumbStart = scrollableArea.X + (int)(offset + 0.5f);
                        thumbLength = (int)(page * scale);
                        break;
                    case Orientation.Vertical:
                        thumbAreaSize = scrollableArea.Height;
                        scale = thumbAreaSize/((float)(max - min + 1));
                        offset = (value - min)*scale;
                        thumbStart = scrollableArea.Y + (int)(offset + 0.5f);
                        thumbLength = (int)(page * scale);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // Success is judged by a positive length, so a page too small for one pixel also
            // fails.
            return thumbLength > 0;
        }

        private static bool TryGetValue(Orientation orientation, int thumbStart, int min, int max, int page,
                                        Rectangle scrollableArea, out float value)
        {
            // NaN marks failure and survives when the guard fails or the start lies outside the
            // area.
            value = float.NaN;
            if (min < max && page > 0 && scrollableArea.Width > 0 && scrollableArea.Height > 0)
            {
                int thumbAreaSize;
                float scale, offset;
                switch (orientation)
                {
                    case Orientation.Horizontal:
                        // Both ends are inclusive, so a start equal to Right is still mapped.
                        if (thumbStart >= scrollableArea.X && thumbStart <= scrollableArea.Right)
                        {
                            thumbAreaSize = scrollableArea.Width;
                            // The inverse of the bounds scale, in units per pixel: (max - min + 1)
                            // / width. Page only takes part in the guard.
                            scale = (max - min + 1)/((float)thumbAreaSize);
                            offset = (thumbStart - scrollableArea.X)*scale;
                            value = min + offset;
                        }
                        break;
                    case Orientation.Vertical:
                        if (thumbStart >= scrollableArea.Y && thumbStart <= scrollableArea.Bottom)
                        {
                            thumbAreaSize = scrollableArea.Height;
                            scale = (max - min + 1)/((float)thumbAreaSize);
                            offset = (thumbStart - scrollableArea.Y)*scale;
                            value = min + offset;
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return !float.IsNaN(value);
        }

        internal static void Update(InternalScrollBar scrollBar, Rectangle scrollableArea, ref SCROLLBARINFO scrollBarInfo,
                                    ref SCROLLINFO scrollInfo, ref InternalScrollBarThumb thumb)
        {
            // Only an existing thumb is refreshed; creation happens in AddRemove.
            if (thumb != null)
            {
                thumb.Update(scrollableArea, ref scrollBarInfo, ref scrollInfo);
                // A thumb hidden by the instance Update could not get bounds, so it is released
                // the same way as in AddRemove.
                if (!thumb.Visible)
                {
                    using (var oldThumb = Interlocked.Exchange(ref thumb, null))
                    {
                        if (oldThumb != null) ((IMetroControl)scrollBar.MetroParent).MessageRouter.Remove(oldThumb);
                    }
                }
            }
        }
    }
}
