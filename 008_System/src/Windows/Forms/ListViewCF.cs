/*
 * Extends ListView with item and subitem rectangle lookups, item state queries, and events for
 * font, color, visibility, auto-size, margin and padding changes. Each property setter compares
 * the new value with the stored one and raises its event only on a real change, through an On*
 * method that invokes the backing delegate. Event add and remove accessors are Synchronized, so
 * concurrent subscriptions on one control are serialized. Geometry and state queries send Win32
 * list view messages to Handle after range checks. The NM_, CDDS_, CDRF_ and CDIS_ constants and
 * the two structures mirror native custom-draw values and layouts.
 */
using System.ComponentModel;
using System.Native;
using System.Runtime.InteropServices;
using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// Represents a Windows list view control, which displays a collection of items that can be displayed using one of four different views.
    /// </summary>
    public class ListViewCF : ListView
    {
        /// <summary>
        /// Item state bits reported in a custom-draw structure's uItemState; each is a distinct
        /// bit, so several can be set at once and tested with a mask.
        /// </summary>
        private const int CDIS_SELECTED = 0x0001;
        private const int CDIS_GRAYED = 0x0002;
        private const int CDIS_DISABLED = 0x0004;
        private const int CDIS_CHECKED = 0x0008;
        private const int CDIS_FOCUS = 0x0010;
        private const int CDIS_DEFAULT = 0x0020;
        private const int CDIS_HOT = 0x0040;
        private const int CDIS_MARKED = 0x0080;
        private const int CDIS_INDETERMINATE = 0x0100;
        private const int CDIS_SHOWKEYBOARDCUES = 0x0200;

        /// <summary>
        /// Common control notification codes are negative integers, compared against the code field
        /// of the notification header.
        /// </summary>
        private const int NM_CLICK = -2;
        private const int NM_DBLCLK = -3;
        private const int NM_RCLICK = -5;
        private const int NM_RDBLCLK = -6;
        private const int NM_CUSTOMDRAW = -12;
        private const int NM_RELEASEDCAPTURE = -16;

        /// <summary>
        /// The combined stages are ORs of the base bits: CDDS_ITEMPREPAINT is CDDS_ITEM
        /// (0x00010000) | CDDS_PREPAINT (0x1) = 0x00010001.
        /// </summary>
        private const int CDDS_PREPAINT = 0x1;
        private const int CDDS_POSTPAINT = 0x2;
        private const int CDDS_ITEM = 0x00010000;
        private const int CDDS_SUBITEM = 0x00020000;
        private const int CDDS_ITEMPREPAINT = 0x00010001;
        private const int CDDS_ITEMPOSTPAINT = 0x00010002;

        /// <summary>
        /// Return values for a custom-draw notification; these are flags and can be combined.
        /// </summary>
        private const int CDRF_DODEFAULT = 0x0;
        private const int CDRF_NEWFONT = 0x2;
        private const int CDRF_SKIPDEFAULT = 0x00000004;
        private const int CDRF_NOTIFYPOSTPAINT = 0x00000010;
        private const int CDRF_NOTIFYITEMDRAW = 0x00000020;
        private const int CDRF_NOTIFYSUBITEMDRAW = 0x00000020;      // flags are the same, we can distinguish by context

        /// <summary>
        /// Sequential layout keeps the fields in native order so the structure can be marshaled
        /// from a notification pointer; the header must stay first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NMCUSTOMDRAW
        {
            public NMHDR nmcd;
            public int dwDrawStage;
            public IntPtr hdc;
            public RECT rc;
            public IntPtr dwItemSpec;
            public int uItemState;
            public IntPtr lItemlParam;
        }

        /// <summary>
        /// Begins with the generic custom-draw structure, so the same pointer can be read as either
        /// layout. clrText and clrTextBk hold COLORREF values as ints.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NMLVCUSTOMDRAW
        {
            public NMCUSTOMDRAW nmcd;
            public int clrText;
            public int clrTextBk;
            public int iSubItem;
            public int dwItemType;
            public int clrFace;
            public int iIconEffect;
            public int iIconPhase;
            public int iPartId;
            public int iStateId;
            public RECT rcText;
            public uint uAlign;
        }

        public System.Drawing.Rectangle GetItemRect(int index)
        {
            // Shorthand for the whole item rectangle; it has the same index checks and exceptions
            // as the two-argument overload.
            return GetItemRect(index, ItemBoundsPortion.Entire);
        }

        public System.Drawing.Rectangle GetItemRect(int index, ItemBoundsPortion portion)
        {
            // An empty list has no valid index, so every call then throws.
            if (index < 0 || index >= this.Items.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            // In Details view with no columns, an empty rectangle is returned without querying the
            // native control.
            if (View == View.Details && Columns.Count == 0)
            {
                return Rectangle.Empty;
            }

            return Win32.ListView_GetItemRect(Handle, index, portion);
        }

        /// <summary>
        /// Backing delegate for FontChanged, invoked by OnFontChanged. Each event below follows the
        /// same pattern of one private delegate field and a custom add/remove pair.
        /// </summary>
        private EventHandler _OnFontChanged;

        /// <summary>
        /// Occurs when the control's font has changed.
        /// </summary>
        public event EventHandler FontChanged
        {
            // Synchronized on an instance accessor locks this control, so a simultaneous add and
            // remove cannot lose a handler from the combined delegate.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this._OnFontChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this._OnFontChanged -= value;
            }
        }

        private EventHandler _OnBackColorChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="P:System.Windows.Forms.Control.BackColor"/> property changes.
        /// </summary>
        public event EventHandler BackColorChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this._OnBackColorChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this._OnBackColorChanged -= value;
            }
        }

        private EventHandler _OnForeColorChanged;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.ForeColor"/> property value changes.
        /// </summary>
        public event EventHandler ForeColorChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this._OnForeColorChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this._OnForeColorChanged -= value;
            }
        }

        private EventHandler _OnVisibleChanged;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.Visible"/> property value changes.
        /// </summary>
        public event EventHandler VisibleChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this._OnVisibleChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this._OnVisibleChanged -= value;
            }
        }

        private EventHandler _OnAutoSizeChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="P:AutoSize"/> property changes.
        /// </summary>
        public event EventHandler AutoSizeChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this._OnAutoSizeChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this._OnAutoSizeChanged -= value;
            }
        }

        private EventHandler _OnMarginChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="P:Margin"/> property changes.
        /// </summary>
        public event EventHandler MarginChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this._OnMarginChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this._OnMarginChanged -= value;
            }
        }

        private EventHandler _OnPaddingChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="P:Padding"/> property changes.
        /// </summary>
        public event EventHandler PaddingChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this._OnPaddingChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this._OnPaddingChanged -= value;
            }
        }


        /// <summary>
        /// Disposed and cleared in Dispose; the null check there makes a second Dispose call a
        /// no-op for this field.
        /// </summary>
        private SafeHandle _OverrideWndProcHandle;

        /// <summary>
        /// The handle is released whatever the disposing flag is, before the base class tears down
        /// the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_OverrideWndProcHandle != null)
            {
                _OverrideWndProcHandle.Dispose();
                _OverrideWndProcHandle = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stored only in this class. A different value triggers a repaint through
        /// OnMinimumSizeChanged, and no event is raised; setting an equal value does nothing.
        /// </summary>
        public virtual System.Drawing.Size MinimumSize
        {
            get { return _MinimumSize; }
            set
            {
                if (_MinimumSize != value)
                {
                    _MinimumSize = value;
                    OnMinimumSizeChanged();
                }
            }
        }
        private System.Drawing.Size _MinimumSize;

        /// <summary>
        /// Same pattern as MinimumSize: changes only invalidate the control.
        /// </summary>
        public virtual System.Drawing.Size MaximumSize
        {
            get { return _MaximumSize; }
            set
            {
                if (_MaximumSize != value)
                {
                    _MaximumSize = value;
                    OnMaximumSizeChanged();
                }
            }
        }
        private System.Drawing.Size _MaximumSize;

        /// <summary>
        /// On a change the value is stored, the parent is refreshed if there is one, and only then
        /// AutoSizeChanged is raised, so handlers run after the parent repaint request.
        /// </summary>
        public virtual bool AutoSize
        {
            get { return _AutoSize; }
            set
            {
                if (AutoSize != value)
                {
                    _AutoSize = value;

                    if (Parent != null)
                    {
                        Parent.Refresh(); // some places ListView doesn't resize itself
                    }

                    OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        private bool _AutoSize;

        /// <summary>
        /// Reports true unconditionally, without inspecting the native window.
        /// </summary>
        public bool IsHandleCreated
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Cached separately from base.Visible and starts true; the cache decides whether
        /// VisibleChanged fires.
        /// </summary>
        private bool _Visible = true;
        public bool Visible
        {
            get { return _Visible; }
            // The base property is always assigned, even when the cached value is unchanged, but
            // the event fires only when the cache differs from the new value.
            set
            {
                base.Visible = value;
                if (_Visible != value)
                {
                    _Visible = value;
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Reads pass through to the base; a write updates the base and raises FontChanged only
        /// when it differs from the current base font.
        /// </summary>
        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                if (base.Font != value)
                {
                    base.Font = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Same pattern as Font: a write reaching the base raises BackColorChanged only if the
        /// color differs.
        /// </summary>
        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                if (base.BackColor != value)
                {
                    base.BackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Same pattern as BackColor, raising ForeColorChanged.
        /// </summary>
        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                if (base.ForeColor != value)
                {
                    base.ForeColor = value;
                    OnForeColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Kept only in this class; Padding is a value type compared field by field, so assigning
        /// an equal margin raises no event.
        /// </summary>
        public Padding Margin
        {
            get { return _Margin; }
            set
            {
                if (Margin != value)
                {
                    _Margin = value;
                    OnMarginChanged(EventArgs.Empty);
                }
            }
        }
        private Padding _Margin;

        /// <summary>
        /// Same pattern as Margin, raising PaddingChanged through OnPaddingChanged.
        /// </summary>
        public Padding Padding
        {
            get { return _Padding; }
            set
            {
                if (Padding != value)
                {
                    _Padding = value;
                    OnPaddingChanged(EventArgs.Empty);
                }
            }
        }
        private Padding _Padding;

        private bool _OwnerDraw;
        /// <summary>
        /// A plain flag with no repaint or event on change.
        /// </summary>
        public bool OwnerDraw
        {
            get { return _OwnerDraw; }
            set { _OwnerDraw = value; }
        }

        /// <summary>
        /// The field starts true to match the DefaultValue attribute; the setter only stores the
        /// value.
        /// </summary>
        [DefaultValue(true)]
        public bool HideSelection
        {
            get { return _HideSelection; }
            set
            {
                if (HideSelection != value)
                {
                    _HideSelection = value;
                }
            }
        }
        private bool _HideSelection = true;

        #region Win32

        internal System.Drawing.Rectangle GetSubItemRect(int itemIndex, int subItemIndex)
        {
            // Whole-cell shorthand for the three-argument overload, with the same checks.
            return GetSubItemRect(itemIndex, subItemIndex, ItemBoundsPortion.Entire);
        }

        internal System.Drawing.Rectangle GetSubItemRect(int itemIndex, int subItemIndex, ItemBoundsPortion portion)
        {
            // Outside Details view an empty rectangle is returned before any index check, so
            // out-of-range indexes do not throw there; in Details view itemIndex 5 in a 3-item
            // list throws.
            if (View != View.Details)
            {
                return Rectangle.Empty;
            }

            if (itemIndex < 0 || itemIndex >= Items.Count)
            {
                throw new System.ArgumentOutOfRangeException("itemIndex");
            }

            // The subitem bound comes from the chosen item's own SubItems collection, so valid
            // subItemIndex values can differ from item to item.
            var subItemCount = Items[itemIndex].SubItems.Count;
            if (subItemIndex < 0 || subItemIndex >= subItemCount)
            {
                throw new System.ArgumentOutOfRangeException("subItemIndex");
            }

            return Win32.ListView_GetSubItemRect(Handle, itemIndex, subItemIndex, portion);
        }

        /// <summary>
        /// Same checks as GetItemRect, but an out-of-range index yields an empty rectangle instead
        /// of an exception; it always asks for the Entire portion.
        /// </summary>
        private System.Drawing.Rectangle GetItemRectOrEmpty(int index)
        {
            if (index < 0 || index >= this.Items.Count)
            {
                return Rectangle.Empty;
            }

            if (View == View.Details && Columns.Count == 0)
            {
                return Rectangle.Empty;
            }

            return Win32.ListView_GetItemRect(Handle, index, (int)ItemBoundsPortion.Entire);
        }

        internal LVIS GetItemState(int index)
        {
            // The default mask selects six state groups, and only bits inside the mask are
            // returned.
            return GetItemState(index, LVIS.FOCUSED | LVIS.SELECTED | LVIS.CUT | LVIS.DROPHILITED |
                                      LVIS.OVERLAYMASK | LVIS.STATEIMAGEMASK);
        }

        internal LVIS GetItemState(int index, LVIS mask)
        {
            return Win32.ListView_GetItemState(Handle, index, mask);
        }

        private System.Drawing.Font GetListHeaderFont()
        {
            // The header is a separate child window of the list view, so its font is read from
            // that window's handle, not from this control's Font.
            var hdr = Win32.ListView_GetHeader(Handle);
            return Win32.Control_GetFont(hdr);
        }

        #endregion

        /// <summary>
        /// Size limits affect only painting here, so a change just invalidates the control.
        /// </summary>
        private void OnMinimumSizeChanged()
        {
            Invalidate();
        }

        private void OnMaximumSizeChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Protected and virtual, so a subclass can react to or suppress the event; the delegate
        /// field is read twice, once for the null check and once for the call.
        /// </summary>
        protected virtual void OnAutoSizeChanged(EventArgs e)
        {
            if (_OnAutoSizeChanged != null)
            {
                _OnAutoSizeChanged(this, e);
            }
        }

        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (_OnVisibleChanged != null)
            {
                _OnVisibleChanged(this, e);
            }
        }

        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (_OnBackColorChanged != null)
            {
                _OnBackColorChanged(this, e);
            }
        }

        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (_OnForeColorChanged != null)
            {
                _OnForeColorChanged(this, e);
            }
        }

        protected virtual void OnFontChanged(EventArgs e)
        {
            if (_OnFontChanged != null)
            {
                _OnFontChanged(this, e);
            }
        }

        /// <summary>
        /// Public, unlike the other On* methods. The delegate is copied to a local first, so an
        /// unsubscribe on another thread between the null check and the call cannot leave a null
        /// delegate to invoke.
        /// </summary>
        public void OnMarginChanged(EventArgs e)
        {
            var onMarginChanged = _OnMarginChanged;
            if (onMarginChanged != null)
            {
                onMarginChanged(this, e);
            }
        }

        /// <summary>
        /// Same local-copy pattern as OnMarginChanged, for PaddingChanged.
        /// </summary>
        public void OnPaddingChanged(EventArgs e)
        {
            var onPaddingChanged = _OnPaddingChanged;
            if (onPaddingChanged != null)
            {
                onPaddingChanged(this, e);
            }
        }
    }
}
