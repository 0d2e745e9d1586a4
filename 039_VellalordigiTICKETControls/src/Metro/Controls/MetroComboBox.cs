/*
 * Draws a WinForms combo box with a Metro renderer instead of native drawing, and keeps the native
 * child windows lined up with that drawing. The constructor makes the control owner-drawn and
 * builds a MessageRouter around base.WndProc. From then on WndProc passes each message through the
 * router, whose handlers are a background-colour notifier, a paint filter, a preferred-height
 * notifier and the drop-down button glyph. Painting runs the CustomPaint and CustomPaintBackground
 * events first and then MetroComboBoxRenderer.Default, which reads state through the IMetro*
 * interfaces. A lazily built MetroStyle receives every appearance change. Border thickness and
 * padding each keep a theme default slot and an override slot. Nested filters hook the native edit
 * and list children when they are created, centre the edit box and open the list upward when it
 * would run past the bottom.
 */
using System.Native;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Native;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
    using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

    [ToolboxBitmap(typeof(ComboBox))]
    [MetroStyleName("ComboBox")]
    internal class MetroComboBox : ComboBox, IMetroComboBox, IRelayThemeChanged
    {
        /// <summary>
        /// Passed to Style whenever it changes, and handed to the renderer as CurrentBorderColor.
        /// </summary>
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds both the theme default, written through MetroBorderThickness, and the user
        /// override, written through BorderThickness. BorderThickness reads back its Value.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private CharacterCasing _CharacterCasing;
        private bool _DisplayFocus;
        /// <summary>
        /// Built lazily by EnsureDropDownButton. It is also registered as a message handler in the
        /// router, and Dispose unhooks and disposes it.
        /// </summary>
        private MetroGlyphComponent _DropDownButton;
        /// <summary>
        /// Created in InitializeComponent. While it is non-null, WndProc sends every message
        /// through it instead of calling base.WndProc directly.
        /// </summary>
        private MessageRouter _MessageRouter;
        /// <summary>
        /// Only its default slot is written in this class, through MetroPadding. DefaultPadding
        /// reads the same slot back.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;
        /// <summary>
        /// Created on first use by EnsureStyle. OnRelayThemeChanged invalidates it only if it
        /// already exists.
        /// </summary>
        private MetroStyle _Style;
        private string _Watermark;
        private Font _WatermarkFont;
        private Color _WatermarkForeColor;
        /// <summary>
        /// MiddleLeft matches the DefaultValue attribute on TextAlign, so the designer treats the
        /// initial value as the default.
        /// </summary>
        private ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;

        public MetroComboBox()
        {
            // All setup lives in InitializeComponent. That includes building the message router,
            // so WndProc routes messages from the start.
            InitializeComponent();
        }

        [DefaultValue(typeof(ComboBoxStyle), "DropDown")]
        [Category("Metro Appearance")]
        [Browsable(true)]
        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            set
            {
                // The comparer check means that assigning equal colours again does not notify
                // Style.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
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
                // Runs on every assignment, before the comparison, so it runs even when the new
                // value equals the stored override.
                _BorderThickness.OverridingValue();
                // Compares against the stored override, not against the getter's Value. The change
                // handler therefore fires only when the override itself changes.
                if (_BorderThickness.OverrideValue != value)
                {
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged(value);
                }
            }
        }

        bool IMetroComponent.Focused
        {
            // Returns the overridden Focused, which is ContainsFocus. It is true when this control
            // or any child window, such as the native edit box, holds focus.
            get { return Focused; }
        }

        public Padding MetroBorderThickness
        {
            // Reads and writes the default slot of the pair. A change reaches Style, through
            // OnMetroBorderThicknessChanged, only while no override is set.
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
            // DefaultPadding returns this same slot. A change raises PaddingChanged, through
            // OnMetroPaddingChanged, only while the padding is not overridden.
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
            // Null when the parent is not a Metro component.
            get { return Parent as IMetroComponent; }
        }

        MetroStyle IMetroComponent.Style
        {
            get
            {
                // Forces the style to be created, so callers going through the interface never get
                // a null style.
                EnsureStyle();
                return Style;
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return GetBounds(portion);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0", Justification = "Generated code.")]
        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            // The renderer computes the size entirely. SetBoundsCore uses the result to fix the
            // height when AutoSize is on.
            return Renderer.GetPreferredSize(this, proposedSize);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0", Justification = "Generated code.")]
        void IMetroComponent.Invalidate()
        {
            base.Invalidate();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0", Justification = "Generated code.")]
        void IMetroComponent.Invalidate(Rectangle r)
        {
            base.Invalidate(r);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0", Justification = "Generated code.")]
        void IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            Render(graphics, renderBackground);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0", Justification = "Generated code.")]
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

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                // Places the button against the current size before handing it out, so the
                // renderer draws it at the right edge even after a resize.
                LayoutChildRenderers();
                // Each read returns a new one-element array; the drop-down button is the only
                // child renderer.
                return new IMetroComponent[] {DropDownButton};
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
            // Goes through the private CurrentBorderThickness, which layout and GetBounds use as
            // well.
            get { return CurrentBorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get { return ForeColor; }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
        }

        public bool DisplayFocus
        {
            get { return _DisplayFocus; }
            set
            {
                if (_DisplayFocus != value)
                {
                    _DisplayFocus = value;
                    // Only forwards the change to Style, which decides how focus is shown.
                    OnDisplayFocusChanged();
                }
            }
        }

        Font IMetroRenderedText.CurrentFont
        {
            get { return Font; }
        }

        IList IMetroSearchableListControl.Items
        {
            // Exposes the ComboBox item collection as a non-generic IList for the searchable-list
            // contract.
            get { return Items; }
        }

        [DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
        public ContentAlignment TextAlign
        {
            get { return _TextAlign; }
            set
            {
                if (_TextAlign != value)
                {
                    _TextAlign = value;
                    // Only raises TextAlignChanged; this class does no relayout or invalidation
                    // here.
                    OnTextAlignChanged();
                }
            }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Metro Appearance")]
        [DefaultValue("")]
        public string Watermark
        {
            get { return _Watermark; }
            set
            {
                // String inequality here compares values ordinally, so assigning an equal string
                // raises nothing.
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
                // The comparer decides equality, and fonts it judges equal cause no Style
                // notification.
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
            get { return _WatermarkForeColor; }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(_WatermarkForeColor, value))
                {
                    _WatermarkForeColor = value;
                    OnWatermarkForeColorChanged();
                }
            }
        }

        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Both null checks avoid creating the style or the router just to tell them the theme
            // changed.
            if (_Style != null)
            {
                _Style.InvalidateTheme();
            }
            if (_MessageRouter != null)
            {
                _MessageRouter.OnRelayThemeChanged();
            }
        }

        private Padding CurrentBorderThickness
        {
            get
            {
                // The single place that picks the effective thickness. GetBounds and
                // LayoutChildRenderers both read it, so changing it moves the button and the
                // content area together.
                return BorderThickness;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected sealed override Padding DefaultPadding
        {
            // Sealed, and read from the theme default slot, so the Control base uses the theme
            // padding as its default.
            get { return _Padding.DefaultValue; }
        }

        [DefaultValue(typeof(DrawMode), "OwnerDrawFixed")]
        [Browsable(false)]
        public new DrawMode DrawMode
        {
            get { return base.DrawMode; }
            // Assignments are discarded. This keeps the OwnerDrawFixed mode set in
            // InitializeComponent, which OnDrawItem relies on.
            set { }
        }

        private MetroGlyphComponent DropDownButton
        {
            get
            {
                // Builds the button on first access.
                EnsureDropDownButton();
                return _DropDownButton;
            }
        }

        public override bool Focused
        {
            // Widened to ContainsFocus so that focus visuals stay on while the native edit child
            // holds the keyboard focus.
            get { return ContainsFocus; }
        }

        internal virtual MessageRouter MessageRouter
        {
            get
            {
                // Builds the router on first access if it is missing.
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }
        internal virtual IMetroRenderer Renderer
        {
            get
            {
                // Every instance shares the same default renderer; a subclass can override this
                // property to use another one.
                return MetroComboBoxRenderer.Default;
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

        private void EnsureDropDownButton()
        {
            // The disposed check runs on every access, while the disposing check runs only when a
            // new button would be created.
            this.EnsureNotDisposed();
            if (_DropDownButton == null)
            {
                this.EnsureNotDisposing();
                // Created with this control as its owner. Clicking toggles its selected state,
                // which OnDropDown and OnDropDownClosed also set so the glyph follows the list.
                var dropDownButton = new MetroGlyphComponent("*.DropDownButton", this)
                {
                    Glyph = GlyphType.DownArrow,
                    ClickBehavior = ClickBehaviorType.ToggleIsSelected
                };
                // Shares the control's status set and copies the current Enabled state, because
                // OnEnabledChanged only updates a button that already exists.
                dropDownButton.Style.Statuses = Style.Statuses;
                dropDownButton.SetControlStates(MetroControlStates.Disabled, !Enabled);
                _DropDownButton = dropDownButton;
                // Dispose removes this handler before it disposes the button.
                dropDownButton.Click += OnDropDownButtonClick;
            }
        }

        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            if (_MessageRouter == null)
            {
                this.EnsureNotDisposing();
                // The router wraps base.WndProc, so routed messages can still reach the ComboBox
                // default processing. Reading DropDownButton in the initializer creates the
                // button, and through it the style, while the constructor runs.
                _MessageRouter = new MessageRouter(base.WndProc)
                {
                    new ComboBoxForcePaintBackground(),
                    new ComboBoxRenderOnPaintFilter(),
                    new ForcePreferredHeightNotify(),
                    DropDownButton,
                };
            }
        }

        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (_Style == null)
            {
                // Binds the style to this control on its first use.
                _Style = new MetroStyle(this);
            }
        }

        private Rectangle GetBounds(MetroBoundsPortion portion)
        {
            // Uses the window rectangle's size once a handle exists, and Size before that. The
            // origin is zero, so every portion is relative to the control's own corner.
            var bounds = new Rectangle(Point.Empty, IsHandleCreated ? Win32.GetWindowRect(Handle).Size : this.Size);
            switch (portion)
            {
                // Any portion not listed below gets the whole, undeflated rectangle.
                default:
                    return bounds;
                case MetroBoundsPortion.Border:
                    // Border removes only the border thickness on each side.
                    ShapeHelper.Deflate(ref bounds, CurrentBorderThickness);
                    break;
                case MetroBoundsPortion.Padding:
                    ShapeHelper.Deflate(ref bounds, CurrentBorderThickness);
                    var button = DropDownButton;
                    if (button != null)
                    {
                        // Padding and Content both leave out the button width plus its horizontal
                        // margin. Content also removes Padding; Border removes only the border
                        // thickness.
                        var width = button.GetPreferredSize(Size.Empty).Width + button.Margin.Horizontal;
                        ShapeHelper.DeflateRight(ref bounds, width);
                    }
                    break;
                case MetroBoundsPortion.Content:
                    ShapeHelper.Deflate(ref bounds, CurrentBorderThickness);
                    button = DropDownButton;
                    if (button != null)
                    {
                        var width = button.GetPreferredSize(Size.Empty).Width + button.Margin.Horizontal;
                        ShapeHelper.DeflateRight(ref bounds, width);
                    }
                    // Padding is applied last, inside the area already trimmed for the border and
                    // the button. UpdateEditBoxFilter centres the native edit child in this
                    // Content rectangle.
                    ShapeHelper.Deflate(ref bounds, Padding);
                    break;
            }
            return bounds;
        }

        #region Initialization

        private void InitializeComponent()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint |
                        ControlStyles.OptimizedDoubleBuffer |
                        ControlStyles.SupportsTransparentBackColor |
                        ControlStyles.FixedHeight |
                        ControlStyles.ResizeRedraw,
                        true);
            base.DrawMode = DrawMode.OwnerDrawFixed;
            base.FlatStyle = FlatStyle.Flat;
            EnsureMessageRouter();
        }

        #endregion

        #region Positioning

        private void LayoutChildRenderers()
        {
            var button = DropDownButton;
            if (button != null)
            {
                // Example: if the deflated area is (1,1,98,28), the preferred width is 16 and the
                // right margin is 2, then the button gets x = 99 - 16 - 2 = 81 and the bounds
                // (81,1,16,28).
                var bounds = ShapeHelper.Deflate(new Rectangle(Point.Empty, Size), CurrentBorderThickness);
                var width = button.GetPreferredSize(Size.Empty).Width;
                button.Bounds = new Rectangle(bounds.Right - width - button.Margin.Right, bounds.Y, width, bounds.Height);
            }
        }

        #endregion

        #region Painting

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            // Border changes go only to Style; this class does not redraw here.
            Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }

        #endregion

        #region CharacterCasing

        [DefaultValue(typeof(CharacterCasing), "Upper")]
        public CharacterCasing CharacterCasing
        {
            get { return _CharacterCasing; }
            set
            {
                if (_CharacterCasing != value)
                {
                    _CharacterCasing = value;
                    // Only raises CharacterCasingChanged. Any casing of the shown text is left to
                    // code that reads the property.
                    OnCharacterCasingChanged();
                }
            }
        }

        protected virtual void OnCharacterCasingChanged(CharacterCasing value)
        {
            Invalidate();
        }

        public event EventHandler CharacterCasingChanged;

        protected virtual void OnCharacterCasingChanged()
        {
            // The handler is copied to a local, so an unsubscribe between the null check and the
            // call cannot cause a null invocation.
            var handler = CharacterCasingChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region CustomPaint events

        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            var handler = CustomPaint;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> handler = CustomPaintBackground;
            // Subscribers are skipped once an earlier handler has set Handled. OnPaint relies on
            // this to pass on whether the background still needs rendering.
            if (!e.Handled && handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region DisplayFocus

        protected virtual void OnDisplayFocusChanged()
        {
            // Focus display is decided inside Style.
            Style.OnDisplayFocusChanged();
        }

        #endregion

        #region DrawItem

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0", Justification = "Checked by the framework.")]
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Graphics graphics = e.Graphics;
            // The state is restored in finally, so transforms or clipping left by the item
            // renderer do not leak into later drawing with the same Graphics.
            GraphicsState state = graphics.Save();
            try
            {
                // Each item is wrapped in a MetroListItem built from the event args and disposed
                // straight after it is rendered.
                using (var item = new MetroListItem(this, e))
                {
                    RenderingHelper.RenderComponent(e.Graphics, item, e.Bounds, true);
                }
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        #endregion

        protected override void OnDropDown(EventArgs e)
        {
            // Reads the field rather than the property, so opening the list never creates the
            // button. The selected flag keeps the glyph in step however the list was opened.
            if (_DropDownButton != null)
            {
                _DropDownButton.IsSelected = true;
            }
            base.OnDropDown(e);
        }

        private void OnDropDownButtonClick(object sender, EventArgs e)
        {
            // Takes focus first, then toggles DroppedDown, so a second click on the button closes
            // the list again.
            Focus();
            DroppedDown = !DroppedDown;
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            if (_DropDownButton != null)
            {
                _DropDownButton.IsSelected = false;
            }
            base.OnDropDownClosed(e);
        }

        protected override void OnDropDownStyleChanged(EventArgs e)
        {
            // Only DropDownList is accepted. DropDown and Simple are switched to it, and that
            // assignment raises this handler again, reaching the DropDownList case. Base handling
            // therefore runs once, with the final style. Values outside the enum throw.
            switch (DropDownStyle)
            {
                case ComboBoxStyle.DropDown:
                case ComboBoxStyle.Simple:
                    DropDownStyle = ComboBoxStyle.DropDownList;
                    break;
                case ComboBoxStyle.DropDownList:
                    base.OnDropDownStyleChanged(e);
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The button is updated only if it already exists; EnsureDropDownButton copies the
            // state when it creates the button.
            SetControlStates(MetroControlStates.Disabled, !Enabled);
            if (_DropDownButton != null)
            {
                _DropDownButton.SetControlStates(MetroControlStates.Disabled, !Enabled);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0", Justification = "Checked by the framework.")]
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // Only real item indices are measured through MetroListItem; an index of -1 goes to
            // the base class.
            if (e.Index > -1)
            {
                Size size;
                using (var item = new MetroListItem(this, e))
                {
                    // The item's unconstrained preferred size becomes both the height and the
                    // width of the entry.
                    size = item.GetPreferredSize(Size.Empty);
                }
                e.ItemHeight = size.Height;
                e.ItemWidth = size.Width;
            }
            else
            {
                base.OnMeasureItem(e);
            }
        }

        #region MetroBorderThickness

        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // An explicit BorderThickness override takes precedence, so theme changes then notify
            // nothing.
            if (!_BorderThickness.ValueOverrided)
            {
                OnBorderThicknessChanged(value);
            }
        }

        #endregion

        #region MetroPadding

        protected virtual void OnMetroPaddingChanged()
        {
            // Follows the same rule for padding: PaddingChanged is raised only while the theme
            // value is in effect.
            if (!_Padding.ValueOverrided)
            {
                OnPaddingChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region MouseEvent

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button sets the pressed state, and OnMouseUp clears it for the same
            // button.
            if (e.Button == MouseButtons.Left)
            {
                SetControlStates(MetroControlStates.Press, true);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Hover is set on enter and cleared on leave, before the base events are raised.
            SetControlStates(MetroControlStates.Hover, true);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            SetControlStates(MetroControlStates.Hover, false);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                SetControlStates(MetroControlStates.Press, false);
            }
            base.OnMouseUp(e);
        }

        #endregion

        #region Paint

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0", Justification = "Generated code.")]
        protected sealed override void OnPaint(PaintEventArgs e)
        {
            // CustomPaint runs first, and if it handles the paint, nothing else draws. Otherwise
            // CustomPaintBackground runs, and Render gets renderBackground = false when a
            // background handler has already set Handled.
            using (var args = new MetroPaintEventArgs(e))
            {
                OnCustomPaint(args);
                if (!args.Handled)
                {
                    OnCustomPaintBackground(args);
                    Render(e.Graphics, !args.Handled);
                    args.Handled = true;
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0", Justification = "Generated code.")]
        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            // A CustomPaintBackground handler that sets Handled replaces the renderer's background
            // drawing entirely.
            using (var args = new MetroPaintEventArgs(pevent))
            {
                OnCustomPaintBackground(args);
                if (!args.Handled)
                {
                    RenderBackground(pevent.Graphics);
                    args.Handled = true;
                }
            }
        }

        #endregion

        public event EventHandler TextAlignChanged;

        protected virtual void OnTextAlignChanged()
        {
            var handler = TextAlignChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #region Watermark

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

        #endregion

        protected void Render(Graphics graphics, bool renderBackground)
        {
            // Both helpers pass this control to the renderer, which reads the control's state
            // through the IMetro* interfaces.
            Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics)
        {
            Renderer.RenderBackground(this, graphics);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "5", Justification = "Generated code.")]
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (AutoSize)
            {
                // With AutoSize on, the requested height is replaced by the renderer's preferred
                // height for the requested width, so layout cannot set any other height.
                height = GetPreferredSize(new Size(width, height)).Height;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected virtual void SetControlStates(MetroControlStates value, bool add)
        {
            // Hover, press and disabled flags all live in Style, which the renderer reads.
            Style.SetControlStates(value, add);
        }

        protected override void WndProc(ref Message m)
        {
            // Falls back to base.WndProc when there is no router, for example after Dispose has
            // cleared the field.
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
                // Exchange takes the router and nulls the field in one step, and the using block
                // disposes it. Later messages then go straight to base.WndProc.
                using (Interlocked.Exchange(ref _MessageRouter, null))
                {
                }
                // The button is taken out of its field the same way. Unhooking happens inside try,
                // so the button is still disposed if removing the handler throws.
                var dropDownButton = Interlocked.Exchange(ref _DropDownButton, null);
                try
                {
                    if (dropDownButton != null)
                    {
                        dropDownButton.Click -= OnDropDownButtonClick;
                    }
                }
                finally
                {
                    if (dropDownButton != null) dropDownButton.Dispose();
                }
            }
            // Base disposal comes last, so handle-destruction messages arrive after the router has
            // been cleared.
            base.Dispose(disposing);
        }

        #region MetroComboBox.ComboBoxForcePaintBackground
        /// <summary>
        /// Answers WM_CTLCOLORSTATIC for the combo window, so that native static drawing uses the
        /// control's BackColor.
        /// </summary>
        private class ComboBoxForcePaintBackground : MessageNotifierBase
        {
            /// <summary>
            /// A static field shared by every instance. Each handled message deletes the previously
            /// stored brush before creating a new one.
            /// </summary>
            private static IntPtr _BrushIntPtr;

            public ComboBoxForcePaintBackground()
                : base(new[] {Msg.WM_CTLCOLORSTATIC})
            { }

            protected override void Notify(ref Message m)
            {
                switch (m.Msg)
                {
                    case Msg.WM_CTLCOLORSTATIC:
                        WmCtlColorStatic(ref m);
                        break;
                    default:
                        return;
                }
            }

            private void WmCtlColorStatic(ref Message m)
            {
                IMetroComboBox target;
                // Acts only when the window maps to a Metro combo box; otherwise the message
                // result is left as it was.
                if (MetroComponent.TryGetFromHandle(m.HWnd, out target))
                {
                    if (_BrushIntPtr != IntPtr.Zero)
                    {
                        Win32.DeleteObject(_BrushIntPtr);
                    }
                    // WParam carries the device context of the static child. Its background colour
                    // is set to BackColor, and the returned brush fills the rest.
                    Win32.SetBkColor(m.WParam, target.BackColor);
                    _BrushIntPtr = Win32.CreateSolidBrushPtr(target.BackColor);
                    m.Result = _BrushIntPtr;
                }
            }
        }
        #endregion

        #region MetroComboBox.ComboBoxRenderOnPaintFilter
        /// <summary>
        /// Intercepts the combo window's paint messages so that they are drawn through
        /// WmPaintHandler, with optional double buffering. It caches the native combo style, and on
        /// WM_PARENTNOTIFY it attaches filters to the native edit and list child windows.
        /// </summary>
        private class ComboBoxRenderOnPaintFilter : MessageFilterNotifierBase, IDisposable
        {
            private const string EDIT_CONTROL_CLASS_NAME = "Edit";
            private const string LIST_CONTROL_CLASS_NAME = "ComboLBox";

            /// <summary>
            /// WM_CREATE and WM_DESTROY are compared with the low word of WM_PARENTNOTIFY's wParam,
            /// which names the child event.
            /// </summary>
            private const int WM_CREATE = 0x0001;
            private const int WM_DESTROY = 0x0002;
            private const int WM_STYLECHANGED = 0x007D;
            /// <summary>
            /// The reflected form of WM_DRAWITEM that WinForms hands to owner-drawn controls.
            /// SendDrawMainDropDownListItem sends it to trigger OnDrawItem.
            /// </summary>
            private const int WM_REFLECT_DRAWITEM = 0x202B;

            /// <summary>
            /// These wrappers are created when native children report creation. They are disposed
            /// when a child reports destruction or when the filter is disposed.
            /// </summary>
            private NativeEditControl _EditControl;
            private NativeComboBoxDropDownList _ListControl;
            private ComboBoxStyle _Style;
            /// <summary>
            /// False until the style is first queried. WM_STYLECHANGED refreshes the cached value.
            /// </summary>
            private bool _StyleKnown;

            public ComboBoxRenderOnPaintFilter()
                : base(new[]
                {
                    WM_STYLECHANGED,
                    Msg.WM_PAINT,
                    Msg.WM_ERASEBKGND,
                    Msg.WM_PRINT,
                    Msg.WM_PRINTCLIENT,
                    Msg.WM_PARENTNOTIFY,
                    WM_REFLECT_DRAWITEM
                })
            {
                // WmPaintHandler paints double-buffered unless this is turned off.
                DoubleBuffered = true;
            }

            public bool DoubleBuffered { get; set; }

            [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Correct.")]
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private ComboBoxStyle GetStyle(IntPtr hWnd)
            {
                if (!_StyleKnown)
                {
                    // The native style is queried lazily, on the first paint, if no
                    // WM_STYLECHANGED has arrived before it.
                    UpdateStyle(hWnd);
                }
                return _Style;
            }

            protected override void Notify(ref Message m)
            {
                switch (m.Msg)
                {
                    case Msg.WM_PARENTNOTIFY:
                        WmParentNoify(ref m);
                        break;
                    default:
                        return;
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
                Justification = "Checked by the framework.")]
            protected override bool PreFilterMessage(ref Message m)
            {
                bool handled = false;
                // Off Windows (Mono) the messages carry no user32 device context: the control paints itself.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    return handled;

                switch (m.Msg)
                {
                    case WM_STYLECHANGED:
                        UpdateStyle(m.HWnd);
                        break;
                    case Msg.WM_PAINT:
                        // Paints through WmPaintHandler first. The style switch then adds only the
                        // extra drawing for DropDownList, and Simple is rejected.
                        handled = WmPaintHandler.WmPaint(ref m, DoubleBuffered);
                        switch (GetStyle(m.HWnd))
                        {
                            case ComboBoxStyle.Simple:
                                throw new NotSupportedException();
                            case ComboBoxStyle.DropDown:
                                break;
                            case ComboBoxStyle.DropDownList:
                                {
                                    // Only when the combo window itself has focus and the list is
                                    // closed is the selected item redrawn as the focused edit
                                    // portion.
                                    if (Win32.GetFocus() == m.HWnd)
                                    {
                                        if (!Win32.ComboBox_GetDroppedState(m.HWnd))
                                        {
                                            int selectedIndex = Win32.ComboBox_GetCurSel(m.HWnd);
                                            SendDrawMainDropDownListItem(m.HWnd, selectedIndex);
                                        }
                                    }
                                }
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    case Msg.WM_ERASEBKGND:
                        handled = WmPaintHandler.WmEraseBkGrnd(ref m);
                        break;
                    case Msg.WM_PRINT:
                        handled = WmPaintHandler.WmPrint(ref m, DoubleBuffered);
                        break;
                    case Msg.WM_PRINTCLIENT:
                        handled = WmPaintHandler.WmPrintClient(ref m, DoubleBuffered);
                        break;
                    default:
                        break;
                }

                return handled;
            }

            private void UpdateStyle(IntPtr hWnd)
            {
                // Asks the native window for its style and marks the cache as known.
                _Style = Win32.ComboBox_GetComboBoxStyle(hWnd);
                _StyleKnown = true;
            }

            private void WmParentNoify(ref Message m)
            {
                // For child create and destroy events, the high word of wParam is the child's
                // identifier, and GetDlgItem resolves it to the child window.
                var hControlWnd = Win32.GetDlgItem(m.HWnd, (int)Win32.HIWORD(m.WParam));
                if (hControlWnd != IntPtr.Zero)
                {
                    switch (Win32.LOWORD((uint)(int)m.WParam))
                    {
                        case WM_CREATE:
                            // Edit is the native text box child and ComboLBox is the native
                            // drop-down list window.
                            switch (Win32.GetClassName(hControlWnd))
                            {
                                case EDIT_CONTROL_CLASS_NAME:
                                    // The edit filter repositions the edit box inside the Content
                                    // bounds.
                                    _EditControl = new NativeEditControl(hControlWnd);
                                    _EditControl.MessageRouter.Add(new UpdateEditBoxFilter());
                                    break;
                                case LIST_CONTROL_CLASS_NAME:
                                    // The list wrapper and its filter get the combo handle, so
                                    // that the filter can measure against the combo window.
                                    _ListControl = new NativeComboBoxDropDownList(hControlWnd, m.HWnd);
                                    _ListControl.MessageRouter.Add(new UpdateDropDownListFilter(m.HWnd));
                                    break;
                            }
                            break;
                        case WM_DESTROY:
                            // Destruction of any child releases both wrappers; Exchange nulls each
                            // field before the using block disposes the old value.
                            using (Interlocked.Exchange(ref _EditControl, null))
                            {
                            }
                            using (Interlocked.Exchange(ref _ListControl, null))
                            {
                            }
                            break;
                    }
                }
            }

            ~ComboBoxRenderOnPaintFilter()
            {
                // Passes false, so the finalizer releases nothing: the wrappers are disposed only
                // on the explicit Dispose path.
                Dispose(false);
            }

            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    using (Interlocked.Exchange(ref _EditControl, null))
                    {
                    }
                    using (Interlocked.Exchange(ref _ListControl, null))
                    {
                    }
                }
            }

            /// <summary>
            /// Builds a DRAWITEMSTRUCT for the edit portion and sends it as a reflected WM_DRAWITEM
            /// to the combo window. OnDrawItem then paints the selected item with the selected,
            /// focus and edit states.
            /// </summary>
            private static void SendDrawMainDropDownListItem(IntPtr hWnd, int selectedIndex)
            {
                // The device context is released when the using block ends, after SendMessage
                // returns.
                using (var hDc = Win32.GetDC(hWnd))
                {
                    var combobox = Win32.ComboBox_GetInfo(hWnd);
                    var structDrawItem = new DRAWITEMSTRUCT
                    {
                        CtlType = ODT.COMBOBOX,
                        CtlID = Win32.IntPtrToInt32(hWnd),
                        itemID = selectedIndex,
                        itemAction = ODA.DRAWENTIRE,
                        itemState = ODS.SELECTED | ODS.FOCUS | ODS.COMBOBOXEDIT,
                        hwndItem = hWnd,
                        hDC = hDc.DangerousGetHandle(),
                        rcItem = combobox.Item,
                        itemData = selectedIndex > -1 ? Win32.ComboBox_GetItemData(hWnd, selectedIndex) : new IntPtr(-1)
                    };
                    Win32.SendMessage(hWnd, (uint)WM_REFLECT_DRAWITEM, hWnd, ref structDrawItem);
                }
            }

            private class UpdateDropDownListFilter : MessageNotifierBase
            {
                public UpdateDropDownListFilter(IntPtr hComboBoxWnd)
                    : base(new[] { Msg.WM_WINDOWPOSCHANGING })
                {
                    _HComboBoxWnd = hComboBoxWnd;
                }

                protected override void Notify(ref Message m)
                {
                    switch (m.Msg)
                    {
                        case Msg.WM_WINDOWPOSCHANGING:
                            WmWindowPosChanging(ref m);
                            break;
                        default:
                            return;
                    }
                }

                private void WmWindowPosChanging(ref Message m)
                {
                    var info = (WINDOWPOS)m.GetLParam(typeof(WINDOWPOS));
                    // Acts only when the move is not suppressed, that is when the list's position
                    // can change.
                    if ((info.flags & SWP.NOMOVE) == 0)
                    {
                        var comboBoxRect = Win32.GetWindowRect(_HComboBoxWnd);
                        var listHwnd = Win32.GetTopWindow(_HComboBoxWnd, false);
                        var substituteHwndRect = Win32.GetWindowRect(listHwnd);
                        // If the list would end below the bottom of the reference window, its y is
                        // set so the list ends at the combo's top and opens upward. Example: a
                        // combo bottom of 700, a list height of 200 and a limit of 800 give 900 >
                        // 800, so y becomes the combo top minus 200.
                        if (comboBoxRect.Bottom + info.cy > substituteHwndRect.Bottom)
                        {
                            info.y = comboBoxRect.Top - info.cy;
                        }
                        // Writes the struct back to lParam, so that the window manager uses the
                        // adjusted position.
                        Marshal.StructureToPtr(info, m.LParam, false);
                    }
                }

                private readonly IntPtr _HComboBoxWnd;
            }

            /// <summary>
            /// Holds the native edit child at the Content bounds of its owning MetroComboBox,
            /// vertically centred, whenever Windows tries to move or size it.
            /// </summary>
            private class UpdateEditBoxFilter : MessageFilterBase
            {
                public UpdateEditBoxFilter()
                    : base(new[] { Msg.WM_WINDOWPOSCHANGING })
                { }

                protected override bool PreFilterMessage(ref Message m)
                {
                    var handled = false;
                    switch (m.Msg)
                    {
                        case Msg.WM_WINDOWPOSCHANGING:
                            handled = WmWindowPosChanging(ref m);
                            break;
                    }
                    return handled;
                }

                private bool TryGetTargetBounds(IntPtr hWnd, out Rectangle result)
                {
                    MetroComboBox owner;
                    if (TryGetComboBox(hWnd, out owner))
                    {
                        var bounds = owner.GetBounds(MetroBoundsPortion.Content);
                        var size = Win32.GetWindowRect(hWnd).Size;
                        // Keeps the edit box's own height and centres it. Example: content
                        // (3,3,74,24) with an edit height of 16 gives y = 3 + (24 - 16) / 2 = 7,
                        // so the result is (3,7,74,16). An odd difference is rounded down.
                        result = new Rectangle(bounds.X, bounds.Y + (bounds.Height - size.Height) / 2, bounds.Width, size.Height);
                    }
                    else
                    {
                        result = Rectangle.Empty;
                    }
                    // An empty rectangle counts as failure, and the message is then left
                    // untouched.
                    return !result.IsEmpty;
                }

                private bool WmWindowPosChanging(ref Message m)
                {
                    bool handled = false;
                    Rectangle bounds;
                    if (TryGetTargetBounds(m.HWnd, out bounds))
                    {
                        var info = (WINDOWPOS)m.GetLParam(typeof(WINDOWPOS));
                        if (bounds.X != info.x ||
                            bounds.Y != info.y)
                        {
                            // Clears NOMOVE so that the forced coordinates apply even when the
                            // caller asked to keep the position; NOSIZE is cleared below for the
                            // same reason.
                            info.flags &= ~SWP.NOMOVE;
                            info.x = bounds.X;
                            info.y = bounds.Y;
                        }

                        if (bounds.Width != info.cx ||
                            bounds.Height != info.cy)
                        {
                            info.flags &= ~SWP.NOSIZE;
                            info.cx = bounds.Width;
                            info.cy = bounds.Height;
                        }
                        // The message is marked handled with a zero result after the adjusted
                        // struct is written back.
                        m.Result = IntPtr.Zero;
                        Marshal.StructureToPtr(info, m.LParam, false);
                        handled = true;
                    }
                    return handled;
                }

                private static bool TryGetComboBox(IntPtr hWndChild, out MetroComboBox result)
                {
                    // The edit box's parent window is the combo window, which is looked up as a
                    // MetroComboBox.
                    return MetroComponent.TryGetFromHandle(Win32.GetParent(hWndChild), out result);
                }
            }
        }
        #endregion
    }
}
