/*
 * Makes a WinForms ToolStripSeparator usable as a Metro tool strip item, so it can be themed,
 * measured and drawn like the other Metro items. Geometry, rendering, colour, font and mouse
 * handling are passed to MetroToolStripItemHelper together with this item, and the class itself
 * mostly stores property values. Setters return early on an equal value; otherwise they call a
 * virtual On...Changed method, and most of those forward to a MetroStyle that is created lazily
 * the first time the private Style property is read. Dispose raises a disposing flag before
 * anything else, and from then on no new style can be created.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Threading;
  using System.Windows.Forms;
  using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
  using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
  using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
  using Vellalor.digiTICKET.Controls.VectorGraphics;

  /// <summary>
  /// Most explicit interface members below pass straight through to the base ToolStripItem member
  /// of the same name; the Metro-specific behaviour sits in the helper calls and the On...Changed
  /// methods.
  /// </summary>
  [MetroStyleName("*.ToolStripSeparator")]
  internal class MetroToolStripSeparator : ToolStripSeparator, IMetroToolStripSeparator, IRelayThemeChanged, IMetroChildStyle
  {
    #region Fields

    /// <summary>
    /// Backing delegate for TextAlignChanged; the add and remove accessors replace it atomically
    /// instead of changing it, so a reader sees either the old or the new invocation list.
    /// </summary>
    private EventHandler _TextAlignChanged;

    private BorderColors _BorderColor;
    /// <summary>
    /// Holds both a theme default (read and written through MetroBorderThickness) and a caller
    /// override (written through BorderThickness); BorderThickness reads Value.
    /// </summary>
    private MetroValueOrDefaultSlim<Padding> _BorderThickness;
    private bool _DisplayFocus;
    /// <summary>
    /// Set at the very start of Dispose and never cleared; once true, EnsureStyle refuses to create
    /// a style.
    /// </summary>
    private bool _Disposing;
    /// <summary>
    /// Same default/override pair for padding: MetroPadding and DefaultPadding read the default,
    /// while Padding reads Value.
    /// </summary>
    private MetroValueOrDefaultSlim<Padding> _Padding;
    private Color _SelectedBackColor;
    private BorderColors _SelectedBorderColor;
    private Padding _SelectedBorderThickness;
    private Font _SelectedFont;
    private Color _SelectedForeColor;
    /// <summary>
    /// Null until the first read of Style creates it; OnRelayThemeChanged tests this field directly
    /// for that reason.
    /// </summary>
    private MetroStyle _Style;
    private VectorGraphic _VectorGraphic;

    #endregion

    #region Events: Published

    public event EventHandler TextAlignChanged
    {
      add
      {
        EventHandler oldEvent, newEvent;
        // Lock-free add: build the combined delegate from a snapshot and publish it only if the
        // field still holds that snapshot; if another thread changed it meanwhile, CompareExchange
        // returns the newer value and the loop retries with it.
        do
        {
          oldEvent = _TextAlignChanged;
          newEvent = (EventHandler) Delegate.Combine(oldEvent, value);
        } while (Interlocked.CompareExchange(ref _TextAlignChanged, newEvent, oldEvent) != oldEvent);
      }
      remove
      {
        EventHandler oldEvent, newEvent;
        // Same compare-and-swap retry as add; removing a handler that was never added returns the
        // list unchanged, so the swap succeeds on the first pass.
        do
        {
          oldEvent = _TextAlignChanged;
          newEvent = (EventHandler) Delegate.Remove(oldEvent, value);
        } while (Interlocked.CompareExchange(ref _TextAlignChanged, newEvent, oldEvent) != oldEvent);
      }
    }

    #endregion

    #region Properties (Private, Instance)

    private Padding CurrentBorderThickness
    {
      get { return MetroToolStripItemHelper.GetCurrentBorderThickness(this); }
    }

    #endregion

    #region Defaults

    protected override bool DefaultAutoToolTip
    {
      get { return false; }
    }

    /// <summary>
    /// Sealed, so the default padding comes from the Metro default held in _Padding and no subclass
    /// can supply another one.
    /// </summary>
    protected sealed override Padding DefaultPadding
    {
      get { return _Padding.DefaultValue; }
    }

    #endregion

    #region Properties (Private, Style)

    /// <summary>
    /// Every read goes through EnsureStyle, so it throws ObjectDisposedException after disposal and
    /// InvalidOperationException when a style would have to be created during Dispose.
    /// </summary>
    private MetroStyle Style
    {
      get
      {
        this.EnsureStyle();
        return _Style;
      }
    }

    #endregion

    #region Constructors

    public MetroToolStripSeparator()
    {
      InitializeComponent();
    }

    #endregion

    #region Methods (Public)

    bool IMetroChildStyle.TryGetParentStyleName(out string result)
    {
      return MetroToolStripItemHelper.TryGetParentStyleName(this, out result);
    }

    #endregion

    #region Properties (Public)

    public BorderColors BorderColor
    {
      get { return _BorderColor; }
      set
      {
        // An equal value returns early, so assigning the current colours sends nothing to the
        // style.
        if (MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
          return;

        _BorderColor = value;
        this.OnBorderColorChanged(value);
      }
    }

    public Padding BorderThickness
    {
      get { return _BorderThickness.Value; }
      set
      {
        // Runs before the equality test, so _BorderThickness is touched even when the assigned
        // value equals the current override.
        _BorderThickness.OverridingValue();
        // Compared with the override slot rather than Value, so a thickness equal to the current
        // default is still stored as an override unless the override already holds it.
        if (_BorderThickness.OverrideValue == value)
          return;

        _BorderThickness.OverrideValue = value;
        this.OnBorderThicknessChanged(value);
      }
    }

    /// <summary>
    /// Focus is reported as the item's Selected state.
    /// </summary>
    bool IMetroComponent.Focused
    {
      get { return Selected; }
    }

    public Padding MetroBorderThickness
    {
      get { return _BorderThickness.DefaultValue; }
      set
      {
        // Changing the default raises a change only when no override is active; see
        // OnMetroBorderThicknessChanged.
        if (_BorderThickness.DefaultValue == value)
          return;

        _BorderThickness.DefaultValue = value;
        this.OnMetroBorderThicknessChanged(value);
      }
    }

    public Padding MetroPadding
    {
      get { return _Padding.DefaultValue; }
      set
      {
        if (_Padding.DefaultValue == value)
          return;

        _Padding.DefaultValue = value;
        this.OnMetroPaddingChanged();
      }
    }

    IMetroComponent IMetroComponent.MetroParent
    {
      // Uses as, so a parent that is not a Metro component gives null instead of throwing;
      // IMetroToolStripItem.Parent casts instead.
      get { return Parent as IMetroComponent; }
    }

    public override Padding Padding
    {
      get { return _Padding.Value; }
      set
      {
        _Padding.OverridingValue();
        if (_Padding.OverrideValue == value)
          return;

        _Padding.OverrideValue = value;
        // Only the Metro padding slot is updated; OnPaddingChanged is an empty virtual hook in
        // this class.
        this.OnPaddingChanged(EventArgs.Empty);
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

    #endregion

    #region Methods (Internal)

    Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
    {
      return MetroToolStripItemHelper.GetBounds(this, portion);
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
      // Lets the helper act before sizing; the returned size is still the base ToolStripSeparator
      // preferred size, unchanged.
      MetroToolStripItemHelper.OnGetPreferredSize(this);

      return base.GetPreferredSize(proposedSize);
    }

    void IMetroComponent.Invalidate(Rectangle r)
    {
      base.Invalidate(r);
    }

    void IMetroComponent.Invalidate()
    {
      base.Invalidate();
    }

    Point IMetroComponent.PointToClient(Point p)
    {
      // The helper converts p in place through ref; p is this method's own copy of the struct, so
      // the caller's value is untouched and the converted one is returned.
      MetroToolStripItemHelper.PointToClient(this, ref p);

      return p;
    }

    Point IMetroComponent.PointToScreen(Point p)
    {
      MetroToolStripItemHelper.PointToScreen(this, ref p);

      return p;
    }

    Rectangle IMetroComponent.RectangleToClient(Rectangle r)
    {
      MetroToolStripItemHelper.RectangleToClient(this, ref r);

      return r;
    }

    Rectangle IMetroComponent.RectangleToScreen(Rectangle r)
    {
      MetroToolStripItemHelper.RectangleToScreen(this, ref r);

      return r;
    }

    void IMetroComponent.Render(Graphics graphics, bool renderBackground)
    {
      MetroToolStripItemHelper.Render(this, graphics, renderBackground);
    }

    void IMetroComponent.RenderBackground(Graphics graphics)
    {
      MetroToolStripItemHelper.RenderBackground(this, graphics);
    }

    /// <summary>
    /// Empty, as is SuspendLayout: layout suspension requested through the interface has no effect
    /// on this item.
    /// </summary>
    void IMetroComponent.ResumeLayout()
    {
    }

    void IMetroComponent.SuspendLayout()
    {
    }

    #endregion

    #region IMetroImage

    Image IMetroImage.CurrentImage
    {
      get { return Image; }
    }

    public override Image Image
    {
      // Reads come from the helper while writes go to base.Image, so the value read back need not
      // be the one last assigned.
      get { return MetroToolStripItemHelper.GetImageOverride(this); }
      set { base.Image = value; }
    }

    public VectorGraphic VectorGraphic
    {
      get { return _VectorGraphic; }
      set
      {
        // Reference comparison: assigning the same graphic instance does nothing, and
        // OnVectorGraphicChanged is an empty hook here.
        if (_VectorGraphic == value)
          return;

        _VectorGraphic = value;
        this.OnVectorGraphicChanged();
      }
    }

    ContentAlignment IMetroImage.ImageAlign
    {
      get { return base.ImageAlign; }
      set { base.ImageAlign = value; }
    }

    #endregion

    #region IMetroPosition

    /// <summary>
    /// Derived from Bounds: for Bounds at (10, 5) sized 20 by 6, Left is 10, Top 5, Right 30 and
    /// Bottom 11.
    /// </summary>
    public int Bottom
    {
      get { return this.Bounds.Bottom; }
    }

    Rectangle IMetroPosition.Bounds
    {
      get { return this.Bounds; }
      // The position setters here (Bounds, Left, Location, Top) all throw NotSupportedException;
      // only Width and Height pass through to the base.
      set { throw new NotSupportedException(); }
    }

    int IMetroPosition.Height
    {
      get { return base.Height; }
      set { base.Height = value; }
    }

    public int Left
    {
      get { return this.Bounds.Left; }
      set { throw new NotSupportedException(); }
    }

    public Point Location
    {
      get { return this.Bounds.Location; }
      set { throw new NotSupportedException(); }
    }

    public int Right
    {
      get { return this.Bounds.Right; }
    }

    public int Top
    {
      get { return this.Bounds.Top; }
      set { throw new NotSupportedException(); }
    }

    int IMetroPosition.Width
    {
      get { return base.Width; }
      set { base.Width = value; }
    }

    #endregion

    #region IRendered

    IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
    {
      // Always empty: this item contributes no child renderers.
      get { return Enumerable.Empty<IMetroComponent>(); }
    }

    #endregion

    #region IRendered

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

    public bool DisplayFocus
    {
      get { return _DisplayFocus; }
      set
      {
        if (_DisplayFocus == value)
          return;

        _DisplayFocus = value;
        this.OnDisplayFocusChanged();
      }
    }

    #endregion

    #region IRenderedText

    Font IMetroRenderedText.CurrentFont
    {
      get { return MetroToolStripItemHelper.GetCurrentFont(this); }
    }

    #endregion

    #region IMetroText

    ContentAlignment IMetroText.TextAlign
    {
      get { return base.TextAlign; }
      set { base.TextAlign = value; }
    }

    #endregion

    #region ISelectable

    /// <summary>
    /// Always false, although the Selected appearance properties below are still stored and
    /// forwarded to the style.
    /// </summary>
    public bool IsSelected { get { return false; } }

    #endregion

    #region ISelectableText

    public Color SelectedBackColor
    {
      get { return _SelectedBackColor; }
      set
      {
        if (MetroComparerProvider<Color>.Default.Equals(_SelectedBackColor, value))
          return;

        _SelectedBackColor = value;
        this.OnSelectedBackColorChanged();
      }
    }

    public BorderColors SelectedBorderColor
    {
      get { return _SelectedBorderColor; }
      set
      {
        if (MetroComparerProvider<BorderColors>.Default.Equals(_SelectedBorderColor, value))
          return;

        _SelectedBorderColor = value;
        this.OnSelectedBorderColorChanged(value);
      }
    }

    public Padding SelectedBorderThickness
    {
      get { return _SelectedBorderThickness; }
      set
      {
        if (_SelectedBorderThickness == value)
          return;

        _SelectedBorderThickness = value;
        this.OnSelectedBorderThicknessChanged(value);
      }
    }

    public Color SelectedForeColor
    {
      get { return _SelectedForeColor; }
      set
      {
        if (MetroComparerProvider<Color>.Default.Equals(_SelectedForeColor, value))
          return;

        _SelectedForeColor = value;
        this.OnSelectedForeColorChanged();
      }
    }

    public Font SelectedFont
    {
      get { return _SelectedFont; }
      set
      {
        if (MetroComparerProvider<Font>.Default.Equals(_SelectedFont, value))
          return;

        _SelectedFont = value;
        this.OnSelectedFontChanged();
      }
    }

    #endregion

    #region IRelayThemeChanged

    void IRelayThemeChanged.OnRelayThemeChanged()
    {
      // Reads the field rather than Style, so a theme change never creates a style and cannot
      // throw after disposal.
      if (_Style != null)
        _Style.InvalidateTheme();
    }

    #endregion

    #region IToolStripItem

    IMetroToolStrip IMetroToolStripItem.Owner
    {
      // Hard casts: an owner that does not implement IMetroToolStrip throws InvalidCastException
      // on read, and the setter requires the value to be a ToolStrip.
      get { return (IMetroToolStrip) Owner; }
      set { Owner = (ToolStrip) value; }
    }

    IMetroComponent IMetroToolStripItem.Parent
    {
      // Prefers the direct Parent and falls back to Owner; gives null when both are null, and
      // throws InvalidCastException when the chosen one is not a Metro component.
      get { return (IMetroComponent) (Parent ?? Owner); }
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

    ToolStripItemDisplayStyle IMetroToolStripItem.DisplayStyle
    {
      get { return base.DisplayStyle; }
      set { base.DisplayStyle = value; }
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

    #endregion

    #region IMetroComponent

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

    #endregion

    #region Methods (Protected, Instance)

    protected void EnsureNotDisposing()
    {
      // Guard used only when a new style would be created; the message names the runtime type.
      if (_Disposing)
        throw new InvalidOperationException(string.Format("Object '{0}' is in the process of being disposed", GetType().Name));
    }

    private void EnsureStyle()
    {
      // Disposal is checked on every call, but the disposing check runs only when a style must be
      // created, so an existing style stays reachable while Dispose runs.
      this.EnsureNotDisposed();
      if (_Style == null)
      {
        this.EnsureNotDisposing();
        _Style = new MetroStyle(this);
      }
    }

    private void InitializeComponent()
    {
      MetroToolStripItemHelper.InitializeComponent(this);
    }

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

    protected override void OnEnabledChanged(EventArgs e)
    {
      // Base runs first and raises EnabledChanged before the helper reacts.
      base.OnEnabledChanged(e);
      MetroToolStripItemHelper.OnEnabledChanged(this, e);
    }

    protected virtual void OnMetroBorderThicknessChanged(Padding value)
    {
      // A new default raises a change only while no override is set; with an override in place
      // nothing is raised.
      if (!_BorderThickness.ValueOverrided)
        this.OnBorderThicknessChanged(value);
    }

    protected virtual void OnMetroPaddingChanged()
    {
      if (!_Padding.ValueOverrided)
        this.OnPaddingChanged(EventArgs.Empty);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // The helper runs before base in each mouse override, so it sees the event before the item's
      // public mouse events are raised.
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

    protected virtual void OnPaddingChanged(EventArgs e)
    {
    }

    protected override void OnParentChanged(ToolStrip oldParent, ToolStrip newParent)
    {
      // The helper gets OnParentVisibleChanged as a callback together with the old and new parent;
      // Dispose hands the helper this same method.
      MetroToolStripItemHelper.OnParentChanged(this, this.OnParentVisibleChanged, oldParent, newParent);

      base.OnParentChanged(oldParent, newParent);
    }

    private void OnParentVisibleChanged(object sender, EventArgs e)
    {
      // Re-raises a parent's visibility change as this item's own VisibleChanged, passing the
      // original event args through.
      OnVisibleChanged(e);
    }

    protected virtual void OnSelectedBackColorChanged()
    {
      // Selected back colour, font and fore colour share the style's generic OnPropertyChanged;
      // the selected border colour and thickness use their own style methods, which receive the
      // new value.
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
      // Copies the delegate first, so a handler removed on another thread between the null check
      // and the call cannot cause a NullReferenceException.
      var handler = _TextAlignChanged;
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    protected virtual void OnVectorGraphicChanged()
    {
    }

    #endregion

    #region Methods (Overridden, Protected)

    protected override void Dispose(bool disposing)
    {
      // Set before anything else, so a style access during the helper or base disposal cannot
      // create a new style.
      _Disposing = true;

      // Gets the same OnParentVisibleChanged delegate that OnParentChanged passed, plus the
      // disposing flag.
      MetroToolStripItemHelper.OnDispose(this, this.OnParentVisibleChanged, disposing);

      base.Dispose(disposing);
    }

    protected void EnsureNotDisposed()
    {
      // Uses the base IsDisposed flag; together with _Disposing it gives the two-stage guard that
      // EnsureStyle applies.
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
    }

    #endregion
  }
}
