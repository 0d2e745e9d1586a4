/*
 * A tool strip button that plugs into the Metro theming system. Much of its rendering, geometry,
 * mouse handling and lifecycle work is handed to MetroToolStripItemHelper, with this class as the
 * type argument, while the class itself holds the appearance state. Padding and border thickness
 * each keep a theme default and an explicit override: the public setters write the override, the
 * Metro* setters write the default, and a change to the default is forwarded only while no
 * override is in effect. Appearance setters notify a MetroStyle that is created on first use and
 * cannot be created once disposal has begun. Each click is written to the log before the Click
 * handlers run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Controls.VectorGraphics;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [ToolboxBitmap(typeof (ToolStripButton))]
    [MetroStyleName("*.ToolStripButton")]
    [DefaultEvent("Click")]
    internal class MetroToolStripButton : ToolStripButton, IMetroToolStripButton, IRelayThemeChanged, IMetroChildStyle
    {
        #region Fields

        private BorderColors _BorderColor;

        /// <summary>
        /// Holds both the theme default (MetroBorderThickness) and the explicit override
        /// (BorderThickness); the getter of BorderThickness returns the Value of this pair.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;

        private bool _DisplayFocus;

        /// <summary>
        /// Set at the start of Dispose. From then on EnsureStyle refuses to create a MetroStyle if
        /// none exists yet.
        /// </summary>
        private bool _Disposing;

        /// <summary>
        /// Holds the theme default (MetroPadding) and the explicit override (Padding). The default
        /// also serves as DefaultPadding.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;

        private Color _SelectedBackColor;

        private BorderColors _SelectedBorderColor;

        private Padding _SelectedBorderThickness;

        private Font _SelectedFont;

        private Color _SelectedForeColor;

        /// <summary>
        /// Created lazily by EnsureStyle. Read this field directly only where a missing style must
        /// not be created, as in OnRelayThemeChanged.
        /// </summary>
        private MetroStyle _Style;

        private VectorGraphic _VectorGraphic;

        /// <summary>
        /// Raised only through OnTextAlignChanged, with EventArgs.Empty.
        /// </summary>
        public event EventHandler TextAlignChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The value comes from the helper rather than straight from _BorderThickness, so it can
        /// differ from BorderThickness. The explicit IMetroRendered.CurrentBorderThickness exposes
        /// it.
        /// </summary>
        private Padding CurrentBorderThickness
        {
            get { return MetroToolStripItemHelper.GetCurrentBorderThickness<MetroToolStripButton>(this); }
        }

        /// <summary>
        /// Returning false means the base ToolStripItem does not fall back to showing Text as the
        /// tooltip unless AutoToolTip is set explicitly.
        /// </summary>
        protected override bool DefaultAutoToolTip
        {
            get { return false; }
        }

        /// <summary>
        /// Sealed so that derived classes cannot break the link between the WinForms default
        /// padding and the theme-supplied MetroPadding.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get { return this._Padding.DefaultValue; }
        }

        /// <summary>
        /// Every appearance change handler goes through this getter. Because of that, a property
        /// change can throw ObjectDisposedException after disposal, or InvalidOperationException
        /// during disposal if no style was ever created.
        /// </summary>
        private MetroStyle Style
        {
            get
            {
                this.EnsureStyle();
                return this._Style;
            }
        }

        #endregion

        #region Constructors

        public MetroToolStripButton()
        {
            // The helper performs all setup for the item, so it runs once here, before any
            // property is touched.
            this.InitializeComponent();
        }

        #endregion
        #region IMetroToolStripButton Members

        bool IMetroChildStyle.TryGetParentStyleName(out string result)
        {
            return MetroToolStripItemHelper.TryGetParentStyleName<MetroToolStripButton>(this, out result);
        }

        public BorderColors BorderColor
        {
            get { return this._BorderColor; }
            set
            {
                // The equality check uses the shared Metro comparer, so the style is notified only
                // on a real change.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value))
                {
                    this._BorderColor = value;
                    this.OnBorderColorChanged(value);
                }
            }
        }

        public Padding BorderThickness
        {
            get { return this._BorderThickness.Value; }
            set
            {
                // OverridingValue() is called before the comparison, so assigning a value equal to
                // the current override still passes through it.
                this._BorderThickness.OverridingValue();
                if (this._BorderThickness.OverrideValue != value)
                {
                    this._BorderThickness.OverrideValue = value;
                    // The value is forwarded to the style at once, whether or not it matches the
                    // theme default.
                    this.OnBorderThicknessChanged(value);
                }
            }
        }

        bool IMetroComponent.Focused
        {
            // For a tool strip item, "focused" is taken to mean the base Selected state, which is
            // the highlighted state rather than keyboard focus.
            get { return this.Selected; }
        }

        public Padding MetroBorderThickness
        {
            get { return this._BorderThickness.DefaultValue; }
            set
            {
                // Writes only the theme default. OnMetroBorderThicknessChanged then decides
                // whether the visible thickness actually changes.
                if (this._BorderThickness.DefaultValue != value)
                {
                    this._BorderThickness.DefaultValue = value;
                    this.OnMetroBorderThicknessChanged(value);
                }
            }
        }

        public Padding MetroPadding
        {
            get { return this._Padding.DefaultValue; }
            set
            {
                // As with MetroBorderThickness, the change only takes visible effect when Padding
                // has not been overridden.
                if (this._Padding.DefaultValue != value)
                {
                    this._Padding.DefaultValue = value;
                    this.OnMetroPaddingChanged();
                }
            }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            // The as cast yields null for a parent that is not a Metro component.
            // IMetroToolStripItem.Parent, by contrast, uses a hard cast that throws.
            get { return this.Parent as IMetroComponent; }
        }

        public override Padding Padding
        {
            get { return this._Padding.Value; }
            set
            {
                // Like BorderThickness, this passes through OverridingValue() before comparing,
                // and raises OnPaddingChanged only when the override really changes.
                this._Padding.OverridingValue();
                if (this._Padding.OverrideValue != value)
                {
                    this._Padding.OverrideValue = value;
                    this.OnPaddingChanged(EventArgs.Empty);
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

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return MetroToolStripItemHelper.GetBounds<MetroToolStripButton>(this, portion);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Runs the shared helper first and then returns the base measurement unchanged.
            MetroToolStripItemHelper.OnGetPreferredSize<MetroToolStripButton>(this);
            return base.GetPreferredSize(proposedSize);
        }

        void IMetroComponent.Invalidate(Rectangle r)
        {
            this.Invalidate(r);
        }

        void IMetroComponent.Invalidate()
        {
            this.Invalidate();
        }

        Point IMetroComponent.PointToClient(Point p)
        {
            MetroToolStripItemHelper.PointToClient<MetroToolStripButton>(this, ref p);
            return p;
        }

        Point IMetroComponent.PointToScreen(Point p)
        {
            MetroToolStripItemHelper.PointToScreen<MetroToolStripButton>(this, ref p);
            return p;
        }

        Rectangle IMetroComponent.RectangleToClient(Rectangle r)
        {
            MetroToolStripItemHelper.RectangleToClient<MetroToolStripButton>(this, ref r);
            return r;
        }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle r)
        {
            MetroToolStripItemHelper.RectangleToScreen<MetroToolStripButton>(this, ref r);
            return r;
        }

        void IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            MetroToolStripItemHelper.Render<MetroToolStripButton>(this, graphics, renderBackground);
        }

        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            MetroToolStripItemHelper.RenderBackground<MetroToolStripButton>(this, graphics);
        }

        /// <summary>
        /// Does nothing: layout suspension requested through IMetroComponent has no effect on this
        /// item.
        /// </summary>
        void IMetroComponent.ResumeLayout()
        {
        }

        void IMetroComponent.SuspendLayout()
        {
        }

        Image IMetroImage.CurrentImage
        {
            get { return this.Image; }
        }

        /// <summary>
        /// Reads go through the helper, so the image read back is whatever the helper returns for
        /// this item, not necessarily base.Image. Writes go straight to the base.
        /// </summary>
        public override Image Image
        {
            get { return MetroToolStripItemHelper.GetImageOverride<MetroToolStripButton>(this); }
            set { base.Image = value; }
        }

        public VectorGraphic VectorGraphic
        {
            get { return this._VectorGraphic; }
            set
            {
                // Compared by reference with !=, so assigning a different instance with equal
                // content still raises OnVectorGraphicChanged.
                if (this._VectorGraphic != value)
                {
                    this._VectorGraphic = value;
                    this.OnVectorGraphicChanged();
                }
            }
        }

        #endregion
        #region IMetroPosition Properties

        /// <summary>
        /// The position members are derived from ToolStripItem.Bounds. Their setters throw
        /// NotSupportedException, so position cannot be set through IMetroPosition, although Width
        /// and Height can.
        /// </summary>
        public int Bottom
        {
            get { return this.Bounds.Bottom; }
        }

        Rectangle IMetroPosition.Bounds
        {
            get { return this.Bounds; }
            set { throw new System.NotSupportedException(); }
        }

        public int Left
        {
            get { return this.Bounds.Left; }
            set { throw new System.NotSupportedException(); }
        }

        public Point Location
        {
            get { return this.Bounds.Location; }
            set { throw new System.NotSupportedException(); }
        }

        public int Right
        {
            get { return this.Bounds.Right; }
        }

        public int Top
        {
            get { return this.Bounds.Top; }
            set { throw new System.NotSupportedException(); }
        }

        #endregion
        #region IMetroRendered Members

        System.Collections.Generic.IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            // The button has no child components for the renderer to walk.
            get { return System.Linq.Enumerable.Empty<IMetroComponent>(); }
        }

        Color IMetroRendered.CurrentBackColor
        {
            get { return MetroToolStripItemHelper.GetCurrentBackColor<MetroToolStripButton>(this); }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get { return MetroToolStripItemHelper.GetCurrentBorderColor<MetroToolStripButton>(this); }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            get { return this.CurrentBorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get { return MetroToolStripItemHelper.GetCurrentForeColor<MetroToolStripButton>(this); }
        }

        #endregion

        public bool DisplayFocus
        {
            get { return this._DisplayFocus; }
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
            get { return MetroToolStripItemHelper.GetCurrentFont<MetroToolStripButton>(this); }
        }

        /// <summary>
        /// Always false for this button, whatever its Checked or Selected state.
        /// </summary>
        public bool IsSelected
        {
            get { return false; }
        }

        public Color SelectedBackColor
        {
            get { return this._SelectedBackColor; }
            set
            {
                // SelectedBackColor, SelectedForeColor and SelectedFont all report to the style
                // through the generic OnPropertyChanged, whereas the selected border properties
                // pass their new value to dedicated style methods.
                if (!MetroComparerProvider<Color>.Default.Equals(this._SelectedBackColor, value))
                {
                    this._SelectedBackColor = value;
                    this.OnSelectedBackColorChanged();
                }
            }
        }

        public BorderColors SelectedBorderColor
        {
            get { return this._SelectedBorderColor; }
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
            get { return this._SelectedBorderThickness; }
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
            get { return this._SelectedForeColor; }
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
            get { return this._SelectedFont; }
            set
            {
                if (!MetroComparerProvider<Font>.Default.Equals(this._SelectedFont, value))
                {
                    this._SelectedFont = value;
                    this.OnSelectedFontChanged();
                }
            }
        }

        #region IMetroToolStripItem Properties

        IMetroToolStrip IMetroToolStripItem.Owner
        {
            // Hard casts are used here: an owner that is not an IMetroToolStrip throws
            // InvalidCastException, and the setter likewise requires a ToolStrip.
            get { return (IMetroToolStrip)base.Owner; }
            set { base.Owner = (ToolStrip)value; }
        }

        IMetroComponent IMetroToolStripItem.Parent
        {
            // Falls back to Owner when the base Parent is null, then hard-casts, so a non-Metro
            // parent or owner throws.
            get { return (IMetroComponent)(base.Parent ?? base.Owner); }
        }

        #endregion


        /// <summary>
        /// Only invalidates a style that already exists. A button whose style was never requested
        /// does not create one just to handle a theme change.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (this._Style != null)
            {
                this._Style.InvalidateTheme();
            }
        }

        #region IMetroToolStripButton Methods

        /// <summary>
        /// Raised while Dispose is running, after _Disposing has been set, to stop new resources
        /// from being attached to an item that is being torn down.
        /// </summary>
        protected void EnsureNotDisposing()
        {
            if (this._Disposing)
                throw new System.InvalidOperationException(string.Format("Object '{0}' is in the process of being disposed",
                    this.GetType().Name));
        }

        /// <summary>
        /// Checks disposal first, so a fully disposed item throws ObjectDisposedException even if
        /// its style exists. The disposing check applies only when a new style would have to be
        /// created.
        /// </summary>
        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (this._Style == null)
            {
                this.EnsureNotDisposing();
                this._Style = new MetroStyle(this);
            }
        }

        private void InitializeComponent()
        {
            MetroToolStripItemHelper.InitializeComponent<MetroToolStripButton>(this);
        }

        private void LogClick()
        {
            // Chooses a display name in order: Text, then ToolTipText, then ImageKey. For example,
            // if Text is empty and ToolTipText is "Print", the log line is "[Print] clicked". If
            // all three are empty, string.Format writes the null or empty key as nothing, giving
            // "[] clicked".
            var name = !string.IsNullOrEmpty(this.Text)
                ? this.Text
                : !string.IsNullOrEmpty(this.ToolTipText)
                    ? this.ToolTipText
                    : this.ImageKey;
            Log.AddNormal(string.Format("[{0}] clicked", name));
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            this.Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            this.Style.OnBorderThicknessChanged(value);
        }

        protected override void OnClick(EventArgs e)
        {
            // The log entry is written before base.OnClick raises the Click event, so it precedes
            // anything the handlers do or log.
            this.LogClick();
            base.OnClick(e);
        }

        protected virtual void OnDisplayFocusChanged()
        {
            this.Style.OnDisplayFocusChanged();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // The base handler runs first here, the reverse of the mouse handlers, so the helper
            // sees the updated Enabled state.
            base.OnEnabledChanged(e);
            MetroToolStripItemHelper.OnEnabledChanged<MetroToolStripButton>(this, e);
        }

        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // A new theme default reaches the style only when BorderThickness has no explicit
            // override; otherwise the override stays in effect and nothing is raised.
            if (!this._BorderThickness.ValueOverrided)
            {
                this.OnBorderThicknessChanged(value);
            }
        }

        protected virtual void OnMetroPaddingChanged()
        {
            // The same rule as for border thickness: a change to the theme padding is silent while
            // Padding is overridden.
            if (!this._Padding.ValueOverrided)
            {
                this.OnPaddingChanged(System.EventArgs.Empty);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // In each mouse handler the helper runs before the base handler, so its work is done
            // before the base raises the public mouse events.
            MetroToolStripItemHelper.OnMouseDown<MetroToolStripButton>(this, e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            MetroToolStripItemHelper.OnMouseEnter<MetroToolStripButton>(this, e);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            MetroToolStripItemHelper.OnMouseLeave<MetroToolStripButton>(this, e);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            MetroToolStripItemHelper.OnMouseUp<MetroToolStripButton>(this, e);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Empty in this class. Derived classes can override it to react to changes of either the
        /// override or the unoverridden default.
        /// </summary>
        protected virtual void OnPaddingChanged(EventArgs e)
        {
        }

        protected override void OnParentChanged(ToolStrip oldParent, ToolStrip newParent)
        {
            // The OnParentVisibleChanged method group is passed here and again in Dispose.
            // Delegates built from the same target and method compare equal, so a handler added
            // with one can be removed with the other.
            MetroToolStripItemHelper.OnParentChanged<MetroToolStripButton>(this, this.OnParentVisibleChanged, oldParent, newParent);
            base.OnParentChanged(oldParent, newParent);
        }

        private void OnParentVisibleChanged(object sender, EventArgs e)
        {
            // Forwards any event received through this handler to this item's own
            // OnVisibleChanged, with the original arguments.
            this.OnVisibleChanged(e);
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
            if (this.TextAlignChanged != null)
                this.TextAlignChanged(this, System.EventArgs.Empty);
        }

        protected virtual void OnVectorGraphicChanged()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Set before the helper and base disposal run, so any attempt during teardown to
            // create a style fails in EnsureNotDisposing instead of building a fresh one.
            this._Disposing = true;
            MetroToolStripItemHelper.OnDispose<MetroToolStripButton>(this, this.OnParentVisibleChanged, disposing);
            base.Dispose(disposing);
        }

        protected void EnsureNotDisposed()
        {
            // IsDisposed becomes true only once base disposal completes. Between that point and
            // the start of Dispose, EnsureNotDisposing covers the gap.
            if (this.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }
        }

        #region MetroToolStripItemHelper

        /// <summary>
        /// The members below are explicit interface implementations that pass straight through to
        /// the inherited ToolStripButton and ToolStripItem members, so interface callers get base
        /// behaviour without any Metro handling.
        /// </summary>
        bool IMetroToolStripButton.Checked
        {
            get { return base.Checked; }
            set { base.Checked = value; }
        }

        bool IMetroToolStripButton.CheckOnClick
        {
            get { return base.CheckOnClick; }
            set { base.CheckOnClick = value; }
        }

        System.Windows.Forms.CheckState IMetroToolStripButton.CheckState
        {
            get { return base.CheckState; }
            set { base.CheckState = value; }
        }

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

        ContentAlignment IMetroImage.ImageAlign
        {
            get { return base.ImageAlign; }
            set { base.ImageAlign = value; }
        }

        /// <summary>
        /// Subscriptions made through IMetroComponent attach directly to the base VisibleChanged
        /// event, so they also fire when OnParentVisibleChanged forwards a parent's event.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool IMetroComponent.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        Padding IMetroComponent.Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        bool IMetroComponent.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        int IMetroPosition.Height
        {
            get { return base.Height; }
            // Unlike Left, Top, Location and Bounds, the size setters of IMetroPosition are
            // supported and write the base Height and Width.
            set { base.Height = value; }
        }

        int IMetroPosition.Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }

        #endregion

        #endregion
    }
}
