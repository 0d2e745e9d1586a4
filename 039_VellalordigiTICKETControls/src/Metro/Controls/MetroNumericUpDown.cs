/*
 * A numeric up-down control that draws itself through a shared renderer and tracks its visual
 * state through a MetroStyle created on first use. Every window message goes through a
 * MessageRouter that is built in the constructor around base.WndProc and holds two notifiers plus
 * the two glyph buttons. UpdateChildControlPositionsNotify watches WM_PARENTNOTIFY for the native
 * child windows that the base control creates, wrapping the edit window with fill docking and the
 * other child with a ForceHideFilter. The glyph buttons are created on first access and step Value
 * by Increment, clamped to Minimum or Maximum. CustomPaint and CustomPaintBackground handlers can
 * take over painting before the renderer runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Timer=System.Threading.Timer;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	using System.Collections.Generic;

	[MetroStyleName("NumericUpDown")]
	[ToolboxBitmap(typeof(NumericUpDown))]
	class MetroNumericUpDown : NumericUpDownExBase, IMetroNumericUpDown, IRelayThemeChanged, IMetroRenderedText, IMetroDropDown
	{
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds a theme-level default and a separate override: MetroBorderThickness writes the
        /// default and BorderThickness writes the override, and a default change is only passed on
        /// while no override is in place.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private Boolean _DisplayFocus;
        private MessageRouter _MessageRouter;
        private MetroGlyphComponent _MetroDownButton;
        private MetroGlyphComponent _MetroUpButton;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private MetroStyle _Style;
        private ContentAlignment _TextAlign;
        private String _Watermark;
        private Font _WatermarkFont;
        private Color _WatermarkForeColor;
        /// <summary>
        /// Value as recorded at the previous mouse-down; OnMouseDown compares against it to decide
        /// whether to set the Press state.
        /// </summary>
        private Decimal _NumValue;
		
        /// <summary>
        /// Read by GetBounds and by the renderer through IMetroRendered, so both use the same
        /// border width.
        /// </summary>
        private Padding CurrentBorderThickness
        {
            get { return BorderThickness; }
        }
        /// <summary>
        /// Sealed and taken from the theme default, so the base class's default padding always
        /// follows MetroPadding.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get { return _Padding.DefaultValue; }
        }
        /// <summary>
        /// Reading this goes through EnsureMessageRouter, so it creates the router and both glyph
        /// buttons if they do not exist yet.
        /// </summary>
        internal virtual MessageRouter MessageRouter
        {
            get
            {
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }
        private MetroGlyphComponent MetroDownButton
        {
            get
            {
                EnsureDownButton();
                return _MetroDownButton;
            }
        }
        private MetroGlyphComponent MetroUpButton
        {
            get
            {
                EnsureUpButton();
                return _MetroUpButton;
            }
        }
        /// <summary>
        /// The renderer is one shared static instance and keeps no per-control state; everything it
        /// draws comes from this control's IMetroRendered members.
        /// </summary>
        private IMetroRenderer Renderer
        {
            get { return MetroNumericUpDownRenderer.Default; }
        }
        private MetroStyle Style
        {
            get
            {
                EnsureStyle();
                return _Style;
            }
        }
		
		public MetroNumericUpDown()
        {
            InitializeComponent();
        }

        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            set
            {
                // The change callback runs only when the comparer reports a real difference, so
                // assigning the same colors again does not restyle the control.
                if (!Vellalor.digiTICKET.Controls.Metro.Themes.Internal.MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
                {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }
        public Padding BorderThickness
        {
            get { return _BorderThickness.Value; }
            set
            {
                // Runs on every assignment, even when the new value equals the stored override,
                // before the equality check.
                _BorderThickness.OverridingValue();
                if (_BorderThickness.OverrideValue != value)
                {
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged(value);
                }
            }
        }
        Boolean IMetroComponent.Focused
        {
            get { return base.Focused; }
        }
        /// <summary>
        /// Writes only the theme default; the effective BorderThickness changes only if no override
        /// has been set.
        /// </summary>
        public Padding MetroBorderThickness
        {
            get { return _BorderThickness.DefaultValue; }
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
        IMetroComponent IMetroComponent.MetroParent
        {
            get { return (base.Parent as IMetroComponent); }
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
        /// Preferred size is computed entirely by the renderer, which lets it fix the height to fit
        /// the font and border.
        /// </summary>
        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            return MetroNumericUpDownRenderer.Default.GetPreferredSize(this, proposedSize);
        }
        void IMetroComponent.Invalidate(Rectangle r)
        {
            base.Invalidate(r);
        }
        void IMetroComponent.Invalidate()
        {
            base.Invalidate();
        }
        void IMetroComponent.Render(Graphics graphics, Boolean renderBackground)
        {
            Render(graphics, renderBackground);
        }
        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            RenderBackground(graphics);
        }
		
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint;
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;
		
        MessageRouter IMetroControl.MessageRouter
        {
            get { return MessageRouter; }
        }
        /// <summary>
        /// Lays the buttons out again each time this is enumerated, so their bounds always match
        /// the current Size before a render pass reads them.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                LayoutChildRenderers();
                yield return MetroUpButton;
                yield return MetroDownButton;
            }
        }
        Color IMetroRendered.CurrentBackColor
        {
            get { return BackColor; }
        }
        BorderColors IMetroRendered.CurrentBorderColor
        {
            get { return BorderColor; }
        }
        Padding IMetroRendered.CurrentBorderThickness
        {
            get { return CurrentBorderThickness; }
        }
        Color IMetroRendered.CurrentForeColor
        {
            get { return ForeColor; }
        }
		
        public Boolean DisplayFocus
        {
            get { return _DisplayFocus; }
            set
            {
                if (!(_DisplayFocus == value))
                {
                    _DisplayFocus = value;
                    OnDisplayFocusChanged();
                }
            }
        }
        Font IMetroRenderedText.CurrentFont
        {
            get { return Font; }
        }
		
        public ContentAlignment TextAlign
        {
            get { return _TextAlign; }
            set
            {
                if (!(_TextAlign == value))
                {
                    _TextAlign = value;
                    OnTextAlignChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Only touches a style or router that already exists; a theme change never forces either
        /// one to be created.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (_Style != null) _Style.InvalidateTheme();
            if (_MessageRouter != null) _MessageRouter.OnRelayThemeChanged();
        }
		
        [Category("Metro Appearance")]
        [DefaultValue("")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public String Watermark
        {
            get { return _Watermark; }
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
            get { return _WatermarkFont; }
            set
            {
                if (!Vellalor.digiTICKET.Controls.Metro.Themes.Internal.MetroComparerProvider<Font>.Default.Equals(_WatermarkFont, value))
                {
                    _WatermarkFont = value;
                    OnWatermarkFontChanged(); 
                }
            }
        }

        [Category("Metro Appearance")]
        public Color WatermarkForeColor
        {
            get { return _WatermarkForeColor; }
            set
            {
                if (!Vellalor.digiTICKET.Controls.Metro.Themes.Internal.MetroComparerProvider<Color>.Default.Equals(_WatermarkForeColor, value))
                {
                    _WatermarkForeColor = value;
                    OnWatermarkForeColorChanged();
                }
            }
        }
		
		/// <summary>
		/// Creates the down button once; its Disabled state copies Enabled at creation, and
		/// OnEnabledChanged keeps it in step afterwards. The Repeater click behavior makes a held
		/// button keep raising Click.
		/// </summary>
		private void EnsureDownButton()
        {
            this.EnsureNotDisposed();
            if (_MetroDownButton == null)
            {
                this.EnsureNotDisposing();
                var result = new MetroGlyphComponent("*.DownButton", this)
                {
                    Glyph = GlyphType.DownArrow,
                    ClickBehavior = ClickBehaviorType.Repeater
                };
                result.SetControlStates(MetroControlStates.Disabled, !Enabled);
                _MetroDownButton = result;
                result.Click += OnDownButtonClick;
            }
        }
        /// <summary>
        /// The initializer reads MetroDownButton and MetroUpButton, so building the router also
        /// creates both buttons and adds them as message receivers after the two notifiers.
        /// </summary>
        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            if (_MessageRouter == null)
            {
                this.EnsureNotDisposing();
                // The router is given base.WndProc rather than this.WndProc; passing the override
                // would send unconsumed messages back into RouteMessage and loop forever.
                _MessageRouter = new MessageRouter(base.WndProc)
                {
                    new ForcePreferredHeightNotify(),
                    new UpdateChildControlPositionsNotify(),
                    MetroDownButton, MetroUpButton
                };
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
        private void EnsureUpButton()
        {
            this.EnsureNotDisposed();
            if (_MetroUpButton == null)
            {
                this.EnsureNotDisposing();
                var result = new MetroGlyphComponent("*.UpButton", this)
                                 {
                                     Glyph = GlyphType.UpArrow,
                                     ClickBehavior = ClickBehaviorType.Repeater
                                 };
                result.SetControlStates(MetroControlStates.Disabled, !Enabled);
                _MetroUpButton = result;
                result.Click += OnUpButtonClick;
            }
        }
        /// <summary>
        /// Each portion level strips one more layer, relying on the enum order Background &lt;
        /// Border &lt; Padding &lt; the rest. Example: a 100x24 window with 1-pixel borders gives
        /// 98x22 at (1,1); two 16-pixel buttons with no margins leave 66x22 at (17,1); a padding of
        /// 2 then leaves 62x18 at (19,3).
        /// </summary>
        private Rectangle GetBounds(MetroBoundsPortion portion)
        {
            // Once a handle exists, the real window rectangle size is used instead of the Size
            // property.
            Rectangle result = new Rectangle(Point.Empty, IsHandleCreated ? Win32.GetWindowRect(Handle).Size : Size);
            if (portion > MetroBoundsPortion.Background)
            {
                ShapeHelper.Deflate(ref result, CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Border)
                {
                    MetroGlyphComponent upButton = MetroUpButton;
                    int upButtonWidth = upButton.GetPreferredSize(Size.Empty).Width + upButton.Margin.Horizontal;
                    MetroGlyphComponent downButton = MetroDownButton;
                    int downButtonWidth = downButton.GetPreferredSize(Size.Empty).Width + downButton.Margin.Horizontal;
                    Padding arrows = new Padding(upButtonWidth, 0, downButtonWidth, 0);
                    ShapeHelper.Deflate(ref result, arrows);
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref result, Padding);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// User painting with double buffering replaces native drawing, and the native border is
        /// turned off so that the renderer draws the border. The router is created here in the
        /// constructor so it is in place before the handle exists and before the first message
        /// reaches WndProc.
        /// </summary>
        private void InitializeComponent()
        {
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            base.BorderStyle = BorderStyle.None;
            EnsureMessageRouter();
        }
        /// <summary>
        /// Places the down button at the left and the up button at the right of the area inside the
        /// border, each as tall as that area. Example: with Size 100x24, 1-pixel borders and
        /// 16-pixel buttons with 2-pixel outer margins, the down button gets (3,1,16,22) and the up
        /// button gets x = 99-16-2 = 81, giving (81,1,16,22).
        /// </summary>
        private void LayoutChildRenderers()
        {
            Rectangle availableArea = new Rectangle(Point.Empty, Size);
            ShapeHelper.Deflate(ref availableArea, BorderThickness);
            MetroGlyphComponent downButton = MetroDownButton;
            Int32 downButtonWidth = downButton.GetPreferredSize(Size.Empty).Width;
            MetroDownButton.Bounds = new Rectangle(availableArea.X + downButton.Margin.Left,
                                                availableArea.Y,
                                                downButtonWidth,
                                                availableArea.Height);
            MetroGlyphComponent upButton = MetroUpButton;
            Int32 upButtonWidth = upButton.GetPreferredSize(Size.Empty).Width;
            MetroUpButton.Bounds = new Rectangle(availableArea.Right - upButtonWidth - upButton.Margin.Right,
                                                availableArea.Y,
                                                upButtonWidth,
                                                availableArea.Height);
        }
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
            EventHandler<MetroPaintEventArgs> handler = CustomPaint;
            if (handler != null) handler(this, e);
        }
        /// <summary>
        /// Does nothing if an earlier handler already marked the event handled, so a CustomPaint
        /// handler can suppress the background handler as well.
        /// </summary>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> handler = CustomPaintBackground;
            if (!e.Handled && handler != null) handler(this, e);
        }
        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }
        /// <summary>
        /// Does nothing at or below Minimum; otherwise it steps down and clamps so the value
        /// assigned never drops below Minimum. Example: Value 1.5, Minimum 0 and Increment 2 give
        /// Max(-0.5, 0) = 0.
        /// </summary>
        private void OnDownButtonClick(Object sender, EventArgs e)
        {
            Decimal v = Value;
            Decimal minimum = Minimum;
            if (v > minimum)
            {
                Value = Math.Max(v - Increment, minimum);
            }
        }
        /// <summary>
        /// Keeps the Disabled state of the control and of any buttons already created in step with
        /// Enabled; it does not create missing buttons.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            SetControlStates(MetroControlStates.Disabled, !Enabled);
            if (_MetroDownButton != null) _MetroDownButton.SetControlStates(MetroControlStates.Disabled, !Enabled);
            if (_MetroUpButton != null) _MetroUpButton.SetControlStates(MetroControlStates.Disabled, !Enabled);
        }
        /// <summary>
        /// Space shows the pressed look; OnKeyUp and OnLeave clear it, so the look does not stay on
        /// if focus moves away while the key is still down.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!e.Handled && e.KeyCode == Keys.Space)
            {
                SetControlStates(MetroControlStates.Press, true);
            }
            base.OnKeyDown(e);
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (!e.Handled && e.KeyCode == Keys.Space)
            {
                SetControlStates(MetroControlStates.Press, false);
            }
            base.OnKeyUp(e);
        }
        protected override void OnLeave(EventArgs e)
        {
            SetControlStates(MetroControlStates.Press, false);
            base.OnLeave(e);
        }
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!_BorderThickness.ValueOverrided) OnBorderThicknessChanged(value);
        }
        protected virtual void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided) OnPaddingChanged(EventArgs.Empty);
        }
        /// <summary>
        /// Press is set on a left click only when Value has changed since the previous mouse-down,
        /// and the value is recorded on every mouse-down. Example: recorded 5, now 6 sets Press; a
        /// following click with Value still 6 does not.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _NumValue != Value)
            {
                SetControlStates(MetroControlStates.Press, true);
            }
            _NumValue = Value;
            base.OnMouseDown(e);
        }
        protected override void OnMouseEnterEx(EventArgs e)
        {
            SetControlStates(MetroControlStates.Hover, true);
            base.OnMouseEnterEx(e);
        }
        protected override void OnMouseLeaveEx(EventArgs e)
        {
            SetControlStates(MetroControlStates.Hover, false);
            base.OnMouseLeaveEx(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                SetControlStates(MetroControlStates.Press, false);
            }
            base.OnMouseUp(e);
        }
        /// <summary>
        /// If a CustomPaint handler marks the event handled, nothing else is drawn. Otherwise the
        /// background handler gets its turn, and Render draws its own background only if that
        /// handler did not mark the event handled.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (MetroPaintEventArgs ee = new MetroPaintEventArgs(e))
            {
                OnCustomPaint(ee);
                if (!ee.Handled)
                {
                    OnCustomPaintBackground(ee);
                    Render(e.Graphics, !ee.Handled);
                    ee.Handled = true;
                }
            }
        }
        /// <summary>
        /// Sealed so the background is always painted either by a CustomPaintBackground handler or
        /// by the renderer.
        /// </summary>
        protected sealed override void OnPaintBackground(PaintEventArgs e)
        {
            using (MetroPaintEventArgs ee = new MetroPaintEventArgs(e))
            {
                OnCustomPaintBackground(ee);
                if (!ee.Handled)
                {
                    Renderer.RenderBackground(this, e.Graphics);
                    ee.Handled = true;
                }
            }
        }
        /// <summary>
        /// Mirrors the down button: does nothing at or above Maximum and clamps the step to
        /// Maximum. Example: Value 9, Maximum 10 and Increment 5 give Min(14, 10) = 10.
        /// </summary>
        private void OnUpButtonClick(Object sender, EventArgs e)
        {
            Decimal v = Value;
            Decimal maximum = Maximum;
            if (v < maximum)
            {
                Value = Math.Min(v + Increment, maximum);
            }
        }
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
        protected void Render(Graphics graphics, Boolean renderBackground)
        {
            Renderer.Render(this, graphics, renderBackground);
        }
        protected void RenderBackground(Graphics graphics)
        {
            Renderer.RenderBackground(this, graphics);
        }
        /// <summary>
        /// All visual states (Hover, Press, Disabled) go into the style, which decides how they
        /// affect the drawing.
        /// </summary>
        protected virtual void SetControlStates(MetroControlStates value, Boolean add)
        {
            Style.SetControlStates(value, add);
        }
        /// <summary>
        /// When no router exists, for example after Dispose has swapped it out, messages go
        /// straight to the base handling.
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
        /// <summary>
        /// Each field is swapped to null before its object is disposed, so WndProc falls back to
        /// base handling and no code sees an object that is being disposed. A using block on a null
        /// reference skips Dispose, so missing buttons are fine.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                using (Interlocked.Exchange(ref _MessageRouter, null)) { }
                MetroGlyphComponent upButton = Interlocked.Exchange(ref _MetroUpButton, null);
                using (upButton)
                {
                    // The Click handler is removed before the button is disposed so the button
                    // holds no reference back to this control.
                    if (upButton != null) upButton.Click -= OnUpButtonClick;
                }
                MetroGlyphComponent downButton = Interlocked.Exchange(ref _MetroDownButton, null);
                using (downButton)
                {
                    if (downButton != null) downButton.Click -= OnDownButtonClick;
                }
            }
            base.Dispose(disposing);
        }
		
		/// <summary>
		/// Watches the child windows that the base control creates natively and adapts them to the
		/// Metro layout: the edit child fills the control, and the other child gets a
		/// ForceHideFilter.
		/// </summary>
		private class UpdateChildControlPositionsNotify : MessageNotifierBase, IDisposable
        {
            /// <summary>
            /// Wrappers for the current native children, replaced when a child is created and
            /// released when any child is destroyed.
            /// </summary>
            private NativeEditControl _EditControl;
            private NativeWindowEx _UpDownButton;

            /// <summary>
            /// Registers this notifier for WM_PARENTNOTIFY only, the message a parent receives when
            /// a child window is created or destroyed.
            /// </summary>
            public UpdateChildControlPositionsNotify()
                :base(Win32.WM_PARENTNOTIFY)
            {
            }
            public void Dispose()
            {
                using (Interlocked.Exchange(ref _EditControl, null)) { }
                using (Interlocked.Exchange(ref _UpDownButton, null)) { }
            }
            protected override void Notify(ref Message m)
            {
                switch(m.Msg)
                {
                    case Win32.WM_PARENTNOTIFY:
                        WmParentNoify(ref m);
                        break;
                }
            }
            private void WmParentNoify(ref Message m)
            {
                // For WM_PARENTNOTIFY, the low word of WParam carries the child event, and for
                // create and destroy events LParam is the child's handle.
                Int32 msg = (Int32)Win32.LOWORD((UInt32)(Int32)m.WParam);
                switch(msg)
                {
                    case Win32.WM_CREATE:
                        {
                            IntPtr handle = m.LParam;
                            // Skips the case where the handle is this window itself, so only real
                            // child windows are wrapped.
                            if (m.HWnd != handle)
                            {
                                // The 0x80 style bit decides which child this is: windows with it
                                // set are treated as the edit control, and all others as the
                                // up-down button window.
                                if (((Int32)Win32.GetWindowStyle(handle) & 0x80) == 0x80)
                                {
                                    _EditControl = new NativeEditControl(handle);
									_EditControl.MessageRouter.Add(new DockChildWindowNotifier(DockStyle.Fill));
									// The child already exists at this point, so Refresh applies
									// the fill docking at once instead of waiting for the next
									// resize message.
									DockChildWindowNotifier.Refresh(handle, DockStyle.Fill);
                                }
                                else
                                {
                                    _UpDownButton = new NativeWindowEx(handle);
                                    _UpDownButton.MessageRouter.Add(new ForceHideFilter());
                                }
                            }
                            break;
                        }
                    // The destruction of any child releases both wrappers, and later WM_CREATE
                    // notifications wrap the new children again.
                    case Win32.WM_DESTROY:
                        {
                            using (Interlocked.Exchange(ref _EditControl, null)) { }
                            using (Interlocked.Exchange(ref _UpDownButton, null)) { }
                            break;
                        }
                }
            }
        }
	}
}
