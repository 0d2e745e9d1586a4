/*
 * Implements a themed WinForms tile button that draws itself through a shared tile renderer
 * instead of the stock Button painting. Appearance values come in two layers: theme defaults set
 * through the Metro* properties, and per-instance overrides set through the plain properties.
 * Changes to these values are forwarded to a lazily created MetroStyle. Mouse, keyboard, focus and
 * enable events become hover, press and disabled states on that style, and the selected state is
 * read from and written to the native button check state. Window messages pass through a
 * MessageRouter that is created in the constructor and dropped on disposal, and theme changes are
 * relayed to both the style and the router.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Controls.VectorGraphics;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [ToolboxBitmap(typeof(Button))]
    [MetroStyleName(@"Tile")]
    internal class MetroTile : Button,
                              IMetroTile,
                              IRelayThemeChanged
    {
        public MetroTile()
        {
            // Runs before any property is touched, so the message router already exists when
            // WndProc first sees a message from the new handle.
            InitializeComponent();
        }

        /// <summary>
        /// Raised only by OnTextAlignChanged, which nothing in this class calls itself.
        /// </summary>
        public event EventHandler TextAlignChanged;

        private BorderColors _BorderColor;
        /// <summary>
        /// Each MetroValueOrDefaultSlim pairs a theme-supplied DefaultValue (written by a Metro*
        /// property) with an OverrideValue (written by the public property). ValueOverrided is
        /// checked so that theme changes raise notifications only while no override has been set.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private MetroValueOrDefaultSlim<Size> _DefaultImageSize;
        private bool _DisplayFocus;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private Color _SelectedBackColor;
        private BorderColors _SelectedBorderColor;
        private Padding _SelectedBorderThickness;
        private Font _SelectedFont;
        private Color _SelectedForeColor;

        /// <summary>
        /// Gets or sets the active control.
        /// </summary>
        /// <value>The active control.</value>
        [Browsable(false)]
        public Control ActiveControl { get; set; }

        private Padding CurrentBorderThickness
        {
            // The selected look uses a separate thickness, so border space shrinks or grows as
            // IsSelected flips. For example, 1px normally and 3px when selected.
            get { return IsSelected ? SelectedBorderThickness : BorderThickness; }
        }

        private Font CurrentFont
        {
            // When no SelectedFont is set (null), a selected tile keeps the normal Font rather
            // than failing to measure or draw text.
            get { return IsSelected ? (SelectedFont ?? Font) : Font; }
        }

        protected sealed override Padding DefaultPadding
        {
            // The WinForms default padding reports the theme padding, so a Padding equal to the
            // theme value is treated as the default by the designer.
            get { return _Padding.DefaultValue; }
        }

        internal virtual MessageRouter MessageRouter
        {
            get
            {
                // Creates the router on first access if the constructor's creation was skipped, so
                // callers never receive null while the control is alive.
                EnsureMessageRouter();

                return _MessageRouter;
            }
        }

        public Size MetroDefaultImageSize
        {
            get { return _DefaultImageSize.DefaultValue; }
            set
            {
                if (_DefaultImageSize.DefaultValue != value)
                {
                    _DefaultImageSize.DefaultValue = value;

                    // Reaches OnDefaultImageSizeChanged only when no instance override exists,
                    // because OnMetroDefaultImageSizeChanged checks ValueOverrided first.
                    OnMetroDefaultImageSizeChanged(value);
                }
            }
        }

        private IMetroRenderer Renderer
        {
            // Every tile shares the single default tile renderer; per-instance differences come
            // only from the values this control exposes through its IMetroRendered members.
            get { return MetroTileRenderer.Default; }
        }

        private MetroStyle Style
        {
            get
            {
                // The style is built lazily on first use, so a tile that is never styled or
                // painted never allocates one.
                EnsureStyle();

                return _Style;
            }
        }

        /// <summary>
        /// Gets or sets the default size of the image.
        /// </summary>
        /// <value>The default size of the image.</value>
        public Size DefaultImageSize
        {
            get
            {
                // Gives the style a chance to bring theme values up to date before the value is
                // read, so a pending theme change is reflected here.
                Style.Ensure();
                return _DefaultImageSize.Value;
            }
            set
            {
                // Marks the value as overridden before comparing, so from the first assignment on,
                // theme changes to MetroDefaultImageSize no longer raise a notification. This
                // holds even when the assigned size equals the current one.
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
                // Uses the shared comparer instead of ==, so assigning an equal BorderColors does
                // not trigger a style update.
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
                // As with DefaultImageSize, any assignment pins the border thickness as an
                // override, so later MetroBorderThickness changes are stored but no longer notify.
                _BorderThickness.OverridingValue();
                if (_BorderThickness.OverrideValue != value)
                {
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged(value);
                }
            }
        }

        bool IMetroComponent.Focused { get { return Focused; } }

        public Padding MetroBorderThickness
        {
            get { return _BorderThickness.DefaultValue; }
            set
            {
                // Only the theme layer changes here, and OnMetroBorderThicknessChanged passes it
                // on only when BorderThickness has not been set explicitly.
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

                    // Raises the standard PaddingChanged path only while the padding layer has no
                    // override, mirroring the other Metro* setters.
                    OnMetroPaddingChanged();
                }
            }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            get { return Parent as IMetroComponent; }
        }

        MetroStyle IMetroComponent.Style
        {
            get
            {
                // The getter of Style calls EnsureStyle as well, so the interface and private
                // accessors return the same lazily created instance.
                EnsureStyle();

                return Style;
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return GetBounds(portion);
        }

        public override sealed Size GetPreferredSize(Size proposedSize)
        {
            // Preferred size is computed by the tile renderer from this control's current values,
            // replacing Button's text-and-image based sizing, and derived classes cannot change
            // it.
            return MetroTileRenderer.Default.GetPreferredSize(this, proposedSize);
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
        public event EventHandler<MetroPaintEventArgs> CustomPaint;

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        MessageRouter IMetroControl.MessageRouter
        {
            get { return MessageRouter; }
        }

        Image IMetroImage.CurrentImage
        {
            // Combines every image source of the button, including the vector graphic and image
            // list entry, with the effective default size. The helper decides which source wins.
            get { return VectorGraphicHelper.GetCurrentImage(Image, VectorGraphic, ImageList, ImageIndex, ImageKey, DefaultImageSize); }
        }

        public VectorGraphic VectorGraphic
        {
            get { return _VectorGraphic; }
            set
            {
                if (_VectorGraphic != value)
                {
                    _VectorGraphic = value;

                    // The hook is empty in this class, so changing the vector graphic does not
                    // repaint the tile by itself.
                    OnVectorGraphicChanged();
                }
            }
        }

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            // A tile draws no nested components, so the renderer gets an empty sequence instead of
            // null.
            get { return Enumerable.Empty<IMetroComponent>(); }
        }

        Color IMetroRendered.CurrentBackColor
        {
            get
            {
                // The selected colour is used only while the native check state is set; otherwise
                // the inherited BackColor applies.
                var result = IsSelected ? SelectedBackColor : BackColor;

                System.Diagnostics.Debug.Assert(!result.IsEmpty);

                // Debug builds stop at the assert. In other builds an unset colour is replaced by
                // magenta, so the renderer never receives Color.Empty and the missing value shows
                // up on screen.
                if (result.IsEmpty)
                { result = Color.Magenta; }

                return result;
            }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get
            {
                var result = IsSelected ? SelectedBorderColor : BorderColor;

                System.Diagnostics.Debug.Assert(!result.IsEmpty);
                // Same fallback as the back colour: an empty border set is replaced by an
                // all-magenta BorderColors.
                if (result.IsEmpty)
                { result = new BorderColors(Color.Magenta); }

                return result;
            }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            get { return CurrentBorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get
            {
                var result = IsSelected ? SelectedForeColor : ForeColor;

                System.Diagnostics.Debug.Assert(!result.IsEmpty);

                // An unset SelectedForeColor on a selected tile would otherwise hand an empty
                // colour to text drawing, so magenta is substituted here as well.
                if (result.IsEmpty)
                { result = Color.Magenta; }

                return result;
            }
        }

        public bool DisplayFocus
        {
            get { return _DisplayFocus; }
            set
            {
                if (_DisplayFocus != value)
                {
                    _DisplayFocus = value;

                    // Only the style is told; the focus cue itself is drawn by the renderer from
                    // the style state.
                    OnDisplayFocusChanged();
                }
            }
        }

        Font IMetroRenderedText.CurrentFont
        {
            get { return CurrentFont; }
        }

        public bool IsSelected
        {
            // Reading Handle makes WinForms create the window handle if it does not exist yet. A
            // null check state from the native call is reported as not selected.
            get { return Win32.Button_GetCheck(Handle).GetValueOrDefault(); }
            // Writes the native check state directly, so the selection lives in the window rather
            // than in a field and does not survive handle recreation unless set again.
            set { Win32.Button_SetCheck(Handle, value); }
        }

        public Color SelectedBackColor
        {
            get { return _SelectedBackColor; }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(_SelectedBackColor, value))
                {
                    _SelectedBackColor = value;

                    // The selected colours and font have no dedicated style hooks and share the
                    // generic property-changed notification.
                    OnSelectedBackColorChanged();
                }
            }
        }

        public BorderColors SelectedBorderColor
        {
            get { return _SelectedBorderColor; }
            set
            {
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_SelectedBorderColor, value))
                {
                    _SelectedBorderColor = value;

                    OnSelectedBorderColorChanged(value);
                }
            }
        }

        public Padding SelectedBorderThickness
        {
            get { return _SelectedBorderThickness; }
            set
            {
                if (_SelectedBorderThickness != value)
                {
                    _SelectedBorderThickness = value;

                    // Forwarded with the new value so the style can react to the border space
                    // change while the tile is selected.
                    OnSelectedBorderThicknessChanged(value);
                }
            }
        }

        public Color SelectedForeColor
        {
            get { return _SelectedForeColor; }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(_SelectedForeColor, value))
                {
                    _SelectedForeColor = value;

                    OnSelectedForeColorChanged();
                }
            }
        }

        public Font SelectedFont
        {
            get { return _SelectedFont; }
            set
            {
                // Font equality goes through the shared comparer, so assigning null over null, or
                // an equal font, raises nothing.
                if (!MetroComparerProvider<Font>.Default.Equals(_SelectedFont, value))
                {
                    _SelectedFont = value;

                    OnSelectedFontChanged();
                }
            }
        }

        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Both are null-checked because either may not exist yet; a style created later reads
            // the current theme anyway.
            _Style?.InvalidateTheme();

            _MessageRouter?.OnRelayThemeChanged();
        }

        private VectorGraphic _VectorGraphic;
        private MetroStyle _Style;
        private MessageRouter _MessageRouter;

        public bool ActivateControl(Control active)
        {
            // A null argument is rejected outright rather than returning false, so false always
            // means "not one of this tile's children".
            if (active == null)
            { throw new ArgumentNullException(nameof(active)); }

            // ControlCollection.Contains checks direct children only, so a grandchild is refused
            // and ActiveControl stays unchanged.
            if (Controls.Contains(active))
            {
                active.Select();

                ActiveControl = active;

                return true;
            }

            return false;
        }

        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();

            if (_MessageRouter == null)
            {
                // The disposing check runs only when a router would be created, so an existing
                // router is still handed out during disposal.
                this.EnsureNotDisposing();

                // The router receives base.WndProc, so messages it routes end up in Button's
                // default handling instead of looping back through this override.
                _MessageRouter = new MessageRouter(base.WndProc);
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

        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            // Bounds start in client coordinates at the origin, covering the whole control.
            var result = new Rectangle(Point.Empty, Size);

            // Portions are compared by order. None returns the full rectangle; any higher portion
            // removes the current border thickness, which changes when the tile is selected.
            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref result, CurrentBorderThickness);

                if (portion > MetroBoundsPortion.Border)
                {
                    // Border and Padding portions both return the border-deflated rectangle. Only
                    // higher portions also remove padding and a text band.
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        // Height 0 with the inner width makes MeasureText wrap the text to that
                        // width and report the wrapped height.
                        var textSize = TextRenderer.MeasureText(Text, CurrentFont, new Size(result.Width, 0));
                        var padding = Padding;
                        // Top padding is counted on both sides of the text. With a 120x80 tile,
                        // 2px border, 5px padding and 15px text, the rectangle goes from 116x76 at
                        // (2,2) to 106x46 at (7,27).
                        ShapeHelper.Deflate(ref result, padding.Left, padding.Top + textSize.Height + padding.Top, padding.Right, padding.Bottom);
                    }
                }
            }

            return result;
        }

        [DefaultValue(0)]
        public int TileCount { get; set; }

        [DefaultValue(true)]
        [Category("Metro Appearance")]
        public bool DisplayTileCount { get; set; } = true;

        [DefaultValue(null)]
        [Category("Metro Appearance")]
        public Image TileImage { get; set; }

        [Category("Metro Appearance")]
        [DefaultValue(ContentAlignment.TopLeft)]
        public ContentAlignment TileImageAlign { get; set; } = ContentAlignment.TopLeft;

        private void InitializeComponent()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer
                              | ControlStyles.AllPaintingInWmPaint
                              | ControlStyles.ResizeRedraw
                              | ControlStyles.UserPaint,
                              true);

            TextAlign = ContentAlignment.BottomLeft;

            EnsureMessageRouter();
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
        { CustomPaint?.Invoke(this, e); }
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            // A background handler is skipped once a paint handler has already claimed the event.
            if (!e.Handled)
            { CustomPaintBackground?.Invoke(this, e); }
        }

        protected virtual void OnDefaultImageSizeChanged(Size value)
        {
        }

        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Runs after the base so the Disabled state follows the Enabled value the base has
            // just raised the event for; true removes the state and false adds it.
            SetControlStates(MetroControlStates.Disabled, !Enabled);
        }

        protected override void OnEnter(EventArgs e)
        {
            SetControlStates(MetroControlStates.Hover, true);
            base.OnEnter(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            SetControlStates(MetroControlStates.Hover, true);
            base.OnGotFocus(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only Space starts a keyboard press, matching Button's own keyboard click, and a
            // handled key leaves the state alone.
            if (!e.Handled && e.KeyCode == Keys.Space)
            { SetControlStates(MetroControlStates.Press, true); }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Any unhandled key release clears the press state, not only Space.
            if (!e.Handled)
            { SetControlStates(MetroControlStates.Press, false); }
            base.OnKeyUp(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            // Leaving or losing focus clears a press that never got its key or mouse release.
            SetControlStates(MetroControlStates.Press, false);
            base.OnLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            SetControlStates(MetroControlStates.Press, false);
            base.OnLostFocus(e);
        }

        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // An explicit BorderThickness hides theme changes, so no notification is raised for a
            // value that is not in effect.
            if (!_BorderThickness.ValueOverrided)
            { OnBorderThicknessChanged(value); }
        }

        protected virtual void OnMetroDefaultImageSizeChanged(Size value)
        {
            if (!_DefaultImageSize.ValueOverrided)
            { OnDefaultImageSizeChanged(value); }
        }

        protected virtual void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided)
            { OnPaddingChanged(EventArgs.Empty); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button shows the pressed look; right or middle clicks pass through
            // without changing the state.
            if (e.Button == MouseButtons.Left)
            { SetControlStates(MetroControlStates.Press, true); }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            { SetControlStates(MetroControlStates.Press, false); }
            base.OnMouseUp(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            SetControlStates(MetroControlStates.Hover, true);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Hover is cleared only on mouse leave; focus gain and enter also add hover, but focus
            // loss does not remove it.
            SetControlStates(MetroControlStates.Hover, false);
            base.OnMouseLeave(e);
        }

        protected sealed override void OnPaint(PaintEventArgs e)
        {
            using (var paintE = new MetroPaintEventArgs(e))
            {
                // A CustomPaint handler that sets Handled replaces all drawing, including the
                // background.
                OnCustomPaint(paintE);

                if (!paintE.Handled)
                {
                    OnCustomPaintBackground(paintE);

                    // If a CustomPaintBackground handler claimed the event, the renderer is told
                    // to skip its own background and draws only the foreground.
                    Render(e.Graphics, !paintE.Handled);

                    // Handled is set before the wrapper is disposed so anything inspecting the
                    // args sees the paint as done.
                    paintE.Handled = true;
                }
            }
        }

        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            using (var paintE = new MetroPaintEventArgs(pevent))
            {
                // Background handlers get the first chance; the renderer fills the background only
                // when none of them set Handled.
                OnCustomPaintBackground(paintE);

                if (!paintE.Handled)
                {
                    RenderBackground(pevent.Graphics);
                    paintE.Handled = true;
                }
            }
        }

        protected virtual void OnSelectedBackColorChanged()
        {
            Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedBorderColorChanged(BorderColors value)
        {
            Style.OnSelectedBorderColorChanged(value);
        }

        protected virtual void OnSelectedBorderThicknessChanged(Padding value)
        {
            Style.OnSelectedBorderThicknessChanged(value);
        }

        protected virtual void OnSelectedFontChanged()
        {
            Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedForeColorChanged()
        {
            Style.OnPropertyChanged();
        }

        protected virtual void OnTextAlignChanged()
        {
            TextAlignChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnVectorGraphicChanged()
        {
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
            // Hover, press and disabled flags live on the style, so every input override above
            // goes through this single method.
            Style.SetControlStates(value, add);
        }

        protected override void WndProc(ref Message m)
        {
            // Once a router exists, every message goes through it; before that, or after Dispose
            // clears it, messages go straight to Button.
            if (_MessageRouter != null)
            { _MessageRouter.RouteMessage(ref m); }
            else
            { base.WndProc(ref m); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The exchange clears the field before disposing, so later messages bypass the
                // router and a second Dispose finds null and does nothing.
                Interlocked.Exchange(ref _MessageRouter, null)?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The explicit implementations from here on forward to the inherited Button members,
        /// exposing them through the Metro interfaces without adding behaviour.
        /// </summary>
        bool IMetroButtonBase.AutoEllipsis
        {
            get { return AutoEllipsis; }
            set { AutoEllipsis = value; }
        }

        bool IMetroButtonBase.UseMnemonic
        {
            get { return UseMnemonic; }
            set { UseMnemonic = value; }
        }

        int IMetroButtonBase.ImageIndex
        {
            get { return ImageIndex; }
            set { ImageIndex = value; }
        }

        string IMetroButtonBase.ImageKey
        {
            get { return ImageKey; }
            set { ImageKey = value; }
        }

        ImageList IMetroButtonBase.ImageList
        {
            get { return ImageList; }
            set { ImageList = value; }
        }

        TextImageRelation IMetroTextImageRelation.TextImageRelation
        {
            get { return TextImageRelation; }
            set { TextImageRelation = value; }
        }

        /// <summary>
        /// Read-only focus and state members report what the inherited Control reports.
        /// </summary>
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

        System.ComponentModel.IContainer IMetroControl.Container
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
        /// Image and alignment map to Button's own image properties, which also feed CurrentImage
        /// above.
        /// </summary>
        Image IMetroImage.Image
        {
            get { return Image; }
            set { Image = value; }
        }

        ContentAlignment IMetroImage.ImageAlign
        {
            get { return ImageAlign; }
            set { ImageAlign = value; }
        }

        event EventHandler IMetroComponent.VisibleChanged
        {
            // The interface event is the inherited VisibleChanged, so handlers added through
            // either path are the same subscriptions.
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

        /// <summary>
        /// Coordinate conversions and layout suspension call the Control methods directly, so the
        /// interface behaves like the control.
        /// </summary>
        Point IMetroComponent.PointToClient(Point a) { return PointToClient(a); }
        Point IMetroComponent.PointToScreen(Point a) { return PointToScreen(a); }
        Rectangle IMetroComponent.RectangleToClient(Rectangle a) { return RectangleToClient(a); }
        Rectangle IMetroComponent.RectangleToScreen(Rectangle a) { return RectangleToScreen(a); }
        void IMetroComponent.ResumeLayout() { ResumeLayout(); }
        void IMetroComponent.SuspendLayout() { SuspendLayout(); }

        int IMetroPosition.Bottom
        {
            get { return Bottom; }
        }

        /// <summary>
        /// Position members read and write the same Control geometry; Bottom and Right stay
        /// read-only as in Control.
        /// </summary>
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

        int IMetroPosition.Width
        {
            get { return Width; }
            set { Width = value; }
        }
    }
}
