/*
 * Extends the WinForms DateTimePicker so that a shared renderer draws it completely, with a glyph
 * drop-down button and an optional watermark. The constructor builds a MessageRouter through which
 * the window's messages pass, ending at base.WndProc. Its parts handle background erasing,
 * non-client sizing, drop-down notifications and preferred height. Appearance setters store their
 * value and forward the change to a lazily created MetroStyle. Paint requests go first to the
 * CustomPaint and CustomPaintBackground handlers and fall back to the renderer. Drop-down state
 * comes from the OnDropDown/OnCloseUp overrides and is mirrored on the glyph button, whose clicks
 * open or close the native month calendar.
 */
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Native;
using System.Threading;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("DateTimePicker")]
    [ToolboxBitmap(typeof(DateTimePicker))]
    internal class MetroDateTimePicker : DateTimePicker, IMetroDateTimePicker, IMetroControl, IMetroWatermark, IMetroText, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged, IMetroRenderedText, IMetroDropDown
    {
        #region 定义

        /// <summary>
        /// Backing delegates for the explicitly implemented CharacterCasingChanged and
        /// TextAlignChanged events; null until a handler subscribes.
        /// </summary>
        private EventHandler _CharacterCasingChanged;
        private EventHandler _TextAlignChanged;

        #endregion

        #region 字段

        #region 通用

        private BorderColors _BorderColor;
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private CharacterCasing _CharacterCasing;
        private Boolean _DisplayFocus;
        /// <summary>
        /// Created lazily by EnsureDropDownButton and released in Dispose; the constructor already
        /// forces its creation because the router needs it.
        /// </summary>
        private MetroGlyphComponent _DropDownButton;
        /// <summary>
        /// Set by OnDropDown and cleared by OnCloseUp; decides whether a glyph click opens or
        /// closes the calendar.
        /// </summary>
        private Boolean _IsDroppedDown;
        /// <summary>
        /// Null only before the constructor runs and after Dispose, so WndProc can fall back to
        /// base.WndProc.
        /// </summary>
        private MessageRouter _MessageRouter;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private MetroStyle _Style;
        private String _Watermark;
        private Font _WatermarkFont;
        private Color _WatermarkForeColor;

        #endregion

        #region 默认格式

        private ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;

        #endregion

        #endregion

        #region 事件

        #region 通用

        /// <summary> 在更改 <see cref="CharacterCasing"/> 属性值时发生。 </summary>
        public event EventHandler CharacterCasingChanged
        {
            add { this._CharacterCasingChanged += value; }
            remove { this._CharacterCasingChanged -= value; }
        }

        #endregion

        #region 默认格式

        /// <summary> 在更改 <see cref="TextAlign"/> 属性值时发生。 </summary>
        public event EventHandler TextAlignChanged
        {
            add { this._TextAlignChanged += value; }
            remove { this._TextAlignChanged -= value; }
        }

        #endregion

        #endregion

        #region 属性

        #region 通用

        /// <summary>
        /// Only stores the value and raises CharacterCasingChanged; setting the current value again
        /// raises nothing.
        /// </summary>
        [DefaultValue(CharacterCasing.Normal)]
        public CharacterCasing CharacterCasing
        {
            get
            {
                return this._CharacterCasing;
            }
            set
            {
                if (this._CharacterCasing == value)
                {
                    return;
                }
                this._CharacterCasing = value;
                this.OnCharacterCasingChanged();
            }
        }

        /// <summary>
        /// Gives the native window the renderer's preferred height when the handle is created, so
        /// the first layout already matches what GetPreferredSize reports.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.Height = this.GetPreferredSize(Size.Empty).Height;
                return createParams;
            }
        }

        private Padding CurrentBorderThickness
        {
            get
            {
                return this.BorderThickness;
            }
        }

        /// <summary>
        /// Sealed so the padding default always comes from the default half of _Padding, which
        /// MetroPadding edits.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get { return this._Padding.DefaultValue; }
        }

        private MetroGlyphComponent DropDownButton
        {
            get
            {
                this.EnsureDropDownButton();
                return this._DropDownButton;
            }
        }

        internal virtual MessageRouter MessageRouter
        {
            get
            {
                this.EnsureMessageRouter();
                return this._MessageRouter;
            }
        }

        /// <summary>
        /// Every paint, background and size request goes through this one shared renderer instance.
        /// </summary>
        internal virtual IMetroRenderer Renderer
        {
            get { return MetroDateTimePickerRenderer.Default; }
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

        #region 默认格式

        /// <summary>
        /// Like CharacterCasing, only stored and announced through TextAlignChanged.
        /// </summary>
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment TextAlign
        {
            get
            {
                return this._TextAlign;
            }
            set
            {
                if (this._TextAlign == value)
                {
                    return;
                }
                this._TextAlign = value;
                this.OnTextAlignChanged();
            }
        }

        #endregion

        #endregion

        public MetroDateTimePicker()
        {
            this.InitializeComponent();
        }

        #region 通用

        public BorderColors BorderColor
        {
            get
            {
                return this._BorderColor;
            }
            set
            {
                // Compared with the shared comparer so the style is notified only on a real
                // change.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value))
                {
                    this._BorderColor = value;
                    this.OnBorderColorChanged(value);
                }
            }
        }

        public Padding BorderThickness
        {
            get
            {
                return this._BorderThickness.Value;
            }
            set
            {
                // OverridingValue is called before the equality check, so it runs even when the
                // value is unchanged.
                this._BorderThickness.OverridingValue();
                if (this._BorderThickness.OverrideValue == value)
                {
                    return;
                }
                this._BorderThickness.OverrideValue = value;
                this.OnBorderThicknessChanged(value);
            }
        }

        Boolean IMetroComponent.Focused
        {
            get
            {
                return this.Focused;
            }
        }

        /// <summary>
        /// Edits the default half of _BorderThickness; a value set through BorderThickness takes
        /// priority over it (see OnMetroBorderThicknessChanged).
        /// </summary>
        public Padding MetroBorderThickness
        {
            get
            {
                return this._BorderThickness.DefaultValue;
            }
            set
            {
                if (this._BorderThickness.DefaultValue == value)
                {
                    return;
                }
                this._BorderThickness.DefaultValue = value;
                this.OnMetroBorderThicknessChanged(value);
            }
        }

        public Padding MetroPadding
        {
            get
            {
                return this._Padding.DefaultValue;
            }
            set
            {
                if (this._Padding.DefaultValue == value)
                {
                    return;
                }
                this._Padding.DefaultValue = value;
                this.OnMetroPaddingChanged();
            }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            get { return this.Parent as IMetroComponent; }
        }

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

        /// <summary>
        /// Sealed so all sizing, including the height forced in CreateParams, comes from the
        /// renderer.
        /// </summary>
        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            return this.Renderer.GetPreferredSize(this, proposedSize);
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
            this.Render(graphics, renderBackground);
        }

        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            this.RenderBackground(graphics);
        }

        #endregion

        #region 绘制

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint;

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        #endregion

        MessageRouter IMetroControl.MessageRouter
        {
            get { return this.MessageRouter; }
        }

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                // The button is laid out before it is returned, so the renderer always draws it at
                // bounds matching the current size.
                this.LayoutChildRenderers();
                return new IMetroComponent[] { this.DropDownButton };
            }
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

        public Boolean DisplayFocus
        {
            get
            {
                return this._DisplayFocus;
            }
            set
            {
                if (this._DisplayFocus == value)
                    return;
                this._DisplayFocus = value;
                this.OnDisplayFocusChanged();
            }
        }

        Font IMetroRenderedText.CurrentFont
        {
            get { return this.Font; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [Category("Metro Appearance")]
        public String Watermark
        {
            get { return this._Watermark; }
            set
            {
                if (this._Watermark == value)
                    return;
                this._Watermark = value;
                this.OnWatermarkChanged();
            }
        }

        [Category("Metro Appearance")]
        public Font WatermarkFont
        {
            get { return this._WatermarkFont; }
            set
            {
                if (MetroComparerProvider<Font>.Default.Equals(this._WatermarkFont, value))
                    return;
                this._WatermarkFont = value;
                this.OnWatermarkFontChanged();
            }
        }

        [Category("Metro Appearance")]
        public Color WatermarkForeColor
        {
            get { return this._WatermarkForeColor; }
            set
            {
                if (MetroComparerProvider<Color>.Default.Equals(this._WatermarkForeColor, value))
                    return;
                this._WatermarkForeColor = value;
                this.OnWatermarkForeColorChanged();
            }
        }

        /// <summary>
        /// Reads the fields rather than the lazy properties, so a theme change never creates a
        /// style or router that does not yet exist.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (this._Style != null)
                this._Style.InvalidateTheme();
            if (this._MessageRouter != null)
                this._MessageRouter.OnRelayThemeChanged();
        }

        /// <summary>
        /// Does nothing before the handle exists, because the native call needs a window.
        /// </summary>
        private void CloseDropDown()
        {
            if (!this.IsHandleCreated)
                return;
            Win32.DateTime_CloseMonthCal(this.Handle);
        }

        /// <summary>
        /// Lazily builds the glyph button, copying this control's style statuses and its current
        /// enabled state so it starts out drawn consistently with the picker.
        /// </summary>
        private void EnsureDropDownButton()
        {
            this.EnsureNotDisposed();
            if (this._DropDownButton != null)
                return;
            this.EnsureNotDisposing();
            MetroGlyphComponent metroGlyphComponent = new MetroGlyphComponent("*.DropDownButton", this) { Glyph = GlyphType.DownArrow, ClickBehavior = ClickBehaviorType.ToggleIsSelected };
            metroGlyphComponent.Style.Statuses = Style.Statuses;
            metroGlyphComponent.SetControlStates(MetroControlStates.Disabled, !this.Enabled);
            this._DropDownButton = metroGlyphComponent;
            // Detached again in Dispose before the button is disposed.
            metroGlyphComponent.Click += OnDropDownButtonClick;
        }

        /// <summary>
        /// The router wraps base.WndProc and holds the parts in the order listed; reading
        /// DropDownButton here means building the router also creates the button.
        /// </summary>
        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            if (this._MessageRouter != null)
                return;
            this.EnsureNotDisposing();
            this._MessageRouter = new MessageRouter(base.WndProc)
            {
                new DateTimePickerForcePaintBackGround(),
                new EliminateNcAreaFilter(),
                new GetMonthCalendar(),
                new ForcePreferredHeightNotify(),
                this.DropDownButton
            };
        }

        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (this._Style != null)
                return;
            this._Style = new MetroStyle(this);
        }

        /// <summary>
        /// Each portion step removes one more layer from the window size. None is the whole window,
        /// Border removes the border thickness, Padding also removes the button's width plus margin
        /// on the right, and anything beyond removes Padding as well. Once the handle exists, the
        /// size comes from the window rectangle rather than from Size.
        /// </summary>
        private Rectangle GetBounds(MetroBoundsPortion portion)
        {
            Rectangle rectangle = new Rectangle(Point.Empty, this.IsHandleCreated ? Win32.GetWindowRect(this.Handle).Size : this.Size);
            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref rectangle, this.CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Border)
                {
                    MetroGlyphComponent dropDownButton = this.DropDownButton;
                    if (dropDownButton != null)
                    {
                        // Example: a preferred width of 20 with a horizontal margin of 4 takes 24
                        // pixels off the right side.
                        int width = dropDownButton.GetPreferredSize(Size.Empty).Width + dropDownButton.Margin.Horizontal;
                        ShapeHelper.DeflateRight(ref rectangle, width);
                    }
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref rectangle, this.Padding);
                    }
                }
            }
            return rectangle;
        }

        private void InitializeComponent()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            this.EnsureMessageRouter();
        }

        /// <summary>
        /// Places the button at the right edge inside the border, at the full inner height.
        /// Example: a 120x24 control with a border of 1 gives inner bounds (1,1,118,22) with Right
        /// 119. A button width of 16 and a right margin of 2 then give x = 119-16-2 = 101, and the
        /// bounds (101,1,16,22).
        /// </summary>
        private void LayoutChildRenderers()
        {
            var dropDownButton = this.DropDownButton;
            if (dropDownButton == null)
                return;
            Rectangle bounds = ShapeHelper.Deflate(new Rectangle(Point.Empty, this.Size), this.CurrentBorderThickness);
            int width = dropDownButton.GetPreferredSize(Size.Empty).Width;
            dropDownButton.Bounds = new Rectangle(bounds.Right - width - dropDownButton.Margin.Right, bounds.Y, width, bounds.Height);
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            this.Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            this.Style.OnBorderThicknessChanged(value);
        }

        protected virtual void OnCharacterCasingChanged(CharacterCasing value)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Raises CharacterCasingChanged; called only from the setter after the field has changed.
        /// </summary>
        protected virtual void OnCharacterCasingChanged()
        {
            EventHandler characterCasingChanged = this._CharacterCasingChanged;
            if (characterCasingChanged == null)
                return;
            characterCasingChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears the flag and deselects the glyph before the base raises CloseUp, so handlers
        /// already see the closed state.
        /// </summary>
        protected override void OnCloseUp(EventArgs eventargs)
        {
            this._IsDroppedDown = false;
            if (this._DropDownButton != null)
                this._DropDownButton.IsSelected = false;
            base.OnCloseUp(eventargs);
        }

        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> customPaint = this.CustomPaint;
            if (customPaint == null)
                return;
            customPaint(this, e);
        }

        /// <summary>
        /// Does nothing when an earlier handler has already marked the paint as handled; OnPaint
        /// relies on this after CustomPaint.
        /// </summary>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> paintBackground = this.CustomPaintBackground;
            if (e.Handled || paintBackground == null)
                return;
            paintBackground(this, e);
        }

        protected virtual void OnDisplayFocusChanged()
        {
            this.Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// Selects the glyph and sets the flag before the base raises DropDown, whether the
        /// calendar was opened by the glyph or by the native control.
        /// </summary>
        protected override void OnDropDown(EventArgs eventargs)
        {
            if (this._DropDownButton != null)
                this._DropDownButton.IsSelected = true;
            this._IsDroppedDown = true;
            base.OnDropDown(eventargs);
        }

        /// <summary>
        /// Chooses by the tracked flag rather than by the glyph's own toggled selection; OnDropDown
        /// and OnCloseUp then bring the selection into line.
        /// </summary>
        private void OnDropDownButtonClick(object sender, EventArgs e)
        {
            if (this._IsDroppedDown)
                this.CloseDropDown();
            else
                this.OpenDropDown();
        }

        /// <summary>
        /// Forwards a default change to the style only while no override is flagged on
        /// _BorderThickness.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (this._BorderThickness.ValueOverrided)
                return;
            this.OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// The same rule as for the border: a new default padding raises PaddingChanged only while
        /// no override is flagged.
        /// </summary>
        protected virtual void OnMetroPaddingChanged()
        {
            if (this._Padding.ValueOverrided)
                return;
            this.OnPaddingChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Only the left button sets or clears the Press state, so other buttons leave the pressed
        /// look untouched.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                this.SetControlStates(MetroControlStates.Press, true);
            base.OnMouseDown(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            this.SetControlStates(MetroControlStates.Hover, true);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.SetControlStates(MetroControlStates.Hover, false);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                this.SetControlStates(MetroControlStates.Press, false);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// CustomPaint may take over the whole paint. Otherwise CustomPaintBackground may take the
        /// background, and the renderer draws everything else, including the background unless a
        /// handler marked it handled.
        /// </summary>
        protected sealed override void OnPaint(PaintEventArgs e)
        {
            using (MetroPaintEventArgs metroPaintEventArgs = new MetroPaintEventArgs(e))
            {
                this.OnCustomPaint(metroPaintEventArgs);
                if (!metroPaintEventArgs.Handled)
                {
                    this.OnCustomPaintBackground(metroPaintEventArgs);
                    this.Render(e.Graphics, !metroPaintEventArgs.Handled);
                    // Marked handled before the arguments are disposed, at the end of the using
                    // block.
                    metroPaintEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// The same pattern for the background alone: a custom handler first, then the renderer if
        /// the handler did not mark it handled.
        /// </summary>
        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            using (MetroPaintEventArgs metroPaintEventArgs = new MetroPaintEventArgs(pevent))
            {
                this.OnCustomPaintBackground(metroPaintEventArgs);
                if (!metroPaintEventArgs.Handled)
                {
                    this.RenderBackground(pevent.Graphics);
                    metroPaintEventArgs.Handled = true;
                }
            }
        }

        protected virtual void OnTextAlignChanged()
        {
            EventHandler textAlignChanged = this._TextAlignChanged;
            if (textAlignChanged == null)
                return;
            textAlignChanged(this, EventArgs.Empty);
        }

        protected virtual void OnTextAlignChanged(HorizontalAlignment value)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Repaints after the base raises ValueChanged, because the renderer draws the value text
        /// itself.
        /// </summary>
        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            this.Invalidate();
        }

        /// <summary>
        /// Watermark text, font and color all funnel into the same style notification.
        /// </summary>
        protected virtual void OnWatermarkChanged()
        {
            this.Style.OnWatermarkPropertyChanged();
        }

        protected virtual void OnWatermarkFontChanged()
        {
            this.Style.OnWatermarkPropertyChanged();
        }

        protected virtual void OnWatermarkForeColorChanged()
        {
            this.Style.OnWatermarkPropertyChanged();
        }

        /// <summary>
        /// Does nothing without a handle, like CloseDropDown.
        /// </summary>
        private void OpenDropDown()
        {
            if (!this.IsHandleCreated)
                return;
            Win32.DateTime_OpenMonthCal(this.Handle);
        }

        protected void Render(Graphics graphics, Boolean renderBackground)
        {
            this.Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics)
        {
            this.Renderer.RenderBackground(this, graphics);
        }

        protected virtual void SetControlStates(MetroControlStates value, Boolean add)
        {
            this.Style.SetControlStates(value, add);
        }

        /// <summary>
        /// Every message goes through the router while it exists; after Dispose clears the field,
        /// messages go straight to the base.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (this._MessageRouter != null)
                this._MessageRouter.RouteMessage(ref m);
            else
                base.WndProc(ref m);
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Exchange clears the field before disposal, so WndProc stops routing at once; a
                // null router is simply skipped by using.
                using (Interlocked.Exchange(ref this._MessageRouter, null))
                {
                }
                // The Click handler is detached in try and the button disposed in finally, so the
                // button is disposed even if detaching throws.
                MetroGlyphComponent glyphComponent = Interlocked.Exchange(ref this._DropDownButton, null);
                try
                {
                    if (glyphComponent != null)
                        glyphComponent.Click -= OnDropDownButtonClick;
                }
                finally
                {
                    if (glyphComponent != null)
                        glyphComponent.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // When the control is disabled while the calendar is open, it posts a message to the
            // month calendar window returned by DateTime_GetMonthCal. It then records the Disabled
            // state for the style.
            if (!this.Enabled && this._IsDroppedDown)
                Win32.PostMessage(Win32.DateTime_GetMonthCal(this.Handle), 0x0100U, (IntPtr)0x1B, IntPtr.Zero);
            this.SetControlStates(MetroControlStates.Disabled, !this.Enabled);
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Tracks the native month-calendar window while it is open. DTN_DROPDOWN, reflected as
        /// OCM_NOTIFY, finds and wraps the window. DTN_CLOSEUP and Dispose release the wrapper.
        /// </summary>
        private class GetMonthCalendar : MessageNotifierBase, IDisposable
        {
            private const int OCM_NOTIFY = 0x204E;
            private const int DTN_DROPDOWN = -754;
            private const int DTN_CLOSEUP = -753;

            /// <summary>
            /// Set on drop-down; cleared and disposed on close-up or Dispose through
            /// Interlocked.Exchange.
            /// </summary>
            private NativeWindowEx _MonthCal;

            public GetMonthCalendar()
                : base(new int[] { OCM_NOTIFY })
            {
            }

            public void Dispose()
            {
                using (Interlocked.Exchange(ref this._MonthCal, null))
                {
                }
            }

            private void DtnCloseUp(ref Message m)
            {
                using (Interlocked.Exchange(ref this._MonthCal, null))
                {
                }
            }

            private void DtnDropdown(ref Message m)
            {
                IntPtr result;
                // If no matching window is found, the field keeps its previous value.
                if (TryFindMonthCalendar(m.HWnd, out result))
                    this._MonthCal = new NativeWindowEx(result);
            }

            protected override void Notify(ref Message m)
            {
                if (m.Msg != OCM_NOTIFY)
                    return;
                this.OcmNotify(ref m);
            }

            private void OcmNotify(ref Message m)
            {
                // The notification header arrives in LParam; only its code is used to tell
                // drop-down from close-up.
                var nmhdr = (NMHDR)m.GetLParam(typeof(NMHDR));
                if (nmhdr.code == DTN_DROPDOWN)
                    this.DtnDropdown(ref m);
                else
                {
                    if (nmhdr.code != DTN_CLOSEUP)
                        return;
                    this.DtnCloseUp(ref m);
                }
            }

            /// <summary>
            /// Enumerates top-level windows and stops at the first one whose owner equals the
            /// lparam passed to EnumWindows (the result of GetTopWindow on the picker handle) and
            /// whose class is SysMonthCal32. Returning false from the callback ends the enumeration
            /// at that match. The method returns false when no window matches and the handle stays
            /// zero.
            /// </summary>
            private static Boolean TryFindMonthCalendar(IntPtr hWnd, out IntPtr result)
            {
                IntPtr monthCalendarHandle = IntPtr.Zero;
                Win32.EnumWindows(delegate(IntPtr hwnd, IntPtr lparam)
                {
                    IntPtr window;
                    bool matched = Win32.TryGetWindow(hwnd, GW.OWNER, out window) && window == lparam && Win32.GetClassName(hwnd) == "SysMonthCal32";
                    if (matched)
                    {
                        monthCalendarHandle = hwnd;
                    }
                    return !matched;
                }, Win32.GetTopWindow(hWnd));
                result = monthCalendarHandle;
                return result != IntPtr.Zero;
            }
        }

        /// <summary>
        /// Answers each WM_ERASEBKGND by synchronously sending WM.PAINT to the same window with the
        /// same wParam and lParam.
        /// </summary>
        private class DateTimePickerForcePaintBackGround : MessageNotifierBase
        {
            private const int WM_ERASEBKGND = 0x0014;

            public DateTimePickerForcePaintBackGround()
                : base(new int[] { WM_ERASEBKGND })
            {
            }

            protected override void Notify(ref Message m)
            {
                if (m.Msg != WM_ERASEBKGND)
                    return;
                Win32.SendMessage(m.HWnd, WM.PAINT, m.WParam, m.LParam);
            }
        }

        /// <summary>
        /// Its PreFilterMessage reports true only for WM_NCCALCSIZE; every other message gets
        /// false.
        /// </summary>
        private class EliminateNcAreaFilter : MessageFilterBase
        {
            private const int WM_NCCALCSIZE = 0x0083;

            public EliminateNcAreaFilter()
                : base(new int[] { WM_NCCALCSIZE })
            {
            }

            protected override Boolean PreFilterMessage(ref Message m)
            {
                Boolean result = false;
                if (m.Msg == WM_NCCALCSIZE)
                    result = true;
                return result;
            }
        }
    }
}
