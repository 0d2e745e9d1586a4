/*
 * Implements a WinForms progress bar that draws itself through a shared Metro renderer rather than
 * the native control. Window messages pass through a lazily built MessageRouter whose filter
 * renders the non-client border, and NcCalcSize shrinks the client area by border thickness plus
 * padding. Border thickness and padding each keep a theme default alongside a caller override.
 * Appearance setters skip unchanged values, then either invalidate or notify the lazily created
 * MetroStyle. A Marquee style is animated by a private WinForms timer that follows the Visible
 * flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls {
    /// <summary>
    /// Internal progress bar control that paints through MetroProgressBarRenderer.Default and
    /// exposes its base ProgressBar and Control members again through the explicit Metro interface
    /// implementations at the end of the class.
    /// </summary>
    [ToolboxBitmap(typeof(ProgressBar))]
    [MetroStyleName("ProgressBar")]
    internal class MetroProgressBar : ProgressBar, IMetroProgressBar, IMetroControl, IMetroComponent, IMetroNcComponent, IMetroPosition, IMetroRendered, IMetroRenderedText, IRelayThemeChanged {
        /// <summary>
        /// Raised by OnTextAlignChanged after every real change to TextAlign, whether or not a
        /// repaint was requested.
        /// </summary>
        public event EventHandler TextAlignChanged;

        int _InCtor = 1;

        /// <summary>
        /// Backs ProgressBarStyle, a separate property from the inherited ProgressBar.Style; it
        /// only drives the marquee timer below.
        /// </summary>
        ProgressBarStyle _ProgressBarStyle = ProgressBarStyle.Continuous;
        /// <summary>
        /// Must stay equal to the DefaultValue attribute on TextAlign so the designer serializes
        /// the property only when it differs.
        /// </summary>
        ContentAlignment _TextAlign = ContentAlignment.MiddleRight;

        public MetroProgressBar() {
            this.InitializeComponent();
            Interlocked.Exchange(ref this._InCtor, 0);
        }

        /// <summary>
        /// Border colors passed to the renderer through IMetroRendered.CurrentBorderColor; a real
        /// change is also forwarded to the style.
        /// </summary>
        public BorderColors BorderColor
        {
            get { return this._BorderColor; }
            set
            {
                // The Metro comparer decides equality, so assigning an equal value raises no
                // change notification.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value)) {
                    this._BorderColor = value;
                    this.OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        /// Reads the combined value of _BorderThickness; writes always go to the override slot,
        /// while MetroBorderThickness sets the default slot.
        /// </summary>
        public Padding BorderThickness
        {
            get { return this._BorderThickness.Value; }
            set
            {
                // Runs before the comparison, so it takes effect even when the new override equals
                // the current one and no change is raised.
                this._BorderThickness.OverridingValue();
                if (this._BorderThickness.OverrideValue != value) {
                    this._BorderThickness.OverrideValue = value;
                    this.OnBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Single point used by NcCalcSize, GetBounds and the renderer to read the effective border
        /// thickness.
        /// </summary>
        Padding CurrentBorderThickness { get { return this.BorderThickness; } }

        /// <summary>
        /// Sealed so the padding default always comes from the Metro default slot that MetroPadding
        /// sets.
        /// </summary>
        protected sealed override Padding DefaultPadding { get { return this._Padding.DefaultValue; } }

        bool IMetroComponent.Focused { get { return this.Focused; } }

        /// <summary>
        /// Theme-level default thickness; changing it reaches the style only while no override is
        /// in place, per OnMetroBorderThicknessChanged.
        /// </summary>
        public Padding MetroBorderThickness
        {
            get { return this._BorderThickness.DefaultValue; }
            set
            {
                if (this._BorderThickness.DefaultValue != value) {
                    this._BorderThickness.DefaultValue = value;
                    this.OnMetroBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Theme-level default padding, which is also what DefaultPadding reports to the base
        /// Control.
        /// </summary>
        public Padding MetroPadding
        {
            get { return this._Padding.DefaultValue; }
            set
            {
                // OnMetroPaddingChanged runs only on a real change, and raises PaddingChanged only
                // when the padding slot holds no override.
                if (this._Padding.DefaultValue != value) {
                    this._Padding.DefaultValue = value;
                    this.OnMetroPaddingChanged();
                }
            }
        }

        /// <summary>
        /// Null when the parent is not a Metro component.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent { get { return (this.Parent as IMetroComponent); } }

        /// <summary>
        /// Creates the router on first access; EnsureMessageRouter runs its disposal guards first,
        /// so this is not meant to be read after disposal.
        /// </summary>
        internal virtual MessageRouter MessageRouter
        {
            get
            {
                this.EnsureMessageRouter();
                return this._MessageRouter;
            }
        }

        /// <summary>
        /// Every instance shares the same renderer, so the renderer reads all per-control state
        /// through the interfaces implemented here.
        /// </summary>
        IMetroMultiRenderer Renderer { get { return MetroProgressBarRenderer.Default; } }

        /// <summary>
        /// Created on demand by EnsureStyle; the On...Changed handlers reach it through this
        /// property, so the first change notification builds it.
        /// </summary>
        MetroStyle Style
        {
            get
            {
                this.EnsureStyle();
                return this._Style;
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
        /// <summary>
        /// Explicit interface forwarder to the internal GetBounds overload below.
        /// </summary>
        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion) { return this.GetBounds(portion); }

        /// <summary>
        /// Sealed so layout sizing always comes from the renderer's measurement of this control.
        /// </summary>
        public sealed override Size GetPreferredSize(Size proposedSize) { return MetroProgressBarRenderer.Default.GetPreferredSize(this, proposedSize); }
        void IMetroComponent.Invalidate(Rectangle r) { base.Invalidate(r); }
        void IMetroComponent.Invalidate() { base.Invalidate(); }
        void IMetroComponent.Render(Graphics graphics, bool renderBackground) { this.Render(graphics, renderBackground); }
        void IMetroComponent.RenderBackground(Graphics graphics) { this.RenderBackground(graphics); }

        /// <summary>
        /// Occurs when the element has been rendered.
        /// </summary>
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint;

        /// <summary>
        /// Occurs when the element's background has been rendered.
        /// </summary>
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        MessageRouter IMetroControl.MessageRouter { get { return this.MessageRouter; } }

        /// <summary>
        /// This control hosts no child components, so both child renderer lists are empty.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroNcComponent.ChildNcRenderers { get { return Enumerable.Empty<IMetroComponent>(); } }
        BorderColors _BorderColor;

        /// <summary>
        /// Holds a default value plus an optional override; the Value member returns the combined
        /// result.
        /// </summary>
        MetroValueOrDefaultSlim<Padding> _BorderThickness;

        /// <summary>
        /// Deflates the proposed rectangle by the sum of border thickness and padding, added side
        /// by side; a 1 pixel border with 2 pixel padding on every side removes 3 pixels from each
        /// edge.
        /// </summary>
        public Rectangle NcCalcSize(Rectangle proposed) {
            return ShapeHelper.Deflate(proposed, this.CurrentBorderThickness + this.Padding);
        }

        /// <summary>
        /// The whole window, border included, reports as client area, so mouse input over the
        /// border reaches the control normally.
        /// </summary>
        public HT NcHitTest(Point point) { return HT.CLIENT; }

        /// <summary>
        /// Called for non-client painting; the drawing itself is done by the shared renderer.
        /// </summary>
        void IMetroNcComponent.RenderNc(Graphics graphics) {
            this.Renderer.RenderNc(this, graphics);
        }

        bool _DisplayFocus;
        Color _BarColor;

        /// <summary>
        /// Created by the first StartMarquee call and disposed in Dispose; null until marquee style
        /// is first used.
        /// </summary>
        System.Windows.Forms.Timer _MarqueeTimer;
        /// <summary>
        /// Advanced once per timer tick and reset to zero whenever a stopped timer is started
        /// again.
        /// </summary>
        int _MarqueeValue;

        /// <summary>
        /// Gets or sets the color of the bar.
        /// </summary>
        /// <value>
        /// The color of the bar.
        /// </value>
        public Color BarColor
        {
            get { return this._BarColor; }
            set
            {
                // A real color change repaints the whole control; no style notification is
                // involved.
                if (!MetroComparerProvider<Color>.Default.Equals(this._BarColor, value)) {
                    this._BarColor = value;
                    this.OnBarColorChanged();
                }
            }
        }

        /// <summary>
        /// Setting this to Marquee starts the private timer and leaving Marquee stops it; the
        /// inherited Style property is not changed here.
        /// </summary>
        [DefaultValue(ProgressBarStyle.Continuous)]
        [Category("Metro Appearance")]
        public ProgressBarStyle ProgressBarStyle
        {
            get { return this._ProgressBarStyle; }
            set
            {
                if (this._ProgressBarStyle != value) {
                    // The old value is captured so OnProgressStyleChanged can tell whether a
                    // marquee has to be stopped.
                    ProgressBarStyle oldValue = this._ProgressBarStyle;
                    this._ProgressBarStyle = value;
                    this.OnProgressStyleChanged(oldValue, value);
                }
            }
        }

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers { get { return Enumerable.Empty<IMetroComponent>(); } }

        Color IMetroRendered.CurrentBackColor { get { return this.BackColor; } }

        BorderColors IMetroRendered.CurrentBorderColor { get { return this.BorderColor; } }
        Padding IMetroRendered.CurrentBorderThickness { get { return CurrentBorderThickness; } }

        Color IMetroRendered.CurrentForeColor { get { return this.ForeColor; } }

        public bool DisplayFocus
        {
            get { return this._DisplayFocus; }
            set
            {
                if (this._DisplayFocus != value) {
                    this._DisplayFocus = value;
                    this.OnDisplayFocusChanged();
                }
            }
        }


        Font IMetroRenderedText.CurrentFont { get { return this.Font; } }

        /// <summary>
        /// Null until Text is first assigned; while null, the getter falls back to base.Text.
        /// </summary>
        string _Text;

        public override string Text
        {
            // Assigning null restores the inherited text because of this fallback.
            get { return this._Text ?? base.Text; }
            set
            {
                // The setter stores only the local field and never assigns base.Text; a real
                // change invalidates through the private OnTextChanged overload.
                if (this._Text != value) {
                    this._Text = value;
                    this.OnTextChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the text in the progress bar.
        /// </summary>
        /// <value>
        /// The alignment of the text in the progress bar.
        /// </value>
        [DefaultValue(ContentAlignment.MiddleRight)]
        [Category("Metro Appearance")]
        public ContentAlignment TextAlign
        {
            get { return this._TextAlign; }
            set
            {
                if (this._TextAlign != value) {
                    this._TextAlign = value;
                    this.OnTextAlignChanged();
                }
            }
        }

        /// <summary>
        /// Invalidates all internal metro theming.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged() {
            // Only an existing style or router is told about the theme change; neither is created
            // here.
            if (this._Style != null) {
                this._Style.InvalidateTheme();
            }
            if (this._MessageRouter != null) {
                this._MessageRouter.OnRelayThemeChanged();
            }
        }



        /// <summary>
        /// Builds a router that forwards unhandled messages to base.WndProc and runs them through a
        /// RenderOnNcPaintFilter first.
        /// </summary>
        void EnsureMessageRouter() {
            ControlExtends.EnsureNotDisposed(this);
            if (this._MessageRouter == null) {
                // The second guard also refuses to create a router while disposal is in progress.
                this.EnsureNotDisposing();
                this._MessageRouter = new MessageRouter(base.WndProc) {
                    new RenderOnNcPaintFilter()
                };
            }
        }

        MessageRouter _MessageRouter;
        MetroValueOrDefaultSlim<Padding> _Padding;
        MetroStyle _Style;

        /// <summary>
        /// Lazy creation with a disposal guard, so the style cannot be rebuilt after the control
        /// has been disposed.
        /// </summary>
        void EnsureStyle() {
            ControlExtends.EnsureNotDisposed(this);
            if (this._Style == null) {
                this._Style = new MetroStyle(this);
            }
        }

        /// <include file='XmlDocumentation.xml' path='//Member[@name="GetBounds this"]/*'/>
        internal Rectangle GetBounds(MetroBoundsPortion portion) {
            // Starts from the full control size at origin; with None the whole area is returned.
            Rectangle bounds = new Rectangle(Point.Empty, base.Size);
            // Any portion above None drops the border; only portions above Content3 also drop the
            // padding, so Content2 and Content3 keep it.
            if (portion > MetroBoundsPortion.None) {
                ShapeHelper.Deflate(ref bounds, this.CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Content2) {
                    if (portion > MetroBoundsPortion.Content3) {
                        ShapeHelper.Deflate(ref bounds, this.Padding);
                    }
                }
            }
            return bounds;
        }

        /// <summary>
        /// UserPaint routes drawing to the OnPaint and OnPaintBackground overrides, ResizeRedraw
        /// repaints after a resize, and SupportsTransparentBackColor allows a Transparent
        /// BackColor.
        /// </summary>
        void InitializeComponent() {
            const ControlStyles supportedStyles
                = ControlStyles.UserPaint
                | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor;
            this.SetStyle(supportedStyles, true);

            this.EnsureMessageRouter();
        }

        protected virtual void OnBarColorChanged() {
            this.Invalidate();
        }


        /// <summary>
        /// Forwards through the Style property, which creates the style if it does not exist yet.
        /// </summary>
        protected virtual void OnBorderColorChanged(BorderColors value) {
            this.Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value) {
            this.Style.OnBorderThicknessChanged(value);
        }

        /// <include file='XmlDocumentation.xml' path='//Member[@name="OnCustomPaint this"]/*'/>
        protected virtual void OnCustomPaint(MetroPaintEventArgs e) {
            // The handler is copied to a local before the null check, so an unsubscribe on another
            // thread cannot cause a null call.
            var handler = this.CustomPaint;
            if (handler != null) { handler(this, e); }
        }

        /// <include file='XmlDocumentation.xml' path='//Member[@name="OnCustomPaintBackground this"]/*'/>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e) {
            // Skipped when the arguments are already handled, so a CustomPaint handler that sets
            // Handled also suppresses the background event.
            var handler = this.CustomPaintBackground;
            if (!e.Handled && handler != null) { handler(this, e); }
        }



        protected virtual void OnDisplayFocusChanged() {
            this.Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// Each tick moves the marquee counter forward by one and repaints; the tick interval comes
        /// from StartMarquee.
        /// </summary>
        void OnMarqueeTimerTick(object sender, EventArgs e) {
            this._MarqueeValue++;
            this.Invalidate();
        }

        /// <summary>
        /// The new default reaches the style only while BorderThickness has not been overridden,
        /// because the override takes precedence.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value) {
            if (!this._BorderThickness.ValueOverrided) {
                this.OnBorderThicknessChanged(value);
            }
        }


        protected virtual void OnMetroPaddingChanged() {
            if (!this._Padding.ValueOverrided) {
                this.OnPaddingChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Order is CustomPaint, then CustomPaintBackground, then the renderer; a CustomPaint
        /// handler that sets Handled skips the other two.
        /// </summary>
        protected sealed override void OnPaint(PaintEventArgs e) {
            using (var ea = new MetroPaintEventArgs(e)) {
                this.OnCustomPaint(ea);
                if (!ea.Handled) {
                    this.OnCustomPaintBackground(ea);

                    // If a background handler set Handled, renderBackground is false and the
                    // renderer draws only the foreground.
                    this.Render(e.Graphics, !ea.Handled);

                    // Marked handled before disposal so the wrapped paint event counts as
                    // consumed.
                    ea.Handled = true;
                }
            }
        }

        /// <summary>
        /// A CustomPaintBackground handler that sets Handled replaces the renderer's background
        /// drawing.
        /// </summary>
        protected sealed override void OnPaintBackground(PaintEventArgs pevent) {
            using (var ea = new MetroPaintEventArgs(pevent)) {
                this.OnCustomPaintBackground(ea);

                if (!ea.Handled) {
                    this.RenderBackground(pevent.Graphics);

                    ea.Handled = true;
                }
            }
        }

        /// <summary>
        /// Stopping the old state first means a change between two styles, neither Marquee, touches
        /// no timer.
        /// </summary>
        void OnProgressStyleChanged(ProgressBarStyle oldValue, ProgressBarStyle newValue) {
            if (oldValue == ProgressBarStyle.Marquee) {
                this.StopMarquee();
            }
            if (newValue == ProgressBarStyle.Marquee) {
                this.StartMarquee();
            }
        }

        protected virtual void OnTextAlignChanged() {
            // Repaints only when text is visible to be realigned; the event below is raised
            // regardless.
            if (!string.IsNullOrEmpty(this.Text) && this.Visible) {
                this.Invalidate();
            }
            var handler = this.TextAlignChanged;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Overload private to this class, separate from Control.OnTextChanged; a hidden control is
        /// not invalidated.
        /// </summary>
        void OnTextChanged() {
            if (this.Visible) {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Only in marquee style does visibility pause or resume the timer, so a hidden control
        /// consumes no ticks.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e) {
            if (this.ProgressBarStyle == ProgressBarStyle.Marquee) {
                if (this.Visible) {
                    this.ResumeMarquee();
                }
                else {
                    this.PauseMarquee();
                }
            }
            // Timer state is updated before base raises VisibleChanged, so subscribers see it
            // already adjusted.
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Pausing keeps the timer and the counter, so ResumeMarquee continues from the same
        /// position.
        /// </summary>
        void PauseMarquee() {
            if (this._MarqueeTimer != null && this._MarqueeTimer.Enabled) {
                this._MarqueeTimer.Enabled = false;
            }
        }

        /// <include file='XmlDocumentation.xml' path='//Member[@name="Render this"]/*'/>
        protected void Render(Graphics graphics, bool renderBackground) {
            this.Renderer.Render(this, graphics, renderBackground);
        }

        /// <include file='XmlDocumentation.xml' path='//Member[@name="RenderBackground this"]/*'/>
        protected void RenderBackground(Graphics graphics) {
            this.Renderer.RenderBackground(this, graphics);
        }

        /// <summary>
        /// With no timer yet it falls back to StartMarquee; otherwise it re-enables without
        /// resetting the counter.
        /// </summary>
        void ResumeMarquee() {
            if (this._MarqueeTimer == null) {
                this.StartMarquee();
            }
            else if (!this._MarqueeTimer.Enabled) {
                this._MarqueeTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Adds or removes state flags on the style, which the style creates on demand.
        /// </summary>
        protected virtual void SetControlStates(MetroControlStates value, bool add) {
            this.Style.SetControlStates(value, add);
        }

        void StartMarquee() {
            // A MarqueeAnimationSpeed of zero or less falls back to 30 ms; a speed of 100 gives a
            // 100 ms interval.
            int interval = this.MarqueeAnimationSpeed > 0 ? this.MarqueeAnimationSpeed : 30;
            if (this._MarqueeTimer == null) {
                this._MarqueeTimer = new System.Windows.Forms.Timer() {
                    Interval = this.MarqueeAnimationSpeed > 0 ? this.MarqueeAnimationSpeed : 30
                };
                this._MarqueeTimer.Tick += this.OnMarqueeTimerTick;
            }
            else if (this._MarqueeTimer.Interval != interval) {
                this._MarqueeTimer.Interval = interval;
            }
            // The counter restarts at zero only when the timer was stopped; a running timer is
            // left alone.
            if (!this._MarqueeTimer.Enabled) {
                this._MarqueeValue = 0;
                // A hidden control keeps the timer disabled until OnVisibleChanged resumes it.
                if (this.Visible) {
                    this._MarqueeTimer.Enabled = true;
                }
            }
        }

        void StopMarquee() {
            if (this._MarqueeTimer != null && this._MarqueeTimer.Enabled) {
                this._MarqueeTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Before the router exists, or after Dispose clears it, messages go straight to
        /// base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m) {
            if (this._MessageRouter != null) {
                this._MessageRouter.RouteMessage(ref m);
            }
            else {
                base.WndProc(ref m);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Exchange takes the field and leaves null behind in one step, so a second Dispose
                // call finds nothing to dispose again.
                var messageRouter = Interlocked.Exchange(ref this._MessageRouter, null);
                if (messageRouter != null) { messageRouter.Dispose(); }
                var marqueeTimer = Interlocked.Exchange(ref this._MarqueeTimer, null);
                if (marqueeTimer != null) { marqueeTimer.Dispose(); }
            }
            // The base is disposed whether or not managed cleanup ran.
            base.Dispose(disposing);
        }

        #region IMetroProgressBar Members

        /// <summary>
        /// The IMetroProgressBar members read and write the inherited ProgressBar values directly.
        /// </summary>
        int IMetroProgressBar.MarqueeAnimationSpeed
        {
            get { return base.MarqueeAnimationSpeed; }
            set { base.MarqueeAnimationSpeed = value; }
        }


        int IMetroProgressBar.Maximum
        {
            get { return base.Maximum; }
            set { base.Maximum = value; }
        }


        int IMetroProgressBar.Minimum
        {
            get { return base.Minimum; }
            set { base.Minimum = value; }
        }

        int IMetroProgressBar.Step
        {
            get { return base.Step; }
            set { base.Step = value; }
        }

        int IMetroProgressBar.Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        /// <summary>
        /// The remaining explicit members forward unchanged to the inherited Control members so
        /// Metro code can use the control through its interfaces.
        /// </summary>
        bool IMetroControl.CanFocus { get { return base.CanFocus; } }

        bool IMetroControl.CanSelect { get { return base.CanSelect; } }

        bool IMetroControl.Capture { get { return base.Capture; } }

        bool IMetroControl.CausesValidation
        {
            get { return this.CausesValidation; }
            set { this.CausesValidation = value; }
        }

        Rectangle IMetroControl.ClientRectangle { get { return this.ClientRectangle; } }

        Size IMetroControl.ClientSize
        {
            get { return this.ClientSize; }
            set { this.ClientSize = value; }
        }

        System.ComponentModel.IContainer IMetroControl.Container { get { return this.Container; } }

        bool IMetroControl.ContainsFocus { get { return base.ContainsFocus; } }

        Control.ControlCollection IMetroControl.Controls { get { return this.Controls; } }

        bool IMetroControl.Created { get { return this.Created; } }

        bool IMetroControl.Disposing { get { return this.Disposing; } }

        bool IMetroControl.HasChildren { get { return this.HasChildren; } }

        bool IMetroControl.IsHandleCreated { get { return this.IsHandleCreated; } }

        string IMetroControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        Control IMetroControl.Parent
        {
            get { return this.Parent; }
            set { this.Parent = value; }
        }

        Size IMetroControl.PreferredSize { get { return this.PreferredSize; } }

        Region IMetroControl.Region
        {
            get { return this.Region; }
            set { this.Region = value; }
        }

        int IMetroControl.TabIndex
        {
            get { return this.TabIndex; }
            set { this.TabIndex = value; }
        }

        bool IMetroControl.TabStop
        {
            get { return this.TabStop; }
            set { this.TabStop = value; }
        }

        object IMetroControl.Tag
        {
            get { return this.Tag; }
            set { this.Tag = value; }
        }

        bool IMetroControl.UseWaitCursor
        {
            get { return this.UseWaitCursor; }
            set { this.UseWaitCursor = value; }
        }

        /// <summary>
        /// Subscriptions go straight to the inherited VisibleChanged event, so they fire after this
        /// class's marquee handling.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool IMetroComponent.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        bool IMetroComponent.IsDisposed { get { return this.IsDisposed; } }

        Padding IMetroComponent.Margin
        {
            get { return this.Margin; }
            set { this.Margin = value; }
        }

        Padding IMetroComponent.Padding
        {
            get { return this.Padding; }
            set { this.Padding = value; }
        }

        bool IMetroComponent.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        /// <summary>
        /// Coordinate conversions forward unchanged to the Control implementations.
        /// </summary>
        Point IMetroComponent.PointToClient(Point a) { return this.PointToClient(a); }

        Point IMetroComponent.PointToScreen(Point a) { return this.PointToScreen(a); }

        Rectangle IMetroComponent.RectangleToClient(Rectangle a) { return this.RectangleToClient(a); }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle a) { return this.RectangleToScreen(a); }

        void IMetroComponent.ResumeLayout() { this.ResumeLayout(); }

        void IMetroComponent.SuspendLayout() { this.SuspendLayout(); }

        /// <summary>
        /// Position and size members forward to Control, so setting them through IMetroPosition
        /// behaves as setting them directly.
        /// </summary>
        int IMetroPosition.Bottom { get { return this.Bottom; } }

        int IMetroPosition.Height
        {
            get { return this.Height; }
            set { this.Height = value; }
        }

        int IMetroPosition.Left
        {
            get { return this.Left; }
            set { this.Left = value; }
        }

        Point IMetroPosition.Location
        {
            get { return this.Location; }
            set { this.Location = value; }
        }

        int IMetroPosition.Right { get { return this.Right; } }

        Size IMetroPosition.Size
        {
            get { return this.Size; }
            set { this.Size = value; }
        }

        int IMetroPosition.Top
        {
            get { return this.Top; }
            set { this.Top = value; }
        }

        int IMetroPosition.Width
        {
            get { return this.Width; }
            set { this.Width = value; }
        }

        #endregion

    }


}
