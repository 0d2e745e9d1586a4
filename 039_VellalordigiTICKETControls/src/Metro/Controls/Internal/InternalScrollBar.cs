/*
 * Mirrors a native Windows scroll bar, either one bar of a window or a standalone scroll bar
 * control, as a Metro component that reads the bar's range, position and geometry and lays out its
 * own line buttons, pages and thumb. Native state is read lazily: any getter that needs it calls
 * EnsureScrollBarInfo, which reads both the scroll bar info and the scroll info once and caches
 * them until InvalidateScrollBarInfo or a parent resize clears the cache. Layout sets this bar's
 * bounds directly through the base class, sizing the thickness from its parts and shortening its
 * length by the other bar of the same parent. The public bounds, visibility and enabled setters
 * throw, because all of these follow the native state.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Native;
    using System.Threading;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>
    /// Represents a <see cref="MetroScrollBar"/> internally.
    /// </summary>
    [MetroStyleName("*.$")]
    internal class InternalScrollBar : MetroComponentBase, IMetroScrollBar, IMetroStyleTypeAlias
    {
        #region Constants/Statics
        /// <summary>
        /// States of _GotScrollBarInfo: none (cache empty), working (a read is running) and done
        /// (cache filled); they move only through Interlocked calls.
        /// </summary>
        private const Int32 STATE_DONE = 2;
        private const Int32 STATE_NONE = 0;
        private const Int32 STATE_WORKING = 1;

        /// <summary>
        /// Places the bar along the bottom or right edge of the parent's background container after
        /// removing the bar's margin, stopping short of the other bar. Example: padded area
        /// (0,0)-(200,100), thickness 17, vertical bar of width 17 with zero margin; a horizontal
        /// bar gets LTRB (0,83,183,100).
        /// </summary>
        private static Rectangle CalculateBounds(IMetroScrollBar scrollBar, Int32 thickness)
        {
            var parentBounds = scrollBar.MetroParent.GetBounds(MetroBoundsPortion.BackgroundContainer);
            var parentPadding = parentBounds.Deflate(scrollBar.Margin);

            IMetroScrollBar otherScrollBar;
            // With no other bar the length is not shortened, so the offset below becomes 0.
            if (!TryGetOtherScrollBar(scrollBar, out otherScrollBar))
                otherScrollBar = null;

            switch (scrollBar.Orientation)
            {
                case Orientation.Horizontal:
                    var thicknessOrHeightOfOther = otherScrollBar != null ? (otherScrollBar.Width + otherScrollBar.Margin.Horizontal) : 0;
                    return Rectangle.FromLTRB(parentPadding.X, parentPadding.Bottom - thickness, parentPadding.Right - thicknessOrHeightOfOther, parentPadding.Bottom);
                case Orientation.Vertical:
                    thicknessOrHeightOfOther = otherScrollBar != null ? (otherScrollBar.Height + otherScrollBar.Margin.Vertical) : 0;
                    return Rectangle.FromLTRB(parentPadding.Right - thickness, parentPadding.Y, parentPadding.Right, parentPadding.Bottom - thicknessOrHeightOfOther);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static Boolean TryCalculateThickness(Orientation orientation,
                                                     Padding borderThickness,
                                                     Padding padding,
                                                     [CanBeNull] InternalScrollBarLine lineDecrease,
                                                     [CanBeNull] InternalScrollBarPage pageDecrease,
                                                     [CanBeNull] InternalScrollBarThumb thumb,
                                                     [CanBeNull] InternalScrollBarPage pageIncrease,
                                                     [CanBeNull] InternalScrollBarLine lineIncrease,
                                                     out Int32 result)
        {
            result = Int32.MinValue;
            switch (orientation)
            {
                case Orientation.Horizontal:
                    if (lineDecrease != null)
                        result = Math.Max(result, lineDecrease.GetPreferredSize(Size.Empty).Height + lineDecrease.Margin.Vertical);
                    if (pageDecrease != null)
                        result = Math.Max(result, pageDecrease.GetPreferredSize(Size.Empty).Height + pageDecrease.Margin.Vertical);
                    if (thumb != null)
                        result = Math.Max(result, thumb.GetPreferredSize(Size.Empty).Height + thumb.Margin.Vertical);
                    if (pageIncrease != null)
                        result = Math.Max(result, pageIncrease.GetPreferredSize(Size.Empty).Height + pageIncrease.Margin.Vertical);
                    if (lineIncrease != null)
                        result = Math.Max(result, lineIncrease.GetPreferredSize(Size.Empty).Height + lineIncrease.Margin.Vertical);
                    // The border and padding are added only once a part was measured, so the
                    // sentinel never gets shifted off Int32.MinValue.
                    if (result > Int32.MinValue)
                        result += borderThickness.Vertical + padding.Vertical;
                    break;
                case Orientation.Vertical:
                    if (lineDecrease != null)
                        result = Math.Max(result, lineDecrease.GetPreferredSize(Size.Empty).Width + lineDecrease.Margin.Horizontal);
                    if (pageDecrease != null)
                        result = Math.Max(result, pageDecrease.GetPreferredSize(Size.Empty).Width + pageDecrease.Margin.Horizontal);
                    if (thumb != null)
                        result = Math.Max(result, thumb.GetPreferredSize(Size.Empty).Width + thumb.Margin.Horizontal);
                    if (pageIncrease != null)
                        result = Math.Max(result, pageIncrease.GetPreferredSize(Size.Empty).Width + pageIncrease.Margin.Horizontal);
                    if (lineIncrease != null)
                        result = Math.Max(result, lineIncrease.GetPreferredSize(Size.Empty).Width + lineIncrease.Margin.Horizontal);
                    if (result > Int32.MinValue)
                        result += borderThickness.Horizontal + padding.Horizontal;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("orientation", orientation, null);
            }
            return result > Int32.MinValue;
        }

        /// <summary>
        /// Looks for the owner among the parent's child renderers, and only if it isn't there,
        /// among the parent's non-client renderers; any other scroll bar in the same list becomes
        /// the result. If the owner is found in neither list, no result is given even when other
        /// bars were seen.
        /// </summary>
        private static Boolean TryGetOtherScrollBar(IMetroScrollBar owner, out IMetroScrollBar result)
        {
            result = null;
            var metroParent = owner.MetroParent;
            IMetroScrollBar otherScrollBar = null;
            var metOwner = false;
            foreach (var scrollBar in ((IMetroRendered)metroParent).ChildRenderers.OfType<IMetroScrollBar>())
                if (ReferenceEquals(scrollBar, owner))
                    metOwner = true;
                else
                    otherScrollBar = scrollBar;
            if (!metOwner)
            {
                var metroNcParent = metroParent as IMetroNcComponent;
                if (metroNcParent != null)
                    foreach (var scrollBar in metroNcParent.ChildNcRenderers.OfType<IMetroScrollBar>())
                        if (ReferenceEquals(scrollBar, owner))
                            metOwner = true;
                        else
                            otherScrollBar = scrollBar;
            }
            if (metOwner)
                result = otherScrollBar;
            return result != null;
        }

        #endregion

        #region Fields
        /// <summary>
        /// Backing delegate of Scroll; add and remove swap it with compare-and-exchange.
        /// </summary>
        private ScrollEventHandler ScrollEvent;
        private MetroRangeFlowDirection _FlowDirection;
        /// <summary>
        /// Holds one of the STATE_ constants and is read and written only through Interlocked
        /// calls.
        /// </summary>
        private Int32 _GotScrollBarInfo;
        private Boolean _HighlightOnWheel;
        private InternalScrollBarLine _LineDecrease;
        private InternalScrollBarLine _LineIncrease;
        /// <summary>
        /// _Max, _Min, _Page, _Position and _TrackPosition cache nMax, nMin, nPage, nPos and
        /// nTrackPos from the last scroll info read.
        /// </summary>
        private Int32 _Max;
        private Int32 _Min;
        private Orientation _Orientation;
        private Int32 _Page;
        private InternalScrollBarPage _PageDecrease;
        private InternalScrollBarPage _PageIncrease;
        private Int32 _Position;
        /// <summary>
        /// Selects the native bar (a window's horizontal or vertical bar, or a control) passed to
        /// every native call; it is never SB.BOTH.
        /// </summary>
        private SB _ScrollBarFlag;
        /// <summary>
        /// Zero whenever the bar is hidden or has no measurable part.
        /// </summary>
        private Int32 _Thickness;
        private InternalScrollBarThumb _Thumb;
        private Int32 _TrackPosition;

        private Boolean isRichEdit;
        
        #endregion

        #region Events
        /// <summary>
        /// Occurs when the scroll box has moved.
        /// </summary>
        public event ScrollEventHandler Scroll
        {
            add
            {
                // Lock-free add: builds the combined delegate and retries if another thread
                // replaced the field between the read and the exchange, so no subscription is
                // lost.
                var oldValue = ScrollEvent;
                ScrollEventHandler comparand, value2;
                do
                {
                    comparand = oldValue;
                    value2 = (ScrollEventHandler)Delegate.Combine(comparand, value);
                    oldValue = Interlocked.CompareExchange(ref ScrollEvent, value2, comparand);
                }
                while (oldValue != comparand);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove.
                var oldValue = ScrollEvent;
                ScrollEventHandler comparand, value2;
                do
                {
                    comparand = oldValue;
                    value2 = (ScrollEventHandler)Delegate.Remove(comparand, value);
                    oldValue = Interlocked.CompareExchange(ref ScrollEvent, value2, comparand);
                }
                while (oldValue != comparand);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Yields only visible parts, in the order pages, thumb, lines; TryGetChildComponent takes
        /// the first part in this order whose bounds hold the point.
        /// </summary>
        internal override IEnumerable<IMetroComponent> ChildRenderers
        {
            get
            {
                var pageDecrease = _PageDecrease;
                if (pageDecrease != null && pageDecrease.Visible)
                    yield return pageDecrease;
                var pageIncrease = _PageIncrease;
                if (pageIncrease != null && pageIncrease.Visible)
                    yield return pageIncrease;
                var thumb = _Thumb;
                if (thumb != null && thumb.Visible)
                    yield return thumb;
                var lineDecrease = _LineDecrease;
                if (lineDecrease != null && lineDecrease.Visible)
                    yield return lineDecrease;
                var lineIncrease = _LineIncrease;
                if (lineIncrease != null && lineIncrease.Visible)
                    yield return lineIncrease;
            }
        }

        /// <summary>
        /// The native window that owns the bar; it throws when the owning handle can't be obtained,
        /// and every native call in this class goes through it.
        /// </summary>
        internal IntPtr Handle
        {
            get
            {
                IntPtr result;
                if (!TryGetOwningHandle(out result))
                    throw new InvalidOperationException();
                return result;
            }
        }

        internal Boolean IsRichEdit { get=> isRichEdit; private set => isRichEdit = value; }

        /// <summary>
        /// Fixed step of one unit, returned as SmallChange.
        /// </summary>
        private Int32 Line
        {
            get { return 1; }
        }

        internal IMetroNcScrollableComponent MetroParent
        {
            get { return (IMetroNcScrollableComponent)base.MetroParent; }
        }

        /// <summary>
        /// Reading fills the cache first. Setting the same value returns without a native call; a
        /// value outside the cached nMin..nMax throws before anything is sent to the window.
        /// </summary>
        internal Int32 Position
        {
            get
            {
                EnsureScrollBarInfo();
                return _Position;
            }
            set
            {
                EnsureScrollBarInfo();
                if (_Position == value) return;
                if (value > _Max) throw new ArgumentOutOfRangeException("value");
                if (value < _Min) throw new ArgumentOutOfRangeException("value");
                ScrollBarHelper.SetScrollBarPosition(Handle, _ScrollBarFlag, value);
                _Position = value;
            }
        }

        internal override IMetroRenderer Renderer
        {
            get { return MetroScrollBarRenderer.Default; }
        }

        /// <summary>
        /// Same checks as Position, but the helper call is given both track and position, and only
        /// the cached track position is updated here.
        /// </summary>
        internal Int32 TrackPosition
        {
            get
            {
                EnsureScrollBarInfo();
                return _TrackPosition;
            }
            set
            {
                EnsureScrollBarInfo();
                if (_TrackPosition == value) return;
                if (value > _Max) throw new ArgumentOutOfRangeException("value");
                if (value < _Min) throw new ArgumentOutOfRangeException("value");
                ScrollBarHelper.SetScrollBarTrackAndPosition(Handle, _ScrollBarFlag, value);
                _TrackPosition = value;
            }
        }
        #endregion

        #region Initialization
        public InternalScrollBar(IMetroNcScrollableComponent owner, SB scrollBarFlag)
            : base(owner)
        {
            // One instance mirrors exactly one bar, so the flag that addresses both bars at once
            // is rejected.
            if (scrollBarFlag == SB.BOTH) throw new ArgumentOutOfRangeException("scrollBarFlag");
            _ScrollBarFlag = scrollBarFlag;

            InitializeComponent();
        }

        #region Overrides of MetroComponentBase
        /// <summary>
        /// Enabled and Visible are set only through base, from the native state in
        /// OnGotScrollBarInfo; setting them from outside throws.
        /// </summary>
        public override Boolean Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override Boolean Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// The thumb is added or removed before the pages because the page call takes the current
        /// _Thumb.
        /// </summary>
        private void AddRemoveChildComponents(Boolean isVisible, ref SCROLLBARINFO scrollBarInfo, ref SCROLLINFO scrollInfo)
        {
            InternalScrollBarLine.AddRemove(ref _LineDecrease, ref _LineIncrease, isVisible, this, ref scrollBarInfo);
            InternalScrollBarThumb.AddRemove(ref _Thumb, isVisible, this, ref scrollBarInfo, ref scrollInfo);
            InternalScrollBarPage.AddRemove(ref _PageDecrease, ref _PageIncrease, this, _Thumb, isVisible, ref scrollBarInfo, ref scrollInfo);
        }

        /// <summary>
        /// Only the caller that moves the state from none to working reads the native info; done
        /// leaves the cache untouched. A nested call during the read (the state is still working)
        /// throws LockRecursionException. The finally marks the state done even when the read
        /// throws, so the next call doesn't throw recursion, and the cached fields keep their
        /// earlier values.
        /// </summary>
        private void EnsureScrollBarInfo()
        {
            switch (Interlocked.CompareExchange(ref _GotScrollBarInfo, STATE_WORKING, STATE_NONE))
            {
                case STATE_NONE:
                    SCROLLBARINFO scrollBarInfo;
                    SCROLLINFO scrollInfo = default(SCROLLINFO);
                    // Style validation stays suspended while the native info is read and the
                    // layout is built, and is resumed in the finally.
                    Style.SuspendValidation();
                    try
                    {
                        if (!ScrollBarHelper.TryGetScrollBarInfo(Handle, _ScrollBarFlag, out scrollBarInfo))
                            throw new InvalidOperationException();
                        // SIF.ALL asks for range, page, position and track position together,
                        // which fill every cached range field.
                        if (!Win32.TryGetScrollInfo(Handle, _ScrollBarFlag, SIF.ALL, out scrollInfo))
                            throw new InvalidOperationException();
                        OnGotScrollBarInfo(ref scrollBarInfo, ref scrollInfo);
                    }
                    finally
                    {
                        Interlocked.Exchange(ref _GotScrollBarInfo, STATE_DONE);
                        Style.ResumeValidation();
                    }
                    break;
                case STATE_WORKING:
                    throw new LockRecursionException();
            }
        }

        /// <summary>
        /// Bounds are set by the lazy layout, so the cache is filled before the base returns them.
        /// </summary>
        protected override void GetBoundsCore(out Int32 x, out Int32 y, out Int32 width, out Int32 height, BoundsSpecified parts)
        {
            EnsureScrollBarInfo();
            base.GetBoundsCore(out x, out y, out width, out height, parts);
        }

        internal Int32 GetThickness()
        {
            EnsureScrollBarInfo();
            return _Thickness;
        }

        #region Event Handling
        /// <summary>
        /// Orientation and the rich-edit check are read once from the window here and never
        /// refreshed. The parent must be a Control so a resize can clear the cached info.
        /// </summary>
        private void InitializeComponent()
        {
            _Orientation = ScrollBarHelper.GetOrientation(Handle, _ScrollBarFlag);
            IsRichEdit = ScrollBarHelper.GetIsRichEdit(Handle);
            var owner = MetroParent as Control;
            if (owner == null) throw new InvalidOperationException();
            owner.SizeChanged += OnParentSizeChanged;
        }

        /// <summary>
        /// Repaints the whole bar, borders included.
        /// </summary>
        protected override void InvalidateCore()
        {
            InvalidateCore(GetBounds(MetroBoundsPortion.Borders));
        }

        /// <summary>
        /// A scroll bar control gets the rectangle invalidated with erase; a window's own bar lives
        /// in the non-client frame, so the frame is redrawn with SWP.DRAWFRAME without moving,
        /// sizing, activating or reordering, and the rectangle isn't used in that branch.
        /// </summary>
        protected override void InvalidateCore(Rectangle r)
        {
            if (_ScrollBarFlag == SB.CTL)
                Win32.InvalidateRect(Handle, r,true);
            else
                Win32.SetWindowPos(Handle, HWND.NULL, 0, 0, 0, 0, SWP.DRAWFRAME | SWP.NOMOVE | SWP.NOACTIVATE | SWP.NOSIZE | SWP.NOZORDER);
        }

        /// <summary>
        /// Moves done back to none so the next getter reads again; when the state is none this does
        /// nothing, and clearing during a running read throws.
        /// </summary>
        internal void InvalidateScrollBarInfo()
        {
            switch (Interlocked.CompareExchange(ref _GotScrollBarInfo, STATE_NONE, STATE_DONE))
            {
                case STATE_DONE:
                    break;
                case STATE_WORKING:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// LineDecrease, LineIncrease, PageDecrease and PageIncrease only pass the request to the
        /// native bar; the cache is not touched.
        /// </summary>
        internal void LineDecrease()
        {
            ScrollBarHelper.LineDecrease(Handle, _ScrollBarFlag);
        }

        internal void LineIncrease()
        {
            ScrollBarHelper.LineIncrease(Handle, _ScrollBarFlag);
        }

        protected virtual void OnFlowDirectionChanged()
        {
        }

        private void OnGotScrollBarInfo(ref SCROLLBARINFO scrollBarInfo, ref SCROLLINFO scrollInfo)
        {
            // Both the track position and nPos are cached; Value reads the track position, so it
            // follows the thumb while it is dragged.
            _TrackPosition = scrollInfo.nTrackPos;
            // nPos is the settled position, which Position returns and sets.
            _Position = scrollInfo.nPos;
            _Min = scrollInfo.nMin;
            _Max = scrollInfo.nMax;
            _Page = scrollInfo.nPage;

            // From here on the bar's own visibility comes from the native state bits, not from any
            // setter.
            var isVisible = ScrollBarHelper.IsVisible(scrollBarInfo.ScrollBarState);

            // Parts are created or dropped before thickness is measured, so the measurement sees
            // exactly the parts that now exist.
            AddRemoveChildComponents(isVisible, ref scrollBarInfo, ref scrollInfo);

            // Reset first so a hidden bar, or one with no measurable part, reports thickness 0.
            _Thickness = 0;
            if (isVisible)
            {
                Int32 thickness;
                if (TryCalculateThickness(Orientation, CurrentBorderThickness, Padding, _LineDecrease, _PageDecrease, _Thumb, _PageIncrease, _LineIncrease, out thickness))
                {
                    _Thickness = thickness;
                    // A bar counts as enabled only if the native state says so and the page size
                    // is positive; a page of 0 disables it.
                    base.Enabled = ScrollBarHelper.IsEnabled(scrollBarInfo.ScrollBarState) && _Page > 0;
                    base.Visible = true;
                    // The first pass sets only the dimension across the bar to the thickness; the
                    // second pass sets position and length from CalculateBounds; each call names
                    // only the parts it sets.
                    switch (Orientation)
                    {
                        case Orientation.Horizontal:
                            base.SetBoundsCore(0, 0, 0, thickness, BoundsSpecified.Height);
                            break;
                        case Orientation.Vertical:
                            base.SetBoundsCore(0, 0, thickness, 0, BoundsSpecified.Width);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    var backgroundContainerDivider = CalculateBounds(this, thickness);
                    switch (Orientation)
                    {
                        case Orientation.Horizontal:
                            base.SetBoundsCore(backgroundContainerDivider.X, backgroundContainerDivider.Y, backgroundContainerDivider.Width, 0, BoundsSpecified.Width | BoundsSpecified.X | BoundsSpecified.Y);
                            break;
                        case Orientation.Vertical:
                            base.SetBoundsCore(backgroundContainerDivider.X, backgroundContainerDivider.Y, 0, backgroundContainerDivider.Height, BoundsSpecified.Height | BoundsSpecified.X | BoundsSpecified.Y);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    // Parts are laid out in the bar's own coordinates, origin at zero, inside its
                    // border and padding. Example: vertical bar 17x83 with border 1 and no padding
                    // gives (1,1,15,81).
                    var scrollBarPortionBounds = new Rectangle(Point.Empty, backgroundContainerDivider.Size).Deflate(CurrentBorderThickness + Padding);

                    // The line buttons are placed first; the rectangle they return is the area
                    // handed to the thumb and then the pages.
                    var bounds = InternalScrollBarLine.Update(ref _LineDecrease, ref _LineIncrease, this, scrollBarPortionBounds, ref scrollBarInfo, ref scrollInfo);

                    InternalScrollBarThumb.Update(this, bounds, ref scrollBarInfo, ref scrollInfo, ref _Thumb);
                    InternalScrollBarPage.Update(this, _Thumb, bounds, ref scrollBarInfo, ref scrollInfo, ref _PageDecrease, ref _PageIncrease);
                }
                else
                {
                    // Native state says visible but no part could be measured: the bar is hidden
                    // and its parts are removed.
                    base.Visible = false;
                    base.Enabled = false;
                    AddRemoveChildComponents(false, ref scrollBarInfo, ref scrollInfo);
                }
            }
            else
            {
                base.Visible = false;
                base.Enabled = false;
            }
        }

        protected virtual void OnHighlightOnWheelChanged()
        {
        }

        /// <summary>
        /// Only marks the cache stale; the new layout is computed on the next read.
        /// </summary>
        private void OnParentSizeChanged(Object sender, EventArgs e)
        {
            InvalidateScrollBarInfo();
        }

        protected virtual void OnScroll([CanBeNull] ScrollEventArgs e)
        {
            // Copies the delegate first so a remove on another thread between the null check and
            // the call can't null it.
            var scrollEvent = ScrollEvent;
            if (scrollEvent != null)
                scrollEvent(this, e);
        }

        /// <summary>
        /// A bar that becomes visible re-reads its native state at once rather than waiting for a
        /// getter.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            if (Visible)
                RefreshScrollBarInfo();
            base.OnVisibleChanged();
        }
        #endregion

        internal void PageDecrease()
        {
            ScrollBarHelper.PageDecrease(Handle, _ScrollBarFlag);
        }

        internal void PageIncrease()
        {
            ScrollBarHelper.PageIncrease(Handle, _ScrollBarFlag);
        }

        /// <summary>
        /// Forces a re-read now: clears the cache, then fills it.
        /// </summary>
        internal void RefreshScrollBarInfo()
        {
            InvalidateScrollBarInfo();
            EnsureScrollBarInfo();
        }
        /// <summary>
        /// The owning window must be enabled; the value is then range-checked and sent by the
        /// TrackPosition setter.
        /// </summary>
        public void ScrollTo(Int32 value)
        {
            if (!Win32.IsWindowEnabled(Handle))
                throw new InvalidOperationException();
            TrackPosition = value;
        }


        #region Overrides of MetroComponentBase
        /// <summary>
        /// Bounds come only from the native layout, so outside callers can't set them.
        /// </summary>
        protected override void SetBoundsCore(Int32 x, Int32 y, Int32 width, Int32 height, BoundsSpecified parts)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Overrides of MetroMessageRelay
        /// <summary>
        /// The point is in the parent's coordinates and is moved into the bar's own coordinates,
        /// where the parts are placed. Example: bar at (183,0), point (190,40) becomes (7,40). A
        /// hidden bar, or a point outside it, yields false.
        /// </summary>
        public Boolean TryGetChildComponent(Point value, out IRelayMouse result)
        {
            result = null;
            if (Visible)
            {
                var bounds = Bounds;
                var locatedWithinBounds = bounds.Contains(value);
                if (locatedWithinBounds)
                {
                    var relativePoint = new Point(value.X - Bounds.X, value.Y - Bounds.Y);
                    result = ChildRenderers.OfType<IRelayMouse>().FirstOrDefault(x => x.Bounds.Contains(relativePoint));
                }
            }
            return result != null;
        }
        #endregion

        #region Overrides of Object
        ~InternalScrollBar()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// False whenever there is no thumb, as after the parts were removed for a hidden bar.
        /// </summary>
        internal Boolean TryGetThumb(out InternalScrollBarThumb result)
        {
            result = _Thumb;
            return result != null;
        }

        #region Implementation of IMetroRangedValue
        /// <summary>
        /// Only stored; a change calls the empty virtual hook and doesn't touch the native bar.
        /// </summary>
        public MetroRangeFlowDirection FlowDirection
        {
            get { return _FlowDirection; }
            set
            {
                if (_FlowDirection == value) return;
                _FlowDirection = value;
                OnFlowDirectionChanged();
            }
        }

        /// <summary>
        /// The large step is the cached native page size.
        /// </summary>
        Int32 IMetroRangedValue.LargeChange
        {
            get
            {
                EnsureScrollBarInfo();
                return _Page;
            }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Computed by the helper from the rich-edit flag, the cached nMax and the page size rather
        /// than being nMax itself.
        /// </summary>
        public Int32 Maximum
        {
            get
            {
                EnsureScrollBarInfo();
                return ScrollBarHelper.GetMaximum(IsRichEdit, _Max, _Page);
            }
            set { throw new NotSupportedException(); }
        }

        Int32 IMetroRangedValue.Minimum
        {
            get
            {
                EnsureScrollBarInfo();
                return _Min;
            }
            set { throw new NotSupportedException(); }
        }

        Int32 IMetroRangedValue.SmallChange
        {
            get { return Line; }
            set { throw new NotSupportedException(); }
        }

        Int32 IMetroRangedValue.Value
        {
            get { return TrackPosition; }
            set { TrackPosition = value; }
        }
        #endregion

        #region Implementation of IMetroScrollBar
        /// <summary>
        /// Fixed at construction from the native bar; setting it throws.
        /// </summary>
        public Orientation Orientation
        {
            get { return _Orientation; }
            set { throw new NotSupportedException(); }
        }

        public Boolean HighlightOnWheel
        {
            get { return _HighlightOnWheel; }
            set
            {
                if (_HighlightOnWheel == value)
                    return;
                _HighlightOnWheel = value;
                OnHighlightOnWheelChanged();
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Horizontal bars take the style type of MetroHScrollBar, vertical ones that of
        /// MetroVScrollBar.
        /// </summary>
        public Type StyleTypeAlias
        {
            get { return Orientation == Orientation.Horizontal ? typeof(MetroHScrollBar) : typeof(MetroVScrollBar); }
        }

        #region Destructor
        /// <summary>
        /// Each part field is swapped to null before its old value is disposed, so a second Dispose
        /// finds null fields and disposes nothing twice; a using on null does nothing.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                using (Interlocked.Exchange(ref _LineDecrease, null))
                {
                }
                using (Interlocked.Exchange(ref _PageDecrease, null))
                {
                }
                using (Interlocked.Exchange(ref _Thumb, null))
                {
                }
                using (Interlocked.Exchange(ref _PageIncrease, null))
                {
                }
                using (Interlocked.Exchange(ref _LineIncrease, null))
                {
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
