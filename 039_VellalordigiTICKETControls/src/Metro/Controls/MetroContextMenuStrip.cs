/*
 * A WinForms context menu strip that takes part in the Metro theming system. It stores its own
 * border, padding, focus, grip-colour and text-alignment settings, and hands most layout, colour,
 * bounds and mouse work to MetroToolStripHelper. Once InitializeComponent has built a
 * MessageRouter around base.WndProc, window messages pass through that router; before then and
 * after disposal they go straight to base.WndProc. A MetroStyle is created lazily on first use and
 * receives border and focus changes. Theme changes relayed to the strip reach the style, the
 * router and the helper, and the many base ContextMenuStrip members are exposed through the Metro
 * interfaces by explicit forwarding.
 */
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// The interface chain lets Metro code treat the strip as a drop-down menu, tool strip,
    /// scrollable control and rendered component; its members are met below either by the strip's
    /// own logic or by forwarding to base.
    /// </summary>
    [MetroStyleName("ContextMenuStrip")]
    internal class MetroContextMenuStrip : ContextMenuStrip, IMetroContextMenuStrip, IMetroToolStripDropDownMenu, IMetroToolStripDropDown, IMetroToolStrip, IMetroScrollableControl, IMetroControl, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged
    {
        public MetroContextMenuStrip()
            : base()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The base(container) overload adds the strip to the given container, so it is disposed
        /// along with that container.
        /// </summary>
        public MetroContextMenuStrip(IContainer container)
            : base(container)
        {
            InitializeComponent();
        }

        #region Events
        public event EventHandler TextAlignChanged;
        #endregion

        #region Variables
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds both a default, written through MetroBorderThickness, and an override, written
        /// through the BorderThickness setter; the BorderThickness getter reads its Value.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private bool _DisplayFocus;
        private Color _GripDarkColor;
        private Color _GripLightColor;
        /// <summary>
        /// Set in InitializeComponent and cleared in Dispose; WndProc and the theme relay read this
        /// field directly rather than the property, so they never create a router themselves.
        /// </summary>
        private MessageRouter _MessageRouter;
        /// <summary>
        /// Only its default is written in this class, through MetroPadding, and DefaultPadding
        /// reads that same default.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;
        /// <summary>
        /// Stays null until something reads Style, which creates it on demand.
        /// </summary>
        private MetroStyle _Style;
        private ContentAlignment _TextAlign;
        #endregion

        #region Properties
        /// <summary>
        /// Sealed so a subclass cannot break the link: whatever MetroPadding holds is what WinForms
        /// sees as the default padding.
        /// </summary>
        protected sealed override Padding DefaultPadding { get { return _Padding.DefaultValue; } }
        /// <summary>
        /// Reads go through EnsureMessageRouter, so this yields a router created on demand, unlike
        /// the raw field that WndProc checks.
        /// </summary>
        internal virtual MessageRouter MessageRouter
        {
            get
            {
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }
        private MetroStyle Style
        {
            get
            {
                EnsureStyle();
                return _Style;
            }
        }
        public ContentAlignment TextAlign
        {
            get { return _TextAlign; }
            set
            {
                // An unchanged value returns early, so no repaint and no TextAlignChanged are
                // raised.
                if (_TextAlign == value)
                    return;
                _TextAlign = value;
                OnTextAlignChanged();
            }
        }
        #endregion

        #region Interface
        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            set
            {
                // Equality goes through the Metro comparer rather than ==, and an equal value
                // raises nothing.
                if (MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
                    return;
                _BorderColor = value;
                OnBorderColorChanged(value);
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
                // OverridingValue() runs before the comparison, so it happens on every set, even
                // one that leaves OverrideValue unchanged and raises no change.
                _BorderThickness.OverridingValue();
                if (_BorderThickness.OverrideValue == value)
                    return;
                _BorderThickness.OverrideValue = value;
                OnBorderThicknessChanged(value);
            }
        }
        bool IMetroComponent.Focused { get { return Focused; } }
        public Padding MetroBorderThickness
        {
            get
            {
                return _BorderThickness.DefaultValue;
            }
            set
            {
                // Only the default is stored here; OnMetroBorderThicknessChanged decides whether
                // the change is announced.
                if (_BorderThickness.DefaultValue == value)
                    return;
                _BorderThickness.DefaultValue = value;
                OnMetroBorderThicknessChanged(value);
            }
        }
        public Padding MetroPadding
        {
            get
            {
                return _Padding.DefaultValue;
            }
            set
            {
                if (_Padding.DefaultValue == value)
                    return;
                _Padding.DefaultValue = value;
                OnMetroPaddingChanged();
            }
        }
        /// <summary>
        /// Null when the strip has no parent or the parent is not a Metro component.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent { get { return Parent as IMetroComponent; } }
        MetroStyle IMetroComponent.Style
        {
            get
            {
                EnsureStyle();
                return Style;
            }
        }
        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion) { return GetBounds(portion); }
        /// <summary>
        /// The helper runs before the base computes the size, so whatever it adjusts is already in
        /// place when base.GetPreferredSize measures.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            MetroToolStripHelper.OnGetPreferredSize(this);
            return base.GetPreferredSize(proposedSize);
        }
        void IMetroComponent.Invalidate(Rectangle r) { base.Invalidate(r); }
        void IMetroComponent.Invalidate() { base.Invalidate(); }
        void IMetroComponent.Render(Graphics graphics, bool renderBackground) { Render(graphics, renderBackground); }
        void IMetroComponent.RenderBackground(Graphics graphics) { RenderBackground(graphics); }
        #endregion

        #region Events
        public event EventHandler<MetroPaintEventArgs> CustomPaint;
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;
        #endregion

        #region Variables
        #endregion

        #region Properties
        MessageRouter IMetroControl.MessageRouter { get { return MessageRouter; } }
        #endregion

        #region Interface
        /// <summary>
        /// The strip reports no child renderers, so anything walking this list stops here.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers { get { return Enumerable.Empty<IMetroComponent>(); } }
        /// <summary>
        /// All four Current* values are worked out by MetroToolStripHelper from this strip's state
        /// rather than read from the fields.
        /// </summary>
        Color IMetroRendered.CurrentBackColor { get { return MetroToolStripHelper.GetCurrentBackColor(this); } }
        BorderColors IMetroRendered.CurrentBorderColor { get { return MetroToolStripHelper.GetCurrentBorderColor(this); } }
        Padding IMetroRendered.CurrentBorderThickness { get { return MetroToolStripHelper.GetCurrentBorderThickness(this); } }
        Color IMetroRendered.CurrentForeColor { get { return MetroToolStripHelper.GetCurrentForeColor(this); } }

        public bool DisplayFocus
        {
            get { return _DisplayFocus; }
            set
            {
                if (_DisplayFocus == value)
                    return;
                _DisplayFocus = value;
                OnDisplayFocusChanged();
            }
        }

        public Color GripDarkColor
        {
            get { return _GripDarkColor; }
            set
            {
                if (MetroComparerProvider<Color>.Default.Equals(_GripDarkColor, value))
                    return;
                _GripDarkColor = value;
                OnGripDarkColorChanged();
            }
        }

        public Color GripLightColor
        {
            get { return _GripLightColor; }
            set
            {
                if (MetroComparerProvider<Color>.Default.Equals(_GripLightColor, value))
                    return;
                _GripLightColor = value;
                OnGripLightColorChanged();
            }
        }
        /// <summary>
        /// Only the fields are used here, not the Style or MessageRouter properties, so a theme
        /// change never creates a style or router that does not exist yet. Order: style first, then
        /// router, then the helper.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (_Style != null)
                _Style.InvalidateTheme();
            if (_MessageRouter != null)
                _MessageRouter.OnRelayThemeChanged();
            MetroToolStripHelper.OnRelayThemeChanged(this);
        }
        #endregion

        #region Methods
        /// <summary>
        /// EnsureNotDisposed runs on every call, while EnsureNotDisposing runs only when a router
        /// is about to be built. Passing base.WndProc rather than the override matters: the
        /// override hands messages to the router, so giving the override back would recurse.
        /// </summary>
        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            if (_MessageRouter == null)
            {
                this.EnsureNotDisposing();
                _MessageRouter = new MessageRouter(base.WndProc);
            }
        }
        /// <summary>
        /// The style is built once, with this strip as its owner, and reused after that.
        /// </summary>
        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (_Style == null)
            {
                _Style = new MetroStyle(this);
            }
        }
        internal Rectangle GetBounds(MetroBoundsPortion portion) { return MetroToolStripHelper.GetBounds(this, portion); }
        /// <summary>
        /// The helper is set up before the router exists; until EnsureMessageRouter assigns the
        /// field, WndProc sends messages straight to base.WndProc.
        /// </summary>
        private void InitializeComponent()
        {
            MetroToolStripHelper.InitializeComponent(this);
            EnsureMessageRouter();
        }
        /// <summary>
        /// Reading Style here creates the style if it does not exist yet, so a border change made
        /// before any rendering still reaches a style.
        /// </summary>
        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            Style.OnBorderColorChanged(value);
        }
        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }
        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe on another
        /// thread between the check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            var handler = CustomPaint;
            if (handler != null)
                handler(this, e);
        }
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            var handler = CustomPaintBackground;
            if (handler != null)
                handler(this, e);
        }
        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }
        /// <summary>
        /// Here the base runs first and the helper second, the reverse of the mouse overrides, so
        /// the helper sees Enabled already updated.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            MetroToolStripHelper.OnEnabledChanged(this, e);
        }
        /// <summary>
        /// Grip colours only trigger a repaint; no change event is raised for them.
        /// </summary>
        protected virtual void OnGripDarkColorChanged()
        {
            base.Invalidate();
        }
        protected virtual void OnGripLightColorChanged()
        {
            base.Invalidate();
        }
        /// <summary>
        /// The default is announced only while ValueOverrided is false; when it is true, the new
        /// default is stored silently and OnBorderThicknessChanged is not called.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!_BorderThickness.ValueOverrided)
                OnBorderThicknessChanged(value);
        }
        /// <summary>
        /// Like the border thickness, a new padding default raises OnPaddingChanged, and with it
        /// PaddingChanged, only while ValueOverrided is false.
        /// </summary>
        protected virtual void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided)
                this.OnPaddingChanged(EventArgs.Empty);
        }
        /// <summary>
        /// In each mouse override the helper runs before the base, so its state is updated before
        /// MouseDown subscribers are called.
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
        protected virtual void OnRendererChanged(ToolStripRenderer oldValue, ToolStripRenderer newValue)
        {
            base.Renderer = newValue;
        }
        /// <summary>
        /// The repaint is requested before subscribers run, so a handler that reads TextAlign sees
        /// the new value on a strip already marked for redraw.
        /// </summary>
        protected virtual void OnTextAlignChanged()
        {
            Invalidate();
            var handler = TextAlignChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        protected void Render(Graphics graphics, bool renderBackground)
        {
            throw new NotSupportedException();
        }
        protected void RenderBackground(Graphics graphics)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Tooltip updates for an item are left entirely to MetroToolStripHelper.
        /// </summary>
        internal void UpdateToolTip(ToolStripItem item)
        {
            MetroToolStripHelper.UpdateToolTip(this, item);
        }
        /// <summary>
        /// The null check covers messages that arrive before InitializeComponent creates the router
        /// and after Dispose clears it; both cases fall back to default handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (_MessageRouter != null)
                _MessageRouter.RouteMessage(ref m);
            else
                base.WndProc(ref m);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Interlocked.Exchange sets the field to null and returns the old router in one
                // step, and the using block disposes that router. Because the field is cleared
                // first, a later WndProc takes the base path, and a second Dispose gets null,
                // which using skips.
                using (Interlocked.Exchange(ref _MessageRouter, null))
                { }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Default Interface
        /// <summary>
        /// Every member from here to the end forwards straight to the matching base member; these
        /// forwards add no logic of their own.
        /// </summary>
        Control IMetroContextMenuStrip.SourceControl => base.SourceControl;
        bool IMetroToolStripDropDownMenu.ShowCheckMargin { get => base.ShowCheckMargin; set => base.ShowCheckMargin=value; }
        bool IMetroToolStripDropDownMenu.ShowImageMargin { get => base.ShowImageMargin; set => base.ShowImageMargin=value; }
        bool IMetroToolStripDropDown.AllowTransparency { get => base.AllowTransparency; set => base.AllowTransparency=value; }
        bool IMetroToolStripDropDown.AutoClose { get => base.AutoClose; set => base.AutoClose=value; }
        bool IMetroToolStripDropDown.DropShadowEnabled { get => base.DropShadowEnabled; set => base.DropShadowEnabled=value; }
        bool IMetroToolStripDropDown.IsAutoGenerated => base.IsAutoGenerated;
        double IMetroToolStripDropDown.Opacity { get => base.Opacity; set => base.Opacity=value; }
        ToolStripItem IMetroToolStripDropDown.OwnerItem { get => base.OwnerItem; set => base.OwnerItem=value; }
        bool IMetroToolStripDropDown.TopLevel { get => base.TopLevel; set => base.TopLevel=value; }
        bool IMetroToolStrip.AllowItemReorder { get => base.AllowItemReorder; set => base.AllowItemReorder=value; }
        bool IMetroToolStrip.AllowMerge { get => base.AllowMerge; set => base.AllowMerge=value; }
        bool IMetroToolStrip.CanOverflow { get => base.CanOverflow; set => base.CanOverflow=value; }
        Padding IMetroToolStrip.GripMargin { get => base.GripMargin; set => base.GripMargin=value; }
        Rectangle IMetroToolStrip.GripRectangle => base.GripRectangle;
        ToolStripGripStyle IMetroToolStrip.GripStyle { get => base.GripStyle; set => base.GripStyle=value; }
        ImageList IMetroToolStrip.ImageList { get => base.ImageList; set => base.ImageList=value; }
        Size IMetroToolStrip.ImageScalingSize { get => base.ImageScalingSize; set => base.ImageScalingSize=value; }
        bool IMetroToolStrip.IsDropDown => base.IsDropDown;
        ToolStripLayoutStyle IMetroToolStrip.LayoutStyle { get => base.LayoutStyle; set => base.LayoutStyle=value; }
        Orientation IMetroToolStrip.Orientation => base.Orientation;
        ToolStripOverflowButton IMetroToolStrip.OverflowButton => base.OverflowButton;
        ToolStripRenderer IMetroToolStrip.Renderer { get => base.Renderer; set => base.Renderer=value; }
        ToolStripRenderMode IMetroToolStrip.RenderMode { get => base.RenderMode; set => base.RenderMode=value; }
        bool IMetroToolStrip.ShowItemToolTips { get => base.ShowItemToolTips; set => base.ShowItemToolTips=value; }
        bool IMetroToolStrip.Stretch { get => base.Stretch; set => base.Stretch=value; }
        Size IMetroScrollableControl.AutoScrollMargin { get => base.AutoScrollMargin; set => base.AutoScrollMargin=value; }
        Size IMetroScrollableControl.AutoScrollMinSize { get => base.AutoScrollMinSize; set => base.AutoScrollMinSize=value; }
        Point IMetroScrollableControl.AutoScrollPosition { get => base.AutoScrollPosition; set => base.AutoScrollPosition=value; }
        ScrollableControl.DockPaddingEdges IMetroScrollableControl.DockPadding => base.DockPadding;
        HScrollProperties IMetroScrollableControl.HorizontalScroll => base.HorizontalScroll;
        VScrollProperties IMetroScrollableControl.VerticalScroll => base.VerticalScroll;
        bool IMetroControl.CanFocus => base.CanFocus;
        bool IMetroControl.CanSelect => base.CanSelect;
        bool IMetroControl.Capture => base.Capture;
        bool IMetroControl.CausesValidation { get => base.CausesValidation; set => base.CausesValidation=value; }
        Rectangle IMetroControl.ClientRectangle => base.ClientRectangle;
        Size IMetroControl.ClientSize { get => base.ClientSize; set => base.ClientSize=value; }
        IContainer IMetroControl.Container => base.Container;
        bool IMetroControl.ContainsFocus => base.ContainsFocus;
        ContextMenu IMetroControl.ContextMenu { get => base.ContextMenu; set => base.ContextMenu=value; }
        ContextMenuStrip IMetroControl.ContextMenuStrip { get => base.ContextMenuStrip; set => base.ContextMenuStrip=value; }
        Control.ControlCollection IMetroControl.Controls => base.Controls;
        bool IMetroControl.Created => base.Created;
        bool IMetroControl.Disposing => base.Disposing;
        bool IMetroControl.HasChildren => base.HasChildren;
        bool IMetroControl.IsHandleCreated => base.IsHandleCreated;
        string IMetroControl.Name { get => base.Name; set => base.Name=value; }
        Control IMetroControl.Parent { get => base.Parent; set => base.Parent=value; }
        Size IMetroControl.PreferredSize => base.PreferredSize;
        Region IMetroControl.Region { get => base.Region; set => base.Region=value; }
        int IMetroControl.TabIndex { get => base.TabIndex; set => base.TabIndex=value; }
        bool IMetroControl.TabStop { get => base.TabStop; set => base.TabStop=value; }
        object IMetroControl.Tag { get => base.Tag; set => base.Tag=value; }
        bool IMetroControl.UseWaitCursor { get => base.UseWaitCursor; set => base.UseWaitCursor=value; }
        /// <summary>
        /// Handlers are added to and removed from the base VisibleChanged event directly, so
        /// subscribing through IMetroComponent is the same as subscribing on the control.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged { add => base.VisibleChanged+=value; remove => base.VisibleChanged-=value; }
        Color IMetroComponent.BackColor { get => base.BackColor; set => base.BackColor=value; }
        bool IMetroComponent.Enabled { get => base.Enabled; set => base.Enabled=value; }
        Color IMetroComponent.ForeColor { get => base.ForeColor; set => base.ForeColor=value; }
        bool IMetroComponent.IsDisposed => base.IsDisposed;
        Padding IMetroComponent.Margin { get => base.Margin; set => base.Margin=value; }
        Padding IMetroComponent.Padding { get => base.Padding; set => base.Padding=value; }
        bool IMetroComponent.Visible { get => base.Visible; set => base.Visible=value; }
        Point IMetroComponent.PointToClient(Point a) => base.PointToClient(a);
        Point IMetroComponent.PointToScreen(Point a) => base.PointToScreen(a);
        Rectangle IMetroComponent.RectangleToClient(Rectangle a) => base.RectangleToClient(a);
        Rectangle IMetroComponent.RectangleToScreen(Rectangle a) => base.RectangleToScreen(a);
        void IMetroComponent.ResumeLayout() => base.ResumeLayout();
        void IMetroComponent.SuspendLayout() => base.SuspendLayout();
        int IMetroPosition.Bottom => base.Bottom;
        int IMetroPosition.Height { get => base.Height; set => base.Height=value; }
        int IMetroPosition.Left { get => base.Left; set => base.Left=value; }
        Point IMetroPosition.Location { get => base.Location; set => base.Location=value; }
        int IMetroPosition.Right => base.Right;
        Size IMetroPosition.Size { get => base.Size; set => base.Size=value; }
        int IMetroPosition.Top { get => base.Top; set => base.Top=value; }
        int IMetroPosition.Width { get => base.Width; set => base.Width=value; }
        #endregion
    }
}
