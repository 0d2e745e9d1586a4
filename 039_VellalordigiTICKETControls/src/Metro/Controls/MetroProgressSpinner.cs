/*
 * A Windows Forms control that draws a spinning indicator and holds an integer value range. A 20
 * ms timer adds 6 × Speed degrees to an angle on each tick (negative when Backwards is set) and
 * invalidates the control. The timer runs only while the control is visible. Painting goes to the
 * shared MetroProgressSpinnerRenderer, but the CustomPaint and CustomPaintBackground events get
 * the first chance to take it over. The style object and the message router are created lazily on
 * first use. WndProc sends every message through the router while one exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// Spinner control that exposes its state through the Metro interfaces so the shared renderer
    /// and style code can read it without knowing the concrete type.
    /// </summary>
    [ToolboxBitmap(typeof(ProgressBar))]
    [MetroStyleName("ProgressSpinner")]
    internal class MetroProgressSpinner : Control, IMetroProgressSpinner, IMetroControl, IMetroText, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged, IMetroRenderedText
    {
        #region Static

        public event EventHandler TextAlignChanged
        {
            // Lock-free subscribe: the combined delegate is written only if the field still holds
            // the value read, otherwise the loop rereads and retries; remove works the same way.
            add { EventHandler handler = this._TextAlignChanged, original; do { original = handler; handler = System.Threading.Interlocked.CompareExchange(ref this._TextAlignChanged, original + value, original); } while (handler != original); }
            remove { EventHandler handler = this._TextAlignChanged, original; do { original = handler; handler = System.Threading.Interlocked.CompareExchange(ref this._TextAlignChanged, original - value, original); } while (handler != original); }
        }
        

        #endregion

        #region Fields

        private EventHandler _TextAlignChanged;
        /// <summary>
        /// Rotation in degrees. This class only adds to it on each tick and sets it to 270 in
        /// Reset; it is not reduced modulo 360 here, so it grows without bound while spinning.
        /// </summary>
        private float _Angle;
        private bool _Backwards;
        private Color _BarColor;
        private BorderColors _BorderColor;
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private bool _DisplayFocus;
        private MessageRouter _MessageRouter;
        private int _Maximum = 100;
        private int _Minimum;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private float _Speed;
        private MetroStyle _Style;
        private ContentAlignment _TextAlign;
        private Timer _Timer;
        /// <summary>
        /// Kept within [Minimum, Maximum], except that -1 is stored as is and left alone by the
        /// range adjustments below.
        /// </summary>
        private int _Value;
        private EventHandler<MetroPaintEventArgs> _CustomPaint;
        private EventHandler<MetroPaintEventArgs> _CustomPaintBackground;

        #endregion

        #region Constructors

        public MetroProgressSpinner()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public new BorderColors BorderColor
        {
            get { return _BorderColor; }
            set
            {
                if(!Vellalor.digiTICKET.Controls.Metro.Themes.Internal.MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value))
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
                // The override is marked as in use before comparing, so the getter reports this
                // value from now on, even when it equals the current override.
                this._BorderThickness.OverridingValue();
                if(this._BorderThickness.OverrideValue != value)
                {
                    this._BorderThickness.OverrideValue = value;
                    this.OnBorderThicknessChanged(value);
                }
            }
        }

        private Padding CurrentBorderThickness
        {
            get { return this.BorderThickness; }
        }

        /// <summary>
        /// Sealed so that MetroPadding, which writes the same default slot, is the padding default
        /// WinForms sees.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get { return this._Padding.DefaultValue; }
        }

        bool IMetroComponent.Focused
        {
            get { return this.Focused; }
        }

        /// <summary>
        /// Changing the Metro default only repaints the border when no explicit BorderThickness
        /// override is active (see OnMetroBorderThicknessChanged).
        /// </summary>
        public Padding MetroBorderThickness
        {
            get { return this._BorderThickness.DefaultValue; }
            set
            {
                if(this._BorderThickness.DefaultValue != value)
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
                if(this._Padding.DefaultValue != value)
                {
                    this._Padding.DefaultValue = value;
                    this.OnMetroPaddingChanged();
                }
            }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            get { return this.Parent as IMetroComponent; }
        }

        /// <summary>
        /// Goes through the private Style property, which creates the MetroStyle on first access.
        /// </summary>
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
            return this.GetBounds(portion);
        }        

        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            return MetroProgressSpinnerRenderer.Default.GetPreferredSize(this, proposedSize);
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

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint
        {
            // Swaps in the combined delegate; unlike TextAlignChanged there is no
            // compare-and-retry loop here.
            add { System.Threading.Interlocked.Exchange(ref this._CustomPaint, this._CustomPaint + value); }
            remove { System.Threading.Interlocked.Exchange(ref this._CustomPaint, this._CustomPaint - value); }
        }

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground
        {
            add { System.Threading.Interlocked.Exchange(ref this._CustomPaintBackground, this._CustomPaintBackground + value); }
            remove { System.Threading.Interlocked.Exchange(ref this._CustomPaintBackground, this._CustomPaintBackground - value); }
        }

        MessageRouter IMetroControl.MessageRouter
        {
            get { return this.MessageRouter; }
        }

        /// <summary>
        /// Exposed only through the interface so the renderer can read the current rotation when
        /// drawing.
        /// </summary>
        float IMetroProgressSpinner.Angle
        {
            get { return this._Angle; }
        }

        [Category("Metro Behaviour")]
        [DefaultValue(false)]
        public bool Backwards
        {
            get { return this._Backwards; }
            set
            {
                if(this._Backwards != value)
                {
                    this._Backwards = value;
                    this.OnBackwardsChanged();
                }
            }
        }
        
        public Color BarColor
        {
            get { return this._BarColor; }
            set
            {
                if(!Vellalor.digiTICKET.Controls.Metro.Themes.Internal.MetroComparerProvider<Color>.Default.Equals(this._BarColor, value))
                {
                    this._BarColor = value;
                    this.OnBarColorChanged();
                }
            }
        }

        [DefaultValue(0)]
        [Category("Metro Appearance")]
        public int Maximum
        {
            get { return this._Maximum; }
            set
            {
                // Maximum cannot drop below Minimum: with Minimum 10, setting 5 stores 10.
                // OnMaximumChanged then pulls Value down if needed.
                value = Math.Max(value, this._Minimum);
                if(this._Maximum != value)
                {
                    this._Maximum = value;
                    this.OnMaximumChanged(value);
                }
            }
        }

        [Category("Metro Appearance")]
        [DefaultValue(0)]
        public int Minimum
        {
            get { return this._Minimum; }
            set
            {
                // Clamped to [0, Maximum]: with Maximum 100, setting -5 gives 0 and setting 150
                // gives 100.
                value = Math.Max(Math.Min(value, this._Maximum), 0);
                if(this._Minimum != value)
                {
                    this._Minimum = value;
                    this.OnMinimumChanged(value);
                }
            }
        }

        [DefaultValue(1.0f)]
        [Category("Metro Behaviour")]
        public float Speed
        {
            get { return this._Speed; }
            set
            {
                // Clamped to 1–10, so each tick turns 6 to 60 degrees. At Speed 1 and the nominal
                // 50 ticks per second this is about 300 degrees per second.
                value = Math.Max(1.0f, Math.Min(value, 10.0f));
                if(this._Speed != value)
                {
                    this._Speed = value;
                    this.OnSpeedChanged();
                }
            }
        }

        [DefaultValue(true)]
        [Category("Metro Behaviour")]
        public bool Spinning
        {
            // Maps straight onto the timer. OnVisibleChanged overwrites it whenever visibility
            // changes, so Spinning = false holds only until the next show or hide.
            get { return this._Timer.Enabled; }
            set { this._Timer.Enabled = value; }
        }

        [DefaultValue(0)]
        [Category("Metro Appearance")]
        public int Value
        {
            get { return this._Value; }
            set
            {
                // -1 is exempt from clamping. Anything else is forced into range: with range
                // 0–100, 150 becomes 100 and -5 becomes 0.
                value = value != -1 ? Math.Max(Math.Min(value, this._Maximum), this._Minimum) : -1;
                if(this._Value != value)
                {
                    this._Value = value;
                    this.OnValueChanged();
                }
            }
        }

        internal virtual MessageRouter MessageRouter
        {
            get
            {
                // Lazy creation; EnsureMessageRouter checks disposal state before returning the
                // router.
                this.EnsureMessageRouter();
                return this._MessageRouter;
            }
        }

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            // The spinner hosts no child components for the renderer to walk.
            get { return Enumerable.Empty<IMetroComponent>(); }
        }

        Color IMetroRendered.CurrentBackColor
        {
            get { return this.BackColor; }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get { return this.BorderColor; }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            get { return this.CurrentBorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get { return this.ForeColor; }
        }

        public bool DisplayFocus
        {
            get { return this._DisplayFocus; }
            set
            {
                if(this._DisplayFocus != value)
                {
                    this._DisplayFocus = value;
                    this.OnDisplayFocusChanged();
                }
            }
        }

        Font IMetroRenderedText.CurrentFont
        {
            get { return this.Font; }
        }

        public new ContentAlignment TextAlign
        {
            get { return this._TextAlign; }
            set
            {
                if(this._TextAlign != value)
                {
                    this._TextAlign = value;
                    this.OnTextAlignChanged();
                }
            }
        }

        private IMetroRenderer Renderer
        {
            get { return MetroProgressSpinnerRenderer.Default; }
        }

        private MetroStyle Style
        {
            get
            {
                this.EnsureStyle();
                return this._Style;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only forwards to a style or router that already exists. Neither is created here, so a
        /// theme change before first use costs nothing.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if(this._Style != null)
                this._Style.InvalidateTheme();
            if(this._MessageRouter != null)
                this._MessageRouter.OnRelayThemeChanged();
        }


        protected virtual void SetControlStates(MetroControlStates value, bool add)
        {
            this.Style.SetControlStates(value, add);
        }
        
        private void EnsureMessageRouter()
        {
            // Disposal is checked first, and disposing is checked only when a new router would be
            // built, so an existing router is still returned while the control is being disposed.
            this.EnsureNotDisposed();
            if(this._MessageRouter == null)
            {
                this.EnsureNotDisposing();
                // base.WndProc, not this override, is handed over, so invoking that delegate
                // reaches default processing instead of routing the message again.
                this._MessageRouter = new MessageRouter(base.WndProc);
            }
        }

        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            // The style is built against this control, so it can read the state exposed through
            // the Metro interfaces.
            if(this._Style == null)
                _Style = new MetroStyle(this);
        }

        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            // Portions up to Border get the whole client-sized rectangle at the origin.
            Rectangle r = new Rectangle(Point.Empty, this.Size);
            if(portion > MetroBoundsPortion.Border)
            {
                // Deeper portions lose the border thickness first. Only portions past Padding also
                // lose the padding, so border always comes off before padding.
                ShapeHelper.Deflate(ref r, this.CurrentBorderThickness);
                if(portion > MetroBoundsPortion.Border)
                {
                    if(portion > MetroBoundsPortion.Padding)
                        ShapeHelper.Deflate(ref r, this.Padding);
                }
            }
            return r;
        }
        
        /// <summary>
        /// Runs from the constructor. The router is created before any messages need routing. The
        /// timer is created disabled and is started by OnVisibleChanged. Double buffering keeps the
        /// repaint every 20 ms from flickering.
        /// </summary>
        private void InitializeComponent()
        {
            this.Width = this.Height = 16;
            this._Speed = 1.0f;
            this.DoubleBuffered = true;
            this.EnsureMessageRouter();
            this._Timer = new Timer() { Enabled = false, Interval = 20 };
            this._Timer.Tick += this.OnTimerTick;
        }

        private void OnBackwardsChanged()
        {
            this.Invalidate();
        }

        protected virtual void OnBarColorChanged()
        {
            this.Invalidate();
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            // Border colour and thickness changes go through the style rather than invalidating
            // directly, leaving the style to decide what to repaint.
            this.Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            this.Style.OnBorderThicknessChanged(value);
        }

        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            // Copied to a local first so an unsubscribe between the null check and the call cannot
            // cause a null invocation.
            EventHandler<MetroPaintEventArgs> handler = this._CustomPaint;
            if(handler != null)
                handler(this, e);
        }

        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> handler = this._CustomPaintBackground;
            // Skipped once CustomPaint or an earlier handler has marked the event handled, so
            // background handlers never draw over a completed custom paint.
            if(!e.Handled && handler != null)
                handler(this, e);
        }
        
        protected virtual void OnDisplayFocusChanged()
        {
            this.Style.OnDisplayFocusChanged();
        }

        private void OnMaximumChanged(int value)
        {
            // Reassigned through the Value setter so the new bound is applied and OnValueChanged
            // fires. Example: Value 80, Maximum set to 50, so Value becomes 50. A Value of -1 is
            // left untouched.
            if(this._Value != -1)
                this.Value = Math.Min(this._Value, value);
            this.Invalidate();
        }

        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // A new default matters only while no explicit override is active; otherwise the
            // visible thickness has not changed.
            if(!this._BorderThickness.ValueOverrided)
                this.OnBorderThicknessChanged(value);
        }

        protected virtual void OnMetroPaddingChanged()
        {
            if(!this._Padding.ValueOverrided)
            {
                // Raises the standard PaddingChanged path so layout reacts as if Padding itself
                // had changed.
                this.OnPaddingChanged(EventArgs.Empty);
            }
        }

        private void OnMinimumChanged(int value)
        {
            // Mirror of OnMaximumChanged: Value 10 with Minimum raised to 20 becomes 20 through
            // the setter.
            if(this._Value != -1)
                this.Value = Math.Max(this._Value, value);
            this.Invalidate();
        }

        protected sealed override void OnPaint(PaintEventArgs e)
        {
            // Order matters. CustomPaint can take over the whole paint. If it does not, background
            // handlers run next, and the renderer draws the background only when none of them
            // handled it. The spinner itself is drawn in both cases.
            using(MetroPaintEventArgs p = new MetroPaintEventArgs(e))
            {
                this.OnCustomPaint(p);
                if(!p.Handled)
                {
                    this.OnCustomPaintBackground(p);
                    this.Render(e.Graphics, !p.Handled);
                    p.Handled = true;
                }
            }
        }

        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            using(MetroPaintEventArgs p = new MetroPaintEventArgs(pevent))
            {
                // Background handlers get the first chance. The renderer paints the background
                // only when no handler marked the event handled.
                this.OnCustomPaintBackground(p);
                if(!p.Handled)
                {
                    this.RenderBackground(pevent.Graphics);
                    p.Handled = true;
                }
            }
        }

        private void OnSpeedChanged()
        {
            this.Invalidate();
        }

        protected virtual void OnTextAlignChanged()
        {
            this.Invalidate();
            EventHandler handler = this._TextAlignChanged;
            if(handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            if(!this.IsDesignMode())
            {
                // Example: Speed 2.5 with Backwards set adds -15 degrees per tick. The designer
                // surface is skipped so the control stays still while being edited.
                this._Angle += ((6.0f * this._Speed) * (this._Backwards ? -1 : 1));
                this.Invalidate();
            }
        }

        private void OnValueChanged()
        {
            this.Invalidate();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Set before the base call so VisibleChanged subscribers already see the new Spinning
            // state: hidden spinners stop ticking, shown ones resume.
            this._Timer.Enabled = this.Visible;
            base.OnVisibleChanged(e);
        }

        protected void Render(Graphics graphics, bool renderBackground)
        {
            this.Renderer.Render(this, graphics, renderBackground);
        }
            
        protected void RenderBackground(Graphics graphics)
        {
            this.Renderer.RenderBackground(this, graphics);
        }
        
        public void Reset()
        {
            // Writes the field directly, so the setter's clamping and OnValueChanged are bypassed.
            // The angle goes back to 270 degrees, and Refresh repaints at once instead of waiting
            // for the next tick.
            this._Value = this._Minimum;
            this._Angle = 270;
            this.Refresh();
        }

        protected override void WndProc(ref Message m)
        {
            // The router is null before InitializeComponent runs and after Dispose, and messages
            // then take the default path.
            if(this._MessageRouter != null)
                this._MessageRouter.RouteMessage(ref m);
            else base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Exchange detaches the router and clears the field in one step, so WndProc falls
                // back to base processing. The using block disposes the detached router, and does
                // nothing if it was null.
                using (System.Threading.Interlocked.Exchange(ref this._MessageRouter, null))
                {
                    
                }
                // The timer is stopped before disposal so no further tick invalidates a control
                // being torn down.
                this._Timer.Stop();
                this._Timer.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region MetroStyle Shortcut Members
        /// <summary>
        /// Explicit interface members that forward to the Control implementation, so code holding
        /// only an IMetroControl, IMetroComponent or IMetroPosition reads and writes the real
        /// control state.
        /// </summary>
        bool IMetroControl.CanFocus
        {
            get { return base.CanFocus; }
        }

        bool IMetroControl.CanSelect
        {
            get { return base.CanSelect; }
        }

        bool IMetroControl.Capture
        {
            get { return base.Capture; }
        }

        bool IMetroControl.CausesValidation
        {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }

        Rectangle IMetroControl.ClientRectangle
        {
            get { return base.ClientRectangle; }
        }

        Size IMetroControl.ClientSize
        {
            get { return base.ClientSize; }
            set { base.ClientSize = value; }
        }

        System.ComponentModel.IContainer IMetroControl.Container
        {
            get { return base.Container; }
        }

        bool IMetroControl.ContainsFocus
        {
            get { return base.ContainsFocus; }
        }
        ControlCollection IMetroControl.Controls
        {
            get { return base.Controls; }
        }

        bool IMetroControl.Created
        {
            get { return base.Created; }
        }
        bool IMetroControl.Disposing
        {
            get { return base.Disposing; }
        }

        bool IMetroControl.HasChildren
        {
            get { return base.HasChildren; }
        }

        bool IMetroControl.IsHandleCreated
        {
            get { return base.IsHandleCreated; }
        }

        string IMetroControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        Control IMetroControl.Parent
        {
            get { return base.Parent; }
            set
            {
                base.Parent = value;
            }
        }

        Size IMetroControl.PreferredSize
        {
            get { return base.PreferredSize; }
        }
        Region IMetroControl.Region
        {
            get { return base.Region; }
            set { base.Region = value; }
        }
        int IMetroControl.TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }

        bool IMetroControl.TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }

        object IMetroControl.Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }
        bool IMetroControl.UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { base.UseWaitCursor = value; }
        }

        /// <summary>
        /// Forwarded to the base event, so interface subscribers see the same notifications as
        /// direct ones, raised after the timer has been updated in OnVisibleChanged.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool IMetroComponent.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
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

        /// <summary>
        /// Goes to Control.Padding, which is the value GetBounds deflates by when a portion past
        /// Padding is requested.
        /// </summary>
        Padding IMetroComponent.Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        bool IMetroComponent.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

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
        /// Suspend and resume act on the base layout counter and must be called in matching pairs
        /// through the interface.
        /// </summary>
        void IMetroComponent.ResumeLayout()
        {
            base.ResumeLayout();
        }

        void IMetroComponent.SuspendLayout()
        {
            base.SuspendLayout();
        }

        int IMetroPosition.Bottom
        {
            get { return base.Bottom; }
        }
        Rectangle IMetroPosition.Bounds
        {
            get { return base.Bounds; }
            set { base.Bounds = value; }
        }

        int IMetroPosition.Height
        {
            get { return base.Height; }
            set { base.Height = value; }
        }

        int IMetroPosition.Left
        {
            get { return base.Left; }
            set { base.Left = value; }
        }

        Point IMetroPosition.Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }

        int IMetroPosition.Right
        {
            get { return base.Right; }
        }

        Size IMetroPosition.Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }

        int IMetroPosition.Top
        {
            get { return base.Top; }
            set { base.Top = value; }
        }
        int IMetroPosition.Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }
        #endregion
    }
}
