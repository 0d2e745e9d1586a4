/*
 * Implements a list-view column header that joins the metro styling and rendering system. It keeps
 * its own colours, fonts, border and padding, and chooses the selected or normal set each time by
 * asking the native list view whether this column is the selected one. Its bounds are pushed in
 * from outside through UpdateBounds, and every geometry setter throws. Property setters call
 * change hooks, and most of these forward to a MetroStyle that is created on first use and refuses
 * access after disposal. Drawing and size queries go to a shared renderer, and a click relayed
 * from the list view toggles this column's sort order.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls { 

    [DefaultProperty("Text")]
    [ToolboxItem(false)]
    [MetroStyleName("*.ListViewColumnHeader")]
    [DesignTimeVisible(false)]
    internal class MetroListViewColumnHeader : ColumnHeader, IMetroListViewColumnHeader, IMetroSelectableText, IMetroText,  IMetroRenderedText, IMetroSelectable, IMetroChildStyle, IRelayMouse, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged
    {
        private Color _BackColor;
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds a default value and an override. MetroBorderThickness writes the default,
        /// BorderThickness writes the override, and Value is what the header actually uses.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        /// <summary>
        /// Set only through UpdateBounds. PointToClient and PointToScreen treat it as an offset
        /// within the list view's client area.
        /// </summary>
        private Rectangle _Bounds;
        private bool _DisplayFocus;
        private Font _Font;
        private Color _ForeColor;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private RightToLeft _RightToLeft;
        private Color _SelectedBackColor;
        private BorderColors _SelectedBorderColor;
        /// <summary>
        /// A plain Padding, unlike BorderThickness, so it has no separate default and override.
        /// </summary>
        private Padding _SelectedBorderThickness;
        private Font _SelectedFont;
        private Color _SelectedForeColor;
        private MetroStyle _Style;
        private ContentAlignment _TextAlign;

        /// <summary>
        /// Backs the VisibleChanged event. Its add and remove accessors update it with
        /// compare-exchange, so concurrent subscriptions do not lose handlers.
        /// </summary>
        private EventHandler _VisibleChanged;
        private Boolean _IsDisposed;
        /// <summary>
        /// Drives both the border drawn and the first deflation in GetBounds.
        /// </summary>
        private Padding CurrentBorderThickness => this.IsSelected ? this.SelectedBorderThickness : this.BorderThickness;

        protected Font CurrentFont
        {
            get
            {
                Font r;
                // When the column is selected but SelectedFont is null, it falls back to Font, so
                // setting a selected font is optional.
                if (!this.IsSelected) r = this.Font; else r = this.SelectedFont ?? this.Font;
                return r;
            }
        }

        protected virtual Padding DefaultPadding
        {
            get
            {
                return this._Padding.DefaultValue;
            }
        }

        private Boolean IsSelected
        {
            get
            {
                // Queries the native list view on every read. The ListView property must be
                // non-null here, or dereferencing its Handle throws.
                int selectedColumn = System.Native.Win32.ListView_GetSelectedColumn(this.ListView.Handle);
                return selectedColumn == this.Index;
            }
        }

        
        [Browsable(false)]
        public MetroListView ListView
        {
            get
            {
                // An explicit cast, so a header placed in a plain ListView that is not a
                // MetroListView makes this getter throw InvalidCastException.
                return (MetroListView) base.ListView;
            }
        }

        internal virtual IMetroRenderer Renderer
        {
            get
            {
                // Every instance shares one renderer unless a subclass overrides this property.
                return MetroColumnHeaderRenderer.Default;
            }
        }

        internal MetroStyle Style
        {
            get
            {
                // The style is created on first access, after a check that the header is not
                // disposed.
                this.EnsureStyle();
                return this._Style;
            }
        }

        public MetroListViewColumnHeader()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The constructors chain through this(), this(text) and this(text, width, ...), so text is
        /// set before width, alignment and image. The key overloads set Name last.
        /// </summary>
        public MetroListViewColumnHeader(int imageIndex) : this()
        {
            base.ImageIndex = imageIndex;
        }

        public MetroListViewColumnHeader(string text) : this()
        {
            base.Text = text;
        }

        public MetroListViewColumnHeader(string key, string text) : this(text)
        {
            base.Name = key;
        }

        public MetroListViewColumnHeader(string key, string text, int width) : this(text, width)
        {
            base.Name = key;
        }

        public MetroListViewColumnHeader(string text, int width) : this(text)
        {
            base.Width = width;
        }

        public MetroListViewColumnHeader(string text, int width, ContentAlignment textAlign) : this(text, width)
        {
            // The field starts at zero, which is not a ContentAlignment member, so any alignment
            // passed here counts as a change. That reaches OnTextAlignChanged and creates the
            // style during construction.
            this.TextAlign = textAlign;
        }

        public MetroListViewColumnHeader(string key, string text, int width, ContentAlignment textAlign) : this(text, width, textAlign)
        {
            base.Name = key;
        }

        public MetroListViewColumnHeader(string text, int width, ContentAlignment textAlign, string imageKey): this(text, width, textAlign)
        {
            base.ImageKey = imageKey;
        }

        public MetroListViewColumnHeader(string key, string text, int width, ContentAlignment textAlign, string imageKey) : this(text, width, textAlign, imageKey)
        {
            base.Name = key;
        }

        public MetroListViewColumnHeader(string text, int width, ContentAlignment textAlign, int imageIndex) : this(text, width, textAlign)
        {
            base.ImageIndex = imageIndex;
        }

        public MetroListViewColumnHeader(string key, string text, int width, ContentAlignment textAlign, int imageIndex) : this(text, width, textAlign, imageIndex)
        {
                   base.Name = key;
        }
        
        /// <summary>
        /// Reports false when there is no list view or when the list view's style name is null or
        /// empty.
        /// </summary>
        Boolean IMetroChildStyle.TryGetParentStyleName(out String result)
        {
            IMetroListView parent = this.ListView;
            result = parent != null ? ((IMetroComponent) parent).Style.Name : null;
            return !String.IsNullOrEmpty(result);
        }

        public event EventHandler VisibleChanged {
            add {
                EventHandler visibleChanged = this._VisibleChanged;
                EventHandler handler2;
                do
                {
                    // Takes a snapshot, combines the new handler into it, and publishes it only if
                    // the field still holds that snapshot. If another thread changed the field in
                    // the meantime, the loop retries with the newer value.
                    handler2 = visibleChanged;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    visibleChanged = Interlocked.CompareExchange<EventHandler>(ref this._VisibleChanged, handler3, handler2);
                }
                while (visibleChanged != handler2);
            }
            remove {
                EventHandler visibleChanged = this._VisibleChanged;
                EventHandler handler2;
                do
                {
                    // Works the same way as add, but with Delegate.Remove.
                    handler2 = visibleChanged;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    visibleChanged = Interlocked.CompareExchange<EventHandler>(ref this._VisibleChanged, handler3, handler2);
                }
                while (visibleChanged != handler2);
            }
        }
        public Color BackColor
        {
            get
            {
                return this._BackColor;
            }
            set
            {
                // The change hook runs only when the comparer sees a real difference, so setting
                // the same colour again does nothing.
                if (!MetroComparerProvider<Color>.Default.Equals(this._BackColor, value))
                {
                    this._BackColor = value;
                    this.OnBackColorChanged();
                }
            }
        }

        public BorderColors BorderColor
        {
            get
            {
                return this._BorderColor;
            }
            set
            {
                if (!MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value))
                {
                    this._BorderColor = value;
                    this.OnBorderColorChanged(value);
                }
            }
        }

        public Padding BorderThickness
        {
            get
            {
                return this._BorderThickness.Value;
            }
            set
            {
                // OverridingValue is called before the equality check, so it runs even when the
                // new value equals the current override.
                this._BorderThickness.OverridingValue();
                if (this._BorderThickness.OverrideValue != value)
                {
                    this._BorderThickness.OverrideValue = value;
                    this.OnBorderThicknessChanged(value);
                }
            }
        }
        
        /// <summary>
        /// Column headers are always enabled here. Setting this throws.
        /// </summary>
        Boolean IMetroComponent.Enabled
        {
            get
            {
                return true;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        
        Boolean IMetroComponent.Focused
        {
            get
            {
                return false;
            }
        }

        public Color ForeColor
        {
            get
            {
                return this._ForeColor;
            }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(this._ForeColor, value))
                {
                    this._ForeColor = value;
                    this.OnForeColorChanged();
                }
            }
        }

        public Boolean IsDisposed { get => _IsDisposed; private set => _IsDisposed = value; }
        
        Padding IMetroComponent.Margin
        {
            get
            {
                return Padding.Empty;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        
        public Padding MetroBorderThickness
        {
            get
            {
                return this._BorderThickness.DefaultValue;
            }
            set
            {
                // The header is notified only through OnMetroBorderThicknessChanged, and that
                // method passes the change on only while no override is in place.
                if (this._BorderThickness.DefaultValue != value)
                {
                    this._BorderThickness.DefaultValue = value;
                    this.OnMetroBorderThicknessChanged(value);
                }
            }
        }
        
        public Padding MetroPadding
        {
            get
            {
                return this._Padding.DefaultValue;
            }
            set
            {
                if (this._Padding.DefaultValue != value)
                {
                    this._Padding.DefaultValue = value;
                    this.OnMetroPaddingChanged();
                }
            }
        }
        
        IMetroComponent IMetroComponent.MetroParent
        {
            get
            {
                return this.ListView;
            }
        }

        public Padding Padding
        {
            get
            {
                return this._Padding.Value;
            }
            set
            {
                // OverridingValue runs before the comparison, as with BorderThickness. A changed
                // value then raises OnPaddingChanged, which does nothing in this class.
                this._Padding.OverridingValue();
                if (this._Padding.OverrideValue != value)
                {
                    this._Padding.OverrideValue = value;
                    this.OnPaddingChanged(EventArgs.Empty);
                }
            }
        }

        public RightToLeft RightToLeft
        {
            get
            {
                return this._RightToLeft;
            }
            set
            {
                if (this._RightToLeft != value)
                {
                    this._RightToLeft = value;
                    this.OnRightToLeftChanged();
                }
            }
        }
        
        MetroStyle IMetroComponent.Style
        {
            get
            {
                this.EnsureStyle();
                return this.Style;
            }
        }
        
        /// <summary>
        /// Always reports true, and setting it throws.
        /// </summary>
        public Boolean Visible
        {
            get
            {
                return true;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        
        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return this.GetBounds(portion);
        }

        Size IMetroComponent.GetPreferredSize(Size proposedSize)
        {
            return this.Renderer.GetPreferredSize(this, proposedSize);
        }

        void IMetroComponent.Invalidate(Rectangle r)
        {
            this.Invalidate(r);
        }

        void IMetroComponent.Invalidate()
        {
            this.Invalidate();
        }

        /// <summary>
        /// Converts a screen point to list-view client coordinates and then subtracts the header's
        /// origin. For example, a list-view point of (150, 5) with Bounds at (120, 0) gives (30,
        /// 5).
        /// </summary>
        public Point PointToClient(Point p)
        {
            p = this.ListView.PointToClient(p);
            p.Offset(-this.Bounds.X, -this.Bounds.Y);
            return p;
        }

        /// <summary>
        /// The reverse of PointToClient, with the offset applied after the screen conversion. For
        /// example, (30, 5) with Bounds at (120, 0) ends up where the list view's (150, 5) is on
        /// screen.
        /// </summary>
        public Point PointToScreen(Point p)
        {
            p = this.ListView.PointToScreen(p);
            p.Offset(this.Bounds.X, this.Bounds.Y);
            return p;
        }

        public Rectangle RectangleToClient(Rectangle r)
        {
            // Places the rectangle at the converted location, so a rectangle at screen (100, 50)
            // whose header point is (20, 10) ends up at (20, 10).
            Point p = this.PointToClient(r.Location);
            r.Location = p;
            return r;
        }

        public Rectangle RectangleToScreen(Rectangle r)
        {
            // Only the location is converted; the size stays the same.
            r.Location = this.PointToScreen(r.Location);
            return r;
        }

        void IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            this.Render(graphics, renderBackground);
        }

        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            this.RenderBackground(graphics);
        }

        /// <summary>
        /// Layout suspension does nothing for a column header.
        /// </summary>
        void IMetroComponent.ResumeLayout()
        {
        }

        void IMetroComponent.SuspendLayout()
        {
        }

        /// <summary>
        /// Returns None when there is no list view or when this column is not in SortedColumns.
        /// </summary>
        SortOrder IMetroListViewColumnHeader.SortOrder
        {
            get
            {
                MetroListView listView = this.ListView;
                SortOrder order;
                return listView != null && listView.SortedColumns.TryGetSortOrder(this, out order) ? order : SortOrder.None;
            }
        }

        
        public int Bottom
        {
            get
            {
                return this.Bounds.Bottom;
            }
        }

        public Rectangle Bounds
        {
            get
            {
                return this._Bounds;
            }
            set
            {
                // Bounds cannot be set from outside; UpdateBounds is the only way to change them.
                throw new NotSupportedException();
            }
        }

        public int Height
        {
            get
            {
                return this.Bounds.Height;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int Left
        {
            get
            {
                return this.Bounds.Left;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public Point Location
        {
            get
            {
                return this.Bounds.Location;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int Right
        {
            get
            {
                return this.Bounds.Right;
            }
        }

        public Size Size
        {
            get
            {
                return this.Bounds.Size;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int Top
        {
            get
            {
                return this.Bounds.Top;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int Width
        {
            get
            {
                return this.Bounds.Width;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        
        System.Collections.Generic.IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                return Enumerable.Empty<IMetroComponent>();
            }
        }
        
        Color IMetroRendered.CurrentBackColor
        {
            get
            {
                // An empty colour trips the assert in debug builds. In other builds it falls back
                // to Magenta, so a missing theme colour shows up on screen instead of failing.
                Color r = this.IsSelected ? this.SelectedBackColor : this.BackColor;
                Debug.Assert(!r.IsEmpty);
                if (r.IsEmpty)
                {
                    r = Color.Magenta;
                }
                return r;
            }
        }
        
        BorderColors IMetroRendered.CurrentBorderColor
        {
            get
            {
                // Falls back the same way as the colours above, using a single Magenta border
                // colour.
                BorderColors r = this.IsSelected ? this.SelectedBorderColor : this.BorderColor;
                Debug.Assert(!r.IsEmpty);
                if (r.IsEmpty)
                {
                    r = new BorderColors(Color.Magenta);
                }
                return r;
            }
        }
        
        Padding IMetroRendered.CurrentBorderThickness
        {
            get
            {
                return this.CurrentBorderThickness;
            }
        }
        
        Color IMetroRendered.CurrentForeColor
        {
            get
            {
                Color r = this.IsSelected ? this.SelectedForeColor : this.ForeColor;
                Debug.Assert(!r.IsEmpty);
                if (r.IsEmpty)
                {
                    r = Color.Magenta;
                }
                return r;
            }
        }

        /// <summary>
        /// Changes are forwarded to the style through OnDisplayFocusChanged.
        /// </summary>
        public bool DisplayFocus
        {
            get
            {
                return this._DisplayFocus;
            }
            set
            {
                if (this._DisplayFocus != value)
                {
                    this._DisplayFocus = value;
                    this.OnDisplayFocusChanged();
                }
            }
        }

        Font IMetroRenderedText.CurrentFont
        {
            get
            {
                return this.CurrentFont;
            }
        }

        Boolean IMetroSelectable.IsSelected
        {
            get
            {
                return this.IsSelected;
            }
        }

        public Color SelectedBackColor
        {
            get
            {
                return this._SelectedBackColor;
            }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(this._SelectedBackColor, value))
                {
                    this._SelectedBackColor = value;
                    this.OnSelectedBackColorChanged();
                }
            }
        }

        public BorderColors SelectedBorderColor
        {
            get
            {
                return this._SelectedBorderColor;
            }
            set
            {
                if (!MetroComparerProvider<BorderColors>.Default.Equals(this._SelectedBorderColor, value))
                {
                    this._SelectedBorderColor = value;
                    this.OnSelectedBorderColorChanged(value);
                }
            }
        }

        public Padding SelectedBorderThickness
        {
            get
            {
                return this._SelectedBorderThickness;
            }
            set
            {
                if (this._SelectedBorderThickness != value)
                {
                    this._SelectedBorderThickness = value;
                    this.OnSelectedBorderThicknessChanged(value);
                }
            }
        }

        public Color SelectedForeColor
        {
            get
            {
                return this._SelectedForeColor;
            }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(this._SelectedForeColor, value))
                {
                    this._SelectedForeColor = value;
                    this.OnSelectedForeColorChanged();
                }
            }
        }

        public Font SelectedFont
        {
            get
            {
                return this._SelectedFont;
            }
            set
            {
                if (!MetroComparerProvider<Font>.Default.Equals(this._SelectedFont, value))
                {
                    this._SelectedFont = value;
                    this.OnSelectedFontChanged();
                }
            }            
        }

        public Font Font
        {
            get
            {
                return this._Font;
            }
            set
            {
                if (!MetroComparerProvider<Font>.Default.Equals(this._Font, value))
                {
                    this._Font = value;
                    this.OnFontChanged();
                }
            }            
        }

        public ContentAlignment TextAlign
        {
            get
            {
                return this._TextAlign;
            }
            set
            {
                if (this._TextAlign != value)
                {
                    this._TextAlign = value;
                    this.OnTextAlignChanged();
                }
            }
        }


        /// <summary>
        /// A click toggles sorting only when the list view has a ListViewItemSorter. The other
        /// relayed mouse events are ignored.
        /// </summary>
        void IRelayMouse.OnRelayClick()
        {
            MetroListView listView = this.ListView;
            if (listView != null && listView.ListViewItemSorter != null)
            {
                this.ToggleSortOrder();
            }
        }

        void IRelayMouse.OnRelayDoubleClick()
        {
        }

        void IRelayMouse.OnRelayMouseClick(MouseEventArgs e)
        {
        }

        void IRelayMouse.OnRelayMouseDoubleClick(MouseEventArgs e)
        {
        }

        void IRelayMouse.OnRelayMouseDown(MouseEventArgs e)
        {
        }

        void IRelayMouse.OnRelayMouseEnter()
        {
        }

        void IRelayMouse.OnRelayMouseHover()
        {
        }

        void IRelayMouse.OnRelayMouseLeave()
        {
        }

        void IRelayMouse.OnRelayMouseMove(MouseEventArgs e)
        {
        }

        void IRelayMouse.OnRelayMouseUp(MouseEventArgs e)
        {
        }

        void IRelayMouse.OnRelayMouseWheel(MouseEventArgs e)
        {
        }

        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Only a style that already exists is invalidated. A theme change never creates one.
            if (this._Style != null)
            {
                this._Style.InvalidateTheme();
            }
        }

        public object Clone()
        {
            Type type = this.GetType();
            // Creates the runtime type through Activator, so a subclass needs a public
            // parameterless constructor. Only Text, width and TextAlign are copied; colours,
            // fonts, Name, image and Tag are not.
            MetroListViewColumnHeader header = type != typeof(MetroListViewColumnHeader) ? (MetroListViewColumnHeader) Activator.CreateInstance(type) : new MetroListViewColumnHeader();
            header.Text = this.Text;
            ((ColumnHeader) header).Width = base.Width;
            header.TextAlign = this.TextAlign;
            return header;
        }

        private void EnsureStyle()
        {
            // The disposal check comes first, so after Dispose every path through Style, including
            // most property setters, throws ObjectDisposedException.
            this.EnsureNotDisposed();
            if (this._Style == null)
            {
                this._Style = new MetroStyle((IMetroComponent) this);
            }
        }

        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            // Starts at the origin, so the returned rectangle is in the header's own coordinates.
            Rectangle rectangle = new Rectangle(Point.Empty, this.Size);
            // Portions are ordered from outermost to innermost: None keeps the full size,
            // Border removes the current border, and Padding removes nothing more. Anything beyond
            // Padding also removes the padding. For example, a 100x20 header with a border of 1
            // and padding of 4 gives a content area of 90x10.
            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref rectangle, this.CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Border)
                {
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref rectangle, this.Padding);
                    }
                }
            }
            return rectangle;
        }

        private void InitializeComponent()
        {

        }

        private void Invalidate(Rectangle r)
        {
            if (this.ListView != null)
            {
                // Invalidates through the handle of the list view's native header, redrawing the
                // given area of it. Reading ListView.Handle creates the list view's handle if it
                // does not exist yet.
                IntPtr handle = System.Native.Win32.ListView_GetHeader(this.ListView.Handle);
                MetroComponentHelper.InvalidateNc(handle, r);
            }
        }

        private void Invalidate()
        {
            // Uses Bounds as the rectangle, so it relies on UpdateBounds having been called.
            this.Invalidate(this.Bounds);
        }

        protected virtual void OnBackColorChanged()
        {
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            this.Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            this.Style.OnBorderThicknessChanged(value);
        }

        protected virtual void OnDisplayFocusChanged()
        {
            this.Style.OnDisplayFocusChanged();
        }

        protected virtual void OnFontChanged()
        {
        }

        protected virtual void OnForeColorChanged()
        {
        }

        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // A theme default reaches the border hook only while no override is set.
            if (!this._BorderThickness.ValueOverrided)
            {
                this.OnBorderThicknessChanged(value);
            }
        }

        protected virtual void OnMetroPaddingChanged()
        {
            // Follows the same rule as the border: a new default padding is announced only when
            // padding is not overridden.
            if (!this._Padding.ValueOverrided)
            {
                this.OnPaddingChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnPaddingChanged(EventArgs e)
        {
        }

        protected virtual void OnRightToLeftChanged()
        {
            this.Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedBackColorChanged()
        {
            this.Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedBorderColorChanged(BorderColors value)
        {
            this.Style.OnSelectedBorderColorChanged(value);
        }
        protected virtual void OnSelectedBorderThicknessChanged(Padding value)
        {
            this.Style.OnSelectedBorderThicknessChanged(value);
        }

        protected virtual void OnSelectedFontChanged()
        {
            this.Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedForeColorChanged()
        {
            this.Style.OnPropertyChanged();
        }

        protected virtual void OnTextAlignChanged()
        {
            this.Style.OnPropertyChanged();
        }

        protected virtual void OnTextChanged()
        {
        }

        /// <summary>
        /// Nothing in this class calls this method, so subscribers hear the event only if a
        /// subclass raises it.
        /// </summary>
        protected virtual void OnVisibleChanged()
        {
            EventHandler handler = this._VisibleChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void Render(Graphics graphics, bool renderBackground)
        {
            this.Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics)
        {
            this.Renderer.RenderBackground(this, graphics);
        }

        /// <summary>
        /// If this column is not sorted, all other sorted columns are cleared and this one becomes
        /// the only sort, in ascending order. If it is already sorted, its order flips in place:
        /// Ascending becomes Descending, and Descending becomes Ascending. The other sorted columns
        /// are left alone.
        /// </summary>
        public void ToggleSortOrder()
        {
            MetroListView listView = this.ListView;
            if (listView != null)
            {
                SortOrder order;
                SortOrder order2;
                if (listView.SortedColumns.TryGetSortOrder(this, out order))
                {
                    order2 = (order == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
                }
                else
                {
                    order = SortOrder.None;
                    order2 = SortOrder.Ascending;
                }
                // A stored order of None is treated like an unsorted column, so the sort list is
                // cleared and this column is re-added as ascending.
                if (order == SortOrder.None)
                {
                    listView.SortedColumns.Clear();
                    listView.SortedColumns.Add(this, order2);
                }
                else
                {
                    // The column keeps its existing position in SortedColumns while its order
                    // changes.
                    int index = listView.SortedColumns.IndexOf(this);
                    listView.SortedColumns.SetColumn(index, this, order2);
                }
            }
        }

        /// <summary>
        /// Stores the new bounds without invalidating. Callers must repaint if the header moved.
        /// </summary>
        internal void UpdateBounds(Rectangle value)
        {
            this._Bounds = value;
        }

        protected void EnsureNotDisposed()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            // The base class is disposed first, and only then is the flag set, so Style is still
            // usable during base disposal.
            base.Dispose(disposing);
            this.IsDisposed = true;
        }

        int IMetroListViewColumnHeader.DisplayIndex
        {
            get => base.DisplayIndex;
            set => base.DisplayIndex = value;

        }
        int IMetroListViewColumnHeader.ImageIndex
        {
            get => base.ImageIndex;
            set => base.ImageIndex = value;
        }
        string IMetroListViewColumnHeader.ImageKey
        {
            get => base.ImageKey;
            set => base.ImageKey = value;
        }
        ImageList IMetroListViewColumnHeader.ImageList => base.ImageList;
        int IMetroListViewColumnHeader.Index => base.Index;
        /// <summary>
        /// Returns the base list view without casting, unlike the public ListView property, so this
        /// one works with any ListView.
        /// </summary>
        ListView IMetroListViewColumnHeader.ListView => base.ListView;
        string IMetroListViewColumnHeader.Name
        {
            get => base.Name;
            set => base.Name = value;
        }
        object IMetroListViewColumnHeader.Tag
        {
            get => base.Tag;
            set => base.Tag = value;
        }
        /// <summary>
        /// Reads and writes go straight to ColumnHeader.Text, and OnTextChanged is not called here.
        /// </summary>
        string IMetroText.Text
        {
            get => base.Text;
            set => base.Text = value;
        }
    }
}
