/*
 * A borderless WinForms text box whose drawing, borders, padding and scroll bars are handled by a
 * shared renderer and a lazily built style object. The constructor builds a MessageRouter that
 * sees window messages before base.WndProc. The router holds several notifiers: one sets the edit
 * formatting rectangle on resize for multiline boxes, one forces a non-client repaint after each
 * paint, one derived from ForcePreferredHeightNotify is enabled only for single-line boxes, and
 * one refreshes FontHeight when the font or border thickness changes. The scroll bar helper
 * repaints around the text whenever it changes. Property setters compare old and new values and
 * forward real changes to the style, and the many explicit interface members at the end forward to
 * the base TextBox.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
  using Internal;
  using Messages;
  using Messages.MessageRelaying;
  using Rendering;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Native;
  using System.Reflection;
  using System.Threading;
  using System.Windows.Forms;
  using Themes.Internal;

  /// <summary>
  /// Implements IMetroTextBox and IRelayThemeChanged on top of TextBox, exposing base members
  /// through explicit interface properties so the Metro infrastructure can drive the control
  /// through interfaces only.
  /// </summary>
  [MetroStyleName("TextBox")]
  internal class MetroTextBox : TextBox, IMetroTextBox, IRelayThemeChanged
  {
    #region Fields

    private BorderColors _BorderColor;
    /// <summary>
    /// Holds two thickness values: BorderThickness reads Value and writes OverrideValue, while
    /// MetroBorderThickness reads and writes DefaultValue.
    /// </summary>
    private MetroValueOrDefaultSlim<Padding> _BorderThickness;
    private bool _DisplayFocus;
    /// <summary>
    /// Created on first read of InternalScrollBars and reused afterwards.
    /// </summary>
    private InternalScrollBars _InternalScrollBars;
    /// <summary>
    /// Built in the constructor and set back to null by Dispose; WndProc routes through it only
    /// while it is non-null.
    /// </summary>
    private MessageRouter _MessageRouter;
    /// <summary>
    /// Only its DefaultValue is used here, through DefaultPadding and MetroPadding.
    /// </summary>
    private MetroValueOrDefaultSlim<Padding> _Padding;
    private MetroStyle _Style;
    /// <summary>
    /// Nesting depth of SuspendLayout calls made through IMetroComponent, changed with Interlocked
    /// so only the outermost pair reaches the base methods.
    /// </summary>
    private int _SuspendLayout;
    /// <summary>
    /// A ContentAlignment kept here, separate from the base TextBox alignment; its setter only
    /// raises the base TextAlignChanged event.
    /// </summary>
    private ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;
    private string _Watermark;
    private Font _WatermarkFont;
    private Color _WatermarkForeColor;

    #endregion Fields

    #region Constructors

    public MetroTextBox()
    {
      // Runs before any window handle exists, so the message router is in place when the first
      // messages arrive.
      InitializeComponent();
    }

    #endregion Constructors

    #region Events

    [Category("Metro Appearance")]
    public event EventHandler<MetroPaintEventArgs> CustomPaint;

    [Category("Metro Appearance")]
    public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

    #endregion Events

    #region Properties

    /// <summary>
    /// Returns the base parameters unchanged.
    /// </summary>
    protected override CreateParams CreateParams
    {
      get
      {
        return base.CreateParams;
      }
    }

    /// <summary>
    /// Same value as BorderThickness; GetBounds and IMetroRendered read it through this name.
    /// </summary>
    private Padding CurrentBorderThickness
    {
      get
      {
        return BorderThickness;
      }
    }

    /// <summary>
    /// Sealed so the base control's default Padding always comes from _Padding.DefaultValue, which
    /// MetroPadding sets.
    /// </summary>
    protected sealed override Padding DefaultPadding
    {
      get
      {
        return _Padding.DefaultValue;
      }
    }

    /// <summary>
    /// Reports true when this control or any child of it has focus, not only the control itself.
    /// </summary>
    public override bool Focused
    {
      get
      {
        return ContainsFocus;
      }
    }

    /// <summary>
    /// Each read creates the scroll bars if needed and also sets their Visible flag from the
    /// current Multiline value.
    /// </summary>
    internal InternalScrollBars InternalScrollBars
    {
      get
      {
        EnsureInternalScrollBars();
        return _InternalScrollBars;
      }
    }

    /// <summary>
    /// After Dispose the field is null, so a read here would go through EnsureMessageRouter again
    /// and its disposed checks.
    /// </summary>
    internal virtual MessageRouter MessageRouter
    {
      get
      {
        EnsureMessageRouter();
        return _MessageRouter;
      }
    }

    /// <summary>
    /// Every instance shares the single MetroTextBoxRenderer.Default; subclasses can override to
    /// supply another renderer.
    /// </summary>
    internal virtual IMetroMultiRenderer Renderer
    {
      get
      {
        return MetroTextBoxRenderer.Default;
      }
    }

    /// <summary>
    /// Created on first use; all style notifications from the change handlers below go through this
    /// getter.
    /// </summary>
    private MetroStyle Style
    {
      get
      {
        EnsureStyle();
        return _Style;
      }
    }

    public BorderColors BorderColor
    {
      get
      {
        return _BorderColor;
      }

      set
      {
        // MetroComparerProvider equality decides whether the value changed, so assigning an equal
        // value raises no notification.
        if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
        {
          _BorderColor = value;
          OnBorderColorChanged(value);
        }
      }
    }

    public Padding BorderThickness
    {
      get
      {
        return _BorderThickness.Value;
      }

      set
      {
        // OverridingValue is called before the comparison, so it runs even when the new value
        // equals the current override.
        _BorderThickness.OverridingValue();
        if (_BorderThickness.OverrideValue != value)
        {
          _BorderThickness.OverrideValue = value;
          OnBorderThicknessChanged(value);
        }
      }
    }

    public Padding MetroBorderThickness
    {
      get
      {
        return _BorderThickness.DefaultValue;
      }

      // Writes the default thickness; OnMetroBorderThicknessChanged passes it on only while no
      // override is in effect.
      set
      {
        if (_BorderThickness.DefaultValue != value)
        {
          _BorderThickness.DefaultValue = value;
          OnMetroBorderThicknessChanged(value);
        }
      }
    }

    public Padding MetroPadding
    {
      get
      {
        return _Padding.DefaultValue;
      }

      // A real change re-runs OnPaddingChanged unless padding is overridden, which resizes a
      // single-line box to its preferred height.
      set
      {
        if (_Padding.DefaultValue != value)
        {
          _Padding.DefaultValue = value;
          OnMetroPaddingChanged();
        }
      }
    }

    IMetroComponent IMetroComponent.MetroParent
    {
      get
      {
        return Parent as IMetroComponent;
      }
    }

    MetroStyle IMetroComponent.Style
    {
      // EnsureStyle runs here and again inside the Style getter; the style is still created only
      // once.
      get
      {
        EnsureStyle();
        return Style;
      }
    }

    BorderColors IMetroRendered.CurrentBorderColor
    {
      get
      {
        return BorderColor;
      }
    }

    Padding IMetroRendered.CurrentBorderThickness
    {
      get
      {
        return CurrentBorderThickness;
      }
    }

    MessageRouter IMetroControl.MessageRouter
    {
      get
      {
        return MessageRouter;
      }
    }

    IEnumerable<IMetroComponent> IMetroNcComponent.ChildNcRenderers
    {
      get
      {
        // Reading InternalScrollBars here also updates their visibility from Multiline.
        return InternalScrollBars;
      }
    }

    InternalScrollBars IMetroNcScrollableComponent.InternalScrollBars
    {
      get
      {
        return InternalScrollBars;
      }
    }

    IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
    {
      get
      {
        // The text box has no child renderers of its own; its scroll bars are listed under
        // ChildNcRenderers instead.
        return Enumerable.Empty<IMetroComponent>();
      }
    }

    Color IMetroRendered.CurrentBackColor
    {
      get
      {
        return BackColor;
      }
    }

    Color IMetroRendered.CurrentForeColor
    {
      get
      {
        return ForeColor;
      }
    }

    public bool DisplayFocus
    {
      get
      {
        return _DisplayFocus;
      }

      set
      {
        if (!_DisplayFocus.Equals(value))
        {
          _DisplayFocus = value;
          OnDisplayFocusChanged();
        }
      }
    }

    Font IMetroRenderedText.CurrentFont
    {
      get
      {
        return Font;
      }
    }

    /// <summary>
    /// The getter and setter use the field only; they do not change how the native edit control
    /// aligns its text.
    /// </summary>
    public ContentAlignment TextAlign
    {
      get
      {
        return _TextAlign;
      }

      set
      {
        if (!_TextAlign.Equals(value))
        {
          _TextAlign = value;
          OnTextAlignChanged();
        }
      }
    }

    [Category("Metro Appearance")]
    [DefaultValue("")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Browsable(true)]
    public string Watermark
    {
      get
      {
        return _Watermark;
      }

      set
      {
        if (_Watermark != value)
        {
          _Watermark = value;
          OnWatermarkChanged();
        }
      }
    }

    [Category("Metro Appearance")]
    public Font WatermarkFont
    {
      get
      {
        return _WatermarkFont;
      }

      set
      {
        if (!MetroComparerProvider<Font>.Default.Equals(_WatermarkFont, value))
        {
          _WatermarkFont = value;
          OnWatermarkFontChanged();
        }
      }
    }

    [Category("Metro Appearance")]
    public Color WatermarkForeColor
    {
      get
      {
        return _WatermarkForeColor;
      }

      set
      {
        if (!MetroComparerProvider<Color>.Default.Equals(_WatermarkForeColor, value))
        {
          _WatermarkForeColor = value;
          OnWatermarkForeColorChanged();
        }
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Only objects that already exist are notified, so a theme change never forces the style or
    /// router to be created.
    /// </summary>
    void IRelayThemeChanged.OnRelayThemeChanged()
    {
      if (_Style != null)
      {
        _Style.InvalidateTheme();
      }
      if (_MessageRouter != null)
      {
        _MessageRouter.OnRelayThemeChanged();
      }
    }

    /// <summary>
    /// Interlocked.Exchange clears the field before the old router is disposed by the using block,
    /// so later messages fall back to base.WndProc; a null router makes the using block do nothing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        using (Interlocked.Exchange(ref _MessageRouter, null))
        {
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Throws through EnsureNotDisposed on a disposed control, and checks for disposing only when a
    /// new instance is about to be made.
    /// </summary>
    private void EnsureInternalScrollBars()
    {
      this.EnsureNotDisposed();
      if (_InternalScrollBars == null)
      {
        this.EnsureNotDisposing();
        _InternalScrollBars = new TextBoxScrollBars();
      }
      _InternalScrollBars.Visible = Multiline;
    }

    /// <summary>
    /// The router's final handler is base.WndProc. Notifiers are added in this order and reading
    /// InternalScrollBars here also creates the scroll bars.
    /// </summary>
    private void EnsureMessageRouter()
    {
      this.EnsureNotDisposed();
      if (_MessageRouter == null)
      {
        this.EnsureNotDisposing();
        _MessageRouter = new MessageRouter(base.WndProc) { new MultiLineSetFormattingRectangle(), InternalScrollBars, new MultiLineForceNcPaintOnPaint(), new SingleLineForcePreferredHeightNotify(), new SingleLineUpdateFontHeight() };
      }
    }

    private void EnsureStyle()
    {
      this.EnsureNotDisposed();
      if (_Style == null)
      {
        _Style = new MetroStyle(this);
      }
    }

    /// <summary>
    /// Starts from the full window size (the native window rectangle once a handle exists,
    /// otherwise Size) at origin zero. A portion above None removes the border thickness, one above
    /// Borders also removes the scroll bar padding, and one above Padding also removes the
    /// control's Padding.
    /// </summary>
    private Rectangle GetBounds(MetroBoundsPortion portion)
    {
      Rectangle r = new Rectangle(Point.Empty, IsHandleCreated ? Win32.GetWindowRect(Handle).Size : Size);
      if (portion > MetroBoundsPortion.None)
      {
        ShapeHelper.Deflate(ref r, CurrentBorderThickness);
        if (portion > MetroBoundsPortion.Borders)
        {
          ShapeHelper.Deflate(ref r, InternalScrollBars.ScrollBarsPadding);
          if (portion > MetroBoundsPortion.Padding)
          {
            ShapeHelper.Deflate(ref r, Padding);
          }
        }
      }
      return r;
    }

    /// <summary>
    /// Paint and background are handled in WM_PAINT and redrawn on resize, and the native border is
    /// removed; OnBorderStyleChanged keeps it removed.
    /// </summary>
    private void InitializeComponent()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
      BorderStyle = BorderStyle.None;
      this.EnsureMessageRouter();
    }

    protected virtual void OnBorderColorChanged(BorderColors value)
    {
      Style.OnBorderColorChanged(value);
    }

    /// <summary>
    /// Any border style other than None is reset to None. That assignment re-enters this method
    /// with None, so the base event is only ever raised for None.
    /// </summary>
    protected override void OnBorderStyleChanged(EventArgs e)
    {
      if (BorderStyle != BorderStyle.None)
      {
        BorderStyle = BorderStyle.None;
      }
      else
      {
        base.OnBorderStyleChanged(e);
      }
    }

    protected virtual void OnBorderThicknessChanged(Padding value)
    {
      Style.OnBorderThicknessChanged(value);
    }

    /// <summary>
    /// Copies the delegate to a local first so a handler removed during the call cannot cause a
    /// null invocation.
    /// </summary>
    protected virtual void OnCustomPaint(MetroPaintEventArgs e)
    {
      var paint = CustomPaint;
      if (paint != null)
      {
        paint(this, e);
      }
    }

    /// <summary>
    /// Subscribers are skipped once a previous handler has set Handled, so background painting
    /// happens at most once per paint pass.
    /// </summary>
    protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
    {
      var paintBackground = CustomPaintBackground;
      if (!e.Handled && paintBackground != null)
      {
        paintBackground(this, e);
      }
    }

    protected virtual void OnDisplayFocusChanged()
    {
      Style.OnDisplayFocusChanged();
    }

    /// <summary>
    /// Keeps the style's Disabled state the inverse of Enabled after the base event has run.
    /// </summary>
    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);
      SetControlStates(MetroControlStates.Disabled, !Enabled);
    }

    protected virtual void OnMetroBorderThicknessChanged(Padding value)
    {
      // While BorderThickness has been overridden, a new Metro default does not change the
      // effective thickness and is not reported.
      if (!_BorderThickness.ValueOverrided)
      {
        OnBorderThicknessChanged(value);
      }
    }

    protected virtual void OnMetroPaddingChanged()
    {
      if (!_Padding.ValueOverrided)
      {
        OnPaddingChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// A single-line box takes its height from the renderer's preferred size with an empty proposal
    /// each time padding changes; a multiline box keeps its height.
    /// </summary>
    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);
      if (!Multiline)
      {
        Height = GetPreferredSize(Size.Empty).Height;
      }
    }

    /// <summary>
    /// CustomPaint runs first and can take over the whole paint. Otherwise the background handlers
    /// run, and Render draws the background only if none of them marked the event handled.
    /// </summary>
    protected sealed override void OnPaint(PaintEventArgs e)
    {
      using (MetroPaintEventArgs newE = new MetroPaintEventArgs(e))
      {
        OnCustomPaint(newE);
        if (!newE.Handled)
        {
          OnCustomPaintBackground(newE);
          Render(e.Graphics, !newE.Handled);
          newE.Handled = true;
        }
      }
    }

    /// <summary>
    /// Same pattern for the background alone: subscribers first, the renderer only when none
    /// handled it.
    /// </summary>
    protected sealed override void OnPaintBackground(PaintEventArgs pevent)
    {
      using (MetroPaintEventArgs newE = new MetroPaintEventArgs(pevent))
      {
        OnCustomPaintBackground(newE);
        if (!newE.Handled)
        {
          RenderBackground(pevent.Graphics);
          newE.Handled = true;
        }
      }
    }

    /// <summary>
    /// Raises the base TextAlignChanged event with empty arguments.
    /// </summary>
    protected virtual void OnTextAlignChanged()
    {
      OnTextAlignChanged(EventArgs.Empty);
    }

    /// <summary>
    /// The watermark text, font and colour all funnel into one style callback.
    /// </summary>
    protected virtual void OnWatermarkChanged()
    {
      Style.OnWatermarkPropertyChanged();
    }

    protected virtual void OnWatermarkFontChanged()
    {
      Style.OnWatermarkPropertyChanged();
    }

    protected virtual void OnWatermarkForeColorChanged()
    {
      Style.OnWatermarkPropertyChanged();
    }

    /// <summary>
    /// Render, RenderBackground and RenderNc hand this control to the shared renderer, which reads
    /// its state through the IMetro interfaces.
    /// </summary>
    protected void Render(Graphics graphics, bool renderBackground)
    {
      Renderer.Render(this, graphics, renderBackground);
    }

    protected void RenderBackground(Graphics graphics)
    {
      Renderer.RenderBackground(this, graphics);
    }

    protected void RenderNc(Graphics graphics)
    {
      Renderer.RenderNc(this, graphics);
    }

    /// <summary>
    /// A single-line box with AutoSize ignores the requested height and uses the renderer's
    /// preferred height for the requested size; width and position pass through unchanged.
    /// </summary>
    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      if (!Multiline && AutoSize)
      {
        height = GetPreferredSize(new Size(width, height)).Height;
      }
      base.SetBoundsCore(x, y, width, height, specified);
    }

    protected virtual void SetControlStates(MetroControlStates value, bool add)
    {
      Style.SetControlStates(value, add);
    }

    /// <summary>
    /// Falls back to the plain base procedure only when no router exists, which is the case after
    /// Dispose.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      if (_MessageRouter != null)
      {
        _MessageRouter.RouteMessage(ref m);
      }
      else
      {
        base.WndProc(ref m);
      }
    }

    #endregion Methods

    #region Classes

    /// <summary>
    /// Handles only WM_PAINT. It is switched on or off when the first WM_PAINT arrives, from the
    /// box's Multiline value at that moment.
    /// </summary>
    private class MultiLineForceNcPaintOnPaint : MessageNotifierBase
    {
      #region Constructors

      public MultiLineForceNcPaintOnPaint() : base((int)WindowMessage.Paint) { }

      #endregion Constructors

      #region Methods

      protected override void Notify(ref Message m)
      {
        switch (m.Msg)
        {
        case (int)WindowMessage.Paint:
          WmPaint(ref m);
          break;
        }
      }

      protected override void OnFirstNotify(ref Message m)
      {
        IMetroTextBox thiz;
        if (MetroComponent.TryGetFromHandle(m.HWnd, out thiz))
        {
          Enabled = thiz.Multiline;
        }
        base.OnFirstNotify(ref m);
      }

      /// <summary>
      /// Sends WM_NCPAINT synchronously after each paint so the non-client area is redrawn along
      /// with the client area.
      /// </summary>
      private void WmPaint(ref Message m)
      {
        IMetroTextBox thiz;
        if (MetroComponent.TryGetFromHandle(m.HWnd, out thiz))
        {
          Win32.SendMessage(m.HWnd, (uint)WindowMessage.NcPaint, IntPtr.Zero, IntPtr.Zero);
        }
      }

      #endregion Methods
    }

    /// <summary>
    /// Handles only WM_SIZE and, like the paint notifier, is enabled from Multiline when its first
    /// WM_SIZE arrives.
    /// </summary>
    private class MultiLineSetFormattingRectangle : MessageNotifierBase
    {
      #region Constructors

      public MultiLineSetFormattingRectangle() : base((int)WindowMessage.Size) { }

      #endregion Constructors

      #region Methods

      protected override void Notify(ref Message m)
      {
        switch (m.Msg)
        {
        case (int)WindowMessage.Size:
          WmSize(ref m);
          break;
        }
      }

      protected override void OnFirstNotify(ref Message m)
      {
        IMetroTextBox thiz;
        if (MetroComponent.TryGetFromHandle(m.HWnd, out thiz))
        {
          Enabled = thiz.Multiline;
        }
        base.OnFirstNotify(ref m);
      }

      /// <summary>
      /// Sets the edit control's formatting rectangle to the content bounds so multiline text stays
      /// inside the border, scroll bar padding and Padding. The call is skipped when that area has
      /// zero or negative width or height.
      /// </summary>
      private void WmSize(ref Message m)
      {
        Rectangle rectContent;
        IMetroTextBox thiz;
        if (MetroComponent.TryGetFromHandle(m.HWnd, out thiz)
          && thiz.Multiline
          && (rectContent = thiz.GetBounds(MetroBoundsPortion.Content)).Width > 0 && rectContent.Height > 0)
        {
          Win32.Edit_SetRect(m.HWnd, rectContent);
        }
      }

      #endregion Methods
    }

    /// <summary>
    /// Enabled only when the box is single-line at the first message this notifier receives.
    /// </summary>
    private class SingleLineForcePreferredHeightNotify : ForcePreferredHeightNotify
    {
      #region Methods

      protected override void OnFirstNotify(ref Message m)
      {
        IMetroTextBox thiz;
        if (MetroComponent.TryGetFromHandle(m.HWnd, out thiz))
        {
          Enabled = !thiz.Multiline;
        }
        base.OnFirstNotify(ref m);
      }

      #endregion Methods
    }

    /// <summary>
    /// Keeps the base Control's FontHeight equal to the preferred height for single-line boxes,
    /// updating it when the font changes or when the Metro border thickness message arrives.
    /// </summary>
    private class SingleLineUpdateFontHeight : MessageNotifierBase
    {
      #region Fields

      /// <summary>
      /// Looked up once for all instances through MetroMemberInfoCache and set by reflection.
      /// </summary>
      private static readonly PropertyInfo _FontHeightProperty = MetroMemberInfoCache.GetProperty<Control>("FontHeight");

      #endregion Fields

      #region Constructors

      public SingleLineUpdateFontHeight() : base((int)WindowMessage.SetFont, (int)MetroMessage.BORDER_THICKNESS_CHANGED) { }

      #endregion Constructors

      #region Methods

      private void MmBorderThicknessChanged(ref Message m)
      {
        UpdateFontHeight(m.HWnd);
      }

      protected override void Notify(ref Message m)
      {
        switch (m.Msg)
        {
        case (int)WindowMessage.SetFont:
          WmSetFont(ref m);
          break;
        case (int)MetroMessage.BORDER_THICKNESS_CHANGED:
          MmBorderThicknessChanged(ref m);
          break;
        }
      }

      protected override void OnFirstNotify(ref Message m)
      {
        IMetroTextBox thiz;
        if (MetroComponent.TryGetFromHandle(m.HWnd, out thiz))
        {
          Enabled = !thiz.Multiline;
        }
        base.OnFirstNotify(ref m);
      }

      private void UpdateFontHeight(IntPtr hWnd)
      {
        IMetroTextBox thiz;
        Rectangle rectBorders;
        // Runs only for single-line boxes whose border-excluded area is non-empty; the property is
        // set on the box itself as a Control.
        if (MetroComponent.TryGetFromHandle(hWnd, out thiz)
          && !thiz.Multiline
          && (rectBorders = thiz.GetBounds(MetroBoundsPortion.Borders)).Width > 0 && rectBorders.Height > 0)
        {
          _FontHeightProperty.SetValue(thiz, thiz.GetPreferredSize(Size.Empty).Height, null);
        }
      }

      private void WmSetFont(ref Message m)
      {
        UpdateFontHeight(m.HWnd);
      }

      #endregion Methods
    }

    /// <summary>
    /// Watches WM_COMMAND messages that the parent reflects back to the edit control, which carry
    /// the edit notifications.
    /// </summary>
    private class TextBoxScrollBars : InternalScrollBars
    {
      #region Constructors

      public TextBoxScrollBars() : base(new[] { (int)WM.WM_REFLECT + (int)WindowMessage.Command }) { }

      #endregion Constructors

      #region Methods

      private void EnChange(ref Message m)
      {
        IMetroTextBox thiz;
        if (MetroComponent.TryGetFromHandle(m.HWnd, out thiz))
        {
          // After a text change, invalidates the area between the border-excluded bounds and the
          // content bounds so the ring around the text is repainted.
          NonClientHelper.InvalidateExcept(m.HWnd, thiz.GetBounds(MetroBoundsPortion.Borders), thiz.GetBounds(MetroBoundsPortion.Content));
        }
      }

      protected override bool PreFilterMessage(ref Message m)
      {
        switch (m.Msg)
        {
        // Only the reflected command is handled here; every other message goes to the base scroll
        // bar filter.
        case (int)WindowMessage.Command + (int)WM.WM_REFLECT:
          return WmReflectWmCommand(ref m);
        default:
          return base.PreFilterMessage(ref m);
        }
      }

      /// <summary>
      /// The notification code sits in the high word of wParam. Known codes fall through unhandled,
      /// any other code is ignored, and false lets the message go on to the rest of the chain.
      /// </summary>
      private bool WmReflectWmCommand(ref Message m)
      {
        switch ((EN)Win32.HIWORD(m.WParam))
        {
        case EN.HSCROLL:
        case EN.VSCROLL:
          break;
        // EN_CHANGE is the only code with work to do.
        case EN.CHANGE:
          EnChange(ref m);
          break;
        case EN.UPDATE:
        case EN.KILLFOCUS:
        case EN.SETFOCUS:
        case EN.ERRSPACE:
        case EN.MAXTEXT:
        case EN.ALIGN_LTR_EC:
        case EN.ALIGN_RTL_EC:
          break;
        default:
          break;
        }

        return false;
      }

      #endregion Methods
    }

    #endregion Classes

    bool IMetroComponent.Focused
    {
      get { return Focused; }
    }

    Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
    {
      return GetBounds(portion);
    }

    /// <summary>
    /// Sealed so every height calculation in this class (padding changes, SetBoundsCore, FontHeight
    /// updates) comes from the renderer.
    /// </summary>
    public sealed override Size GetPreferredSize(Size proposedSize)
    {
      return Renderer.GetPreferredSize(this, proposedSize);
    }

    void IMetroComponent.Invalidate(Rectangle r)
    {
      base.Invalidate(r);
    }

    void IMetroComponent.Invalidate()
    {
      base.Invalidate();
    }

    void IMetroComponent.Render(Graphics graphics, bool renderBackground)
    {
      Render(graphics, renderBackground);
    }

    void IMetroComponent.RenderBackground(Graphics graphics)
    {
      RenderBackground(graphics);
    }

    /// <summary>
    /// Only the call that brings the counter back to zero resumes base layout and redraws frame and
    /// client without erasing. Reading Handle here creates the window if it does not exist yet.
    /// </summary>
    void IMetroComponent.ResumeLayout()
    {
      if (Interlocked.Decrement(ref _SuspendLayout) == 0)
      {
        base.ResumeLayout();
        Win32.RedrawWindow(Handle, RDW.FRAME | RDW.NOERASE | RDW.INTERNALPAINT | RDW.INVALIDATE);
      }
    }

    /// <summary>
    /// Only the first of nested calls suspends the base layout, matching the zero check in
    /// ResumeLayout.
    /// </summary>
    void IMetroComponent.SuspendLayout()
    {
      if (Interlocked.Increment(ref _SuspendLayout) == 1)
      {
        base.SuspendLayout();
      }
    }

    /// <summary>
    /// Non-client size calculation and hit testing are not provided by this control; both members
    /// always throw NotSupportedException.
    /// </summary>
    Rectangle IMetroNcComponent.NcCalcSize(Rectangle proposed)
    {
      throw new NotSupportedException();
    }

    HT IMetroNcComponent.NcHitTest(Point point)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Non-client drawing is delegated to the shared renderer like the client drawing.
    /// </summary>
    void IMetroNcComponent.RenderNc(Graphics graphics)
    {
      RenderNc(graphics);
    }

    #region BaseProperty

    /// <summary>
    /// The members from here to the end forward directly to the base TextBox so the control can be
    /// used through IMetroTextBox, IMetroControl, IMetroComponent and IMetroPosition.
    /// </summary>
    bool IMetroTextBox.AcceptsReturn
    {
      get => base.AcceptsReturn;
      set => base.AcceptsReturn = value;
    }

    bool IMetroTextBox.AcceptsTab
    {
      get => base.AcceptsTab;
      set => base.AcceptsTab = value;
    }

    AutoCompleteStringCollection IMetroTextBox.AutoCompleteCustomSource
    {
      get => base.AutoCompleteCustomSource;
      set => base.AutoCompleteCustomSource = value;
    }

    AutoCompleteMode IMetroTextBox.AutoCompleteMode
    {
      get => base.AutoCompleteMode;
      set => base.AutoCompleteMode = value;
    }

    AutoCompleteSource IMetroTextBox.AutoCompleteSource
    {
      get => base.AutoCompleteSource;
      set => base.AutoCompleteSource = value;
    }

    bool IMetroTextBox.CanUndo => base.CanUndo;

    CharacterCasing IMetroTextBox.CharacterCasing
    {
      get => base.CharacterCasing;
      set => base.CharacterCasing = value;
    }

    bool IMetroTextBox.HideSelection
    {
      get => base.HideSelection;
      set => base.HideSelection = value;
    }

    string[] IMetroTextBox.Lines
    {
      get => base.Lines;
      set => base.Lines = value;
    }

    bool IMetroTextBox.Modified
    {
      get => base.Modified;
      set => base.Modified = value;
    }

    char IMetroTextBox.PasswordChar
    {
      get => base.PasswordChar;
      set => base.PasswordChar = value;
    }

    bool IMetroTextBox.ReadOnly
    {
      get => base.ReadOnly;
      set => base.ReadOnly = value;
    }

    ScrollBars IMetroTextBox.ScrollBars
    {
      get => base.ScrollBars;
      set => base.ScrollBars = value;
    }

    int IMetroTextBox.SelectionStart
    {
      get => base.SelectionStart;
      set => base.SelectionStart = value;
    }

    bool IMetroTextBox.UseSystemPasswordChar
    {
      get => base.UseSystemPasswordChar;
      set => base.UseSystemPasswordChar = value;
    }

    bool IMetroTextBox.WordWrap
    {
      get => base.WordWrap;
      set => base.WordWrap = value;
    }

    bool IMetroControl.CanFocus => base.CanFocus;

    bool IMetroControl.CanSelect => base.CanSelect;

    bool IMetroControl.Capture => base.Capture;

    bool IMetroControl.CausesValidation
    {
      get => base.CausesValidation;
      set => base.CausesValidation = value;
    }

    Rectangle IMetroControl.ClientRectangle => base.ClientRectangle;

    Size IMetroControl.ClientSize
    {
      get => base.ClientSize;
      set => base.ClientSize = value;
    }

    System.ComponentModel.IContainer IMetroControl.Container => base.Container;

    bool IMetroControl.ContainsFocus => base.ContainsFocus;

    System.Windows.Forms.Control.ControlCollection IMetroControl.Controls => base.Controls;

    bool IMetroControl.Created => base.Created;

    bool IMetroControl.Disposing => base.Disposing;

    bool IMetroControl.HasChildren => base.HasChildren;

    bool IMetroControl.IsHandleCreated => base.IsHandleCreated;

    string IMetroControl.Name
    {
      get => base.Name;
      set => base.Name = value;
    }

    System.Windows.Forms.Control IMetroControl.Parent
    {
      get => base.Parent;
      set => base.Parent = value;
    }

    Size IMetroControl.PreferredSize => base.PreferredSize;

    Region IMetroControl.Region
    {
      get => base.Region;
      set => base.Region = value;
    }

    int IMetroControl.TabIndex
    {
      get => base.TabIndex;
      set => base.TabIndex = value;
    }

    bool IMetroControl.TabStop
    {
      get => base.TabStop;
      set => base.TabStop = value;
    }

    object IMetroControl.Tag
    {
      get => base.Tag;
      set => base.Tag = value;
    }

    bool IMetroControl.UseWaitCursor
    {
      get => base.UseWaitCursor;
      set => base.UseWaitCursor = value;
    }

    /// <summary>
    /// Subscriptions made through the interface are attached directly to the base VisibleChanged
    /// event.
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

    bool IMetroComponent.Enabled
    {
      get => base.Enabled;
      set => base.Enabled = value;
    }

    bool IMetroComponent.IsDisposed => base.IsDisposed;

    Padding IMetroComponent.Margin
    {
      get => base.Margin;
      set => base.Margin = value;
    }

    /// <summary>
    /// Writes the base Padding directly, which raises OnPaddingChanged and so resizes a single-line
    /// box.
    /// </summary>
    Padding IMetroComponent.Padding
    {
      get => base.Padding;
      set => base.Padding = value;
    }

    bool IMetroComponent.Visible
    {
      get => base.Visible;
      set => base.Visible = value;
    }

    Point IMetroComponent.PointToClient(Point a) => base.PointToClient(a);

    Point IMetroComponent.PointToScreen(Point a) => base.PointToScreen(a);

    Rectangle IMetroComponent.RectangleToClient(Rectangle a) => base.RectangleToClient(a);

    Rectangle IMetroComponent.RectangleToScreen(Rectangle a) => base.RectangleToScreen(a);

    int IMetroPosition.Bottom => base.Bottom;

    Rectangle IMetroPosition.Bounds
    {
      get => base.Bounds;
      set => base.Bounds = value;
    }

    int IMetroPosition.Height
    {
      get => base.Height;
      set => base.Height = value;
    }

    int IMetroPosition.Left
    {
      get => base.Left;
      set => base.Left = value;
    }

    Point IMetroPosition.Location
    {
      get => base.Location;
      set => base.Location = value;
    }

    int IMetroPosition.Right => base.Right;

    Size IMetroPosition.Size
    {
      get => base.Size;
      set => base.Size = value;
    }

    int IMetroPosition.Top
    {
      get => base.Top;
      set => base.Top = value;
    }

    int IMetroPosition.Width
    {
      get => base.Width;
      set => base.Width = value;
    }

    #endregion BaseProperty
  }
}
