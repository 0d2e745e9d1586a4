/*
 * Provides a themed menu item for Metro tool strips: a ToolStripMenuItem that also implements the
 * Metro component, position, image and rendering interfaces. Most rendering, input, layout and
 * coordinate work is handed to shared generic helper methods called with this type as the type
 * argument, while the item itself holds the themed property values. Border thickness and padding
 * each keep a theme default next to an explicit override, and property changes are forwarded to a
 * MetroStyle that is created on first use and is not created once disposal has begun. Text and
 * font changes also reset the size cache of a containing MetroToolStripDropDownMenu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Controls.VectorGraphics;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// Menu item whose appearance is driven by a MetroStyle and the Metro helper methods; the
    /// attribute supplies the style name used for this item type, and IMetroChildStyle lets it ask
    /// for a style name from its parent.
    /// </summary>
    [MetroStyleName( "*.ToolStripMenuItem" )]
    internal class MetroToolStripMenuItem : ToolStripMenuItem, IMetroToolStripMenuItem, IRelayThemeChanged, IMetroChildStyle
    {
        /// <summary>
        /// Border colors used in the normal state; the setter only raises a change when the Metro
        /// comparer reports a different value.
        /// </summary>
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds both the theme default (DefaultValue) and an explicit override (OverrideValue) for
        /// the border thickness; Value is what the public BorderThickness getter returns.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private bool _DisplayFocus;
        /// <summary>
        /// Set at the start of Dispose so EnsureStyle refuses to build a new style while teardown
        /// is running.
        /// </summary>
        private bool _Disposing;
        /// <summary>
        /// Padding counterpart of _BorderThickness: MetroPadding writes the default, the Padding
        /// setter writes the override.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private Color _SelectedBackColor;
        private BorderColors _SelectedBorderColor;
        private Padding _SelectedBorderThickness;
        private Font _SelectedFont;
        private Color _SelectedForeColor;
        /// <summary>
        /// Created lazily by EnsureStyle; stays null until some member reads Style, so theme relays
        /// before that have nothing to invalidate.
        /// </summary>
        private MetroStyle _Style;
        /// <summary>
        /// Plain reference holder; the setter compares by reference, so assigning an equal but
        /// different instance still raises OnVectorGraphicChanged.
        /// </summary>
        private VectorGraphic _VectorGraphic;

        public event EventHandler TextAlignChanged;

        /// <summary>
        /// Effective border thickness for painting, worked out by the shared helper rather than
        /// read straight from _BorderThickness, so state such as selection can affect it.
        /// </summary>
        private Padding CurrentBorderThickness
        {
            get
            {
                return this.GetCurrentBorderThickness<MetroToolStripMenuItem>();
            }
        }

        /// <summary>
        /// Menu items of this type do not show an automatic tooltip unless AutoToolTip is set
        /// explicitly.
        /// </summary>
        protected override bool DefaultAutoToolTip
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Sealed so the framework's default padding always follows the theme default held in
        /// _Padding, even in derived classes.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get
            {
                return this._Padding.DefaultValue;
            }
        }

        /// <summary>
        /// Every read goes through EnsureStyle, so this getter can throw once the item is disposed,
        /// or while it is disposing if no style exists yet.
        /// </summary>
        private MetroStyle Style
        {
            get
            {
                this.EnsureStyle();
                return this._Style;
            }
        }

        public MetroToolStripMenuItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Parent style name lookup is delegated to the shared helper; returns false when the
        /// helper finds none.
        /// </summary>
        bool IMetroChildStyle.TryGetParentStyleName(out string result)
        {
            return this.TryGetParentStyleName<MetroToolStripMenuItem>( out result );
        }

        public BorderColors BorderColor
        {
            get
            {
                return this._BorderColor;
            }
            set
            {
                // Equality goes through MetroComparerProvider so the style is only notified on a
                // real change, not on every assignment.
                if (!MetroComparerProvider<BorderColors>.Default.Equals( this._BorderColor, value ))
                {
                    this._BorderColor = value;
                    this.OnBorderColorChanged( value );
                }
            }
        }

        public Padding BorderThickness
        {
            get
            {
                return this._BorderThickness.Value;
            }
            // Writing here sets the explicit override, which from then on shadows the theme value
            // written through MetroBorderThickness.
            set
            {
                // OverridingValue is called before the comparison, so it runs even when the
                // assigned value equals the current override.
                this._BorderThickness.OverridingValue();
                if (this._BorderThickness.OverrideValue != value)
                {
                    this._BorderThickness.OverrideValue = value;
                    this.OnBorderThicknessChanged( value );
                }
            }
        }

        /// <summary>
        /// The Metro focus notion for a menu item is its Selected state, since ToolStripItems do
        /// not take keyboard focus the way controls do.
        /// </summary>
        bool IMetroComponent.Focused
        {
            get
            {
                return this.Selected;
            }
        }

        /// <summary>
        /// Theme-level default border thickness; changing it only reaches the style when no
        /// explicit BorderThickness override is in place (see OnMetroBorderThicknessChanged).
        /// </summary>
        public Padding MetroBorderThickness
        {
            get
            {
                return this._BorderThickness.DefaultValue;
            }
            set
            {
                if (this._BorderThickness.DefaultValue != value)
                {
                    this._BorderThickness.DefaultValue = value;
                    this.OnMetroBorderThicknessChanged( value );
                }
            }
        }

        /// <summary>
        /// Theme-level default padding, also returned by DefaultPadding; a change raises
        /// OnPaddingChanged only while Padding has not been overridden.
        /// </summary>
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
                return this.Parent as IMetroComponent;
            }
        }

        public override Padding Padding
        {
            get
            {
                return this._Padding.Value;
            }
            // Same override pattern as BorderThickness: the explicit value is stored in
            // _Padding.OverrideValue rather than in the base ToolStripItem padding.
            set
            {
                this._Padding.OverridingValue();
                if (this._Padding.OverrideValue != value)
                {
                    this._Padding.OverrideValue = value;
                    this.OnPaddingChanged( EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// Reading this creates the style on demand, subject to the same disposal checks as the
        /// private Style property.
        /// </summary>
        MetroStyle IMetroComponent.Style
        {
            get
            {
                this.EnsureStyle();
                return this.Style;
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return this.GetBounds<MetroToolStripMenuItem>( portion );
        }

        /// <summary>
        /// The helper runs before the base measurement so any Metro-specific preparation is in
        /// place when the base computes the size.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            this.OnGetPreferredSize<MetroToolStripMenuItem>();
            return base.GetPreferredSize( proposedSize );
        }

        void IMetroComponent.Invalidate(Rectangle r)
        {
            base.Invalidate( r );
        }

        void IMetroComponent.Invalidate()
        {
            base.Invalidate();
        }

        /// <summary>
        /// Coordinate conversions modify the copied argument through the ref helper and return that
        /// copy; the caller's value is untouched.
        /// </summary>
        Point IMetroComponent.PointToClient(Point p)
        {
            this.PointToClient<MetroToolStripMenuItem>( ref p );
            return p;
        }

        Point IMetroComponent.PointToScreen(Point p)
        {
            this.PointToScreen<MetroToolStripMenuItem>( ref p );
            return p;
        }

        Rectangle IMetroComponent.RectangleToClient(Rectangle r)
        {
            this.RectangleToClient<MetroToolStripMenuItem>( ref r );
            return r;
        }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle r)
        {
            this.RectangleToScreen<MetroToolStripMenuItem>( ref r );
            return r;
        }

        void IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            this.Render<MetroToolStripMenuItem>( graphics, renderBackground );
        }

        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            this.RenderBackground<MetroToolStripMenuItem>( graphics );
        }

        /// <summary>
        /// Layout suspension requests are accepted and ignored; these two methods do nothing.
        /// </summary>
        void IMetroComponent.ResumeLayout()
        {
        }

        void IMetroComponent.SuspendLayout()
        {
        }

        Image IMetroImage.CurrentImage
        {
            get
            {
                return this.Image;
            }
        }

        /// <summary>
        /// The getter returns whatever the helper chooses, so it may differ from the image last
        /// assigned; the setter stores the assigned image in the base item unchanged.
        /// </summary>
        public override Image Image
        {
            get
            {
                return this.GetImageOverride<MetroToolStripMenuItem>();
            }
            set
            {
                base.Image = value;
            }
        }

        public VectorGraphic VectorGraphic
        {
            get
            {
                return this._VectorGraphic;
            }
            set
            {
                if (!ReferenceEquals( this._VectorGraphic, value ))
                {
                    this._VectorGraphic = value;
                    this.OnVectorGraphicChanged();
                }
            }
        }

        /// <summary>
        /// All position members are derived from Bounds; Bottom and Right are read-only and the
        /// other setters throw, so an item's placement cannot be changed through the Metro position
        /// interface.
        /// </summary>
        public int Bottom
        {
            get
            {
                return this.Bounds.Bottom;
            }
        }

        /// <summary>
        /// Bounds can be read but not assigned through IMetroPosition; assignment throws
        /// NotSupportedException.
        /// </summary>
        Rectangle IMetroPosition.Bounds
        {
            get
            {
                return base.Bounds;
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

        /// <summary>
        /// A menu item renders no child components of its own, so the Metro renderer gets an empty
        /// sequence.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                return Enumerable.Empty<IMetroComponent>();
            }
        }

        /// <summary>
        /// The current colors and font below are resolved by the shared helpers from the item's
        /// state and its normal or selected values.
        /// </summary>
        Color IMetroRendered.CurrentBackColor
        {
            get
            {
                return this.GetCurrentBackColor<MetroToolStripMenuItem>();
            }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get
            {
                return this.GetCurrentBorderColor<MetroToolStripMenuItem>();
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
                return this.GetCurrentForeColor<MetroToolStripMenuItem>();
            }
        }

        /// <summary>
        /// When this changes the style is told through OnDisplayFocusChanged, which also creates
        /// the style if needed.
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
                return this.GetCurrentFont<MetroToolStripMenuItem>();
            }
        }

        /// <summary>
        /// Returns false regardless of the item's Selected state; selection is reported through the
        /// Metro Focused member instead.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Selected-state colors and font all compare through MetroComparerProvider and, on a
        /// change, call the generic Style.OnPropertyChanged, whereas border color and thickness use
        /// dedicated style callbacks that receive the new value.
        /// </summary>
        public Color SelectedBackColor
        {
            get
            {
                return this._SelectedBackColor;
            }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals( this._SelectedBackColor, value ))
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
                if (!MetroComparerProvider<BorderColors>.Default.Equals( this._SelectedBorderColor, value ))
                {
                    this._SelectedBorderColor = value;
                    this.OnSelectedBorderColorChanged( value );
                }
            }
        }

        /// <summary>
        /// Unlike BorderThickness, the selected thickness has no theme default; it is a single
        /// value compared with !=.
        /// </summary>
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
                    this.OnSelectedBorderThicknessChanged( value );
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
                if (!MetroComparerProvider<Color>.Default.Equals( this._SelectedForeColor, value ))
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
                if (!MetroComparerProvider<Font>.Default.Equals( this._SelectedFont, value ))
                {
                    this._SelectedFont = value;
                    this.OnSelectedFontChanged();
                }
            }
        }

        /// <summary>
        /// The explicit casts throw InvalidCastException if the owner is a ToolStrip that does not
        /// implement IMetroToolStrip, or if a non-ToolStrip IMetroToolStrip is assigned; a null
        /// owner passes through as null.
        /// </summary>
        IMetroToolStrip IMetroToolStripItem.Owner
        {
            get
            {
                return (IMetroToolStrip) base.Owner;
            }
            set
            {
                base.Owner = (ToolStrip) value;
            }
        }

        /// <summary>
        /// Falls back to Owner when Parent is null; the cast throws if the chosen object does not
        /// implement IMetroComponent.
        /// </summary>
        IMetroComponent IMetroToolStripItem.Parent
        {
            get
            {
                return (IMetroComponent) ( this.Parent ?? this.Owner );
            }
        }

        /// <summary>
        /// Only an existing style is invalidated; no style is created just to receive the theme
        /// change.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (this._Style != null)
            {
                this._Style.InvalidateTheme();
            }
        }

        /// <summary>
        /// Used by EnsureStyle to keep a new MetroStyle from being attached to an item that Dispose
        /// is already tearing down.
        /// </summary>
        protected void EnsureNotDisposing()
        {
            if (this._Disposing)
            {
                throw new InvalidOperationException( string.Format( "Object '{0}' is in the process of being disposed", this.GetType().Name ) );
            }
        }

        /// <summary>
        /// Order matters: a disposed item always throws ObjectDisposedException, while a disposing
        /// item only throws if a style would have to be created; an existing style is still
        /// returned during disposal.
        /// </summary>
        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (this._Style == null)
            {
                this.EnsureNotDisposing();
                this._Style = new MetroStyle( this );
            }
        }

        /// <summary>
        /// Shortcut keys are hidden by default before the shared Metro initialization runs; callers
        /// can turn them back on through ShowShortcutKeys.
        /// </summary>
        private void InitializeComponent()
        {
            this.ShowShortcutKeys = false;
            this.InitializeComponent<MetroToolStripMenuItem>();
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            this.Style.OnBorderColorChanged( value );
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            this.Style.OnBorderThicknessChanged( value );
        }

        protected virtual void OnDisplayFocusChanged()
        {
            this.Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// Base handling runs first so the Enabled value the helper sees is already raised to
        /// subscribers.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged( e );
            this.OnEnabledChanged<MetroToolStripMenuItem>( e );
        }

        /// <summary>
        /// Invalidating first means a containing Metro drop-down menu recomputes its widest item
        /// before the base reacts to the new font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            this.TryInvalidateMaxItemSize();
            base.OnFontChanged( e );
        }

        /// <summary>
        /// Theme default changes only count when they are the effective value, i.e. while no
        /// explicit BorderThickness has been set; otherwise the override hides them and nothing is
        /// forwarded.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!this._BorderThickness.ValueOverrided)
            {
                this.OnBorderThicknessChanged( value );
            }
        }

        /// <summary>
        /// Same rule as for border thickness: a new theme padding only raises OnPaddingChanged
        /// while Padding has not been overridden.
        /// </summary>
        protected virtual void OnMetroPaddingChanged()
        {
            if (!this._Padding.ValueOverrided)
            {
                this.OnPaddingChanged( EventArgs.Empty );
            }
        }

        /// <summary>
        /// Each mouse handler lets the Metro helper update its state before the base raises the
        /// public mouse event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.OnMouseDown<MetroToolStripMenuItem>( e );
            base.OnMouseDown( e );
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            this.OnMouseEnter<MetroToolStripMenuItem>( e );
            base.OnMouseEnter( e );
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.OnMouseLeave<MetroToolStripMenuItem>( e );
            base.OnMouseLeave( e );
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.OnMouseUp<MetroToolStripMenuItem>( e );
            base.OnMouseUp( e );
        }

        /// <summary>
        /// Extension point raised by both padding setters; it does nothing here and does not call
        /// any base padding handler.
        /// </summary>
        protected virtual void OnPaddingChanged(EventArgs e)
        {
        }

        /// <summary>
        /// The helper receives OnParentVisibleChanged together with both parents; Dispose hands the
        /// same method to OnDispose.
        /// </summary>
        protected override void OnParentChanged(ToolStrip oldParent, ToolStrip newParent)
        {
            this.OnParentChanged<MetroToolStripMenuItem>( this.OnParentVisibleChanged, oldParent, newParent );
            base.OnParentChanged( oldParent, newParent );
        }

        /// <summary>
        /// Raises this item's own VisibleChanged through the base method, using the event args from
        /// the parent's notification; IMetroComponent.VisibleChanged subscribers receive it too.
        /// </summary>
        private void OnParentVisibleChanged(object sender, EventArgs e)
        {
            base.OnVisibleChanged( e );
        }

        protected virtual void OnSelectedBackColorChanged()
        {
            this.Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedBorderColorChanged(BorderColors value)
        {
            this.Style.OnSelectedBorderColorChanged( value );
        }

        protected virtual void OnSelectedBorderThicknessChanged(Padding value)
        {
            this.Style.OnSelectedBorderThicknessChanged( value );
        }

        protected virtual void OnSelectedFontChanged()
        {
            this.Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedForeColorChanged()
        {
            this.Style.OnPropertyChanged();
        }

        /// <summary>
        /// Copying the delegate to a local keeps a handler removed between the null check and the
        /// call from causing a null invocation.
        /// </summary>
        protected virtual void OnTextAlignChanged()
        {
            EventHandler handler = this.TextAlignChanged;
            if (handler != null)
            {
                handler( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Text changes alter the item's measured width, so the parent drop-down's cached max item
        /// size is reset before the base handles the change.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            this.TryInvalidateMaxItemSize();
            base.OnTextChanged( e );
        }

        protected virtual void OnVectorGraphicChanged()
        {
        }

        /// <summary>
        /// Returns true only when the current parent is a MetroToolStripDropDownMenu; for a null
        /// parent or any other ToolStrip nothing is invalidated and false is returned.
        /// </summary>
        private bool TryInvalidateMaxItemSize()
        {
            bool invalidated = false;
            object currentParent = base.GetCurrentParent();
            MetroToolStripDropDownMenu menu = currentParent as MetroToolStripDropDownMenu;
            if (menu != null)
            {
                menu.InvalidateMaxItemSize();
                invalidated = true;
            }
            return invalidated;
        }

        /// <summary>
        /// The disposing flag is set before any teardown so style lookups made during OnDispose or
        /// base.Dispose cannot build a new MetroStyle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this._Disposing = true;
            this.OnDispose<MetroToolStripMenuItem>( this.OnParentVisibleChanged, disposing );
            base.Dispose( disposing );
        }

        /// <summary>
        /// Throws ObjectDisposedException named after the runtime type, so a derived class reports
        /// its own name.
        /// </summary>
        protected void EnsureNotDisposed()
        {
            if (base.IsDisposed)
            {
                throw new ObjectDisposedException( this.GetType().Name );
            }
        }

        #region IMetroToolStripMenuItem Members
        
        /// <summary>
        /// The members in these regions expose the standard ToolStripMenuItem, drop-down and item
        /// properties through the Metro interfaces, passing each read and write straight to the
        /// base implementation.
        /// </summary>
        bool IMetroToolStripMenuItem.Checked
        {
            get
            {
                return base.Checked;
            }
            set
            {
                base.Checked = value;
            }
        }

        bool IMetroToolStripMenuItem.CheckOnClick
        {
            get
            {
                return base.CheckOnClick;
            }
            set
            {
                base.CheckOnClick = value;
            }
        }

        CheckState IMetroToolStripMenuItem.CheckState
        {
            get
            {
                return base.CheckState;
            }
            set
            {
                base.CheckState = value;
            }
        }

        bool IMetroToolStripMenuItem.IsMdiWindowListEntry
        {
            get
            {
                return base.IsMdiWindowListEntry;
            }
        }

        string IMetroToolStripMenuItem.ShortcutKeyDisplayString
        {
            get
            {
                return base.ShortcutKeyDisplayString;
            }
            set
            {
                base.ShortcutKeyDisplayString = value;
            }
        }

        Keys IMetroToolStripMenuItem.ShortcutKeys
        {
            get
            {
                return base.ShortcutKeys;
            }
            set
            {
                base.ShortcutKeys = value;
            }
        }

        bool IMetroToolStripMenuItem.ShowShortcutKeys
        {
            get
            {
                return base.ShowShortcutKeys;
            }
            set
            {
                base.ShowShortcutKeys = value;
            }
        }

        #endregion

        #region IMetroToolStripDropDownItem Members
        
        ToolStripDropDown IMetroToolStripDropDownItem.DropDown
        {
            get
            {
                return base.DropDown;
            }
            set
            {
                base.DropDown = value;
            }
        }

        ToolStripDropDownDirection IMetroToolStripDropDownItem.DropDownDirection
        {
            get
            {
                return base.DropDownDirection;
            }
            set
            {
                base.DropDownDirection = value;
            }
        }

        ToolStripItemCollection IMetroToolStripDropDownItem.DropDownItems
        {
            get
            {
                return base.DropDownItems;
            }
        }

        #endregion

        #region IMetroToolStripItem Members

        ToolStripItemAlignment IMetroToolStripItem.Alignment
        {
            get
            {
                return base.Alignment;
            }
            set
            {
                base.Alignment = value;
            }
        }

        AnchorStyles IMetroToolStripItem.Anchor
        {
            get
            {
                return base.Anchor;
            }
            set
            {
                base.Anchor = value;
            }
        }

        bool IMetroToolStripItem.AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                base.AutoSize = value;
            }
        }

        bool IMetroToolStripItem.AutoToolTip
        {
            get
            {
                return base.AutoToolTip;
            }
            set
            {
                base.AutoToolTip = value;
            }
        }

        bool IMetroToolStripItem.Available
        {
            get
            {
                return base.Available;
            }
            set
            {
                base.Available = value;
            }
        }

        Rectangle IMetroToolStripItem.ContentRectangle
        {
            get
            {
                return base.ContentRectangle;
            }
        }

        DockStyle IMetroToolStripItem.Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                base.Dock = value;
            }
        }

        bool IMetroToolStripItem.DoubleClickEnabled
        {
            get
            {
                return base.DoubleClickEnabled;
            }
            set
            {
                base.DoubleClickEnabled = value;
            }
        }

        int IMetroToolStripItem.ImageIndex
        {
            get
            {
                return base.ImageIndex;
            }
            set
            {
                base.ImageIndex = value;
            }
        }

        string IMetroToolStripItem.ImageKey
        {
            get
            {
                return base.ImageKey;
            }
            set
            {
                base.ImageKey = value;
            }
        }

        ToolStripItemImageScaling IMetroToolStripItem.ImageScaling
        {
            get
            {
                return base.ImageScaling;
            }
            set
            {
                base.ImageScaling = value;
            }
        }

        Color IMetroToolStripItem.ImageTransparentColor
        {
            get
            {
                return base.ImageTransparentColor;
            }
            set
            {
                base.ImageTransparentColor = value;
            }
        }

        bool IMetroToolStripItem.IsOnDropDown
        {
            get
            {
                return base.IsOnDropDown;
            }
        }

        bool IMetroToolStripItem.IsOnOverflow
        {
            get
            {
                return base.IsOnOverflow;
            }
        }

        MergeAction IMetroToolStripItem.MergeAction
        {
            get
            {
                return base.MergeAction;
            }
            set
            {
                base.MergeAction = value;
            }
        }

        int IMetroToolStripItem.MergeIndex
        {
            get
            {
                return base.MergeIndex;
            }
            set
            {
                base.MergeIndex = value;
            }
        }

        string IMetroToolStripItem.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        ToolStripItemOverflow IMetroToolStripItem.Overflow
        {
            get
            {
                return base.Overflow;
            }
            set
            {
                base.Overflow = value;
            }
        }

        ToolStripItem IMetroToolStripItem.OwnerItem
        {
            get
            {
                return base.OwnerItem;
            }
        }

        ToolStripItemPlacement IMetroToolStripItem.Placement
        {
            get
            {
                return base.Placement;
            }
        }

        bool IMetroToolStripItem.RightToLeftAutoMirrorImage
        {
            get
            {
                return base.RightToLeftAutoMirrorImage;
            }
            set
            {
                base.RightToLeftAutoMirrorImage = value;
            }
        }

        object IMetroToolStripItem.Tag
        {
            get
            {
                return base.Tag;
            }
            set
            {
                base.Tag = value;
            }
        }

        TextImageRelation IMetroToolStripItem.TextImageRelation
        {
            get
            {
                return base.TextImageRelation;
            }
            set
            {
                base.TextImageRelation = value;
            }
        }

        string IMetroToolStripItem.ToolTipText
        {
            get
            {
                return base.ToolTipText;
            }
            set
            {
                base.ToolTipText = value;
            }
        }

        #endregion

        #region IMetroImage Members

        ContentAlignment IMetroImage.ImageAlign
        {
            get
            {
                return base.ImageAlign;
            }
            set
            {
                base.ImageAlign = value;
            }
        }

        #endregion

        #region IMetroComponent Members

        /// <summary>
        /// Handlers are attached to the base VisibleChanged event, so they also fire when a
        /// parent's visibility change is relayed through OnParentVisibleChanged.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add
            {
                base.VisibleChanged += value;
            }
            remove
            {
                base.VisibleChanged -= value;
            }
        }

        bool IMetroComponent.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }

        /// <summary>
        /// Margin is read and written on the base item directly; it has no theme default like
        /// Padding does.
        /// </summary>
        Padding IMetroComponent.Margin
        {
            get
            {
                return base.Margin;
            }
            set
            {
                base.Margin = value;
            }
        }

        bool IMetroComponent.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        #endregion

        #region IMetroPosition Members

        /// <summary>
        /// Unlike Left, Top, Location and Bounds, the size members accept writes and pass them to
        /// the base item.
        /// </summary>
        int IMetroPosition.Height
        {
            set
            {
                base.Height = value;
            }
            get
            {
                return base.Height;
            }
        }

        int IMetroPosition.Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        #endregion
    }
}
