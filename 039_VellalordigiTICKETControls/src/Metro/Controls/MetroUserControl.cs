/*
 * Provides a themed WinForms user control that hands painting, background drawing and size
 * measurement to one shared renderer, and exposes itself through the Metro interfaces. Border
 * thickness keeps a default value, written by MetroBorderThickness, and an override, written by
 * BorderThickness. MetroPadding supplies DefaultPadding. Change notifications go to a MetroStyle
 * that is created on first use. Window messages pass through a MessageRouter built in the
 * constructor around base.WndProc, and go straight to base.WndProc once Dispose has cleared it.
 * Painting lets CustomPaint and CustomPaintBackground handlers take over before the renderer
 * draws.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
    using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Most interface members below are explicit and forward straight to the inherited Control
    /// member of the same name, so callers holding only an interface reference see the same values
    /// and side effects as WinForms callers.
    /// </summary>
    [MetroStyleName("UserControl")]
    public class MetroUserControl : UserControl, IMetroUserControl, IRelayThemeChanged, IMetroRenderedText
    {
        /// <summary>
        /// Compared with the shared default comparer for BorderColors on every set; only a real
        /// change reaches the style.
        /// </summary>
        private BorderColors _BorderColor;
        /// <summary>
        /// Read through Value. MetroBorderThickness writes DefaultValue, BorderThickness writes
        /// OverrideValue, and ValueOverrided decides whether a default change is announced.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private bool _DisplayFocus;
        /// <summary>
        /// Built in the constructor and set back to null by Dispose; WndProc tests it for null on
        /// every message.
        /// </summary>
        private MessageRouter _MessageRouter;
        /// <summary>
        /// Only DefaultValue is written in this class, through MetroPadding; its ValueOverrided
        /// flag gates the padding notifications.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;
        /// <summary>
        /// Created on first use by EnsureStyle; theme relays only reach it once it exists.
        /// </summary>
        private MetroStyle _Style;
        private ContentAlignment _TextAlign;

        public MetroUserControl()
        {
            // Paint styles and the message router are set up here, so WndProc routes messages
            // through the router from the first message the control receives.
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
                var oldValue = _BorderColor;
                // Assigning a value equal under the comparer leaves the field untouched and raises
                // nothing.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(oldValue, value))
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
                // OverridingValue runs on every set, even when the new value equals the stored
                // override, and before the comparison.
                _BorderThickness.OverridingValue();
                // Only a changed override is stored and passed on to the style through
                // OnBorderThicknessChanged.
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
                return Focused;
            }
        }

        /// <summary>
        /// Writes the default slot. OnMetroBorderThicknessChanged passes the change on only while
        /// no override is recorded, so a default set under an override is stored silently.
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

        /// <summary>
        /// Also backs the sealed DefaultPadding, so WinForms reports it as the control's Padding
        /// until Padding is set explicitly.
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

        IMetroComponent IMetroComponent.MetroParent
        {
            get
            {
                return Parent as IMetroComponent;
            }
        }

        MetroStyle IMetroComponent.Style
        {
            get
            {
                // Reading the style through the interface creates it on first access.
                EnsureStyle();
                return Style;
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return GetBounds(portion);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Preferred size comes wholly from the shared renderer, so AutoSize layout depends on
            // its measurement of this control.
            return MetroUserControlRenderer.Default.GetPreferredSize(this, proposedSize);
        }

        void IMetroComponent.Invalidate(Rectangle r)
        {
            Invalidate(r);
        }

        void IMetroComponent.Invalidate()
        {
            Invalidate();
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
        /// Backing delegate for CustomPaint; OnCustomPaint reads it once into a local before
        /// invoking it.
        /// </summary>
        private EventHandler<MetroPaintEventArgs> CustomPaintField;
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint
        {
            // Lock-free add: the combined delegate is published with CompareExchange, and the loop
            // retries if another thread replaced the field between the read and the exchange, so
            // no subscription is lost.
            add
            {
                EventHandler<MetroPaintEventArgs> oldValue = CustomPaintField;
                EventHandler<MetroPaintEventArgs> comparand;
                do
                {
                    comparand = oldValue;
                    EventHandler<MetroPaintEventArgs> newValue = comparand + value;
                    oldValue = Interlocked.CompareExchange(ref CustomPaintField, newValue, comparand);
                }
                while (oldValue != comparand);
            }
            // Same retry loop as add. Removing a handler that isn't subscribed leaves the delegate
            // unchanged, and removing the last one leaves null.
            remove
            {
                EventHandler<MetroPaintEventArgs> oldValue = CustomPaintField;
                EventHandler<MetroPaintEventArgs> comparand;
                do
                {
                    comparand = oldValue;
                    EventHandler<MetroPaintEventArgs> newValue = comparand - value;
                    oldValue = Interlocked.CompareExchange(ref CustomPaintField, newValue, comparand);
                }
                while (oldValue != comparand);
            }
        }

        /// <summary>
        /// Backing delegate for CustomPaintBackground, invoked from both OnPaint and
        /// OnPaintBackground.
        /// </summary>
        private EventHandler<MetroPaintEventArgs> CustomPaintBackgroundField;
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground
        {
            add
            {
                EventHandler<MetroPaintEventArgs> oldValue = CustomPaintBackgroundField;
                EventHandler<MetroPaintEventArgs> comparand;
                do
                {
                    comparand = oldValue;
                    EventHandler<MetroPaintEventArgs> newValue = comparand + value;
                    oldValue = Interlocked.CompareExchange(ref CustomPaintBackgroundField, newValue, comparand);
                }
                while (oldValue != comparand);
            }
            remove
            {
                EventHandler<MetroPaintEventArgs> oldValue = CustomPaintBackgroundField;
                EventHandler<MetroPaintEventArgs> comparand;
                do
                {
                    comparand = oldValue;
                    EventHandler<MetroPaintEventArgs> newValue = comparand - value;
                    oldValue = Interlocked.CompareExchange(ref CustomPaintBackgroundField, newValue, comparand);
                }
                while (oldValue != comparand);
            }
        }

        MessageRouter IMetroControl.MessageRouter
        {
            get
            {
                return MessageRouter;
            }
        }

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                // Reports no child renderers, so the renderer draws only this control; child
                // WinForms controls paint themselves.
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
                // Unchanged values are ignored; a change is passed to the style.
                if (!(_DisplayFocus == value))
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

        public ContentAlignment TextAlign
        {
            get
            {
                return _TextAlign;
            }
            set
            {
                // Unchanged values are ignored; a change repaints and raises TextAlignChanged
                // through OnTextAlignChanged.
                if (!(_TextAlign == value))
                {
                    _TextAlign = value;
                    OnTextAlignChanged();
                }
            }
        }

        /// <summary>
        /// Resolves to _BorderThickness.Value through BorderThickness; GetBounds and the renderer
        /// both read it, so they subtract the same border.
        /// </summary>
        protected Padding CurrentBorderThickness
        {
            get
            {
                return BorderThickness;
            }
        }

        /// <summary>
        /// Sealed so that the padding default always comes from _Padding.DefaultValue.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get
            {
                return _Padding.DefaultValue;
            }
        }

        /// <summary>
        /// Goes through EnsureMessageRouter, which builds a router only when the field is null and
        /// the control passes its disposal checks.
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
        /// All rendering, background drawing and measuring go to the single
        /// MetroUserControlRenderer.Default instance.
        /// </summary>
        IMetroRenderer Renderer
        {
            get
            {
                return MetroUserControlRenderer.Default;
            }
        }

        internal MetroStyle Style
        {
            get
            {
                EnsureStyle();
                return _Style;
            }
        }

        /// <summary>
        /// Uses the fields rather than the properties, so a theme change never creates a style or
        /// router that doesn't exist yet.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (_Style != null)
            { _Style.InvalidateTheme(); }

            if (_MessageRouter != null)
            { _MessageRouter.OnRelayThemeChanged(); }
        }

        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            // The EnsureNotDisposing check applies only when a router must be built; an existing
            // router is kept as it is.
            if (_MessageRouter == null)
            {
                this.EnsureNotDisposing();

                // The base.WndProc method group binds non-virtually, so the router's fallback
                // skips this class's WndProc override and routing cannot loop back into itself.
                _MessageRouter = new MessageRouter(base.WndProc);
            }
        }

        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (_Style == null)
            {
                // Built once after the EnsureNotDisposed check and kept for the life of the
                // control.
                _Style = new MetroStyle(this);
            }
        }

        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            // The bounds are in client coordinates and grow narrower by portion. For Size 100x50,
            // border 1 and Padding 4, Border gives (0,0,100,50), Background and Content give
            // (1,1,98,48), and any portion past Content gives (5,5,90,40).
            var bounds = new Rectangle(Point.Empty, Size);
            if (portion > MetroBoundsPortion.Border)
            {
                ShapeHelper.Deflate(ref bounds, CurrentBorderThickness);
                // Border and Content give the same rectangle; only a portion past Content also
                // removes Padding.
                if (portion > MetroBoundsPortion.Border)
                {
                    if (portion > MetroBoundsPortion.Content)
                    {
                        // This is the WinForms Padding, which falls back to MetroPadding through
                        // DefaultPadding when it has not been set.
                        ShapeHelper.Deflate(ref bounds, Padding);
                    }
                }
            }
            return bounds;
        }

        /// <summary>
        /// UserPaint with AllPaintingInWmPaint makes WinForms paint background and foreground only
        /// during WM_PAINT. OptimizedDoubleBuffer draws both off-screen, ResizeRedraw repaints the
        /// whole control on resize, and SupportsTransparentBackColor permits a transparent
        /// BackColor.
        /// </summary>
        private void InitializeComponent()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            EnsureMessageRouter();
        }

        /// <summary>
        /// Border changes go to the style, which is created here if it doesn't exist yet.
        /// </summary>
        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }

        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            // Reading the field once into a local keeps the null check and the call on the same
            // delegate, even if another thread unsubscribes in between.
            EventHandler<MetroPaintEventArgs> eh = CustomPaintField;
            if (eh != null)
            { eh(this, e); }
        }

        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> eh = CustomPaintBackgroundField;
            // Args that arrive already handled get no handler calls, so an override or caller can
            // suppress the background handlers by setting Handled first.
            if (!e.Handled && eh != null)
            { eh(this, e); }
        }

        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Disabled is added when Enabled turns false and removed when it turns true; the style
            // keeps the set of state flags.
            SetControlStates(MetroControlStates.Disabled, !Enabled);
        }

        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // Raises only while no override is recorded for the border thickness.
            if (!_BorderThickness.ValueOverrided)
            { OnBorderThicknessChanged(value); }
        }

        protected virtual void OnMetroPaddingChanged()
        {
            // Raises Padding's change only while the padding holder records no override.
            if (!_Padding.ValueOverrided)
            { OnPaddingChanged(EventArgs.Empty); }
        }

        protected virtual void OnMetroPaddingChanged(Padding value)
        {
            if (!_Padding.ValueOverrided)
            { OnPaddingChanged(EventArgs.Empty); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // CustomPaint may take over the whole paint. Otherwise the background handlers run,
            // and if one sets Handled the renderer draws only the foreground. For example, a
            // CustomPaintBackground handler that fills a gradient and sets Handled keeps its fill
            // under the rendered content.
            using (var args = new MetroPaintEventArgs(e))
            {
                OnCustomPaint(args);
                if (!args.Handled)
                {
                    OnCustomPaintBackground(args);
                    this.Render(e.Graphics, !args.Handled);
                    args.Handled = true;
                }
            }
        }

        /// <summary>
        /// Sealed: CustomPaintBackground handlers and the renderer's RenderBackground are the only
        /// background path. The same handlers may be invoked again from OnPaint in the same paint
        /// pass, with separate args.
        /// </summary>
        protected sealed override void OnPaintBackground(PaintEventArgs e)
        {
            using (var args = new MetroPaintEventArgs(e))
            {
                OnCustomPaintBackground(args);
                if (!args.Handled)
                {
                    Renderer.RenderBackground(this, e.Graphics);
                    args.Handled = true;
                }
            }
        }

        protected virtual void OnTextAlignChanged()
        {
            // Invalidation is requested before TextAlignChanged handlers run.
            Invalidate();
            EventHandler eh = TextAlignChangedField;
            if (eh != null)
            { eh(this, EventArgs.Empty); }
        }

        protected void Render(Graphics graphics, bool renderBackground)
        {
            Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics)
        {
            Renderer.RenderBackground(this, graphics);
        }

        protected virtual void SetControlStates(MetroControlStates value, bool add)
        {
            // The style holds the state flags, and creating it here is allowed when it doesn't
            // exist yet.
            Style.SetControlStates(value, add);
        }

        protected override void WndProc(ref Message m)
        {
            // While a router exists it decides what to do with each message and forwards to the
            // base procedure it captured. After Dispose clears it, messages go straight to
            // base.WndProc.
            if (this._MessageRouter != null)
            {
                this._MessageRouter.RouteMessage(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        private EventHandler TextAlignChangedField;
        public event EventHandler TextAlignChanged
        {
            add
            {
                EventHandler oldValue = TextAlignChangedField;
                EventHandler comparand;
                do
                {
                    comparand = oldValue;
                    EventHandler newValue = comparand + value;
                    oldValue = Interlocked.CompareExchange(ref TextAlignChangedField, newValue, comparand);
                }
                while (oldValue != comparand);
            }
            remove
            {
                EventHandler oldValue = TextAlignChangedField;
                EventHandler comparand;
                do
                {
                    comparand = oldValue;
                    EventHandler newValue = comparand - value;
                    oldValue = Interlocked.CompareExchange(ref TextAlignChangedField, newValue, comparand);
                }
                while (oldValue != comparand);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Exchange swaps null in atomically and the using block disposes the old router.
                // On a second Dispose the field is already null and using skips the call.
                using (Interlocked.Exchange(ref _MessageRouter, null))
                {
                }
            }
            base.Dispose(disposing);
        }

        AutoSizeMode IMetroUserControl.AutoSizeMode
        {
            get { return AutoSizeMode; }
            set { AutoSizeMode = value; }
        }

        AutoScaleMode IMetroContainerControl.AutoScaleMode
        {
            get { return AutoScaleMode; }
            set { AutoScaleMode = value; }
        }

        Form IMetroContainerControl.ParentForm
        {
            get { return ParentForm; }
        }

        Size IMetroScrollableControl.AutoScrollMargin
        {
            get { return AutoScrollMargin; }
            set { AutoScrollMargin = value; }
        }

        Size IMetroScrollableControl.AutoScrollMinSize
        {
            get { return AutoScrollMinSize; }
            set { AutoScrollMinSize = value; }
        }

        Point IMetroScrollableControl.AutoScrollPosition
        {
            get { return AutoScrollPosition; }
            set { AutoScrollPosition = value; }
        }

        ScrollableControl.DockPaddingEdges IMetroScrollableControl.DockPadding
        {
            get { return DockPadding; }
        }

        HScrollProperties IMetroScrollableControl.HorizontalScroll
        {
            get { return HorizontalScroll; }
        }

        VScrollProperties IMetroScrollableControl.VerticalScroll
        {
            get { return VerticalScroll; }
        }

        bool IMetroControl.CanFocus
        {
            get { return CanFocus; }
        }

        bool IMetroControl.CanSelect
        {
            get { return CanSelect; }
        }

        bool IMetroControl.Capture
        {
            get { return Capture; }
        }

        bool IMetroControl.CausesValidation
        {
            get { return CausesValidation; }
            set { CausesValidation = value; }
        }

        Rectangle IMetroControl.ClientRectangle
        {
            get { return ClientRectangle; }
        }

        Size IMetroControl.ClientSize
        {
            get { return ClientSize; }
            set { ClientSize = value; }
        }

        IContainer IMetroControl.Container
        {
            get { return Container; }
        }

        bool IMetroControl.ContainsFocus
        {
            get { return ContainsFocus; }
        }

        Control.ControlCollection IMetroControl.Controls
        {
            get { return Controls; }
        }

        bool IMetroControl.Created
        {
            get { return Created; }
        }

        bool IMetroControl.Disposing
        {
            get { return Disposing; }
        }

        bool IMetroControl.HasChildren
        {
            get { return HasChildren; }
        }

        bool IMetroControl.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        string IMetroControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        Control IMetroControl.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        Size IMetroControl.PreferredSize
        {
            get { return PreferredSize; }
        }

        Region IMetroControl.Region
        {
            get { return Region; }
            set { Region = value; }
        }

        int IMetroControl.TabIndex
        {
            get { return TabIndex; }
            set { TabIndex = value; }
        }

        bool IMetroControl.TabStop
        {
            get { return TabStop; }
            set { TabStop = value; }
        }

        object IMetroControl.Tag
        {
            get { return Tag; }
            set { Tag = value; }
        }

        bool IMetroControl.UseWaitCursor
        {
            get { return UseWaitCursor; }
            set { UseWaitCursor = value; }
        }

        /// <summary>
        /// Subscriptions go straight to Control.VisibleChanged, so the interface and the control
        /// share one handler list.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }

        bool IMetroComponent.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IMetroComponent.IsDisposed
        {
            get { return IsDisposed; }
        }

        Padding IMetroComponent.Margin
        {
            get { return Margin; }
            set { Margin = value; }
        }

        /// <summary>
        /// This is the WinForms Padding, not MetroPadding; setting it here changes what GetBounds
        /// removes for portions past Content.
        /// </summary>
        Padding IMetroComponent.Padding
        {
            get { return Padding; }
            set { Padding = value; }
        }

        bool IMetroComponent.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        Point IMetroComponent.PointToClient(Point a)
        {
            return PointToClient(a);
        }

        Point IMetroComponent.PointToScreen(Point a)
        {
            return PointToScreen(a);
        }

        Rectangle IMetroComponent.RectangleToClient(Rectangle a)
        {
            return RectangleToClient(a);
        }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle a)
        {
            return RectangleToScreen(a);
        }

        void IMetroComponent.ResumeLayout()
        {
            ResumeLayout();
        }

        void IMetroComponent.SuspendLayout()
        {
            SuspendLayout();
        }

        int IMetroPosition.Bottom
        {
            get { return Bottom; }
        }

        Rectangle IMetroPosition.Bounds { get { return Bounds; } set { Bounds = value; } }

        int IMetroPosition.Height
        {
            get { return Height; }
            set { Height = value; }
        }

        int IMetroPosition.Left
        {
            get { return Left; }
            set { Left = value; }
        }

        Point IMetroPosition.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        int IMetroPosition.Right
        {
            get { return Right; }
        }

        Size IMetroPosition.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        int IMetroPosition.Top
        {
            get { return Top; }
            set { Top = value; }
        }

        /// <summary>
        /// Setting Width here goes through the normal WinForms resize path, including the
        /// ResizeRedraw repaint.
        /// </summary>
        int IMetroPosition.Width
        {
            get { return Width; }
            set { Width = value; }
        }
    }
}
