using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using System.Runtime.CompilerServices;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Controls.VectorGraphics;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    ///     Provides a Metro-skinnable version of <see cref="CheckBox" />.
    /// </summary>
    [ToolboxBitmap(typeof(CheckBox))]
    [MetroStyleName("CheckBox")]
    internal class MetroCheckBox : CheckBox, IMetroCheckBox, IMetroCheckable, IMetroButtonBase, IMetroControl, IMetroTextImageRelation, IMetroImage, IMetroText, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged, IMetroRenderedText
    {
        #region Fields

        private BorderColors _BorderColor;
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private IMetroCheckIndicator _CheckIndicator;
        private EventHandler _CurrentTextAlignChanged;
        private MetroValueOrDefaultSlim<Size> _DefaultImageSize;
        private bool _DisplayFocus;
        private MessageRouter _MessageRouter;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private MetroStyle _Style;
        private VectorGraphic _VectorGraphic;
        private EventHandler<MetroPaintEventArgs> MetroCustomPaint;
        private EventHandler<MetroPaintEventArgs> MetroCustomPaintBackground;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the check-indicator provider of this control.
        /// </summary>
        internal IMetroCheckIndicator CheckIndicator
        {
            // The indicator is created on first access. Once the control is disposed,
            // `EnsureNotDisposed` runs before the null check, so every access goes through it.
            get { EnsureCheckIndicator(); return _CheckIndicator; }
        }

        /// <summary>
        ///     Gets a value denoting the current border thickness, in pixels, of the control.
        /// </summary>
        private Padding CurrentBorderThickness
        {
            // Borders are computed from `BorderThickness` here, which returns the override or the
            // default.
            get { return BorderThickness; }
        }

        /// <summary>
        ///     Gets a size used in determining the upper-left corner coordinates of the client rectangle.
        /// </summary>        
        protected sealed override Padding DefaultPadding { get { return _Padding.DefaultValue; } }

        /// <summary>
        /// Gets a <see cref="MessageRouter"/> instance that can be used to relay control messages.
        /// </summary>
        internal virtual MessageRouter MessageRouter
        {
            get { EnsureMessageRouter(); return _MessageRouter; }
        }

        /// <summary>
        ///     Gets or sets the default <see cref="Size"/> of the image used by the checkbox.
        /// </summary>
        public Size MetroDefaultImageSize
        {
            get { return _DefaultImageSize.DefaultValue; }
            set
            {
                // This is the default slot for the image size. A change is reported only if no
                // override hides it (see `OnMetroDefaultImageSizeChanged`).
                if (_DefaultImageSize.DefaultValue != value)
                {
                    _DefaultImageSize.DefaultValue = value;
                    OnMetroDefaultImageSizeChanged(value);
                }
            }
        }

        /// <summary>
        ///     Gets the renderer for this control.
        /// </summary>
        private IMetroRenderer Renderer
        {
            // All instances share one renderer, so it must not hold per-control state.
            // `GetPreferredSize` calls the same default instance directly.
            get { return MetroCheckBoxRenderer.Default; }
        }

        /// <summary>
        /// Gets the style provider of this control.
        /// </summary>
        private MetroStyle Style
        {
            get { EnsureStyle(); return _Style; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="MetroCheckBox"/> class.
        /// </summary>
        public MetroCheckBox()
        {
            // The constructor creates the router right away, so messages go through it from the
            // start.
            InitializeComponent();
        }

        #endregion Constructors

        #region Events

        /// <summary>
        ///     Occurs when the <see cref="TextAlign"/> property value changes.
        /// </summary>
        public new event EventHandler TextAlignChanged
        {
            add
            {
                // The add and remove accessors use a lock-free retry loop. Each pass combines the
                // handler with the snapshot `i`, and `CompareExchange` stores the result only if
                // the field still holds `i`. If another thread changed the field in the meantime,
                // `h` gets the newer list and the loop runs again, so no concurrent subscription
                // is lost.
                EventHandler h = _CurrentTextAlignChanged;
                EventHandler i;
                do
                {
                    i = h;
                    EventHandler j = (EventHandler)Delegate.Combine(i, value);
                    h = Interlocked.CompareExchange(ref _CurrentTextAlignChanged, j, i);
                } while (h != i);
            }
            remove
            {
                // This mirrors the add accessor but uses `Delegate.Remove`. Removing a handler
                // that was never added leaves the list unchanged, so the exchange succeeds on the
                // first pass.
                EventHandler h = _CurrentTextAlignChanged;
                EventHandler i;
                do
                {
                    i = h;
                    EventHandler j = (EventHandler)Delegate.Remove(i, value);
                    h = Interlocked.CompareExchange(ref _CurrentTextAlignChanged, j, i);
                } while (h != i);
            }
        }

        #endregion Events

        #region Methods

        private void EnsureCheckIndicator()
        {
            this.EnsureNotDisposed();
            if (_CheckIndicator == null)
            {
                // A new indicator is not created while the control is disposing. Otherwise an
                // object could be built that `Dispose` has already passed over.
                this.EnsureNotDisposing();
                _CheckIndicator = new MetroCheckIndicator<IMetroCheckBox>(this);
            }
        }

        /// <summary>
        ///     Ensures <see cref="_MessageRouter" /> is initialized.
        /// </summary>
        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            if (_MessageRouter == null)
            {
                // The router is not created during disposal, for the same reason as the indicator.
                this.EnsureNotDisposing();
                // The router is given `base.WndProc` and not this class's override. Messages that
                // reach the end of the route therefore get the standard `CheckBox` handling
                // instead of re-entering `WndProc` here, which would recurse without end.
                _MessageRouter = new MessageRouter(new WndProcDelegate(base.WndProc));
            }
        }

        /// <summary>
        /// Ensures <see cref="_Style"/> is initialized.
        /// </summary>
        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (_Style == null)
            {
                // Unlike the router and indicator, the style provider has no disposing check
                // before it is created.
                _Style = new MetroStyle(this);
            }
        }

        /// <summary>
        /// Gets a specified portion of the bounds of this control.
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            // The rectangle starts at the origin, so the result is in client coordinates and does
            // not depend on `Location`. Each portion past `Bounds` removes one more layer, in this
            // order: border, then check indicator, then padding.
            Rectangle shape = new Rectangle(Point.Empty, Size);

            // Exclude BorderThickness
            if (portion > MetroBoundsPortion.None)
            {
                // For example, a 100×20 control with a border of 1 on each side deflates to 98×18
                // at (1,1) before the indicator and padding are taken out.
                ShapeHelper.Deflate(ref shape, CurrentBorderThickness);

                if (portion > MetroBoundsPortion.Border)
                {
                    // Exclude CheckIndicator
                    IMetroCheckIndicator indicator = CheckIndicator;
                    if (indicator != null)
                    {
                        // The indicator's size plus its margin are cut from the side given by its
                        // alignment, leaving the area for text and image.
                        ShapeHelper.ExcludeAlign(ref shape, indicator.Size, indicator.Margin, indicator.Alignment);
                    }

                    // Padding is removed last, so it is measured inside the space left after the
                    // indicator, not from the border.
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        // Exclude Padding
                        ShapeHelper.Deflate(ref shape, Padding);
                    }
                }
            }

            return shape;
        }

        /// <summary>
        ///     Gets the default <see cref="Size"/> of the image used by the control.
        /// </summary>
        public Size DefaultImageSize
        {
            // `Style.Ensure()` runs before `Value` is read, so the read happens after the style
            // provider is ready. The result is the override if one was set, otherwise the default.
            get { Style.Ensure(); return _DefaultImageSize.Value; }
            set
            {
                // `OverridingValue()` is called before the comparison, so it runs even when the
                // assigned value equals the current one.
                _DefaultImageSize.OverridingValue();
                if (_DefaultImageSize.OverrideValue != value)
                {
                    _DefaultImageSize.OverrideValue = value;
                    OnDefaultImageSizeChanged(value);
                }
            }
        }

        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            set
            {
                // Equality goes through the shared comparer for `BorderColors`, and assigning an
                // equal value raises no notification.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
                {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value specifying the current border thickness on each side of the control.
        /// </summary>
        public Padding BorderThickness
        {
            get { return _BorderThickness.Value; }
            set
            {
                _BorderThickness.OverridingValue();
                // As with `DefaultImageSize`, assigning through this property goes to the override
                // slot. Later changes to `MetroBorderThickness` then no longer raise a change
                // notification.
                if (_BorderThickness.OverrideValue != value)
                {
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged(value);
                }
            }
        }

        bool IMetroComponent.Focused { get { return Focused; } }

        /// <summary>
        ///     Gets or sets a value specifying the current border thickness on each side of the control.
        /// </summary>
        public Padding MetroBorderThickness
        {
            get { return _BorderThickness.DefaultValue; }
            set
            {
                // Only the default slot changes here. `BorderThickness` still returns an override
                // if one has been set.
                if (_BorderThickness.DefaultValue != value)
                {
                    _BorderThickness.DefaultValue = value;
                    OnMetroBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value for specifying the minimum space between the control's border and its internal contents.
        /// </summary>
        public Padding MetroPadding
        {
            get { return _Padding.DefaultValue; }
            set
            {
                // This updates the default padding, which `DefaultPadding` also returns.
                if (_Padding.DefaultValue != value)
                {
                    _Padding.DefaultValue = value;
                    OnMetroPaddingChanged();
                }
            }
        }

        /// <summary>
        /// Returns the parent container control of this control.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent { get { return Parent as IMetroComponent; } }

        /// <summary>
        /// Gets a value indicating the <see cref="Internal.MetroStyle"/> provider for this control.
        /// </summary>
        MetroStyle IMetroComponent.Style { get { EnsureStyle(); return Style; } }

        /// <summary>
        /// Gets or sets a value indicating whether the control and all its child controls are displayed.
        /// </summary>
        bool IMetroComponent.Visible { get { return Visible; } set { Visible = value; } }

        /// <summary>
        /// Gets a specified portion of the bounds of this control.
        /// </summary>
        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return GetBounds(portion);
        }

        /// <summary>
        ///     Returns the height and width of the checkbox as a Size object.
        /// </summary>
        /// <param name="proposedSize">The custom-sized area for a control.</param>
        /// <returns>
        ///     An ordered pair of type <see cref="Size" /> representing the width and height of the checkbox in pixels.
        /// </returns>
        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            // The preferred size comes from the renderer and not from the `CheckBox` layout. The
            // sealed override keeps subclasses from bypassing it.
            return MetroCheckBoxRenderer.Default.GetPreferredSize(this, proposedSize);
        }

        /// <summary>
        ///     Refreshes the rendering of the control.
        /// </summary>
        /// <param name="r">
        ///     A <see cref="Rectangle" /> that represents the region to invalidate.
        /// </param>
        void IMetroComponent.Invalidate(Rectangle r)
        {
            base.Invalidate(r);
        }

        /// <summary>
        ///     Refreshes the rendering of the control.
        /// </summary>
        void IMetroComponent.Invalidate()
        {
            base.Invalidate();
        }

        /// <summary>
        ///     Renders the control.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> to render on.</param>
        /// <param name="renderBackground">Whether the background is rendered as well.</param>
        void IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            Render(graphics, renderBackground);
        }

        /// <summary>
        ///     Renders the background of the control.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> to render on.</param>
        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            RenderBackground(graphics);
        }

        /// <summary>
        ///     Occurs when the control need paint.
        /// </summary>
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint
        {
            add
            {
                // This is the same compare-and-swap retry loop as `TextAlignChanged`, so
                // subscribers from several threads cannot overwrite each other.
                EventHandler<MetroPaintEventArgs> h = MetroCustomPaint;
                EventHandler<MetroPaintEventArgs> i;
                do
                {
                    i = h;
                    EventHandler<MetroPaintEventArgs> j = (EventHandler<MetroPaintEventArgs>)
                                                          Delegate.Combine(i, value);
                    h = Interlocked.CompareExchange(ref MetroCustomPaint, j, i);
                } while (h != i);
            }
            remove
            {
                // The removal retries until the field still matches the snapshot it was computed
                // from.
                EventHandler<MetroPaintEventArgs> h = MetroCustomPaint;
                EventHandler<MetroPaintEventArgs> i;
                do
                {
                    i = h;
                    EventHandler<MetroPaintEventArgs> j = (EventHandler<MetroPaintEventArgs>)
                                                          Delegate.Remove(i, value);
                    h = Interlocked.CompareExchange(ref MetroCustomPaint, j, i);
                } while (h != i);
            }
        }

        /// <summary>
        ///     Occurs when the control need paint background.
        /// </summary>
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground
        {
            add
            {
                // This is the same lock-free subscription pattern, applied to the background paint
                // hook.
                EventHandler<MetroPaintEventArgs> h = MetroCustomPaintBackground;
                EventHandler<MetroPaintEventArgs> i;
                do
                {
                    i = h;
                    EventHandler<MetroPaintEventArgs> j = (EventHandler<MetroPaintEventArgs>)
                                                          Delegate.Combine(i, value);
                    h = Interlocked.CompareExchange(ref MetroCustomPaintBackground, j, i);
                } while (h != i);
            }
            remove
            {
                // The removal loops until no other thread has replaced the handler list between
                // the read and the exchange.
                EventHandler<MetroPaintEventArgs> h = MetroCustomPaintBackground;
                EventHandler<MetroPaintEventArgs> i;
                do
                {
                    i = h;
                    EventHandler<MetroPaintEventArgs> j = (EventHandler<MetroPaintEventArgs>)
                                                          Delegate.Remove(i, value);
                    h = Interlocked.CompareExchange(ref MetroCustomPaintBackground, j, i);
                } while (h != i);
            }
        }

        /// <summary>
        /// Gets a <see cref="MessageRouter"/> instance that can be used to relay control messages.
        /// </summary>
        MessageRouter IMetroControl.MessageRouter
        {
            get { return MessageRouter; }
        }

        /// <summary>
        /// Gets the image that is displayed on a control.
        /// </summary>
        Image IMetroImage.CurrentImage { get { return VectorGraphicHelper.GetCurrentImage(Image, _VectorGraphic, ImageList, ImageIndex, ImageKey, DefaultImageSize); } }

        public VectorGraphic VectorGraphic
        {
            get { return _VectorGraphic; }
            set
            {
                // Reference equality is used, so assigning the same graphic instance again does
                // nothing, while an equal but distinct instance still counts as a change.
                if (!ReferenceEquals(_VectorGraphic, value))
                {
                    _VectorGraphic = value;
                    OnVectorGraphicChanged();
                }
            }
        }

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            // The check indicator is the only child renderer. The empty sequence covers a null
            // indicator.
            get { IMetroCheckIndicator i = CheckIndicator; return i != null ? new[] { i } : Enumerable.Empty<IMetroComponent>(); }
        }

        /// <summary>
        /// Gets the background color of the control.
        /// </summary>
        Color IMetroRendered.CurrentBackColor { get { return BackColor; } }

        BorderColors IMetroRendered.CurrentBorderColor { get { return BorderColor; } }

        /// <summary>
        /// Gets a value denoting the border thickness of the control.
        /// </summary>
        Padding IMetroRendered.CurrentBorderThickness { get { return CurrentBorderThickness; } }

        /// <summary>
        /// Gets the current foreground color of the control.
        /// </summary>
        Color IMetroRendered.CurrentForeColor { get { return ForeColor; } }

        public bool DisplayFocus
        {
            get { return _DisplayFocus; }
            set
            {
                // The style is notified only on an actual change.
                if (_DisplayFocus != value)
                {
                    _DisplayFocus = value;
                    OnDisplayFocusChanged();
                }
            }
        }


        /// <summary>
        /// Gets the current font of the control.
        /// </summary>
        Font IMetroRenderedText.CurrentFont { get { return Font; } }

        /// <summary>
        /// Called when the relayed theme changes.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Only objects that already exist are notified. A theme change never forces the style
            // or router to be created.
            if (_Style != null) _Style.InvalidateTheme();
            if (_MessageRouter != null) _MessageRouter.OnRelayThemeChanged();
        }

        /// <summary>
        ///     Sets up the control.
        /// </summary>
        private void InitializeComponent()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            EnsureMessageRouter();
        }

        /// <summary>
        ///     Called when the border color changes.
        /// </summary>
        /// <param name="value">The new value of <see cref="IMetroRendered.CurrentBorderColor"/>.</param>
        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            Style.OnBorderColorChanged(value);
        }

        /// <summary>
        ///     Called when the border thickness changes.
        /// </summary>
        /// <param name="value">The new value of <see cref="CurrentBorderThickness"/>.</param>
        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }

        /// <summary>
        ///     Raises the <see cref="CustomPaint"/> event.
        /// </summary>
        /// <param name="e">
        ///     A <see cref="MetroPaintEventArgs" /> that contains the event data.
        /// </param>
        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            // The same local-copy pattern is used for the `CustomPaint` handlers.
            EventHandler<MetroPaintEventArgs> handle = MetroCustomPaint;
            if (handle != null) handle(this, e);
        }

        /// <summary>
        ///     Raises the <see cref="CustomPaintBackground" /> event.
        /// </summary>
        /// <param name="e">
        ///     A <see cref="MetroPaintEventArgs" /> that contains the event data.
        /// </param>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> handle = MetroCustomPaintBackground;
            // The handlers are skipped when the args are already handled. This is what makes a
            // handled `CustomPaint` also suppress the background hook in `OnPaint`.
            if (!e.Handled && handle != null) handle(this, e);
        }

        /// <summary>
        /// Called when the default image size changes.
        /// </summary>
        protected virtual void OnDefaultImageSizeChanged(Size value)
        {
        }

        /// <summary>
        ///     Called when <see cref="DisplayFocus" /> changes.
        /// </summary>
        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }

        /// <summary>
        ///     Raises the <see cref="Button.EnabledChanged" /> event.
        /// </summary>
        /// <param name="e">
        ///     An <see cref="EventArgs" /> that contains the event data.
        /// </param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The base handler runs first, then the `Disabled` state is set to mirror `!Enabled`.
            SetControlStates(MetroControlStates.Disabled, !Enabled);
        }

        /// <summary>
        /// Called when <see cref="MetroBorderThickness"/> changes.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // A change to the default is reported as an effective thickness change only while no
            // override is in effect. Otherwise the visible value has not changed.
            if (!_BorderThickness.ValueOverrided)
            {
                OnBorderThicknessChanged(value);
            }
        }

        /// <summary>
        /// Called when <see cref="MetroDefaultImageSize"/> changes.
        /// </summary>
        protected virtual void OnMetroDefaultImageSizeChanged(Size value)
        {
            // The default image size change is suppressed while an override hides it.
            if (!_DefaultImageSize.ValueOverrided)
            {
                OnDefaultImageSizeChanged(value);
            }
        }

        /// <summary>
        /// Called when <see cref="MetroPadding" /> changes.
        /// </summary>
        protected virtual void OnMetroPaddingChanged()
        {
            // `OnPaddingChanged` runs only if the padding has not been overridden, because only
            // then does the new default take effect.
            if (!_Padding.ValueOverrided)
            {
                OnPaddingChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        ///     Raises the <see cref="Button.MouseDown" /> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button drives the `Press` state. The state is set before the base
            // handler so that handlers of `MouseDown` already see it.
            if (e.Button == MouseButtons.Left)
            {
                SetControlStates(MetroControlStates.Press, true);
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        ///     Raises the <see cref="Button.MouseEnter" /> event.
        /// </summary>
        /// <param name="e">
        ///     An <see cref="EventArgs" /> that contains the event data.
        /// </param>
        protected override void OnMouseEnter(EventArgs e)
        {
            // `Hover` is set before the base handler raises `MouseEnter`, and cleared the same way
            // on leave.
            SetControlStates(MetroControlStates.Hover, true);
            base.OnMouseEnter(e);
        }

        /// <summary>
        ///     Raises the <see cref="Button.MouseLeave" /> event.
        /// </summary>
        /// <param name="e">
        ///     An <see cref="EventArgs" /> that contains the event data.
        /// </param>
        protected override void OnMouseLeave(EventArgs e)
        {
            SetControlStates(MetroControlStates.Hover, false);
            base.OnMouseLeave(e);
        }

        /// <summary>
        ///     Raises the <see cref="Button.MouseUp" /> event.
        /// </summary>
        /// <param name="e">
        ///     A <see cref="MouseEventArgs" /> that contains the event data.
        /// </param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The `Press` state is cleared only on left-button release, matching
                // `OnMouseDown`, so other buttons cannot end a left-button press.
                SetControlStates(MetroControlStates.Press, false);
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        ///     Raises the <see cref="Control.Paint" /> event.
        /// </summary>
        /// <param name="e">
        ///     A <see cref="PaintEventArgs" /> that contains the event data.
        /// </param>
        protected sealed override void OnPaint(PaintEventArgs e)
        {
            // Painting order matters here. The `CustomPaint` hook runs first; if it sets
            // `Handled`, neither the background hook nor the renderer runs.
            using (MetroPaintEventArgs arg = new MetroPaintEventArgs(e))
            {
                OnCustomPaint(arg);

                if (!arg.Handled)
                {
                    // The background hook is offered the same args object. If it marks them
                    // handled, `Render` is told not to draw the background, so the custom
                    // background is kept.
                    OnCustomPaintBackground(arg);
                    Render(e.Graphics, !arg.Handled);
                    // `Handled` is set after rendering so that anything inspecting the args
                    // afterwards sees that painting is complete.
                    arg.Handled = true;
                }
            }
        }

        /// <summary>
        ///     Paints the background of the control.
        /// </summary>
        /// <param name="pevent">
        ///     A <see cref="PaintEventArgs" /> that contains the event data.
        /// </param>
        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            // The background hook runs before the renderer; if it handles the args, the renderer's
            // background is not drawn at all.
            using (MetroPaintEventArgs arg = new MetroPaintEventArgs(pevent))
            {
                OnCustomPaintBackground(arg);

                if (!arg.Handled)
                {
                    RenderBackground(pevent.Graphics);
                    arg.Handled = true;
                }
            }
        }

        /// <summary>
        ///     Raises the <see cref="TextAlignChanged" /> event.
        /// </summary>
        protected virtual void OnTextAlignChanged()
        {
            // `handle` takes a local copy so that an unsubscribe on another thread between the
            // null test and the call cannot cause a null invocation.
            EventHandler handle = _CurrentTextAlignChanged;
            if (handle != null) handle(this, EventArgs.Empty);
        }

        protected virtual void OnVectorGraphicChanged()
        {
        }

        /// <summary>
        ///     Renders <see cref="MetroCheckBox"/>.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> to render on.</param>
        /// <param name="renderBackground">Whether the background is rendered as well.</param>
        protected void Render(Graphics graphics, bool renderBackground)
        {
            // Drawing is delegated to the shared renderer, which reads this control's state
            // through its interfaces.
            Renderer.Render(this, graphics, renderBackground);
        }

        /// <summary>
        ///     Renders the background of <see cref="MetroCheckBox"/>.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> to render on.</param>
        protected void RenderBackground(Graphics graphics)
        {
            Renderer.RenderBackground(this, graphics);
        }

        /// <summary>
        ///     Sets the specified <see cref="MetroControlStates" />.
        /// </summary>
        protected virtual void SetControlStates(MetroControlStates value, bool add)
        {
            // The style holds the hover, press and disabled flags, and `add` sets or clears the
            // given state.
            Style.SetControlStates(value, add);
        }

        /// <summary>
        ///     Routes a message to the window procedure.
        /// </summary>
        /// <param name="m">
        ///     A <see cref="Message" /> object. The msg member of the structure contains the Windows
        ///     message to process.
        /// </param>
        protected override void WndProc(ref Message m)
        {
            // Until the router exists, and again after `Dispose` has cleared it, messages go
            // straight to the base window procedure.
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
        ///     Releases the unmanaged resources and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     If <c>true</c>, releases both managed and unmanaged resources. If <c>false</c>, releases only
        ///     unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // `Interlocked.Exchange` detaches the router before it is disposed, so `WndProc`
                // sees null and falls back to the base procedure. `using` on a null result does
                // nothing, so a second `Dispose` is harmless.
                using (Interlocked.Exchange(ref _MessageRouter, null)) { }
                // The check indicator is detached and disposed the same way. A later access to
                // `CheckIndicator` goes through `EnsureNotDisposed` before it could recreate the
                // indicator.
                using (Interlocked.Exchange(ref _CheckIndicator, null)) { }
            }
            base.Dispose(disposing);
        }

        Appearance IMetroCheckBox.Appearance { get { return base.Appearance; } set { base.Appearance = value; } }

        bool IMetroCheckBox.AutoCheck { get { return base.AutoCheck; } set { base.AutoCheck = value; } }

        CheckState IMetroCheckBox.CheckState { get { return base.CheckState; } set { base.CheckState = value; } }

        bool IMetroCheckBox.ThreeState { get { return base.ThreeState; } set { base.ThreeState = value; } }

        bool IMetroCheckable.Checked { get { return base.Checked; } set { base.Checked = value; } }

        bool IMetroButtonBase.AutoEllipsis { get { return base.AutoEllipsis; } set { base.AutoEllipsis = value; } }

        int IMetroButtonBase.ImageIndex { get { return base.ImageIndex; } set { base.ImageIndex = value; } }

        string IMetroButtonBase.ImageKey { get { return base.ImageKey; } set { base.ImageKey = value; } }

        ImageList IMetroButtonBase.ImageList { get { return base.ImageList; } set { base.ImageList = value; } }

        bool IMetroButtonBase.UseMnemonic { get { return base.UseMnemonic; } set { base.UseMnemonic = value; } }

        bool IMetroControl.CanFocus { get { return base.CanFocus; } }

        bool IMetroControl.CanSelect { get { return base.CanSelect; } }

        bool IMetroControl.Capture { get { return base.Capture; } }

        bool IMetroControl.CausesValidation { get { return base.CausesValidation; } set { base.CausesValidation = value; } }

        Rectangle IMetroControl.ClientRectangle { get { return base.ClientRectangle; } }

        Size IMetroControl.ClientSize { get { return base.ClientSize; } set { base.ClientSize = value; } }

        IContainer IMetroControl.Container { get { return base.Container; } }

        bool IMetroControl.ContainsFocus { get { return base.ContainsFocus; } }

        ControlCollection IMetroControl.Controls { get { return base.Controls; } }

        bool IMetroControl.Created { get { return base.Created; } }

        bool IMetroControl.Disposing { get { return base.Disposing; } }

        bool IMetroControl.HasChildren { get { return base.HasChildren; } }

        bool IMetroControl.IsHandleCreated { get { return base.IsHandleCreated; } }

        string IMetroControl.Name { get { return base.Name; } set { base.Name = value; } }

        Control IMetroControl.Parent { get { return base.Parent; } set { base.Parent = value; } }

        Size IMetroControl.PreferredSize { get { return base.PreferredSize; } }

        Region IMetroControl.Region { get { return base.Region; } set { base.Region = value; } }

        int IMetroControl.TabIndex { get { return base.TabIndex; } set { base.TabIndex = value; } }

        bool IMetroControl.TabStop { get { return base.TabStop; } set { base.TabStop = value; } }

        object IMetroControl.Tag { get { return base.Tag; } set { base.Tag = value; } }

        bool IMetroControl.UseWaitCursor { get { return base.UseWaitCursor; } set { base.UseWaitCursor = value; } }

        TextImageRelation IMetroTextImageRelation.TextImageRelation { get { return base.TextImageRelation; } set { base.TextImageRelation = value; } }

        event EventHandler IMetroComponent.VisibleChanged { add { base.VisibleChanged += value; } remove { base.VisibleChanged -= value; } }

        Image IMetroImage.Image { get { return base.Image; } set { base.Image = value; } }

        ContentAlignment IMetroImage.ImageAlign { get { return base.ImageAlign; } set { base.ImageAlign = value; } }

        bool IMetroComponent.Enabled { get { return base.Enabled; } set { base.Enabled = value; } }

        bool IMetroComponent.IsDisposed { get { return base.IsDisposed; } }

        Padding IMetroComponent.Margin { get { return base.Margin; } set { base.Margin = value; } }

        Padding IMetroComponent.Padding { get { return base.Padding; } set { base.Padding = value; } }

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

        int IMetroPosition.Bottom { get { return base.Bottom; } }

        Rectangle IMetroPosition.Bounds { get { return base.Bounds; } set { base.Bounds = value; } }

        int IMetroPosition.Height { get { return base.Height; } set { base.Height = value; } }

        int IMetroPosition.Left { get { return base.Left; } set { base.Left = value; } }

        Point IMetroPosition.Location { get { return base.Location; } set { base.Location = value; } }

        int IMetroPosition.Right { get { return base.Right; } }

        Size IMetroPosition.Size { get { return base.Size; } set { base.Size = value; } }

        int IMetroPosition.Top { get { return base.Top; } set { base.Top = value; } }

        int IMetroPosition.Width { get { return base.Width; } set { base.Width = value; } }

        #endregion Methods
    }
}
