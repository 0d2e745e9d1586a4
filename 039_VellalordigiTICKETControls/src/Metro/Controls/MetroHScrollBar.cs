/*
 * A WinForms horizontal scroll bar that draws itself with MetroScrollBarRenderer and presents
 * itself to the Metro theme system as an IMetroComponent. Its style object is created lazily and
 * receives the border, focus and hover changes. Window messages go through a MessageRouter that
 * wraps the base WndProc, and once the router is cleared by Dispose they go straight to the base.
 * Border thickness and padding each keep an explicit override next to a theme default. A default
 * change is only forwarded while no override is in effect. Painting lets CustomPaint and
 * CustomPaintBackground handlers take over before the renderer runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("HScrollBar")]
    [DefaultEvent("Scroll"), DefaultProperty("Value")]
    internal class MetroHScrollBar : HScrollBar, IMetroScrollBar, IRelayThemeChanged
    {
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds both an explicit override and a theme default. BorderThickness works on the
        /// override and MetroBorderThickness works on the default. _Padding below has the same
        /// shape for MetroPadding.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private bool _DisplayFocus;
        private MetroRangeFlowDirection _FlowDirection;
        private bool _HighlightOnWheel = false;
        public event EventHandler<MetroPaintEventArgs> CustomPaint;
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        /// <summary>
        /// Clears the Hover state one system hover time after the last StartAutoHoverTimer call.
        /// </summary>
        private Timer _AutoHoverTimer;
        private MessageRouter _MessageRouter;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private MetroStyle _Style;

        private Padding CurrentBorderThickness => BorderThickness;

        private IMetroRenderer Renderer => MetroScrollBarRenderer.Default;
        private MetroStyle Style
        {
            get
            {
                this.EnsureStyle();
                return _Style;
            }
        }

        /// <summary>
        /// Reading Handle creates the window handle if it does not exist yet.
        /// InvalidOperationException is thrown when the native scroll bar information cannot be
        /// read.
        /// </summary>
        public Rectangle ThumbRect
        {
            get
            {
                SCROLLBARINFO scrollBarInfo;

                if (!Win32.TryGetScrollBarInfo(Handle, (OBJID)OBJID.HSCROLL, out scrollBarInfo))
                {
                    throw new System.InvalidOperationException();
                }

                var scrollBarRect = (Rectangle)scrollBarInfo.rcScrollBar;

                // xyThumbTop and xyThumbBottom are offsets along the bar from its left edge.
                // Example: rcScrollBar.X=100 with thumb offsets 20 and 50 gives a screen rectangle
                // from x=120 to x=150, spanning the bar's full height, before it is converted to
                // client coordinates.
                var thumbScreenRect = Rectangle.FromLTRB(scrollBarRect.X + scrollBarInfo.xyThumbTop, scrollBarRect.Y, scrollBarRect.X + scrollBarInfo.xyThumbBottom, scrollBarRect.Bottom);
                return RectangleToClient(thumbScreenRect);
            }
        }

        public MetroHScrollBar()
        {
            this.InitializeComponent();
        }
        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            set
            {
                // Equality comes from the shared BorderColors comparer, so OnBorderColorChanged
                // runs only when that comparer sees a real change.
                if (MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value) == false)
                {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        public Padding BorderThickness
        {
            // Value is whatever the wrapper reports, either the explicit override or the theme
            // default.
            get { return _BorderThickness.Value; }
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

        public Padding MetroBorderThickness
        {
            get { return _BorderThickness.DefaultValue; }
            set
            {
                // Only the theme default changes here. Whether this reaches the style is decided
                // by OnMetroBorderThicknessChanged.
                if (_BorderThickness.DefaultValue != value)
                {
                    _BorderThickness.DefaultValue = value;
                    OnMetroBorderThicknessChanged(value);
                }
            }
        }

        public Padding MetroPadding
        {
            get { return _Padding.DefaultValue; }
            set
            {
                if (_Padding.DefaultValue != value)
                {
                    _Padding.DefaultValue = value;
                    OnMetroPaddingChanged();
                }
            }
        }

        /// <summary>
        /// A parent that is not a Metro component is reported as null.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent => Parent as IMetroComponent;

        MetroStyle IMetroComponent.Style
        {
            get
            {
                this.EnsureStyle();
                return Style;
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion) => GetBounds(portion);
        void IMetroComponent.Render(Graphics graphics, bool renderBackground) => Render(graphics, renderBackground);
        void IMetroComponent.RenderBackground(Graphics graphics) => RenderBackground(graphics);
        /// <summary>
        /// Always horizontal, whatever FlowDirection says.
        /// </summary>
        System.Windows.Forms.Orientation IMetroOrientation.Orientation => Orientation.Horizontal;

        public MetroRangeFlowDirection FlowDirection
        {
            get { return _FlowDirection; }
            set
            {
                if (_FlowDirection != value)
                {
                    _FlowDirection = value;
                    OnFlowDirectionChanged();
                }
            }
        }
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers => Enumerable.Empty<IMetroComponent>();
        Color IMetroRendered.CurrentBackColor => this.BackColor;
        BorderColors IMetroRendered.CurrentBorderColor => this.BorderColor;
        Padding IMetroRendered.CurrentBorderThickness => this.CurrentBorderThickness;
        Color IMetroRendered.CurrentForeColor => this.ForeColor;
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

        [Category("Metro Appearance"), DefaultValue(false)]
        public bool HighlightOnWheel
        {
            get
            {
                return this._HighlightOnWheel;
            }
            set
            {
                if (this._HighlightOnWheel != value)
                {
                    this._HighlightOnWheel = value;
                    this.OnHighlightOnWheelChanged(value);
                }
            }
        }

        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Only the style and router that already exist are touched, so a theme change never
            // forces either one to be created.
            _Style?.InvalidateTheme();
            _MessageRouter?.OnRelayThemeChanged();
        }

        /// <summary>
        /// The style is built on first use, after the disposal check, and then kept for the life of
        /// the control.
        /// </summary>
        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            _Style = _Style ?? new MetroStyle(this);
        }

        /// <summary>
        /// MetroBoundsPortion is compared by order. Border gives the whole client rectangle.
        /// Anything beyond Border takes away the border thickness, and anything beyond Padding also
        /// takes away the control's Padding. Content and Padding therefore give the same rectangle.
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            var count = new Rectangle(Point.Empty, Size);
            if (portion > MetroBoundsPortion.Border)
            {
                ShapeHelper.Deflate(ref count, CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Content)
                {
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref count, Padding);
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// UserPaint and OptimizedDoubleBuffer make WinForms call OnPaint with a buffered surface
        /// in place of native scroll bar drawing. The router is given base.WndProc so that messages
        /// it passes on reach the stock handling.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.UserMouse | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
            this._MessageRouter = new MessageRouter(base.WndProc);
            this._AutoHoverTimer = new Timer
            {
                Enabled = false,
                Interval = SystemInformation.MouseHoverTime
            };
            this._AutoHoverTimer.Tick += this.OnAutoHoverTimerTick;
        }

        protected virtual void OnAutoHoverTimerTick(object sender, EventArgs e)
        {
            this.StopAutoHoverTimer();
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            this.Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            this.Style.OnBorderThicknessChanged(value);
        }

        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            this.CustomPaint?.Invoke(this, e);
        }

        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            this.CustomPaintBackground?.Invoke(this, e);
        }

        protected virtual void OnDisplayFocusChanged()
        {
            this.Style.OnDisplayFocusChanged();
        }       

        protected virtual void OnFlowDirectionChanged()
        {
        }

        protected virtual void OnHighlightOnWheelChanged(bool value)
        {
            this.Invalidate();
        }
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // A theme default change only reaches the style while no explicit BorderThickness is
            // in effect. Otherwise the explicit value stays visible and nothing needs repainting.
            if (_BorderThickness.ValueOverrided == false)
            {
                this.OnBorderThicknessChanged(value);
            }
        }

        protected virtual void OnMetroPaddingChanged()
        {
            // Same rule as for border thickness: the padding change is raised only while the
            // default value is the one in use.
            if (_Padding.ValueOverrided == false)
            {
                this.OnPaddingChanged(EventArgs.Empty);
            }
        }

        protected sealed override void OnPaint(PaintEventArgs e)
        {
            // CustomPaint runs first. If it sets Handled, nothing else is drawn. Otherwise
            // CustomPaintBackground is raised with the same arguments, and the renderer draws the
            // background only if that handler left Handled false.
            using (var args = new MetroPaintEventArgs(e))
            {
                this.OnCustomPaint(args);
                if (args.Handled == false)
                {
                    this.OnCustomPaintBackground(args);
                    this.Render(e.Graphics, !args.Handled);
                    args.Handled = true;
                }
            }
        }

        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            using (var args = new MetroPaintEventArgs(pevent))
            {
                // Background-only version of the same hand-off: a CustomPaintBackground handler
                // that sets Handled fully replaces the renderer's background drawing.
                this.OnCustomPaintBackground(args);
                if (args.Handled == false)
                {
                    this.RenderBackground(pevent.Graphics);
                    args.Handled = true;
                }
            }
        }

        protected virtual void OnThumbBorderColorChanged()
        {
            this.Invalidate();
        }

        protected virtual void OnThumbBorderThicknessChanged()
        {
            this.Invalidate();
        }

        protected virtual void OnThumbColorChanged()
        {
            this.Invalidate();
        }

        protected void Render(Graphics graphics, bool renderBackground)
        {
            Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics)
        {
            Renderer.RenderBackground((IMetroComponent)this, graphics);
        }

        protected virtual void SetControlStates(MetroControlStates value, bool add)
        {
            this.Style.SetControlStates(value, add);
        }

        /// <summary>
        /// Turning Enabled off and on again restarts the countdown, so repeated calls keep the
        /// hover state alive until a full hover time passes without a call.
        /// </summary>
        protected void StartAutoHoverTimer()
        {
            this.SetControlStates(MetroControlStates.Hover, true);
            this._AutoHoverTimer.Enabled = false;
            this._AutoHoverTimer.Enabled = true;
        }

        protected void StopAutoHoverTimer()
        {
            this.SetControlStates(MetroControlStates.Hover, false);
            this._AutoHoverTimer.Enabled = false;
        }

        protected override void WndProc(ref Message m)
        {
            // The router is null once Dispose has cleared it, and from then on messages go
            // straight to the base handler.
            if (_MessageRouter != null)
            {
                _MessageRouter.RouteMessage(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Exchange takes the router and clears the field in one step, and using then
                // disposes the router taken. A second Dispose finds null and has nothing to
                // dispose.
                using (System.Threading.Interlocked.Exchange(ref _MessageRouter, null)) { }
            }

            base.Dispose(disposing);
        }

        #region IMetroScrollBar

        /// <summary>
        /// The IMetroRangedValue members pass straight through to the ScrollBar base properties, so
        /// WinForms' own range checks and Scroll behaviour still apply.
        /// </summary>
        int IMetroRangedValue.LargeChange { get => base.LargeChange; set => base.LargeChange = value; }

        int IMetroRangedValue.Maximum { get => base.Maximum; set => base.Maximum = value; }

        int IMetroRangedValue.Minimum { get => base.Minimum; set => base.Minimum = value; }

        int IMetroRangedValue.SmallChange { get => base.SmallChange; set => base.SmallChange = value; }

        int IMetroRangedValue.Value { get => base.Value; set => base.Value = value; }

        /// <summary>
        /// The interface event is wired directly onto the control's VisibleChanged, so handlers
        /// added through either route are the same subscriptions.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add
            {
                this.VisibleChanged += value;
            }
            remove
            {
                this.VisibleChanged -= value;
            }
        }

        bool IMetroComponent.Enabled { get => base.Enabled; set => base.Enabled = value; }

        bool IMetroComponent.IsDisposed => this.IsDisposed;

        void IMetroComponent.Invalidate() => this.Invalidate();

        void IMetroComponent.Invalidate(Rectangle a) => this.Invalidate(a);

        Padding IMetroComponent.Margin { get => base.Margin; set => base.Margin = value; }

        Padding IMetroComponent.Padding { get => base.Padding; set => base.Padding = value; }

        Point IMetroComponent.PointToClient(Point a) => this.PointToClient(a);

        Point IMetroComponent.PointToScreen(Point a) => this.PointToScreen(a);

        Rectangle IMetroComponent.RectangleToClient(Rectangle a) => this.RectangleToClient(a);

        Rectangle IMetroComponent.RectangleToScreen(Rectangle a) => this.RectangleToScreen(a);

        void IMetroComponent.ResumeLayout() => this.ResumeLayout();

        void IMetroComponent.SuspendLayout() => this.SuspendLayout();

        bool IMetroComponent.Visible { get => this.Visible; set => this.Visible = value; }

        int IMetroPosition.Bottom => this.Bottom;

        Rectangle IMetroPosition.Bounds { get => this.Bounds; set => this.Bounds = value; }

        int IMetroPosition.Height { get => this.Height; set => this.Height = value; }

        int IMetroPosition.Left { get => this.Left; set => this.Left = value; }

        Point IMetroPosition.Location { get => this.Location; set => this.Location = value; }

        int IMetroPosition.Right => this.Right;

        Size IMetroPosition.Size { get => this.Size; set => this.Size = value; }

        int IMetroPosition.Top { get => this.Top; set => this.Top = value; }

        int IMetroPosition.Width { get => this.Width; set => this.Width = value; }

        #endregion
    }
}
