/*
 * A tool strip drop-down button that joins the Metro styling system. It keeps its own border
 * colours, border thickness, padding, and selected-state colours and font. Painting, coordinate
 * conversion, bounds, mouse, enabled and parent events go through MetroToolStripItemHelper. A
 * MetroStyle is created lazily on first access and is told about most property changes. Border
 * thickness and padding each hold two layers: a theme default set through the Metro* properties
 * and an override set through the ordinary property. Dispose raises a disposing flag first, so no
 * new style can be created while the item is torn down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Controls.VectorGraphics;
using IComponent = Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent;
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// ToolboxBitmap reuses the stock ToolStripDropDownButton icon in the designer, and
    /// DefaultEvent makes Click the event the designer wires up on double-click.
    /// </summary>
    [ToolboxBitmap(typeof(ToolStripDropDownButton)), DefaultEvent("Click")]
    [MetroStyleName("*.ToolStripDropDownButton")]
    class MetroToolStripDropDownButton : ToolStripDropDownButton, IMetroToolStripDropDownButton, IRelayThemeChanged, IMetroChildStyle
    {
        #region TextAlignChanged
        /// <summary>
        /// Raised only through OnTextAlignChanged, with this button as sender and EventArgs.Empty.
        /// </summary>
        public event EventHandler TextAlignChanged;
        #endregion
        #region Forward declarations

        BorderColors _BorderColor;
        /// <summary>
        /// Holds a theme default and an override layer; BorderThickness reads the effective Value,
        /// while MetroBorderThickness reads and writes only the default.
        /// </summary>
        MetroValueOrDefaultSlim<Padding> _BorderThickness;
        bool _DisplayFocus;
        /// <summary>
        /// Set at the start of Dispose and never cleared; EnsureStyle refuses to create a style
        /// once it is true.
        /// </summary>
        bool _Disposing;
        MetroValueOrDefaultSlim<Padding> _Padding;
        Color _SelectedBackColor;
        BorderColors _SelectedBorderColor;
        Padding _SelectedBorderThickness;
        Font _SelectedFont;
        Color _SelectedForeColor;
        /// <summary>
        /// Created on demand by EnsureStyle and normally read through the Style property;
        /// OnRelayThemeChanged reads the field directly.
        /// </summary>
        MetroStyle _Style;
        VectorGraphic _VectorGraphic;

        #endregion

        #region Constructors

        /// <summary>
        /// All setup is delegated to the shared tool strip item helper.
        /// </summary>
        public MetroToolStripDropDownButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Style-name lookup for child styling is resolved by the helper from this item's
        /// placement.
        /// </summary>
        bool IMetroChildStyle.TryGetParentStyleName(out string result)
        {
            return MetroToolStripItemHelper.TryGetParentStyleName(this, out result);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The effective thickness is worked out by the helper rather than read from a field;
        /// IMetroRendered.CurrentBorderThickness returns this value.
        /// </summary>
        Padding CurrentBorderThickness
        {
            get { return MetroToolStripItemHelper.GetCurrentBorderThickness(this); }
        }

        /// <summary>
        /// Returning false makes AutoToolTip start off, so the button's text is not shown as a
        /// tooltip unless AutoToolTip is turned on.
        /// </summary>
        protected override bool DefaultAutoToolTip
        {
            get { return false; }
        }

        /// <summary>
        /// Comparing with the MetroComparerProvider default comparer means assigning an equal value
        /// raises no style notification.
        /// </summary>
        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            set
            {
                if (MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value)) { return; }
                _BorderColor = value;
                OnBorderColorChanged(value);
            }
        }

        /// <summary>
        /// Writes the override layer; a later MetroBorderThickness change no longer reaches the
        /// style through OnMetroBorderThicknessChanged once ValueOverrided is set.
        /// </summary>
        public Padding BorderThickness
        {
            get { return _BorderThickness.Value; }
            set
            {
                // OverridingValue is called before the equality test, so it runs even when the new
                // value equals the current override.
                _BorderThickness.OverridingValue();
                if (_BorderThickness.OverrideValue == value) { return; }
                _BorderThickness.OverrideValue = value;
                OnBorderThicknessChanged(value);
            }
        }

        /// <summary>
        /// Tool strip items hold no keyboard focus of their own, so the Metro focus state is the
        /// base Selected (highlighted) state.
        /// </summary>
        bool IComponent.Focused
        {
            get { return Selected; }
        }



        /// <summary>
        /// The theme default layer; a change is passed on as a border thickness change only while
        /// no override is in effect.
        /// </summary>
        public Padding MetroBorderThickness
        {
            get { return _BorderThickness.DefaultValue; }
            set
            {
                if (_BorderThickness.DefaultValue == value) { return; }
                _BorderThickness.DefaultValue = value;
                OnMetroBorderThicknessChanged(value);
            }
        }

        /// <summary>
        /// Like MetroBorderThickness, but for padding; OnMetroPaddingChanged forwards only when
        /// Padding has not been overridden.
        /// </summary>
        public Padding MetroPadding
        {
            get { return _Padding.DefaultValue; }
            set
            {
                if (_Padding.DefaultValue == value) { return; }
                _Padding.DefaultValue = value; OnMetroPaddingChanged();
            }
        }

        IComponent IComponent.MetroParent
        {
            get { return Parent as IComponent; }
        }

        /// <summary>
        /// Overrides the base padding so that it is read from, and written to, the two-layer value
        /// instead of base storage.
        /// </summary>
        public override Padding Padding
        {
            get { return _Padding.Value; }
            set
            {
                _Padding.OverridingValue();
                if (_Padding.OverrideValue == value) return;
                _Padding.OverrideValue = value;
                OnPaddingChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sealed so the base class's notion of default padding always matches the Metro default
        /// layer.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get { return _Padding.DefaultValue; }
        }

        MetroStyle IComponent.Style
        {
            // Reading the style may create it, and it throws if the item is disposed or is being
            // disposed.
            get { EnsureStyle(); return Style; }
        }

        MetroStyle Style
        {
            // Every internal use of Style goes through EnsureStyle, so a style exists before any
            // change notification is sent.
            get { EnsureStyle(); return _Style; }
        }

        Rectangle IComponent.GetBounds(MetroBoundsPortion portion)
        {
            return MetroToolStripItemHelper.GetBounds(this, portion);
        }

        /// <summary>
        /// The helper runs before base measurement, so anything it updates is in place when the
        /// base computes the size.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            MetroToolStripItemHelper.OnGetPreferredSize(this);
            return base.GetPreferredSize(proposedSize);
        }

        void IComponent.Invalidate(Rectangle r)
        {
            base.Invalidate(r);
        }

        void IComponent.Invalidate()
        {
            base.Invalidate();
        }

        /// <summary>
        /// Point and Rectangle are structs: the helper adjusts the local copy by ref, and the
        /// adjusted copy is returned.
        /// </summary>
        Point IComponent.PointToClient(Point p)
        {
            MetroToolStripItemHelper.PointToClient(this, ref p);
            return p;
        }

        Point IComponent.PointToScreen(Point p)
        {
            MetroToolStripItemHelper.PointToScreen(this, ref p);
            return p;
        }

        Rectangle IComponent.RectangleToClient(Rectangle r)
        {
            MetroToolStripItemHelper.RectangleToClient(this, ref r);
            return r;
        }

        Rectangle IComponent.RectangleToScreen(Rectangle r)
        {
            MetroToolStripItemHelper.RectangleToScreen(this, ref r);
            return r;
        }

        void IComponent.Render(Graphics graphics, bool renderBackground)
        {
            MetroToolStripItemHelper.Render(this, graphics, renderBackground);
        }

        void IComponent.RenderBackground(Graphics graphics)
        {
            MetroToolStripItemHelper.RenderBackground(this, graphics);
        }

        /// <summary>
        /// Both layout calls are empty, so suspending or resuming layout through the Metro
        /// interface has no effect on this item.
        /// </summary>
        void IComponent.ResumeLayout()
        {
        }

        void IComponent.SuspendLayout() { }

        Image IMetroImage.CurrentImage
        {
            get { return Image; }
        }

        /// <summary>
        /// The getter asks the helper, so reading Image may return a different image from the one
        /// last assigned; the setter stores into the base property.
        /// </summary>
        public override Image Image
        {
            get { return MetroToolStripItemHelper.GetImageOverride(this); }
            set { base.Image = value; }
        }

        /// <summary>
        /// Compared by reference; OnVectorGraphicChanged is an empty hook here that derived classes
        /// can override.
        /// </summary>
        public VectorGraphic VectorGraphic
        {
            get { return _VectorGraphic; }
            set
            {
                if (_VectorGraphic == value) { return; }
                _VectorGraphic = value;
                OnVectorGraphicChanged();
            }
        }

        /// <summary>
        /// All position values are read from Bounds, which the owning tool strip's layout sets.
        /// </summary>
        public int Bottom
        {
            get { return Bounds.Bottom; }
        }

        Rectangle IMetroPosition.Bounds
        {
            get { return Bounds; }
            // Tool strip items are positioned by their owner's layout, so setting position through
            // the Metro interfaces throws NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public int Left
        {
            get { return Bounds.Left; }
            set { throw new NotSupportedException(); }
        }

        public Point Location
        {
            get { return Bounds.Location; }
            set { throw new NotSupportedException(); }
        }

        public int Right
        {
            get { return Bounds.Right; }
        }

        public int Top
        {
            get { return Bounds.Top; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// A single tool strip item renders no Metro children of its own.
        /// </summary>
        IEnumerable<IComponent> IMetroRendered.ChildRenderers
        {
            get { return Enumerable.Empty<IComponent>(); }
        }

        /// <summary>
        /// The current colours depend on item state and are resolved by the helper, not read from
        /// the Selected* fields.
        /// </summary>
        Color IMetroRendered.CurrentBackColor
        {
            get { return MetroToolStripItemHelper.GetCurrentBackColor(this); }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get { return MetroToolStripItemHelper.GetCurrentBorderColor(this); }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            get { return CurrentBorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get { return MetroToolStripItemHelper.GetCurrentForeColor(this); }
        }

        /// <summary>
        /// Only a change of value reaches the style, through OnDisplayFocusChanged.
        /// </summary>
        public bool DisplayFocus
        {
            get { return _DisplayFocus; }
            set
            {
                if (_DisplayFocus == value) { return; }
                _DisplayFocus = value;
                OnDisplayFocusChanged();
            }
        }

        Font IMetroRenderedText.CurrentFont
        {
            get { return MetroToolStripItemHelper.GetCurrentFont(this); }
        }

        /// <summary>
        /// Reports the base Pressed state, not Selected, so hovering alone does not make this true.
        /// </summary>
        public bool IsSelected
        {
            get { return Pressed; }
        }

        /// <summary>
        /// Like the fore colour and font, a change here sends the style only a general
        /// OnPropertyChanged, while the selected border properties pass their new value.
        /// </summary>
        public Color SelectedBackColor
        {
            get { return _SelectedBackColor; }
            set
            {
                if (MetroComparerProvider<Color>.Default.Equals(_SelectedBackColor, value)) { return; }
                _SelectedBackColor = value;
                OnSelectedBackColorChanged();
            }
        }

        public BorderColors SelectedBorderColor
        {
            get { return _SelectedBorderColor; }
            set
            {
                if (MetroComparerProvider<BorderColors>.Default.Equals(_SelectedBorderColor, value)) { return; }
                _SelectedBorderColor = value;
                OnSelectedBorderColorChanged(value);
            }
        }

        public Padding SelectedBorderThickness
        {
            get { return _SelectedBorderThickness; }
            set
            {
                if (_SelectedBorderThickness == value) { return; }
                _SelectedBorderThickness = value;
                OnSelectedBorderThicknessChanged(value);
            }
        }

        public Color SelectedForeColor
        {
            get { return _SelectedForeColor; }
            set
            {
                if (MetroComparerProvider<Color>.Default.Equals(_SelectedForeColor, value)) { return; }
                _SelectedForeColor = value;
                OnSelectedForeColorChanged();
            }
        }

        /// <summary>
        /// Equality uses the Metro comparer for fonts; an equal font causes no notification.
        /// </summary>
        public Font SelectedFont
        {
            get { return _SelectedFont; }
            set
            {
                if (MetroComparerProvider<Font>.Default.Equals(_SelectedFont, value)) { return; }
                _SelectedFont = value;
                OnSelectedFontChanged();
            }
        }

        /// <summary>
        /// Hard casts: the getter throws InvalidCastException if the owner is not an
        /// IMetroToolStrip, and the setter throws if the value is not a ToolStrip.
        /// </summary>
        IMetroToolStrip IMetroToolStripItem.Owner
        {
            get { return (IMetroToolStrip)Owner; }
            set { Owner = (ToolStrip)value; }
        }

        IComponent IMetroToolStripItem.Parent
        {
            // Falls back to Owner when Parent is null; the cast throws if neither is an
            // IMetroComponent.
            get { return (IComponent)(Parent ?? Owner); }
        }

        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Uses the field rather than Style, so a theme change never creates a style or throws
            // during disposal; it only invalidates an existing one.
            if (_Style != null)
                _Style.InvalidateTheme();
        }

        #endregion

        #region DropDown

        /// <summary>
        /// The default drop-down is a Metro menu whose OwnerItem points back to this button,
        /// linking the menu to it.
        /// </summary>
        protected override ToolStripDropDown CreateDefaultDropDown()
        {
            return new MetroToolStripDropDownMenu { OwnerItem = this };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Guards style creation during Dispose; the message names the runtime type.
        /// </summary>
        protected void EnsureNotDisposing()
        {
            if (_Disposing)
                throw new InvalidOperationException(string.Format("Object '{0}' is in the process of being disposed", GetType().Name));
        }

        /// <summary>
        /// The disposed check runs on every access, but the disposing check only when a style still
        /// has to be created, so an existing style stays readable during Dispose.
        /// </summary>
        void EnsureStyle()
        {
            EnsureNotDisposed();

            if (_Style == null)
            {
                EnsureNotDisposing();

                _Style = new MetroStyle(this);
            }
        }

        /// <summary>
        /// The constructor calls this once; every field left unset here keeps its default value.
        /// </summary>
        void InitializeComponent()
        {
            MetroToolStripItemHelper.InitializeComponent(this);
        }        

        #endregion

        #region Event Handlers

        /// <summary>
        /// Each border and focus notification goes through Style, which creates the style first if
        /// it does not yet exist.
        /// </summary>
        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }

        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// The base handler runs first, so the helper sees the new Enabled value.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            MetroToolStripItemHelper.OnEnabledChanged(this, e);
        }

        /// <summary>
        /// Example: with BorderThickness never set, setting MetroBorderThickness to 2 raises
        /// OnBorderThicknessChanged(2). After BorderThickness was set to 1, the effective value
        /// stays 1 and nothing is raised.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!_BorderThickness.ValueOverrided)
                OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// Same rule for padding: a theme default change matters only while the override layer is
        /// unused.
        /// </summary>
        protected virtual void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided)
                OnPaddingChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Each mouse handler runs the helper before the base, so the helper updates state before
        /// the base raises the public mouse event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            MetroToolStripItemHelper.OnMouseDown(this, e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            MetroToolStripItemHelper.OnMouseEnter(this, e);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            MetroToolStripItemHelper.OnMouseLeave(this, e);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            MetroToolStripItemHelper.OnMouseUp(this, e);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Empty here; the Padding setter and OnMetroPaddingChanged both route through it, so a
        /// derived class can react to either path.
        /// </summary>
        protected virtual void OnPaddingChanged(EventArgs e)
        {
        }

        /// <summary>
        /// The helper gets OnParentVisibleChanged as a handler; Dispose passes the same method, so
        /// it can be detached.
        /// </summary>
        protected override void OnParentChanged(ToolStrip oldParent, ToolStrip newParent)
        {
            MetroToolStripItemHelper.OnParentChanged(this, OnParentVisibleChanged, oldParent, newParent);
            base.OnParentChanged(oldParent, newParent);
        }

        /// <summary>
        /// Treats a parent visibility change as a change of this item's own visibility.
        /// </summary>
        private void OnParentVisibleChanged(object sender, EventArgs e)
        {
            OnVisibleChanged(e);
        }

        protected virtual void OnSelectedBackColorChanged()
        {
            Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedBorderColorChanged(BorderColors value)
        {
            Style.OnSelectedBorderColorChanged(value);
        }

        protected virtual void OnSelectedBorderThicknessChanged(Padding value)
        {
            Style.OnSelectedBorderThicknessChanged(value);
        }

        protected virtual void OnSelectedFontChanged()
        {
            Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedForeColorChanged()
        {
            Style.OnPropertyChanged();
        }

        protected virtual void OnTextAlignChanged()
        {
            // Copying to a local before the null check keeps a handler removed on another thread
            // from causing a null call.
            EventHandler eventHandler = TextAlignChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnVectorGraphicChanged()
        {
        }

        #endregion

        #region Dispose

        /// <summary>
        /// The flag is raised before the helper detaches handlers and before base disposal, so any
        /// style access during teardown throws instead of building a new style.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _Disposing = true;
            MetroToolStripItemHelper.OnDispose(this, OnParentVisibleChanged, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Checks the base IsDisposed, which is separate from the _Disposing flag set during
        /// disposal.
        /// </summary>
        protected void EnsureNotDisposed()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
        }
        #endregion

        #region IMetroToolStripDropDownButton Members

        /// <summary>
        /// This and the interface members below forward straight to the base tool strip members,
        /// exposing them through the Metro interfaces unchanged.
        /// </summary>
        bool IMetroToolStripDropDownButton.ShowDropDownArrow
        {
            get { return base.ShowDropDownArrow; }
            set { base.ShowDropDownArrow = value; }
        }

        #endregion

        #region IMetroToolStripDropDownItem Members

        /// <summary>
        /// Assigning DropDown through the interface replaces the Metro menu that
        /// CreateDefaultDropDown builds.
        /// </summary>
        ToolStripDropDown IMetroToolStripDropDownItem.DropDown
        {
            get { return base.DropDown; }
            set { base.DropDown = value; }
        }

        ToolStripDropDownDirection IMetroToolStripDropDownItem.DropDownDirection
        {
            get { return base.DropDownDirection; }
            set { base.DropDownDirection = value; }
        }

        ToolStripItemCollection IMetroToolStripDropDownItem.DropDownItems
        {
            get { return base.DropDownItems; }
        }

        #endregion

        #region IMetroToolStripItem Members

        ToolStripItemAlignment IMetroToolStripItem.Alignment
        {
            get { return base.Alignment; }
            set { base.Alignment = value; }
        }

        AnchorStyles IMetroToolStripItem.Anchor
        {
            get { return base.Anchor; }
            set { base.Anchor = value; }
        }

        bool IMetroToolStripItem.AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        bool IMetroToolStripItem.AutoToolTip
        {
            get { return base.AutoToolTip; }
            set { base.AutoToolTip = value; }
        }

        bool IMetroToolStripItem.Available
        {
            get { return base.Available; }
            set { base.Available = value; }
        }

        Rectangle IMetroToolStripItem.ContentRectangle
        {
            get { return base.ContentRectangle; }
        }

        DockStyle IMetroToolStripItem.Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }

        bool IMetroToolStripItem.DoubleClickEnabled
        {
            get { return base.DoubleClickEnabled; }
            set { base.DoubleClickEnabled = value; }
        }

        int IMetroToolStripItem.ImageIndex
        {
            get { return base.ImageIndex; }
            set { base.ImageIndex = value; }
        }

        string IMetroToolStripItem.ImageKey
        {
            get { return base.ImageKey; }
            set { base.ImageKey = value; }
        }

        ToolStripItemImageScaling IMetroToolStripItem.ImageScaling
        {
            get { return base.ImageScaling; }
            set { base.ImageScaling = value; }
        }

        Color IMetroToolStripItem.ImageTransparentColor
        {
            get { return base.ImageTransparentColor; }
            set { base.ImageTransparentColor = value; }
        }

        bool IMetroToolStripItem.IsOnDropDown
        {
            get { return base.IsOnDropDown; }
        }

        bool IMetroToolStripItem.IsOnOverflow
        {
            get { return base.IsOnOverflow; }
        }

        MergeAction IMetroToolStripItem.MergeAction
        {
            get { return base.MergeAction; }
            set { base.MergeAction = value; }
        }

        int IMetroToolStripItem.MergeIndex
        {
            get { return base.MergeIndex; }
            set { base.MergeIndex = value; }
        }

        string IMetroToolStripItem.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        ToolStripItemOverflow IMetroToolStripItem.Overflow
        {
            get { return base.Overflow; }
            set { base.Overflow = value; }
        }

        /// <summary>
        /// Read-only: the owner item is set by the tool strip that hosts this item.
        /// </summary>
        ToolStripItem IMetroToolStripItem.OwnerItem
        {
            get { return base.OwnerItem; }
        }

        ToolStripItemPlacement IMetroToolStripItem.Placement
        {
            get { return base.Placement; }
        }

        bool IMetroToolStripItem.RightToLeftAutoMirrorImage
        {
            get { return base.RightToLeftAutoMirrorImage; }
            set { base.RightToLeftAutoMirrorImage = value; }
        }

        object IMetroToolStripItem.Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        TextImageRelation IMetroToolStripItem.TextImageRelation
        {
            get { return base.TextImageRelation; }
            set { base.TextImageRelation = value; }
        }

        string IMetroToolStripItem.ToolTipText
        {
            get { return base.ToolTipText; }
            set { base.ToolTipText = value; }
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
        /// Handlers are attached to the base VisibleChanged event, so they also fire when
        /// OnParentVisibleChanged reports a parent change.
        /// </summary>
        event EventHandler IComponent.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }

        bool IComponent.IsDisposed
        {
            get
            {
                return IsDisposed;
            }
        }

        /// <summary>
        /// Margin is passed straight to the base property; unlike Padding, it has no Metro default
        /// layer.
        /// </summary>
        Padding IComponent.Margin
        {
            get
            {
                return Margin;
            }
            set
            {
                Margin = value;
            }
        }

        bool IComponent.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        #endregion

        #region IMetroPosition Members

        /// <summary>
        /// Height and Width setters resize the item through the base properties, unlike the
        /// position setters, which throw.
        /// </summary>
        int IMetroPosition.Height
        {
            get
            {
                return Height;
            }
            set
            {
                Height = value;
            }
        }

        int IMetroPosition.Width
        {
            get
            {
                return Width;
            }
            set
            {
                Width = value;
            }
        }

        #endregion
    }
}
