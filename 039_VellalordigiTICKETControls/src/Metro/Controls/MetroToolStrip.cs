/*
 * A Windows Forms ToolStrip that takes part in the Metro theming system by implementing the Metro
 * component, control, position, rendering and theme-relay interfaces, mostly by forwarding each
 * interface member to the matching base ToolStrip member. Most theme-dependent work is handed to
 * the static MetroToolStripHelper: initialization, preferred-size preparation, current colors and
 * thickness, bounds, tooltips, enabled and mouse changes. Property changes for border color,
 * border thickness and focus display go through a lazily created MetroStyle. Window messages go
 * through a MessageRouter that is created during construction and removed on disposal, after which
 * messages reach the base ToolStrip directly. Border thickness and padding each hold a theme
 * default and an override, and a theme default change is only raised while no override has been
 * set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls;

[DefaultEvent("Click")]
[MetroStyleName("ToolStrip")]
[ToolboxBitmap(typeof(ToolStrip))]
internal class MetroToolStrip : ToolStrip, IMetroToolStrip, IMetroScrollableControl, IMetroControl, IMetroComponent, global::System.ComponentModel.IComponent, IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, global::System.Windows.Forms.IWin32Window
{
    /// <summary>
    /// Border colors set through BorderColor; a change is forwarded to the style only when the
    /// comparer reports a different value.
    /// </summary>
    BorderColors _BorderColor;
    /// <summary>
    /// Holds both the theme default (MetroBorderThickness) and the user override (BorderThickness);
    /// the public getter reads Value, the combined result.
    /// </summary>
    MetroValueOrDefaultSlim<Padding> _BorderThickness;
    bool _DisplayFocus;
    Color _GripDarkColor;
    Color _GripLightColor;
    /// <summary>
    /// Created in InitializeComponent and set back to null on disposal; WndProc uses its null state
    /// to decide whether messages go through the router or straight to the base ToolStrip.
    /// </summary>
    MessageRouter _MessageRouter;
    /// <summary>
    /// Only the default half is used here: MetroPadding writes it and DefaultPadding reads it, so
    /// the theme padding becomes the control's default padding.
    /// </summary>
    MetroValueOrDefaultSlim<Padding> _Padding;
    /// <summary>
    /// Created on first use by EnsureStyle; the theme relay uses the field directly so that a theme
    /// change does not create a style that was never needed.
    /// </summary>
    MetroStyle _Style;
    /// <summary>
    /// Virtual and lazy, so a caller that arrives before the router exists, or after it was
    /// cleared, gets a new router rather than null, once the dispose checks pass.
    /// </summary>
    internal virtual MessageRouter MessageRouter
    {
        get
        {
            EnsureMessageRouter();
            return _MessageRouter;
        }
    }
    MetroStyle Style
    {
        get
        {
            EnsureStyle();
            return _Style;
        }
    }
    /// <summary>
    /// All setup runs in InitializeComponent, so the message router exists before any later window
    /// message arrives.
    /// </summary>
    public MetroToolStrip()
    {
        InitializeComponent();
    }
    public BorderColors BorderColor
    {
        get
        {
            return _BorderColor;
        }
        set
        {
            // Compared with the Metro default comparer rather than ==, so the style is notified
            // only on a real change.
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
        // OverridingValue is called before the comparison, so even assigning the current value
        // counts as a user setting; the change notification fires only when the override value
        // actually differs.
        set
        {
            _BorderThickness.OverridingValue();
            if (_BorderThickness.OverrideValue != value)
            {
                _BorderThickness.OverrideValue = value;
                OnBorderThicknessChanged(value);
            }
        }
    }
    bool IMetroComponent.Focused
    {
        get
        {
            return base.Focused;
        }
    }
    public Padding MetroBorderThickness
    {
        get
        {
            return _BorderThickness.DefaultValue;
        }
        // Sets the theme default. OnMetroBorderThicknessChanged only passes this on while no
        // override is in effect, so after BorderThickness has been assigned, theme changes no
        // longer alter the effective thickness.
        set
        {
            if (_BorderThickness.DefaultValue != value)
            {
                _BorderThickness.DefaultValue = value;
                OnMetroBorderThicknessChanged(value);
            }
        }
    }
    Padding IMetroComponent.Padding
    {
        get
        {
            return base.Padding;
        }
        set
        {
            base.Padding = value;
        }
    }
    public Padding MetroPadding
    {
        get
        {
            return _Padding.DefaultValue;
        }
        // Same scheme as MetroBorderThickness: the default is stored, and a padding change is
        // raised only when no override is active.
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
            // A Metro parent is reported only when the Windows Forms parent itself implements
            // IMetroComponent; for a plain Form or Panel parent, or no parent, this returns null.
            if (Parent is IMetroComponent)
            {
                return (IMetroComponent)Parent;
            }
            else
            {
                return null;
            }
        }
    }
    MetroStyle IMetroComponent.Style
    {
        get
        {
            EnsureStyle();
            return Style;
        }
    }
    Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
    {
        return GetBounds(portion);
    }
    /// <summary>
    /// The helper runs before the base measurement, so anything it adjusts on the strip is already
    /// in place when ToolStrip computes the size.
    /// </summary>
    public override Size GetPreferredSize(Size proposedSize)
    {
        MetroToolStripHelper.OnGetPreferredSize(this);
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
    void IMetroComponent.Render(Graphics graphics, bool renderBackground)
    {
        Render(graphics, renderBackground);
    }
    void IMetroComponent.RenderBackground(Graphics graphics)
    {
        RenderBackground(graphics);
    }
    #region IMetroScrollableControl

    Size IMetroScrollableControl.AutoScrollMargin
    {
        get
        {
            return base.AutoScrollMargin;
        }
        set
        {
            base.AutoScrollMargin = value;
        }
    }
    Size IMetroScrollableControl.AutoScrollMinSize
    {
        get
        {
            return base.AutoScrollMinSize;
        }
        set
        {
            base.AutoScrollMinSize = value;
        }
    }
    Point IMetroScrollableControl.AutoScrollPosition
    {
        get
        {
            return base.AutoScrollPosition;
        }
        set
        {
            base.AutoScrollPosition = value;
        }
    }
    DockPaddingEdges IMetroScrollableControl.DockPadding
    {
        get
        {
            return base.DockPadding;
        }
    }
    HScrollProperties IMetroScrollableControl.HorizontalScroll
    {
        get
        {
            return base.HorizontalScroll;
        }
    }
    VScrollProperties IMetroScrollableControl.VerticalScroll
    {
        get
        {
            return base.VerticalScroll;
        }
    }
    #endregion
    #region IMetroControl

    Point IMetroComponent.PointToClient(Point a)
    {
        return base.PointToClient(a);
    }
    Point IMetroComponent.PointToScreen(Point a)
    {
        return base.PointToScreen(a);
    }
    Rectangle IMetroComponent.RectangleToClient(Rectangle a)
    {
        return base.RectangleToClient(a);
    }
    Rectangle IMetroComponent.RectangleToScreen(Rectangle a)
    {
        return base.RectangleToScreen(a);
    }
    void IMetroComponent.ResumeLayout()
    {
        base.ResumeLayout();
    }
    void IMetroComponent.SuspendLayout()
    {
        base.SuspendLayout();
    }
    MessageRouter IMetroControl.MessageRouter
    {
        get
        {
            return MessageRouter;
        }
    }
    bool IMetroControl.CanFocus
    {
        get
        {
            return base.CanFocus;
        }
    }
    bool IMetroControl.CanSelect
    {
        get
        {
            return base.CanSelect;
        }
    }
    bool IMetroControl.Capture
    {
        get
        {
            return base.Capture;
        }
    }
    bool IMetroControl.CausesValidation
    {
        get
        {
            return base.CausesValidation;
        }
        set
        {
            base.CausesValidation = value;
        }
    }
    Rectangle IMetroControl.ClientRectangle
    {
        get
        {
            return base.ClientRectangle;
        }
    }
    Size IMetroControl.ClientSize
    {
        get
        {
            return base.ClientSize;
        }
        set
        {
            base.ClientSize = value;
        }
    }
    IContainer IMetroControl.Container
    {
        get
        {
            return base.Container;
        }
    }
    bool IMetroControl.ContainsFocus
    {
        get
        {
            return base.ContainsFocus;
        }
    }
    Control.ControlCollection IMetroControl.Controls
    {
        get
        {
            return base.Controls;
        }
    }
    bool IMetroControl.Created
    {
        get
        {
            return base.Created;
        }
    }
    bool IMetroControl.Disposing
    {
        get
        {
            return base.Disposing;
        }
    }
    bool IMetroControl.HasChildren
    {
        get
        {
            return base.HasChildren;
        }
    }
    bool IMetroControl.IsHandleCreated
    {
        get
        {
            return base.IsHandleCreated;
        }
    }
    string IMetroControl.Name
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
    Control IMetroControl.Parent
    {
        get
        {
            return base.Parent;
        }
        set
        {
            base.Parent = value;
        }
    }
    Size IMetroControl.PreferredSize
    {
        get
        {
            return base.PreferredSize;
        }
    }
    Region IMetroControl.Region
    {
        get
        {
            return base.Region;
        }
        set
        {
            base.Region = value;
        }
    }
    int IMetroControl.TabIndex
    {
        get
        {
            return base.TabIndex;
        }
        set
        {
            base.TabIndex = value;
        }
    }
    bool IMetroControl.TabStop
    {
        get
        {
            return base.TabStop;
        }
        set
        {
            base.TabStop = value;
        }
    }
    object IMetroControl.Tag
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
    bool IMetroControl.UseWaitCursor
    {
        get
        {
            return base.UseWaitCursor;
        }
        set
        {
            base.UseWaitCursor = value;
        }
    }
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
    Color IMetroComponent.BackColor
    {
        get
        {
            return base.BackColor;
        }
        set
        {
            base.BackColor = value;
        }
    }
    bool IMetroComponent.Enabled
    {
        get
        {
            return base.Enabled;
        }
        set
        {
            base.Enabled = value;
        }
    }
    Color IMetroComponent.ForeColor
    {
        get
        {
            return base.ForeColor;
        }
        set
        {
            base.ForeColor = value;
        }
    }
    bool IMetroComponent.IsDisposed
    {
        get
        {
            return base.IsDisposed;
        }
    }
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
    int IMetroPosition.Bottom
    {
        get
        {
            return base.Bottom;
        }
    }
    Rectangle IMetroPosition.Bounds
    {
        get { return base.Bounds; }
        set
        {
            base.Bounds = value;
        }
    }
    int IMetroPosition.Height
    {
        get
        {
            return base.Height;
        }
        set
        {
            base.Height = value;
        }
    }
    int IMetroPosition.Left
    {
        get
        {
            return base.Left;
        }
        set
        {
            base.Left = value;
        }
    }
    Point IMetroPosition.Location
    {
        get
        {
            return base.Location;
        }
        set
        {
            base.Location = value;
        }
    }
    int IMetroPosition.Right
    {
        get
        {
            return base.Right;
        }
    }
    Size IMetroPosition.Size
    {
        get
        {
            return base.Size;
        }
        set
        {
            base.Size = value;
        }
    }
    int IMetroPosition.Top
    {
        get
        {
            return base.Top;
        }
        set
        {
            base.Top = value;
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
    #region Events

    public event EventHandler<MetroPaintEventArgs>? CustomPaint;

    public event EventHandler<MetroPaintEventArgs>? CustomPaintBackground;

    #endregion
    #region IMetroRendered

    /// <summary>
    /// Each of these current values comes from the helper rather than a field, so it reflects state
    /// such as enabled or hover as tracked by the helper at the time of the call.
    /// </summary>
    Color IMetroRendered.CurrentBackColor
    {
        get
        {
            return MetroToolStripHelper.GetCurrentBackColor(this);
        }
    }
    BorderColors IMetroRendered.CurrentBorderColor
    {
        get
        {
            return MetroToolStripHelper.GetCurrentBorderColor(this);
        }
    }
    Padding IMetroRendered.CurrentBorderThickness
    {
        get
        {
            return MetroToolStripHelper.GetCurrentBorderThickness(this);
        }
    }
    Color IMetroRendered.CurrentForeColor
    {
        get
        {
            return MetroToolStripHelper.GetCurrentForeColor(this);
        }
    }
    #endregion
    #region IRelayThemeChanged

    /// <summary>
    /// The style and router fields are checked directly rather than through their lazy properties,
    /// so only objects that already exist are told about the theme change; the helper is notified
    /// last in every case.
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
        MetroToolStripHelper.OnRelayThemeChanged(this);
    }
    /// <summary>
    /// Checks that the control is not disposed before returning or creating a router, and checks
    /// for disposing only when a new one must be built. base.WndProc is passed as a method group,
    /// which C# binds to the ToolStrip implementation without virtual dispatch, so the router can
    /// reach the default handling without re-entering this class's WndProc override.
    /// </summary>
    void EnsureMessageRouter()
    {
        ControlExtends.EnsureNotDisposed((Control)this);
        if (_MessageRouter is null)
        {
            ControlExtends.EnsureNotDisposing(this);
            _MessageRouter = new MessageRouter(base.WndProc);
        }
    }
    /// <summary>
    /// Lazily builds the style bound to this control; later calls return the same instance until
    /// the control is disposed.
    /// </summary>
    void EnsureStyle()
    {
        ControlExtends.EnsureNotDisposed((Control)this);
        if (_Style is null)
        {
            _Style = new MetroStyle(this);
        }
    }
    #endregion
    #region IMetroRendered

    /// <summary>
    /// The toolstrip reports no child renderers, so a renderer walking the Metro tree stops here
    /// rather than descending into the strip's items.
    /// </summary>
    IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
    {
        get
        {
            return Enumerable.Empty<IMetroComponent>();
        }
    }
    #endregion
    #region IMetroToolStrip

    bool IMetroToolStrip.AllowItemReorder
    {
        get
        {
            return base.AllowItemReorder;
        }
        set
        {
            base.AllowItemReorder = value;
        }
    }
    bool IMetroToolStrip.AllowMerge
    {
        get
        {
            return base.AllowMerge;
        }
        set
        {
            base.AllowMerge = value;
        }
    }
    bool IMetroToolStrip.CanOverflow
    {
        get
        {
            return base.CanOverflow;
        }
        set
        {
            base.CanOverflow = value;
        }
    }
    Padding IMetroToolStrip.GripMargin
    {
        get
        {
            return base.GripMargin;
        }
        set
        {
            base.GripMargin = value;
        }
    }
    Rectangle IMetroToolStrip.GripRectangle
    {
        get
        {
            return base.GripRectangle;
        }
    }
    ToolStripGripStyle IMetroToolStrip.GripStyle
    {
        get
        {
            return base.GripStyle;
        }
        set
        {
            base.GripStyle = value;
        }
    }
    ImageList? IMetroToolStrip.ImageList
    {
        get
        {
            return base.ImageList;
        }
        set
        {
            base.ImageList = value;
        }
    }
    Size IMetroToolStrip.ImageScalingSize
    {
        get
        {
            return base.ImageScalingSize;
        }
        set
        {
            base.ImageScalingSize = value;
        }
    }
    bool IMetroToolStrip.IsDropDown
    {
        get
        {
            return base.IsDropDown;
        }
    }
    ToolStripLayoutStyle IMetroToolStrip.LayoutStyle
    {
        get
        {
            return base.LayoutStyle;
        }
        set
        {
            base.LayoutStyle = value;
        }
    }
    Orientation IMetroToolStrip.Orientation
    {
        get
        {
            return base.Orientation;
        }
    }
    ToolStripOverflowButton IMetroToolStrip.OverflowButton
    {
        get
        {
            return base.OverflowButton;
        }
    }
    ToolStripRenderer IMetroToolStrip.Renderer
    {
        get
        {
            return base.Renderer;
        }
        set
        {
            base.Renderer = value;
        }
    }
    ToolStripRenderMode IMetroToolStrip.RenderMode
    {
        get
        {
            return base.RenderMode;
        }
        set
        {
            base.RenderMode = value;
        }
    }
    bool IMetroToolStrip.ShowItemToolTips
    {
        get
        {
            return base.ShowItemToolTips;
        }
        set
        {
            base.ShowItemToolTips = value;
        }
    }
    #endregion
    #region Designer Properties

    public bool DisplayFocus
    {
        get
        {
            return _DisplayFocus;
        }
        set
        {
            if (_DisplayFocus != value)
            {
                _DisplayFocus = value;
                OnDisplayFocusChanged();
            }
        }
    }
    /// <summary>
    /// GripDarkColor and GripLightColor are not sent to the style; a change only invalidates the
    /// control so the next paint picks up the new color.
    /// </summary>
    public Color GripDarkColor
    {
        get
        {
            return _GripDarkColor;
        }
        set
        {
            var old = _GripDarkColor;
            if (!MetroComparerProvider<Color>.Default.Equals(old, value))
            {
                _GripDarkColor = value;
                OnGripDarkColorChanged();
            }
        }
    }
    public Color GripLightColor
    {
        get
        {
            return _GripLightColor;
        }
        set
        {
            var old = _GripLightColor;
            if (!MetroComparerProvider<Color>.Default.Equals(old, value))
            {
                _GripLightColor = value;
                OnGripLightColorChanged();
            }
        }
    }
    #endregion
    #region Internal

    /// <summary>
    /// Bounds for a given portion are computed by the helper; the explicit
    /// IMetroComponent.GetBounds forwards to this method.
    /// </summary>
    internal Rectangle GetBounds(MetroBoundsPortion portion)
    {
        return MetroToolStripHelper.GetBounds(this, portion);
    }
    #endregion
    #region Private

    /// <summary>
    /// Order matters: the helper initializes first, then the image scaling size is set to 24×24 so
    /// it holds over any value the helper assigns, and finally the router is created so window
    /// messages are routed from construction onward.
    /// </summary>
    void InitializeComponent()
    {
        MetroToolStripHelper.InitializeComponent(this);
        base.ImageScalingSize = new Size(24, 24);
        EnsureMessageRouter();
    }
    #endregion
    #region Events

    protected virtual void OnCustomPaint(MetroPaintEventArgs e)
    {
        CustomPaint?.Invoke(this, e);
    }
    protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
    {
        CustomPaintBackground?.Invoke(this, e);
    }
    #endregion
    #region Protected

    /// <summary>
    /// Sealed so subclasses cannot replace it; the theme padding held in _Padding becomes the
    /// padding ToolStrip uses by default.
    /// </summary>
    protected sealed override Padding DefaultPadding
    {
        get
        {
            return _Padding.DefaultValue;
        }
    }
    #endregion
    #region Virtual

    /// <summary>
    /// Border color, border thickness and focus-display changes all pass through the Style
    /// property, which creates the style on first use if needed.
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
    protected virtual void OnGripDarkColorChanged()
    {
        Invalidate();
    }

    protected virtual void OnGripLightColorChanged()
    {
        Invalidate();
    }
    /// <summary>
    /// Called when the theme default changes; while an override is set, the effective thickness has
    /// not changed, so no notification is sent.
    /// </summary>
    protected virtual void OnMetroBorderThicknessChanged(Padding value)
    {
        if (!_BorderThickness.ValueOverrided)
        {
            OnBorderThicknessChanged(value);
        }
    }
    /// <summary>
    /// Raises the standard PaddingChanged path only when the default padding is the one in effect.
    /// </summary>
    protected virtual void OnMetroPaddingChanged()
    {
        if (!_Padding.ValueOverrided)
        {
            OnPaddingChanged(EventArgs.Empty);
        }
    }
    protected virtual void OnRendererChanged(ToolStripRenderer? oldValue, ToolStripRenderer? newValue)
    {
        base.Renderer = newValue;
    }
    #endregion
    #region Protected

    protected void Render(Graphics graphics, bool renderBackground)
    {
        throw new NotSupportedException();
    }
    #endregion
    #region Protected

    protected void RenderBackground(Graphics graphics)
    {
        throw new NotSupportedException();
    }
    #endregion
    #region Internal

    /// <summary>
    /// Gives callers inside the library a way to refresh an item's tooltip; the work is done by the
    /// helper.
    /// </summary>
    internal void UpdateToolTip(ToolStripItem item)
    {
        MetroToolStripHelper.UpdateToolTip(this, item);
    }
    #endregion
    #region Protected

    /// <summary>
    /// While a router exists, it receives every message and decides what reaches the base handler;
    /// once Dispose clears the field, messages go straight to ToolStrip.WndProc, so messages that
    /// arrive during or after teardown are still handled.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
        if (_MessageRouter is not null)
        {
            _MessageRouter.RouteMessage(ref m);
        }
        else
        {
            base.WndProc(ref m);
        }
    }
    #endregion
    #region Event Handling

    /// <summary>
    /// The base runs first so the Enabled value and its event are already updated before the helper
    /// reacts.
    /// </summary>
    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        MetroToolStripHelper.OnEnabledChanged(this, e);
    }
    /// <summary>
    /// In each mouse override the helper runs before the base handler, so its state is updated
    /// before MouseDown, MouseEnter, MouseLeave or MouseUp subscribers are called.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        MetroToolStripHelper.OnMouseDown(this, e);
        base.OnMouseDown(e);
    }
    protected override void OnMouseEnter(EventArgs e)
    {
        MetroToolStripHelper.OnMouseEnter(this, e);
        base.OnMouseEnter(e);
    }
    protected override void OnMouseLeave(EventArgs e)
    {
        MetroToolStripHelper.OnMouseLeave(this, e);
        base.OnMouseLeave(e);
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {
        MetroToolStripHelper.OnMouseUp(this, e);
        base.OnMouseUp(e);
    }
    #endregion
    #region IDisposable

    /// <summary>
    /// Counts Dispose calls; only the call that raises it from 0 to 1 does any work.
    /// </summary>
    int _disposeCount;

    /// <summary>
    /// Interlocked.Increment makes the first caller the only one that proceeds, even across
    /// threads; for example, a second Dispose sees 2 and returns without calling base.Dispose
    /// again.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (Interlocked.Increment(ref _disposeCount) is not 1)
        {
            return;
        }
        if (disposing)
        {
            // The router is swapped out for null atomically before it is disposed, so WndProc
            // falls back to the base handler instead of using a disposed router; the using
            // declaration disposes whatever instance was taken when the block ends. This runs only
            // when disposing is true, so finalizer-time disposal leaves the router alone.
            using var router = Interlocked.Exchange(ref _MessageRouter, null);
        }
        base.Dispose(disposing);
    }
    #endregion
}
