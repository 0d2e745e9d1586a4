/*
 * Tracks the horizontal and vertical scroll bars of a Metro control window and fits them into its
 * non-client layout. TryGetScrollBar is the hub: it asks Win32 whether a bar is currently shown,
 * creates an InternalScrollBar the first time it is seen, and disposes and forgets it once it is
 * hidden. ScrollBarsPadding, enumeration, hit testing and the reflected OCM.COMMAND scroll
 * notifications all go through it. The non-client size calculation subtracts the resulting bar
 * thicknesses together with the owner's border and padding.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Native;
    using System.Threading;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;

    #endregion

    /// <summary>
    ///   포함된 스크롤 바 목록을 나타내는 클래스.
    /// </summary>
    internal class InternalScrollBars : RenderOnNcPaintFilter, IMessageNotifier, IDisposable, IEnumerable<InternalScrollBar>
    {
        /// <summary>
        /// Cached bar wrappers: null until TryGetScrollBar finds that bar visible, then cleared and
        /// disposed when it is found hidden or when this object is disposed.
        /// </summary>
        private InternalScrollBar _HorizontalScrollBar;
        private InternalScrollBar _VerticalScrollBar;

        /// <summary>
        ///   Gets the size of the borders of the control's scroll bars.
        /// </summary>
        public Padding ScrollBarsPadding
        {
            get
            {
                // A horizontal bar takes the bottom edge and a vertical bar the right edge, and
                // missing sides stay 0; for example, only a 17-pixel vertical bar gives left 0,
                // top 0, right 17, bottom 0.
                var result = new Padding();

                if (Visible)
                {
                    InternalScrollBar scrollBar;

                    // 수평
                    if (TryGetScrollBar(Orientation.Horizontal, out scrollBar))
                    {
                        result.Bottom = scrollBar.GetThickness();
                    }

                    // 수직
                    if (TryGetScrollBar(Orientation.Vertical, out scrollBar))
                    {
                        result.Right = scrollBar.GetThickness();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// False makes TryGetScrollBar report no bars, disposing any cached ones, and makes
        /// ScrollBarsPadding zero.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        ///   Initializes a new instance of the <see cref="InternalScrollBars"/> class.
        /// </summary>
        public InternalScrollBars()
            : this(null)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="InternalScrollBars"/> class.
        /// </summary>
        public InternalScrollBars(IEnumerable<int> messageIds)
            : base(ConcatMessageIds(messageIds, (int)OCM.COMMAND, (int)WM.GETDLGCODE, (int)WM.IME_NOTIFY))
        {
            // Bars count by default; the id list adds OCM.COMMAND, WM.GETDLGCODE and WM.IME_NOTIFY
            // to the caller's ids, and the base appends the non-client ids it relays.
            Visible = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Yields the vertical bar, then the horizontal one, skipping hidden ones; each step calls
        /// TryGetScrollBar, so enumerating can create or dispose bars.
        /// </summary>
        public IEnumerator<InternalScrollBar> GetEnumerator()
        {
            InternalScrollBar item;
            if (TryGetScrollBar(Orientation.Vertical, out item))
            {
                yield return item;
            }

            if (TryGetScrollBar(Orientation.Horizontal, out item))
            {
                yield return item;
            }
        }

        void IMessageNotifier.Notify(ref Message m)
        {
            Notify(ref m);
        }

        /// <summary>
        ///   Invalidates the scroll bars.
        /// </summary>
        public void Invalidate()
        {
            // Reads the cached fields directly, so it never creates or disposes a bar and only
            // repaints bars already known.
            if (_HorizontalScrollBar != null)
            {
                _HorizontalScrollBar.Invalidate();
            }

            if (_VerticalScrollBar != null)
            {
                _VerticalScrollBar.Invalidate();
            }
        }

        /// <summary>
        ///   Sends a message to a collection of listeners.
        /// </summary>
        /// <param name="m">
        ///   A <see cref="Message"/>.
        /// </param>
        protected virtual void Notify(ref Message m)
        {
            // Only OCM.COMMAND and WM.GETDLGCODE are dispatched; other registered ids pass with no
            // action.
            switch (m.Msg)
            {
                case (int)OCM.COMMAND: // WinForms가 문서화하지 않은 윈도우 메시지.
                    OcmCommand(ref m);
                    break;
                case (int)WM.GETDLGCODE:
                    WmGetDlgCode(ref m);
                    break;
            }
        }

        private void OcmCommand(ref Message m)
        {
            // OCM.COMMAND is WM_COMMAND reflected back to the child control, so the high word of
            // wParam is the notification code and lParam is the control handle passed to the
            // handlers.
            var wParam = Win32.HIWORD(m.WParam);

            // Codes 0 and 1 are skipped here, so they never reach the default case.
            if (wParam != 0 && wParam != 1)
            {
                switch ((EN)wParam)
                {
                    case EN.SETFOCUS:
                    case EN.KILLFOCUS:
                    case EN.ERRSPACE:
                    case EN.MAXTEXT:
                    case EN.ALIGN_LTR_EC:
                    case EN.ALIGN_RTL_EC:
                        break;
                    case EN.CHANGE:
                        OnChange(m.LParam);
                        break;
                    case EN.UPDATE:
                        OnUpdate(m.LParam);
                        break;
                    case EN.HSCROLL:
                        OnHScroll(m.LParam);
                        break;
                    case EN.VSCROLL:
                        OnVScroll(m.LParam);
                        break;
                    default:
                        // Any code not listed throws ArgumentOutOfRangeException out of Notify.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private void OnChange(IntPtr hWnd)
        {
        }

        private void OnHScroll(IntPtr hWnd)
        {
            InternalScrollBar scrollBar;
            if (TryGetScrollBar(Orientation.Horizontal, out scrollBar))
            {
                // Runs only while the bar is visible; a bar found hidden is disposed by
                // TryGetScrollBar instead.
                scrollBar.RefreshScrollBarInfo();
            }
        }

        protected override Rectangle OnNcCalcSize(IntPtr hWnd,
                                                  IMetroNcComponent owner,
                                                  Rectangle value)
        {
            // Replaces the base call to the owner. Border thickness, bar thicknesses and owner
            // padding are added side by side: border 1 all round, a 17-pixel vertical bar and zero
            // padding give left 1, top 1, right 18, bottom 1.
            var barThicknesses = ScrollBarsPadding;

            // 스크롤바는 비클라이언트 영역의 윗쪽에 붙어있으므로
            // 비클라이언트 영역의 남은 크기를 계산한다.
            ShapeHelper.Deflate(ref value,
                                ((IMetroRendered)owner).CurrentBorderThickness + barThicknesses + owner.Padding);

            return value;
        }

        protected override HT OnNcHitTest(IntPtr hWnd,
                                          IMetroNcComponent owner,
                                          Point pt)
        {
            // Tested from the outside in: outside Borders is NOWHERE, outside BackgroundContainer
            // is BORDER, the ring outside Background is checked for bars, and inside Background is
            // CLIENT.
            if (!owner.GetBounds(MetroBoundsPortion.Borders)
                      .Contains(pt))
            {
                return HT.NOWHERE;
            }

            // 배경이 아닌 곳
            if (!owner.GetBounds(MetroBoundsPortion.BackgroundContainer)
                      .Contains(pt))
            {
                return HT.BORDER;
            }

            // 배경이 아닌 곳
            if (!owner.GetBounds(MetroBoundsPortion.Background)
                      .Contains(pt))
            {
                InternalScrollBar scrollBar;

                // The horizontal bar is tested first, so a point in both bounds gives HSCROLL; a
                // point in the ring but in neither bar gives NOWHERE.
                if (TryGetScrollBar(Orientation.Horizontal, out scrollBar) && scrollBar.Bounds.Contains(pt))
                {
                    return HT.HSCROLL;
                }

                if (TryGetScrollBar(Orientation.Vertical, out scrollBar) && scrollBar.Bounds.Contains(pt))
                {
                    return HT.VSCROLL;
                }

                return HT.NOWHERE;
            }

            return HT.CLIENT;
        }

        private void OnUpdate(IntPtr hWnd)
        {
        }

        private void OnVScroll(IntPtr hWnd)
        {
            InternalScrollBar scrollBar;
            if (TryGetScrollBar(Orientation.Vertical, out scrollBar))
            {
                scrollBar.RefreshScrollBarInfo();
            }
        }

        /// <summary>
        ///   스크롤 바를 가져온다.
        /// </summary>
        internal bool TryGetScrollBar(Orientation orientation,
                                      out InternalScrollBar result)
        {
            var scrollBarInfo = new SCROLLBARINFO();
            var scrollBar = orientation == Orientation.Horizontal ? _HorizontalScrollBar : _VerticalScrollBar;
            var scrollBarVisible = false;
            result = null;

            IMetroNcScrollableComponent owner;
            // With no Metro component registered for Handle, nothing is queried, the cached bar is
            // left as is, and false is returned.
            if (MetroComponent.TryGetFromHandle(Handle, out owner))
            {
                // Visible only if the Visible flag is set, the owner's handle exists, Win32
                // returns info for OBJID.HSCROLL or OBJID.VSCROLL, and that info lacks
                // STATE_SYSTEM.INVISIBLE.
                scrollBarVisible = (Visible && owner.IsHandleCreated && Win32.TryGetScrollBarInfo(Handle, orientation == Orientation.Horizontal ? OBJID.HSCROLL : OBJID.VSCROLL, out scrollBarInfo) && !((scrollBarInfo.ScrollBarState & STATE_SYSTEM.INVISIBLE) == STATE_SYSTEM.INVISIBLE));
                if (scrollBarVisible)
                {
                    if (scrollBar == null)
                    {
                        // Created on first sight with the owner and the SB constant for the
                        // orientation, then reused on later calls.
                        scrollBar = new InternalScrollBar(owner, ToSb(orientation));
                        if (orientation == Orientation.Horizontal)
                        {
                            _HorizontalScrollBar = scrollBar;
                        }
                        else
                        {
                            _VerticalScrollBar = scrollBar;
                        }
                    }

                    result = scrollBar;
                }
                else
                {
                    if (scrollBar != null)
                    {
                        // The field is cleared before Dispose, so the cache never holds a disposed
                        // bar.
                        if (orientation == Orientation.Horizontal)
                        {
                            _HorizontalScrollBar = null;
                        }
                        else
                        {
                            _VerticalScrollBar = null;
                        }

                        scrollBar.Dispose();
                    }

                    result = null;
                }
            }

            return scrollBarVisible;
        }

        private void WmGetDlgCode(ref Message m)
        {
            if (m.LParam != IntPtr.Zero)
            {
                var msg = (Message)m.GetLParam(typeof(Message));
            }

            var result = (DLGC)(int)m.Result;
        }

        ~InternalScrollBars()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Interlocked.Exchange takes each bar out of its field atomically, so a second
                // Dispose call finds null and does not dispose the same bar twice.
                var item = Interlocked.Exchange(ref _HorizontalScrollBar, null);
                try
                {
                }
                finally
                {
                    if (item != null)
                        item.Dispose();
                }

                item = Interlocked.Exchange(ref _VerticalScrollBar, null);
                try
                {
                }
                finally
                {
                    if (item != null)
                        item.Dispose();
                }
            }
        }

        private static SB ToSb(Orientation value)
        {
            // Maps the WinForms orientation to the Win32 SB constant given to InternalScrollBar.
            return value == Orientation.Horizontal ? SB.HORZ : SB.VERT;
        }
    }
}
