/*
 * Draws and runs the tab strip of a Metro tab control by taking over the messages sent to the
 * native tab window. Notify and PreFilterMessage unpack window and TCM_* messages into On*
 * handlers, which keep a list of MetroTabHeaderItem objects along with the selected and focused
 * indexes, item size, padding and image-list state. Hit tests, item rectangles and rectangle
 * adjustment are answered in PreFilterMessage by writing the result back into the caller's lParam
 * buffer. When the items are wider than the client area, left and right glyph buttons appear and
 * move FirstVisibleIndex. The header height is recomputed from the first item whenever the tab
 * control's width changes, and items and buttons are registered with the tab control's message
 * router for as long as they live.
 */
#region Imported Types

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using static System.Math;
using static System.Native.Win32;
using static Vellalor.digiTICKET.Controls.Metro.Controls.Internal.ShapeHelper;
using static Vellalor.digiTICKET.Utilities.ExtensionMethods;

#endregion Imported Types

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("*.TabHeader")]
    partial class MetroTabHeader
        : MetroComponentBase
        , IMetroTabHeader
        , IMessageNotifier
        , IRelayThemeChanged
    {
        #region Fields

        /// <summary>
        /// Wide-character forms of the get, set and insert item messages; only these forms appear
        /// in the routed message list, so the item text arrives through these three.
        /// </summary>
        const int TCM_GETITEMW = 0x133C;
        const int TCM_SETITEMW = 0x133D;
        const int TCM_INSERTITEMW = 0x133E;
        /// <summary>
        /// The other tab messages the header handles, by their commctrl.h numbers (the Win32 layer
        /// keeps its copies private).
        /// </summary>
        const int TCM_SETIMAGELIST = 0x1303, TCM_DELETEITEM = 0x1308, TCM_DELETEALLITEMS = 0x1309, TCM_GETITEMRECT = 0x130A,
            TCM_SETCURSEL = 0x130C, TCM_HITTEST = 0x130D, TCM_ADJUSTRECT = 0x1328, TCM_SETITEMSIZE = 0x1329, TCM_REMOVEIMAGE = 0x132A,
            TCM_SETPADDING = 0x132B, TCM_SETCURFOCUS = 0x1330, TCM_SETMINTABWIDTH = 0x1331, TCM_DESELECTALL = 0x1332,
            TCM_HIGHLIGHTITEM = 0x1333, TCM_SETEXTENDEDSTYLE = 0x1334;

        /// <summary>
        /// Wrapper around the native up-down child window, found in WmParentNotify and released in
        /// WmDestroy; it stays null until such a child is created.
        /// </summary>
        private NativeUpDownControl _NativeUpDownControl;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// C# runs the base constructor first, so MetroParent is set up from the owner before
        /// InitializeComponent reads TabControl to register both scroll buttons. Items wraps the
        /// backing list for callers outside the class.
        /// </summary>
        public MetroTabHeader(IMetroTabControl owner)
            : base(owner)
        {
            _Items = new List<MetroTabHeaderItem>();
            Items = new ReadOnlyItems<MetroTabHeaderItem, IMetroTabHeaderItem>(_Items);
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised by OnCustomPaint so a handler can draw over the header.
        /// </summary>
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint;

        /// <summary>
        /// Raised by OnCustomPaintBackground only while the event arguments are not yet marked
        /// Handled.
        /// </summary>
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        #endregion Events

        #region Properties

        /// <summary>
        /// Yields only the scroll buttons that are visible, down button before up button. When
        /// every tab fits, nothing is yielded and no extra renderer is drawn.
        /// </summary>
        internal override IEnumerable<IMetroComponent> ChildRenderers
        {
            get
            {
                var downButton = DownButton;
                if (downButton.Visible)
                {
                    yield return downButton;
                }
                var upButton = UpButton;
                if (upButton.Visible)
                {
                    yield return upButton;
                }
            }
        }

        public int Count =>
            _Items.Count;

        /// <summary>
        /// Created on first read through EnsureDownButton. This is the left-arrow button that
        /// scrolls the strip back one tab per click.
        /// </summary>
        internal MetroGlyphComponent DownButton
        {
            get
            {
                EnsureDownButton();
                return _DownButton;
            }
        }

        /// <summary>
        /// The index of the first tab drawn after scrolling. The setter does nothing for an equal
        /// value, and otherwise runs OnFirstVisibleIndexChanged to relocate the items and refresh
        /// the button states. EnsureDownButtonVisible and EnsureUpButtonVisible write the field
        /// directly and so skip that handler.
        /// </summary>
        public int FirstVisibleIndex
        {
            get
            {
                return _FirstVisibleIndex;
            }
            private set
            {
                if (_FirstVisibleIndex != value)
                {
                    _FirstVisibleIndex = value;
                    OnFirstVisibleIndexChanged();
                }
            }
        }

        /// <summary>
        /// The owning native window handle. It throws InvalidOperationException when none can be
        /// obtained, so code that reads it (mouse-down focus, removal before the selection) needs a
        /// created window.
        /// </summary>
        IntPtr Handle
        {
            get
            {
                IntPtr hWnd;
                if (!TryGetOwningHandle(out hWnd))
                {
                    throw new InvalidOperationException();
                }
                return hWnd;
            }
        }

        /// <summary>
        /// Icon size of the current image list, or Size.Empty when none is set; OnHitTest uses it
        /// to tell an icon hit from a label hit.
        /// </summary>
        internal Size ImageListImageSize { get; private set; }

        public IReadOnlyList<IMetroTabHeaderItem> Items { get; private set; }

        /// <summary>
        /// The fixed tab size last received through TCM_SETITEMSIZE. ItemSizeSet becomes true at
        /// that point, and nothing in this class sets it back to false.
        /// </summary>
        internal Size ItemSize
        {
            get
            {
                return _ItemSize;
            }
        }
        Size IMetroTabHeader.ItemSize =>
            ItemSize;

        internal bool ItemSizeSet { get; private set; }

        bool IMetroTabHeader.ItemSizeSet =>
            ItemSizeSet;

        /// <summary>
        /// Tells the base class which messages to route here. Every message handled in Notify or
        /// PreFilterMessage has to be in this list.
        /// </summary>
        protected override IReadOnlyList<int> MessageIds =>
            _TabHeaderMessageIds;

        /// <summary>
        /// Set from TCM_SETMINTABWIDTH. A change invalidates every item and reruns the overflow
        /// check.
        /// </summary>
        internal int MinTabWidth
        {
            get
            {
                return _MinTabWidth;
            }
            set
            {
                if (_MinTabWidth != value)
                {
                    _MinTabWidth = value;
                    OnMinTabWidthChanged();
                }
            }
        }

        int IMetroTabHeader.MinTabWidth =>
            MinTabWidth;

        internal override IMetroRenderer Renderer =>
            (MetroTabHeaderRenderer.Default);

        /// <summary>
        /// A value of -1 means no tab is selected. The setter passes both the old and the new value
        /// on, so OnSelectedIndexChanged can clear the old item. A new value has to be -1 or a
        /// valid item index, because the handler indexes _Items with it.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _SelectedIndex;
            }
            set
            {
                if (_SelectedIndex != value)
                {
                    var oldSelectedIndex = _SelectedIndex;
                    _SelectedIndex = value;
                    OnSelectedIndexChanged(oldSelectedIndex, value);
                }
            }
        }

        /// <summary>
        /// A direct cast of MetroParent, so a parent of any other type throws InvalidCastException.
        /// </summary>
        internal MetroTabControl TabControl =>
            (MetroTabControl)MetroParent;

        IMetroTabControl IMetroTabHeader.TabControl =>
            TabControl;

        /// <summary>
        /// Padding from TCM_SETPADDING, with the horizontal value in X and the vertical value in Y.
        /// A change invalidates the items and rechecks overflow.
        /// </summary>
        internal Point TabControlPadding
        {
            get
            {
                return _TabControlPadding;
            }
            set
            {
                if (_TabControlPadding != value)
                {
                    _TabControlPadding = value;
                    OnTabControlPaddingChanged();
                }
            }
        }

        Point IMetroTabHeader.TabControlPadding =>
            TabControlPadding;

        /// <summary>
        /// Created on first read through EnsureUpButton. This is the right-arrow button that
        /// scrolls the strip forward.
        /// </summary>
        internal MetroGlyphComponent UpButton
        {
            get
            {
                EnsureUpButton();
                return _UpButton;
            }
        }

        #endregion Properties

        #region Methods

        void IMessageNotifier.Notify(ref Message m) =>
            Notify(ref m);

        /// <summary>
        /// The base handling runs first. On a mouse-down whose target is a header item, that item
        /// becomes selected and TCM_SETCURFOCUS is sent to the owning window. Scroll buttons are
        /// not header items, so the cast leaves them out here; they react through their Click
        /// events.
        /// </summary>
        internal override void InvokeMouseEvent(ref Message m, RelayedMouseEventData<IRelayMouse> relayedEventData)
        {
            base.InvokeMouseEvent(ref m, relayedEventData);
            switch (relayedEventData.EventType)
            {
                case RelayedMouseEventType.Down:
                    {
                        var item = relayedEventData.Target as IMetroTabHeaderItem;
                        if (item != null)
                        {
                            var index = item.Index;
                            SelectedIndex = index;
                            TabCtrl_SetCurFocus(Handle, index);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Sends each routed message to its handler and ignores every other message. These handlers
        /// return nothing, unlike the PreFilterMessage ones, so they only update state and the
        /// message continues on its way.
        /// </summary>
        private void Notify(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_MOUSEACTIVATE:
                    WmMouseActivate(ref m);
                    break;

                case WM_PARENTNOTIFY:
                    WmParentNotify(ref m);
                    break;

                case WM_NCHITTEST:
                    WmNcHitTest(ref m);
                    break;

                case WM_DESTROY:
                    WmDestroy(ref m);
                    break;

                case WM_ERASEBKGND:
                    WmEraseBkGrnd(ref m);
                    break;

                case WM_NCCREATE:
                    WmNcCreate(ref m);
                    break;

                case WM_SETFONT:
                    WmSetFont(ref m);
                    break;

                case WM_SIZE:
                    WmSize(ref m);
                    break;

                case TCM_SETIMAGELIST:
                    TcmSetImageList(ref m);
                    break;

                case TCM_DELETEITEM:
                    TcmDeleteItem(ref m);
                    break;

                case TCM_DELETEALLITEMS:
                    TcmDeleteAllItems(ref m);
                    break;

                case TCM_SETCURSEL:
                    TcmSetCurSel(ref m);
                    break;

                case TCM_SETITEMSIZE:
                    TcmSetItemSize(ref m);
                    break;

                case TCM_REMOVEIMAGE:
                    TcmRemoveImage(ref m);
                    break;

                case TCM_SETPADDING:
                    TcmSetPadding(ref m);
                    break;

                case TCM_SETCURFOCUS:
                    TcmSetCurFocus(ref m);
                    break;

                case TCM_SETMINTABWIDTH:
                    TcmSetMinTabWidth(ref m);
                    break;

                case TCM_DESELECTALL:
                    TcmDeselectAll(ref m);
                    break;

                case TCM_HIGHLIGHTITEM:
                    TcmHighlightItem(ref m);
                    break;

                case TCM_SETEXTENDEDSTYLE:
                    TcmSetExtendedStyle(ref m);
                    break;

                // The three item messages carry a TCITEM pointer in lParam, which is marshaled
                // into a managed copy before use.
                case TCM_GETITEMW:
                    TcmGetItem(ref m);
                    break;

                case TCM_SETITEMW:
                    TcmSetItem(ref m);
                    break;

                case TCM_INSERTITEMW:
                    TcmInsertItem(ref m);
                    break;
            }
        }
        /// <summary>
        /// Handles the messages whose answer has to come from the header rather than from the
        /// native control. Each handler writes its result into the message or its lParam buffer and
        /// returns true. Every other message goes to the base filter.
        /// </summary>
        protected override bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCHITTEST:
                    return WmNcHitTest(ref m);

                case TCM_GETITEMRECT:
                    return TcmGetItemRect(ref m);

                case TCM_HITTEST:
                    return TcmHitTest(ref m);

                case TCM_ADJUSTRECT:
                    return TcmAdjustRect(ref m);

                default:
                    return base.PreFilterMessage(ref m);
            }
        }

        /// <summary>
        /// A nonzero wParam asks for the display-to-window direction. In that case the whole window
        /// rectangle of the tab control is returned; otherwise the rectangle is shrunk to the page
        /// content area. The answer overwrites the caller's RECT in place, and false for fDeleteOld
        /// is right because a RECT owns no allocated memory.
        /// </summary>
        private bool TcmAdjustRect(ref Message m)
        {
            var adjustRect = (RECT)m.GetLParam(typeof(RECT));
            var rect = (Rectangle)adjustRect;
            OnAdjustRect(m.WParam != IntPtr.Zero, ref rect);
            Marshal.StructureToPtr((RECT)rect, m.LParam, false);
            return true;
        }

        private void TcmDeleteAllItems(ref Message m)
        {
            OnClearItems();
        }

        /// <summary>
        /// wParam holds the index of the tab to remove.
        /// </summary>
        private void TcmDeleteItem(ref Message m)
        {
            var index = IntPtrToInt32(m.WParam);
            OnRemoveAt(index);
        }

        private void TcmDeselectAll(ref Message m)
        {
        }

        /// <summary>
        /// The index comes from wParam and the TCITEM from lParam; both go to the virtual OnGetItem
        /// hook.
        /// </summary>
        private void TcmGetItem(ref Message m)
        {
            var index = IntPtrToInt32(m.WParam);
            var item = (TCITEM)m.GetLParam(typeof(TCITEM));
            OnGetItem(index, ref item);
        }

        /// <summary>
        /// Copies the item's bounds into the caller's RECT and returns 1 as the success result. The
        /// index has to be valid, or the list indexer throws ArgumentOutOfRangeException.
        /// </summary>
        private bool TcmGetItemRect(ref Message m)
        {
            var index = IntPtrToInt32(m.WParam);
            var rect = OnGetItemRect(index);
            Marshal.StructureToPtr((RECT)rect, m.LParam, false);
            m.Result = new IntPtr(1);
            return true;
        }

        /// <summary>
        /// A nonzero low word of lParam turns the highlight on, and zero turns it off.
        /// </summary>
        private void TcmHighlightItem(ref Message m)
        {
            var index = IntPtrToInt32(m.WParam);
            var highlight = LOWORD(m.LParam) != 0;
            OnHighlightItem(index, highlight);
        }

        /// <summary>
        /// Copies the flags set by OnHitTest back into the caller's TCHITTESTINFO and returns the
        /// index of the item hit, or -1.
        /// </summary>
        private bool TcmHitTest(ref Message m)
        {
            var hitTestInfo = (TCHITTESTINFO)m.GetLParam(typeof(TCHITTESTINFO));
            var result = OnHitTest(ref hitTestInfo);
            Marshal.StructureToPtr(hitTestInfo, m.LParam, false);
            m.Result = new IntPtr(result);
            return true;
        }

        /// <summary>
        /// An index past the end is clamped to Count, so it appends. For example, inserting at 9
        /// into three tabs places the new tab at index 3.
        /// </summary>
        private void TcmInsertItem(ref Message m)
        {
            var index = IntPtrToInt32(m.WParam);
            var tcItem = (TCITEM)m.GetLParam(typeof(TCITEM));

            index = Min(index, Count);
            OnInsertItem(index, tcItem.pszText, tcItem.iImage);
        }

        private void TcmRemoveImage(ref Message m)
        {
            var imageIndex = IntPtrToInt32(m.WParam);
            OnRemoveImage(imageIndex);
        }

        private void TcmSetCurFocus(ref Message m)
        {
            var index = IntPtrToInt32(m.WParam);
            OnSetCurFocus(index);
        }

        private void TcmSetCurSel(ref Message m)
        {
            OnSetCurSel(IntPtrToInt32(m.WParam));
        }

        private void TcmSetExtendedStyle(ref Message m)
        {
        }

        /// <summary>
        /// The image list handle arrives in lParam; IntPtr.Zero removes the list.
        /// </summary>
        private void TcmSetImageList(ref Message m)
        {
            IntPtr imageList = m.LParam;
            OnSetImageList(imageList);
        }

        private void TcmSetItem(ref Message m)
        {
            var index = IntPtrToInt32(m.WParam);
            var tcItem = (TCITEM)m.GetLParam(typeof(TCITEM));
            OnSetItem(index, ref tcItem);
        }

        /// <summary>
        /// The width is in the low word and the height in the high word, so a low word of 100 and a
        /// high word of 24 give a size of 100 by 24.
        /// </summary>
        private void TcmSetItemSize(ref Message m)
        {
            OnSetItemSize(new Size(LOWORD(m.LParam), HIWORD(m.LParam)));
        }

        private void TcmSetMinTabWidth(ref Message m)
        {
            OnSetMinTabWidth(IntPtrToInt32(m.LParam));
        }

        private void TcmSetPadding(ref Message m)
        {
            OnSetPadding(new Point(LOWORD(m.LParam), HIWORD(m.LParam)));
        }

        internal override bool TryGetRelay(ref Message m, Point point, out IRelayMouse relay, out Point relayPoint) =>
            base.TryGetRelay(ref m, point, out relay, out relayPoint);

        internal override bool TryGetRelay(ref Message m, Point point, out IRelayNcMouse relay, out Point relayPoint) =>
            base.TryGetRelay(ref m, point, out relay, out relayPoint);

        /// <summary>
        /// Interlocked.Exchange takes the up-down wrapper and clears the field in one step, so a
        /// repeated destroy finds null. The native handle is released before all items are cleared.
        /// </summary>
        private void WmDestroy(ref Message m)
        {
            var item = Interlocked.Exchange(ref _NativeUpDownControl, null);
            if (item != null)
            {
                item.ReleaseHandle();
            }
            OnDestroy();
        }

        private void WmEraseBkGrnd(ref Message m)
        {
        }

        private void WmMouseActivate(ref Message m)
        {
            var hwndTopParent = m.WParam;
            var hitTestCode = (HT)LOWORD(m.LParam);
            var mouseMsg = HIWORD(m.LParam);
            var mouseActivate = (MA)IntPtrToInt32(m.Result);
        }

        /// <summary>
        /// Passes the handle of the window being created to the virtual OnNcCreate hook.
        /// </summary>
        private void WmNcCreate(ref Message m) =>
            OnNcCreate(m.HWnd);

        /// <summary>
        /// Reports every point as client area, so the window gets client mouse messages instead of
        /// native non-client handling.
        /// </summary>
        private bool WmNcHitTest(ref Message m)
        {
            m.Result = (IntPtr)HTCLIENT;
            return true;
        }

        /// <summary>
        /// When the low word of wParam shows that a child window was created, it looks for a native
        /// up-down control under this window and adds a ForceHideFilter to that control's message
        /// router. Only the first one found is kept; later creations are ignored while the field is
        /// set.
        /// </summary>
        private void WmParentNotify(ref Message m)
        {
            var messageId = LOWORD(m.WParam);
            switch (messageId)
            {
                case WM_CREATE:
                    if (_NativeUpDownControl == null)
                    {
                        NativeUpDownControl item;
                        if (NativeUpDownControl.TryFind(m.HWnd, out item))
                        {
                            item.MessageRouter.Add(new ForceHideFilter());
                            _NativeUpDownControl = item;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// wParam is the font handle, and a nonzero low word of lParam is the redraw flag.
        /// </summary>
        private void WmSetFont(ref Message m)
        {
            var handle = (IntPtr)m.WParam;
            var redraw = LOWORD(m.LParam) != 0;
            OnSetFont(handle, redraw);
        }

        /// <summary>
        /// Turns the restored, minimized and maximized size codes into a FormWindowState. Any other
        /// code skips OnSizeChanged entirely. The new client size is read with the width from the
        /// low word and the height from the high word of lParam.
        /// </summary>
        private void WmSize(ref Message m)
        {
            var wParam = (WINDOW_SIZE)IntPtrToInt32(m.WParam);
            FormWindowState windowState;
            var invalidate = false;
            switch (wParam)
            {
                case WINDOW_SIZE.RESTORED:
                    windowState = FormWindowState.Normal;
                    break;

                case WINDOW_SIZE.MINIMIZED:
                    windowState = FormWindowState.Minimized;
                    break;

                case WINDOW_SIZE.MAXIMIZED:
                    windowState = FormWindowState.Maximized;
                    break;

                default:
                    invalidate = true;
                    windowState = FormWindowState.Normal;
                    break;
            }
            if (!invalidate)
            {
                var size = new Size(LOWORD(m.LParam), HIWORD(m.LParam));
                OnSizeChanged(windowState, size);
            }
        }

        /// <summary>
        /// Every message id that Notify or PreFilterMessage handles. TCM_GETITEMRECT, TCM_HITTEST
        /// and TCM_ADJUSTRECT appear here although only PreFilterMessage handles them.
        /// </summary>
        static readonly IReadOnlyList<int> _TabHeaderMessageIds = new int[] {
                WM_DESTROY,
                WM_ERASEBKGND,
                WM_MOUSEACTIVATE,
                WM_NCCREATE,
                WM_NCHITTEST,
                WM_PARENTNOTIFY,
                WM_SETFONT,
                WM_SIZE,
                TCM_SETIMAGELIST,
                TCM_DELETEITEM,
                TCM_DELETEALLITEMS,
                TCM_GETITEMRECT,
                TCM_SETCURSEL,
                TCM_HITTEST,
                TCM_ADJUSTRECT,
                TCM_SETITEMSIZE,
                TCM_REMOVEIMAGE,
                TCM_SETPADDING,
                TCM_SETCURFOCUS,
                TCM_SETMINTABWIDTH,
                TCM_DESELECTALL,
                TCM_HIGHLIGHTITEM,
                TCM_SETEXTENDEDSTYLE,
                TCM_GETITEMW,
                TCM_SETITEMW,
                TCM_INSERTITEMW,
    }.AsReadOnlyList<int>();
        #endregion Methods
    }

    partial class MetroTabHeader
    {
        #region Fields

        /// <summary>
        /// Read once when the type is initialized, and shared by all instances.
        /// </summary>
        protected static readonly bool IsDesignMode = MetroComponentExtends.DesignMode;

        MetroGlyphComponent _DownButton;
        /// <summary>
        /// Starts at 0 because it has no initializer, while _SelectedIndex starts at -1.
        /// </summary>
        int _FirstVisibleIndex;
        int _FocusedIndex;
        bool _HasImageList;
        List<MetroTabHeaderItem> _Items;
        Size _ItemSize;
        /// <summary>
        /// Starts at int.MinValue so the first GetBoundsCore sees a differing width and computes
        /// the header height. InvalidateBounds sets -1 for the same purpose.
        /// </summary>
        int _LastUpdateTabControlWidth = int.MinValue;
        int _MinTabWidth;
        int _SelectedIndex = -1;
        Point _TabControlPadding;
        MetroGlyphComponent _UpButton;

        #endregion Fields

        #region Methods

        private MetroTabHeaderItem CreateTabHeaderItem()
        {
            return new MetroTabHeaderItem(this);
        }
        /// <summary>
        /// Builds the left-arrow button once, hidden and disabled, with the Repeater click
        /// behavior. OnClientSizeChanged shows it, UpdateUpDownButtonStates enables it, and
        /// DisposeUpDownButtons removes the Click handler.
        /// </summary>
        private void EnsureDownButton()
        {
            EnsureNotDisposed();
            if (_DownButton == null)
            {
                EnsureNotDisposing();
                var item = new MetroGlyphComponent("*.DownButton", this)
                {
                    Glyph = GlyphType.LeftArrow,
                    ClickBehavior = ClickBehaviorType.Repeater,
                    Enabled = false,
                    Visible = false,
                };
                _DownButton = item;
                item.Click += OnDownButtonClick;
            }
        }

        /// <summary>
        /// Returns true only when the visibility actually changed. For example, a request to show a
        /// hidden button shows it and returns true. Hiding the button also resets scrolling to the
        /// first tab by writing the field directly.
        /// </summary>
        private bool EnsureDownButtonVisible(bool value)
        {
            var item = _DownButton;
            var visible = item.Visible;
            if (value && !visible)
            {
                item.Visible = true;
            }
            else if (!value && visible)
            {
                item.Visible = false;
                _FirstVisibleIndex = 0;
            }
            return value != visible;
        }
        /// <summary>
        /// Builds the right-arrow button once and hidden. Unlike the down button, it is not created
        /// disabled.
        /// </summary>
        private void EnsureUpButton()
        {
            EnsureNotDisposed();
            if (_UpButton == null)
            {
                EnsureNotDisposing();
                var item = new MetroGlyphComponent("*.UpButton", this)
                {
                    Glyph = GlyphType.RightArrow,
                    ClickBehavior = ClickBehaviorType.Repeater,
                    Visible = false,
                };
                _UpButton = item;
                item.Click += OnUpButtonClick;
            }
        }

        /// <summary>
        /// Works the same way as EnsureDownButtonVisible for the up button. It reads through the
        /// UpButton property, so the button is created here if needed.
        /// </summary>
        private bool EnsureUpButtonVisible(bool value)
        {
            var item = UpButton;
            var visible = item.Visible;
            if (value && !visible)
            {
                item.Visible = true;
            }
            else if (!value && visible)
            {
                item.Visible = false;
                _FirstVisibleIndex = 0;
            }
            return value != visible;
        }
        /// <summary>
        /// Each portion level above the previous one removes more. None is the full Bounds; above
        /// None the border is removed; above BackgroundContainer the width of each visible scroll
        /// button plus its horizontal margin is removed, the down button from the left and the up
        /// button from the right; above Padding the Padding is removed. For example, a width of 300
        /// with a border of 1 and two buttons of 16 with 2+2 margins gives 300-2-20-20 = 258.
        /// </summary>
        internal override Rectangle GetBounds(MetroBoundsPortion portion)
        {
            Rectangle bounds = Bounds;
            if (portion > MetroBoundsPortion.None)
            {
                Deflate(ref bounds, CurrentBorderThickness);
                if (portion > MetroBoundsPortion.BackgroundContainer)
                {
                    var downButton = DownButton;
                    if (downButton.Visible)
                    {
                        var inset = downButton.GetPreferredSize(Size.Empty).Width + downButton.Margin.Horizontal;
                        Deflate(ref bounds, inset, 0, 0, 0);
                    }
                    var upButton = UpButton;
                    if (upButton.Visible)
                    {
                        var inset = upButton.GetPreferredSize(Size.Empty).Width + upButton.Margin.Horizontal;
                        Deflate(ref bounds, 0, 0, inset, 0);
                    }
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        Deflate(ref bounds, Padding);
                    }
                }
            }
            return bounds;
        }
        /// <summary>
        /// The header position is worked out lazily when it is read, and only when the tab
        /// control's width differs from the last width seen. The height is the first item's height
        /// plus its vertical margin, plus the vertical padding and border; for example 24+2+4+2 =
        /// 32. With no items it is just padding and border. base.SetBoundsCore is called because
        /// this class's own SetBoundsCore throws.
        /// </summary>
        protected override void GetBoundsCore(out int x, out int y, out int width, out int height, BoundsSpecified parts)
        {
            var tabControl = TabControl;
            if (tabControl != null && tabControl.IsHandleCreated)
            {
                Rectangle parentBonds = tabControl.Bounds;
                var width2 = parentBonds.Width;
                if (width2 != _LastUpdateTabControlWidth)
                {
                    _LastUpdateTabControlWidth = width2;

                    Rectangle bounds = tabControl.GetBounds(MetroBoundsPortion.BackgroundContainer);
                    Deflate(ref bounds, Margin);
                    var insetHeight = _Items.Count > 0
                        ? _Items[0].Height + _Items[0].Margin.Vertical
                        : 0;
                    bounds.Height = insetHeight + Padding.Vertical + CurrentBorderThickness.Vertical;
                    base.SetBoundsCore(bounds.X, bounds.Y, bounds.Width, bounds.Height, BoundsSpecified.All);
                }
            }
            base.GetBoundsCore(out x, out y, out width, out height, parts);
        }

        public IEnumerator<MetroTabHeaderItem> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }
        /// <summary>
        /// Shrinks the rectangle by the tab control border, a fixed inset of 4 on the left, right
        /// and bottom, the first item's height at the top, and the tab control padding. For
        /// example, 400 by 300 with a border of 1, no padding and an item height of 24 gives a
        /// rectangle offset by (5,25) and sized 390 by 270.
        /// </summary>
        Rectangle GetTabPageContentRect(IMetroTabControl tabControl, Rectangle value)
        {
            var tabContentInsideBorder = new Padding(4, 0, 4, 4);
            var tabContentOutsideBorder = new Padding(0, _Items.Count > 0 ? _Items[0].Height : 0, 0, 0);
            var tabControlBorder = tabControl.CurrentBorderThickness;
            var tabControlPadding = tabControl.Padding;
            return value.Deflate(tabControlBorder + tabContentInsideBorder + tabContentOutsideBorder + tabControlPadding);

        }
        /// <summary>
        /// Reading DownButton and UpButton creates both buttons, and adding them to the tab
        /// control's router lets it deliver messages to them.
        /// </summary>
        void InitializeComponent()
        {
            TabControl.MessageRouter.Add(DownButton);
            TabControl.MessageRouter.Add(UpButton);
        }

        /// <summary>
        /// -1 differs from the current width, so the next GetBoundsCore recomputes the header
        /// height.
        /// </summary>
        void InvalidateBounds()
        {
            _LastUpdateTabControlWidth = -1;
        }

        /// <summary>
        /// Marks the location and size of every item as stale, then forces the header bounds to be
        /// recomputed.
        /// </summary>
        private void InvalidateTabHeaderItems()
        {
            foreach (var item in _Items)
            {
                item.InvalidateLocation(false);
                item.InvalidateSize(false);
            }
            InvalidateBounds();
        }

        /// <summary>
        /// Only the first item is invalidated, with true. Insertions and removals do the same for
        /// the single item that follows a changed position.
        /// </summary>
        private void InvalidateTabHeaderItemsLocation()
        {
            if (_Items.Count > 0)
            {
                _Items[0].InvalidateLocation(true);
            }
        }
        /// <summary>
        /// Places the down button against the left edge inside the border and the up button against
        /// the right edge. Each takes its preferred width and the full inner height minus its
        /// vertical margin.
        /// </summary>
        private void LayoutChildRenderers()
        {
            var bounds = GetBounds(MetroBoundsPortion.BackgroundContainer);

            var downButton = DownButton;
            if (downButton.Visible)
            {
                var width = downButton.GetPreferredSize(Size.Empty).Width;
                downButton.Bounds = new Rectangle(bounds.X + downButton.Margin.Left, bounds.Y + downButton.Margin.Top, width, bounds.Height - downButton.Margin.Vertical);
            }
            var upButton = UpButton;
            if (upButton.Visible)
            {
                var width = upButton.GetPreferredSize(Size.Empty).Width;
                upButton.Bounds = new Rectangle(bounds.Right - width - upButton.Margin.Right, bounds.Y + upButton.Margin.Top, width, bounds.Height - upButton.Margin.Vertical);
            }
        }
        /// <summary>
        /// Called by TcmAdjustRect with the message's direction flag.
        /// </summary>
        private void OnAdjustRect(bool isDisplay, ref Rectangle value)
        {
            var tabControl = TabControl;
            value = (isDisplay
                     ? GetWindowRect(tabControl.Handle)
                     : GetTabPageContentRect(tabControl, value));
        }
        /// <summary>
        /// Items are invalidated before the base handler runs, and the overflow check runs after
        /// it.
        /// </summary>
        protected override void OnBorderThicknessChanged(Padding value)
        {
            InvalidateTabHeaderItems();
            base.OnBorderThicknessChanged(value);
            OnClientSizeChanged();
        }

        /// <summary>
        /// The selection is reset directly, without OnSelectedIndexChanged, because the old items
        /// are about to be disposed. A new list is swapped in atomically, each old item is
        /// unregistered from the router and disposed, and the bounds are invalidated only if
        /// something was removed.
        /// </summary>
        private void OnClearItems()
        {
            _SelectedIndex = -1;
            var oldItems = Interlocked.Exchange(ref _Items, new List<MetroTabHeaderItem>());
            foreach (var item in oldItems)
            {
                TabControl.MessageRouter.Remove(item);
                item.Dispose();
            }
            if (oldItems.Count > 0)
            {
                InvalidateBounds();
            }
        }

        /// <summary>
        /// Adds up the width plus horizontal margin of each item and compares the total with the
        /// client width, which is Bounds minus border and padding. For example, a client width of
        /// 300 and three items 100 wide with 2+2 margins total 312, so both buttons are shown.
        /// EnsureUpButtonVisible stays on the left of the || so it always runs, even when the down
        /// button already changed.
        /// </summary>
        private void OnClientSizeChanged()
        {
            int clientWidth = Bounds.Width - (CurrentBorderThickness + Padding).Horizontal;
            int itemWidth = 0;
            foreach (var item in _Items)
            {
                itemWidth += item.Margin.Horizontal + item.Width;
            }
            var reqWidth = itemWidth > clientWidth;
            var invalidate = EnsureDownButtonVisible(reqWidth);
            invalidate = EnsureUpButtonVisible(reqWidth) || invalidate;
            if (invalidate)
            {
                InvalidateTabHeaderItemsLocation();
                Invalidate();
            }
            if (reqWidth)
            {
                LayoutChildRenderers();
                UpdateUpDownButtonStates();
            }
        }
        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            var handler = CustomPaint;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            var handler = CustomPaintBackground;
            if (!e.Handled && handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Destroying the window drops all items, the same as TCM_DELETEALLITEMS.
        /// </summary>
        private void OnDestroy()
        {
            OnClearItems();
        }

        void OnDownButtonClick(object sender, EventArgs e) =>
            ScrollLeft();

        /// <summary>
        /// The tab control is invalidated over the header's Bounds, rather than the header
        /// invalidating itself.
        /// </summary>
        private void OnFirstVisibleIndexChanged()
        {
            InvalidateTabHeaderItemsLocation();
            UpdateUpDownButtonStates();
            TabControl.Invalidate(Bounds);
        }

        /// <summary>
        /// An empty hook in this class; derived classes receive the requested index and the
        /// marshaled TCITEM.
        /// </summary>
        protected virtual void OnGetItem(int index, ref TCITEM item)
        {
        }

        protected virtual Rectangle OnGetItemRect(int index) =>
            _Items[index].Bounds;

        protected virtual void OnHighlightItem(int index, bool set)
        {
            _Items[index].Highlighted = set;
        }

        /// <summary>
        /// The defaults are -1 and NOWHERE. The first item whose bounds contain the point wins.
        /// With an image list and an item image, the icon box is the image size at the left of the
        /// content bounds, centered vertically. For example, content (10,5,80,20) and a 16 by 16
        /// image give an icon box at (10,7,16,16); a point inside it reports ONITEMICON, and any
        /// other point on the item reports ONITEMLABEL.
        /// </summary>
        int OnHitTest(ref TCHITTESTINFO hitTestInfo)
        {
            var result = -1;
            hitTestInfo.flags = (uint)TCHT.NOWHERE;

            var location = hitTestInfo.pt;
            MetroTabHeaderItem hitTestItem = _Items.FirstOrDefault(x => x.Bounds.Contains(location));
            if (hitTestItem != null)
            {
                result = hitTestItem.Index;
                if (_HasImageList && hitTestItem.ImageIndex > -1)
                {
                    var labelRectangle = hitTestItem.GetBounds(MetroBoundsPortion.Content);
                    var imageRectangle = new Rectangle(labelRectangle.X, labelRectangle.Y + (labelRectangle.Height - ImageListImageSize.Height) / 2, ImageListImageSize.Width, ImageListImageSize.Height);
                    hitTestInfo.flags = (uint)(imageRectangle.Contains(location) ? TCHT.ONITEMICON : TCHT.ONITEMLABEL);
                }
                else
                {
                    hitTestInfo.flags = (uint)TCHT.ONITEMLABEL;
                }
            }
            return result;
        }

        /// <summary>
        /// The new item is registered with the router, and the item that now follows it is
        /// invalidated so its location is recomputed. Inserting at 1 into three tabs, for instance,
        /// invalidates index 2 of the four. The first tab added to an empty header becomes
        /// selected. A lone item changes the header height, so the bounds are invalidated;
        /// otherwise only the overflow check reruns.
        /// </summary>
        private void OnInsertItem(int index, string text, int imageIndex)
        {
            var headerItem = CreateTabHeaderItem();
            headerItem.Text = text;
            headerItem.ImageIndex = imageIndex;
            _Items.Insert(index, headerItem);
            TabControl.MessageRouter.Add(headerItem);

            var lastIndex = _Items.Count;
            var itemIndex = index + 1;
            if (lastIndex > itemIndex)
            {
                _Items[itemIndex].InvalidateLocation(true);
            }
            if (_SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }
            if (lastIndex == 1)
            {
                InvalidateBounds();
            }
            else
            {
                OnClientSizeChanged();
            }
        }

        /// <summary>
        /// Records that a fixed size was set, then invalidates every item and rechecks overflow.
        /// </summary>
        protected virtual void OnItemSizeChanged()
        {
            ItemSizeSet = true;
            InvalidateTabHeaderItems();
            OnClientSizeChanged();
        }

        protected virtual void OnMinTabWidthChanged()
        {
            InvalidateTabHeaderItems();
            OnClientSizeChanged();
        }

        protected virtual void OnNcCreate(IntPtr hWnd)
        {
        }
        protected override void OnPaddingChanged(EventArgs e)
        {
            InvalidateTabHeaderItems();
            OnClientSizeChanged();
            base.OnPaddingChanged(e);
        }

        /// <summary>
        /// The item is removed, unregistered and disposed, and the item that moved into its index
        /// relocates. When the selection was after the removed tab, it is read again from the
        /// native control through Handle. Removing the last item invalidates the header height.
        /// </summary>
        private void OnRemoveAt(int index)
        {
            var tabItem = _Items[index];
            _Items.Remove(tabItem);
            TabControl.MessageRouter.Remove(tabItem);
            tabItem.Dispose();
            var lastCount = _Items.Count;
            if (lastCount > index)
            {
                _Items[index].InvalidateLocation(true);
            }

            var selectedIndex = SelectedIndex;
            if (selectedIndex > index)
            {
                SelectedIndex = TabCtrl_GetCurSel(Handle);
            }
            if (lastCount == 0)
            {
                InvalidateBounds();
            }
            else
            {
                OnClientSizeChanged();
            }
        }
        /// <summary>
        /// Every item that showed the removed image is left with no image (-1).
        /// </summary>
        private void OnRemoveImage(int imageIndex)
        {
            foreach (var item in _Items)
            {
                if (item.ImageIndex == imageIndex)
                {
                    item.ImageIndex = -1;
                }
            }
        }

        /// <summary>
        /// The old item is cleared only if its index is still in range, since it may have been
        /// removed. The new item is marked and repainted, then scrolled into view: the first
        /// visible index jumps back if the tab is before it, then steps forward until the tab's
        /// right edge fits inside the content bounds. Each step runs OnFirstVisibleIndexChanged,
        /// and the loop relies on that moving the item's bounds.
        /// </summary>
        private void OnSelectedIndexChanged(int oldValue, int newValue)
        {
            if (oldValue > -1 && _Items.Count > oldValue)
            {
                _Items[oldValue].IsSelected = false;
                Invalidate(_Items[oldValue].Bounds);
            }
            if (newValue > -1)
            {
                _Items[newValue].IsSelected = true;
                Invalidate(_Items[newValue].Bounds);

                //Ensure tab is visible
                if (newValue < _FirstVisibleIndex)
                {
                    FirstVisibleIndex = newValue;
                }
                Rectangle rect = GetBounds(MetroBoundsPortion.Content);
                MetroTabHeaderItem item = _Items[newValue];
                while (item.Bounds.Right > rect.Right)
                {
                    FirstVisibleIndex++;
                }
            }
        }

        /// <summary>
        /// The old focused item is unfocused only if its index is in range. A new index of -1
        /// clears focus without focusing any item.
        /// </summary>
        private void OnSetCurFocus(int index)
        {
            if (_FocusedIndex > -1 && _FocusedIndex < _Items.Count)
            {
                _Items[_FocusedIndex].UnsetFocus();
            }
            _FocusedIndex = index;
            if (_FocusedIndex > -1)
            {
                _Items[_FocusedIndex].SetFocus();
            }
        }

        /// <summary>
        /// With no items, index 0 is turned into -1 so SelectedIndex does not index an empty list.
        /// </summary>
        private void OnSetCurSel(int index)
        {
            if (_Items.Count == 0 && index == 0)
            {
                index = -1;
            }
            SelectedIndex = index;
        }

        /// <summary>
        /// A font change reruns the overflow check.
        /// </summary>
        protected virtual void OnSetFont(IntPtr hFont, bool redrawImmediately)
        {
            OnClientSizeChanged();
        }

        /// <summary>
        /// A zero handle clears the image state. Otherwise the icon size is read with
        /// ImageList_GetIconSize, and InvalidOperationException is thrown if that call fails.
        /// </summary>
        private void OnSetImageList(IntPtr hImageList)
        {
            if (hImageList == IntPtr.Zero)
            {
                ImageListImageSize = Size.Empty;
                _HasImageList = false;
            }
            else
            {
                int width = 0, height = 0;
                if (!ImageList_GetIconSize(hImageList, ref width, ref height))
                {
                    throw new InvalidOperationException();
                }
                ImageListImageSize = new Size(width, height);
                _HasImageList = true;
            }

            //we are only require to update the first item with valid image index 

            var invalidateSize = true;
            foreach (var item in _Items)
            {
                if (item.ImageIndex > -1)
                {
                    item.InvalidateSize(invalidateSize);
                    invalidateSize = false;
                }
            }
        }

        /// <summary>
        /// The index has to be valid. Text and image are replaced, and the overflow check reruns.
        /// </summary>
        private void OnSetItem(int index, ref TCITEM tcItem)
        {
            var item = _Items[index];
            item.Text = tcItem.pszText;
            item.ImageIndex = tcItem.iImage;
            OnClientSizeChanged();
        }

        private void OnSetItemSize(Size value)
        {
            _ItemSize = value;
            OnItemSizeChanged();
        }

        private void OnSetMinTabWidth(int value)
        {
            MinTabWidth = value;
        }

        /// <summary>
        /// Mono's TabControl sends none of the TCM_* messages, so off Windows the tab control calls
        /// this when its handle, pages, page texts or selection change, and the items follow its
        /// pages.
        /// </summary>
        internal void ReadTabPages()
        {
            // Extra items are trimmed from the end first, then missing pages are appended in order
            // and the text of existing items is refreshed; the image index is set only when an
            // item is inserted. The selection is clamped to Count-1, so a selection of 5 with
            // three pages becomes 2, and with no pages it becomes -1.
            var tabControl = TabControl;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT || !tabControl.IsHandleCreated)
            {
                return;
            }
            var pages = tabControl.TabPages;
            while (Count > pages.Count)
            {
                OnRemoveAt(Count - 1);
            }
            for (var i = 0; i < pages.Count; i++)
            {
                if (i == Count)
                {
                    OnInsertItem(i, pages[i].Text, pages[i].ImageIndex);
                }
                else
                {
                    _Items[i].Text = pages[i].Text;
                }
            }
            OnClientSizeChanged();
            SelectedIndex = Min(tabControl.SelectedIndex, Count - 1);
        }


        private void OnSetPadding(Point value)
        {
            TabControlPadding = value;
        }

        /// <summary>
        /// The base handler runs first, then the overflow check.
        /// </summary>
        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            OnClientSizeChanged();
        }
        /// <summary>
        /// Only invalidates the header bounds; the window state and size are passed for overriding
        /// classes.
        /// </summary>
        protected virtual void OnSizeChanged(FormWindowState windowState, Size size)
        {
            InvalidateBounds();
        }

        private void OnTabControlPaddingChanged()
        {
            InvalidateTabHeaderItems();
            OnClientSizeChanged();
        }

        void OnUpButtonClick(object sender, EventArgs e) =>
            ScrollRight();

        /// <summary>
        /// Stops at 0.
        /// </summary>
        internal void ScrollLeft()
        {
            if (_FirstVisibleIndex > 0)
            {
                FirstVisibleIndex--;
            }
        }

        /// <summary>
        /// Can scroll until the last tab is the first visible one; with four tabs the largest value
        /// reached is 3.
        /// </summary>
        internal void ScrollRight()
        {
            var lastIndex = _Items.Count - 1;
            if (_FirstVisibleIndex < lastIndex)
            {
                FirstVisibleIndex++;
            }
        }
        /// <summary>
        /// The header's bounds come only from GetBoundsCore, which calls base.SetBoundsCore itself,
        /// so outside callers cannot place it.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified parts)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Checks the visible down button first, then the visible up button, then the first item
        /// whose bounds contain the point. Returns false when result is null.
        /// </summary>
        public bool TryGetItem(Point value, out IRelayMouse result)
        {
            MetroGlyphComponent glyphButton;
            var downButton = DownButton;
            glyphButton = downButton;
            if (downButton.Visible && glyphButton.Bounds.Contains(value))
            {
                result = glyphButton;
            }
            else
            {
                var upButton = UpButton;
                glyphButton = upButton;
                if (upButton.Visible && glyphButton.Bounds.Contains(value))
                {
                    result = glyphButton;
                }
                else
                {
                    result = _Items.FirstOrDefault(x => x.Bounds.Contains(value));
                }
            }
            return result != null;
        }
        /// <summary>
        /// The down button is enabled once scrolled past the first tab. The up button is enabled
        /// while the last item's right edge is past the content's right edge. This reads the last
        /// item, so it needs at least one item whenever the up button is visible.
        /// </summary>
        private void UpdateUpDownButtonStates()
        {
            MetroGlyphComponent downButton = DownButton;
            if (downButton.Visible)
            {
                downButton.Enabled = _FirstVisibleIndex > 0;
            }
            var upButton = UpButton;
            if (upButton.Visible)
            {
                upButton.Enabled = _Items[_Items.Count - 1].Bounds.Right > (GetBounds(MetroBoundsPortion.Content).Right);
            }
        }

        /// <summary>
        /// Each field is taken and set to null atomically, and its Click handler is removed. A
        /// using block on a null reference skips Dispose, so a missing button is safe to pass.
        /// </summary>
        private void DisposeUpDownButtons()
        {
            using (var item = Interlocked.Exchange(ref _DownButton, null))
            {
                if (item != null)
                {
                    item.Click -= OnDownButtonClick;
                }
            }
            using (var item = Interlocked.Exchange(ref _UpButton, null))
            {
                if (item != null)
                {
                    item.Click -= OnUpButtonClick;
                }
            }
        }
        /// <summary>
        /// On explicit disposal, the buttons are disposed first, then the item list is taken, its
        /// field set to null and each item disposed, before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeUpDownButtons();
                var oldItems = Interlocked.Exchange(ref _Items, null);
                if (oldItems != null)
                {
                    foreach (var item in oldItems)
                    {
                        item.Dispose();
                    }
                }
            }
            base.Dispose(disposing);
        }
        #endregion Methods
    }
}
