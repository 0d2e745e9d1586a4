/*
 * Adapts the WinForms overflow drop-down to the Metro interfaces so shared helpers and styling can
 * treat it like the other Metro tool strips. Styling values live in fields here, and changes to
 * them are passed to a MetroStyle that is created on first use. Window messages go through a
 * MessageRouter that is built during construction and wraps the base WndProc; Dispose removes it,
 * and after that messages reach the base class directly. Relayed theme changes reach the style,
 * the router and MetroToolStripHelper. Almost every other interface member simply forwards to the
 * matching base member, and the two render methods throw NotSupportedException.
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
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("ToolStripOverflow")]
    internal class MetroToolStripOverflow : ToolStripOverflow, IMetroToolStrip, IMetroScrollableControl, IMetroControl, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged
    {
        /// <summary>
        /// Null until EnsureStyle first runs. OnRelayThemeChanged reads this field directly, so a
        /// theme change never creates a style just to invalidate it.
        /// </summary>
        private MetroStyle _Style;
        /// <summary>
        /// Set by InitializeComponent during construction and swapped back to null in Dispose.
        /// While it is null, WndProc hands messages straight to the base class.
        /// </summary>
        private MessageRouter _MessageRouter;

        /// <summary>
        /// Returns the Metro default part of _Padding (MetroPadding), never an override. Because it
        /// is sealed, subclasses cannot change the default padding the base control lays out with.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get
            {
                return _Padding.DefaultValue;
            }
        }

        /// <summary>
        /// Goes through EnsureMessageRouter, so a read after Dispose has cleared the field reaches
        /// its EnsureNotDisposed call before any new router is built.
        /// </summary>
        internal virtual MessageRouter MessageRouter
        {
            get
            {
                EnsureMessageRouter();
                return this._MessageRouter;
            }
        }

        /// <summary>
        /// Creates the style on first read, so OnBorderColorChanged and the other change handlers
        /// always have a style to notify.
        /// </summary>
        private MetroStyle Style
        {
            get
            {
                EnsureStyle();
                return this._Style;
            }
        }

        /// <summary>
        /// The base constructor runs first, then InitializeComponent sets up helper state, image
        /// size and the message router.
        /// </summary>
        public MetroToolStripOverflow(ToolStripItem parentItem)
            : base(parentItem)
        {
            InitializeComponent();
        }

        #region IMetroComponent
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds a Metro default value and an override value. BorderThickness reads Value and
        /// writes the override, while MetroBorderThickness works only on the default.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private bool _DisplayFocus;
        private Color _GripDarkColor;
        private Color _GripLightColor;
        /// <summary>
        /// Only the default part is read or written here, through DefaultPadding and MetroPadding.
        /// The Padding member of IMetroComponent goes to base.Padding instead.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;

        #region BorderColor
        /// <summary>
        /// Gets or sets border color from <see cref="T:Metro.Themes.BorderColors"/>.
        /// </summary>
        /// <value>Border color from <see cref="MetroToolStripOverflow.BorderColor"/></value>
        public BorderColors BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                // Comparing first keeps an unchanged value from reaching the style a second time.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
                {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            this.Style.OnBorderColorChanged(value);
        }
        #endregion
        #region BorderThickness
        public Padding BorderThickness
        {
            get
            {
                return _BorderThickness.Value;
            }
            set
            {
                // OverridingValue is called before the comparison, so it runs even when the new
                // value equals the current override.
                _BorderThickness.OverridingValue();
                if (_BorderThickness.OverrideValue != value)
                {
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Explicit implementation that exposes the control's own Focused state through the
        /// interface.
        /// </summary>
        bool IMetroComponent.Focused
        {
            get
            {
                return Focused;
            }
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            this.Style.OnBorderThicknessChanged(value);
        }
        #endregion
        #region CustomPaint
        public event EventHandler<MetroPaintEventArgs> CustomPaint;
        #endregion
        #region CustomPaintBackground
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;
        #endregion
        #region MetroBorderThickness
        /// <summary>
        /// Changes only the default. OnMetroBorderThicknessChanged passes the change on only if no
        /// override is in effect.
        /// </summary>
        public Padding MetroBorderThickness
        {
            get
            {
                return _BorderThickness.DefaultValue;
            }
            set
            {
                if (_BorderThickness.DefaultValue != value)
                {
                    _BorderThickness.DefaultValue = value;
                    OnMetroBorderThicknessChanged(value);
                }
            }
        }
        #endregion
        #region MetroPadding
        /// <summary>
        /// Changes the default padding that DefaultPadding returns. OnMetroPaddingChanged raises
        /// the padding change only while no override exists.
        /// </summary>
        public Padding MetroPadding
        {
            get
            {
                return _Padding.DefaultValue;
            }
            set
            {
                if (_Padding.DefaultValue != value)
                {
                    _Padding.DefaultValue = value;
                    OnMetroPaddingChanged();
                }
            }
        }
        #endregion
        Internal.IMetroComponent Internal.IMetroComponent.MetroParent
        {
            get
            {
                // Returns null when the parent is not a Metro component, for example an ordinary
                // Control.
                return Parent as Internal.IMetroComponent;
            }
        }

        Internal.MetroStyle Internal.IMetroComponent.Style
        {
            get
            {
                // EnsureStyle also runs inside the Style getter; calling it here first makes no
                // difference to the result.
                EnsureStyle();
                return Style;
            }
        }

        Rectangle Internal.IMetroComponent.GetBounds(Internal.MetroBoundsPortion portion)
        {
            return GetBounds(portion);
        }

        /// <summary>
        /// The helper runs before the base measurement, so any state it adjusts is already in place
        /// when the base class computes the size.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            MetroToolStripHelper.OnGetPreferredSize(this);
            return base.GetPreferredSize(proposedSize);
        }

        void Internal.IMetroComponent.Invalidate(Rectangle r)
        {
            base.Invalidate(r);
        }

        void Internal.IMetroComponent.Invalidate()
        {
            base.Invalidate();
        }

        /// <summary>
        /// Calls the protected Render, which throws NotSupportedException, so callers using the
        /// interface must not ask this control to render itself.
        /// </summary>
        void Internal.IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            Render(graphics, renderBackground);
        }

        void Internal.IMetroComponent.RenderBackground(Graphics graphics)
        {
            RenderBackground(graphics);
        }

        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            // The delegate is copied to a local before the null check, so a handler removed
            // between the check and the call cannot cause a NullReferenceException.
            EventHandler<MetroPaintEventArgs> eventHandler = this.CustomPaint;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }


        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> eventHandler = this.CustomPaintBackground;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        /// <summary>
        /// Example: with no override, MetroBorderThickness set to 2 on all sides calls
        /// OnBorderThicknessChanged, which tells the style. Once BorderThickness has set an
        /// override, later MetroBorderThickness values are stored but not passed on.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!_BorderThickness.ValueOverrided)
            {
                OnBorderThicknessChanged(value);
            }
        }

        /// <summary>
        /// Raises the standard padding change with EventArgs.Empty, but only when the Metro default
        /// is still the value in effect.
        /// </summary>
        protected virtual void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided)
            {
                OnPaddingChanged(EventArgs.Empty);
            }
        }
        #endregion
        #region IMetroControl
        #region MessageRouter
        MessageRouter IMetroControl.MessageRouter
        {
            get
            {
                return this.MessageRouter;
            }
        }
        #endregion
        #endregion

        #region IMetroRendered
        IEnumerable<Internal.IMetroComponent> Internal.IMetroRendered.ChildRenderers
        {
            get
            {
                // The overflow reports no child renderers, so nothing is drawn through this list.
                return Enumerable.Empty<Internal.IMetroComponent>();
            }
        }

        Color Internal.IMetroRendered.CurrentBackColor
        {
            get
            {
                // The current colors and thickness are worked out by MetroToolStripHelper from
                // this control's state, not read straight from the fields.
                return MetroToolStripHelper.GetCurrentBackColor(this);
            }
        }

        BorderColors Internal.IMetroRendered.CurrentBorderColor
        {
            get
            {
                return MetroToolStripHelper.GetCurrentBorderColor(this);
            }
        }

        Padding Internal.IMetroRendered.CurrentBorderThickness
        {
            get
            {
                return MetroToolStripHelper.GetCurrentBorderThickness(this);
            }
        }

        Color Internal.IMetroRendered.CurrentForeColor
        {
            get
            {
                return MetroToolStripHelper.GetCurrentForeColor(this);
            }
        }
        #endregion
        #region IMetroToolStrip (MetroToolStrip, MetroToolStripDropDown)
        #region DisplayFocus
        public bool DisplayFocus
        {
            get
            {
                return _DisplayFocus;
            }
            set
            {
                // Only an actual change reaches the style, through OnDisplayFocusChanged.
                if (!(_DisplayFocus == value))
                {
                    _DisplayFocus = value;
                    OnDisplayFocusChanged();
                }
            }
        }

        protected virtual void OnDisplayFocusChanged()
        {
            this.Style.OnDisplayFocusChanged();
        }
        #endregion
        #region GripDarkColor
        public Color GripDarkColor
        {
            get
            {
                return _GripDarkColor;
            }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(_GripDarkColor, value))
                {
                    _GripDarkColor = value;
                    OnGripDarkColorChanged();
                }
            }
        }

        /// <summary>
        /// Grip color changes only repaint the control; the style is not told about them.
        /// </summary>
        protected virtual void OnGripDarkColorChanged()
        {
            Invalidate();
        }
        #endregion
        #region GripLightColor
        public Color GripLightColor
        {
            get
            {
                return _GripLightColor;
            }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(_GripLightColor, value))
                {
                    _GripLightColor = value;
                    OnGripLightColorChanged();
                }
            }
        }

        protected virtual void OnGripLightColorChanged()
        {
            Invalidate();
        }
        #endregion
        #endregion
        #region IRelayToolStripRenderers
        /// <summary>
        /// Only a style and router that already exist are updated; the helper is called in every
        /// case.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (this._Style != null)
            {
                this._Style.InvalidateTheme();
            }
            if (this._MessageRouter != null)
            {
                this._MessageRouter.OnRelayThemeChanged();
            }
            MetroToolStripHelper.OnRelayThemeChanged(this);
        }
        #endregion
        #region Fucitons

        private void EnsureMessageRouter()
        {
            // The disposed check runs on every call, but the disposing check runs only when a new
            // router has to be built.
            this.EnsureNotDisposed();
            if (this._MessageRouter == null)
            {
                this.EnsureNotDisposing();
                // The method group binds to the base implementation without a virtual call, so the
                // router's fallback does not loop back into this class's WndProc override.
                this._MessageRouter = new MessageRouter(base.WndProc);
            }
        }

        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (this._Style == null)
            {
                this._Style = new MetroStyle(this);
            }
        }

        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            return MetroToolStripHelper.GetBounds(this, portion);
        }

        /// <summary>
        /// The router is created last. Until then WndProc finds the field null and sends messages
        /// to the base class.
        /// </summary>
        private void InitializeComponent()
        {
            MetroToolStripHelper.InitializeComponent(this);
            ImageScalingSize = new Size(24, 24);

            this.EnsureMessageRouter();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Base handling of the enabled change runs before the helper, unlike the mouse
            // handlers below, where the helper runs first.
            base.OnEnabledChanged(e);
            MetroToolStripHelper.OnEnabledChanged(this, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The helper sees each mouse event before the base ToolStrip handles it.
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

        /// <summary>
        /// Stores newValue as the base renderer; oldValue is not used.
        /// </summary>
        protected virtual void OnRendererChanged(ToolStripRenderer oldValue, ToolStripRenderer newValue)
        {
            base.Renderer = newValue;
        }

        protected void Render(Graphics graphics, bool renderBackground)
        {
            // Rendering through the Metro interface is not supported for the overflow. Both Render
            // and RenderBackground throw.
            throw new NotSupportedException();
        }

        protected void RenderBackground(Graphics graphics)
        {
            throw new NotSupportedException();
        }

        internal void UpdateToolTip(ToolStripItem item)
        {
            MetroToolStripHelper.UpdateToolTip(this, item);
        }

        protected override void WndProc(ref Message m)
        {
            // The field is read once into a local, so the null check and the call use the same
            // router even if Dispose clears the field in between.
            MessageRouter messageRouter = this._MessageRouter;
            if (messageRouter != null)
            {
                // A routed message returns at once. The base WndProc is reached only through the
                // delegate given to the router when it was created.
                messageRouter.RouteMessage(ref m);
                return;
            }
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Exchange puts null in the field and returns the old router, which the using
                // block then disposes. A null router is simply skipped. From then on WndProc uses
                // the base class.
                using (Interlocked.Exchange(ref this._MessageRouter, (MessageRouter)null))
                {
                }

            }
            // The base dispose runs whether or not disposing is true; the router is released only
            // when it is.
            base.Dispose(disposing);
        }
        #endregion

        #region IMetroToolStrip
        /// <summary>
        /// The IMetroToolStrip members below give shared helpers access to ToolStrip properties
        /// through the interface by forwarding to base.
        /// </summary>
        bool IMetroToolStrip.AllowItemReorder
        {
            get => base.AllowItemReorder;

            set => base.AllowItemReorder = value;
        }

        bool IMetroToolStrip.AllowMerge
        {
            get => base.AllowMerge;

            set => base.AllowMerge = value;
        }

        bool IMetroToolStrip.CanOverflow
        {
            get => base.CanOverflow;

            set => base.CanOverflow = value;
        }
        Padding IMetroToolStrip.GripMargin
        {
            get => base.GripMargin;

            set => base.GripMargin = value;
        }

        /// <summary>
        /// Read-only members forward to base getters only; the interface provides no way to set
        /// them.
        /// </summary>
        Rectangle IMetroToolStrip.GripRectangle => base.GripRectangle;

        ToolStripGripStyle IMetroToolStrip.GripStyle
        {
            get => base.GripStyle;

            set => base.GripStyle = value;
        }

        ImageList IMetroToolStrip.ImageList
        {
            get => base.ImageList;

            set => base.ImageList = value;
        }

        Size IMetroToolStrip.ImageScalingSize
        {
            get => base.ImageScalingSize;

            set => base.ImageScalingSize = value;
        }

        bool IMetroToolStrip.IsDropDown => base.IsDropDown;

        ToolStripLayoutStyle IMetroToolStrip.LayoutStyle
        {
            get => base.LayoutStyle;

            set => base.LayoutStyle = value;
        }

        Orientation IMetroToolStrip.Orientation => base.Orientation;

        ToolStripOverflowButton IMetroToolStrip.OverflowButton => base.OverflowButton;

        ToolStripRenderer IMetroToolStrip.Renderer
        {
            get => base.Renderer;

            set => base.Renderer = value;
        }

        ToolStripRenderMode IMetroToolStrip.RenderMode
        {
            get => base.RenderMode;

            set => base.RenderMode = value;
        }

        bool IMetroToolStrip.ShowItemToolTips
        {
            get => base.ShowItemToolTips;

            set => base.ShowItemToolTips = value;
        }
        bool IMetroToolStrip.Stretch
        {
            get => base.Stretch;

            set => base.Stretch = value;
        }

        #endregion
        #region IMetroScrollControl

        /// <summary>
        /// The scrolling members pass straight through to ScrollableControl on the base class.
        /// </summary>
        Size IMetroScrollableControl.AutoScrollMargin
        {
            get => base.AutoScrollMargin;

            set => base.AutoScrollMargin = value;
        }

        Size IMetroScrollableControl.AutoScrollMinSize
        {
            get => base.AutoScrollMinSize;

            set => base.AutoScrollMinSize = value;
        }

        Point IMetroScrollableControl.AutoScrollPosition
        {
            get => base.AutoScrollPosition;

            set => base.AutoScrollPosition = value;
        }

        ScrollableControl.DockPaddingEdges IMetroScrollableControl.DockPadding => base.DockPadding;

        HScrollProperties IMetroScrollableControl.HorizontalScroll => base.HorizontalScroll;

        VScrollProperties IMetroScrollableControl.VerticalScroll => base.VerticalScroll;


        #endregion
        #region IMetroControl
        /// <summary>
        /// Explicit IMetroControl members that forward to Control, giving the helpers a common view
        /// across Metro controls.
        /// </summary>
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

        IContainer IMetroControl.Container => base.Container;

        bool IMetroControl.ContainsFocus => base.ContainsFocus;

        /// <summary>
        /// Forwards the older ContextMenu property as well as ContextMenuStrip, so both can be
        /// reached through the interface.
        /// </summary>
        ContextMenu IMetroControl.ContextMenu
        {
            get => base.ContextMenu;
            set => base.ContextMenu = value;
        }
        ContextMenuStrip IMetroControl.ContextMenuStrip
        {
            get => base.ContextMenuStrip;

            set => base.ContextMenuStrip = value;
        }

        Control.ControlCollection IMetroControl.Controls => base.Controls;

        bool IMetroControl.Created => base.Created;

        bool IMetroControl.Disposing => base.Disposing;

        bool IMetroControl.HasChildren => base.HasChildren;

        bool IMetroControl.IsHandleCreated => base.IsHandleCreated;

        string IMetroControl.Name
        {
            get => base.Name;

            set => base.Name = value;
        }
        Control IMetroControl.Parent
        {
            get => base.Parent;

            // Setting Parent through the interface reparents the base control directly.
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
        #endregion
        #region IMetroComponent
        /// <summary>
        /// Occurs when the control is visible changed.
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

        Color IMetroComponent.BackColor
        {
            get => base.BackColor;

            set => base.BackColor = value;
        }

        bool IMetroComponent.Enabled
        {
            get => base.Enabled;

            set => base.Enabled = value;
        }

        Color IMetroComponent.ForeColor
        {
            get => base.ForeColor;

            set => base.ForeColor = value;
        }

        bool IMetroComponent.IsDisposed => base.IsDisposed;

        Padding IMetroComponent.Margin
        {
            get => base.Margin;

            set => base.Margin = value;
        }

        /// <summary>
        /// Unlike MetroPadding, this reads and writes the base Padding, not the default held in
        /// _Padding.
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

        /// <summary>
        /// The coordinate conversions use this control's screen position through the base methods.
        /// </summary>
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


        /// <summary>
        /// Layout suspension goes to the base control, so each SuspendLayout call through the
        /// interface needs a matching ResumeLayout.
        /// </summary>
        void IMetroComponent.ResumeLayout()
        {
            base.ResumeLayout();
        }


        void IMetroComponent.SuspendLayout()
        {
            base.SuspendLayout();
        }
        #endregion
        #region IMetroposition

        /// <summary>
        /// The position members forward to base bounds; Bottom and Right are read-only because they
        /// are derived from location and size.
        /// </summary>
        int IMetroPosition.Bottom => base.Bottom;

        /// <summary>
        /// Setting Bounds through the interface moves and resizes the base control in a single
        /// assignment.
        /// </summary>
        Rectangle IMetroPosition.Bounds { get { return base.Bounds; } set { base.Bounds = value; } }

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
        #endregion
    }
}
