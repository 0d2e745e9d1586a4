/*
 * A Windows Forms label whose border thickness, padding and default image size have a theme
 * default and an optional per-control override. For each such setting, assigning the plain
 * property switches it to the override. Assigning the Metro-prefixed property changes the default
 * and reports the change only while no override exists. The MetroStyle is created lazily. The
 * MessageRouter is created in the constructor, and WndProc sends messages through it until Dispose
 * clears it. Painting offers the CustomPaint and CustomPaintBackground events a chance before the
 * shared label renderer draws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Controls.VectorGraphics;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [ToolboxBitmap(typeof(Label))]
    [MetroStyleName("Label.Normal")]
    internal class MetroLabel : Label, Internal.IMetroLabel, IRelayThemeChanged
    {
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds the theme default and per-control override of BorderThickness. It is mutated in
        /// place through this field.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private MetroValueOrDefaultSlim<Size> _DefaultImageSize;
        private bool _DisplayFocus;
        private MessageRouter _MessageRouter;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private MetroStyle _Style;
        private VectorGraphic _VectorGraphic;

        public MetroLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Compared with the provider's default comparer, so assigning an equal value raises
        /// nothing.
        /// </summary>
        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            set
            {
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
                {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        /// The single place where bounds and rendering code read the border thickness; it returns
        /// the effective BorderThickness.
        /// </summary>
        private Padding CurrentBorderThickness
        {
            get { return BorderThickness; }
        }

        public Padding BorderThickness
        {
            get { return _BorderThickness.Value; }
            set
            {
                // Seeds the override with the theme default before comparing. Example: the theme
                // gives 1 on every side and 1 is assigned. No change is raised, yet the value is
                // now pinned, so a later MetroBorderThickness of 2 no longer changes
                // BorderThickness.
                _BorderThickness.OverridingValue();
                if (_BorderThickness.OverrideValue != value)
                {
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged(value);
                }
            }
        }

        bool IMetroComponent.Focused
        {
            get { return Focused; }
        }

        /// <summary>
        /// Theme-side default. OnMetroBorderThicknessChanged passes a change on only while no
        /// override is in place.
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

        /// <summary>
        /// Sealed so that the fallback Control.Padding uses when no padding was assigned is the
        /// themed MetroPadding default.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get { return _Padding.DefaultValue; }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            get { return Parent as IMetroComponent; }
        }

        /// <summary>
        /// Runs EnsureStyle first, so a caller using the interface gets a created style once the
        /// not-disposed check has passed.
        /// </summary>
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
        /// Sealed so the preferred size, which AutoSize layout uses, always comes from the shared
        /// label renderer rather than from Label's own measurement.
        /// </summary>
        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            return MetroLabelRenderer.Default.GetPreferredSize(this, proposedSize);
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

        #region CustomPaint Event

        [Category("Metro Appearance")] public event EventHandler<MetroPaintEventArgs> CustomPaint; // Don't use EventHandlerList because runtime performance is important

        #endregion

        #region CustomPaintBackground Event

        [Category("Metro Appearance")] public event EventHandler<MetroPaintEventArgs> CustomPaintBackground; // Don't use EventHandlerList because runtime performance is important

        #endregion

        MessageRouter IMetroControl.MessageRouter
        {
            get { return MessageRouter; }
        }

        /// <summary>
        /// VectorGraphicHelper picks the image to draw from base.Image, the vector graphic, the
        /// image list with its index or key, and DefaultImageSize.
        /// </summary>
        Image IMetroImage.CurrentImage
        {
            get { return VectorGraphicHelper.GetCurrentImage(base.Image, _VectorGraphic, ImageList, ImageIndex, ImageKey, DefaultImageSize); }
        }

        public VectorGraphic VectorGraphic
        {
            get { return _VectorGraphic; }
            set
            {
                if (!(_VectorGraphic == value))
                {
                    _VectorGraphic = value;
                    OnVectorGraphicChanged();
                }
            }
        }

        public Size DefaultImageSize
        {
            get
            {
                // Ensures the style before the size is read; the Style property also creates the
                // MetroStyle if none exists yet.
                Style.Ensure();
                return _DefaultImageSize.Value;
            }
            set
            {
                // Follows the same override pattern as BorderThickness. OnDefaultImageSizeChanged
                // is empty here, so only subclasses react to the change.
                _DefaultImageSize.OverridingValue();
                if (_DefaultImageSize.OverrideValue != value)
                {
                    _DefaultImageSize.OverrideValue = value;
                    OnDefaultImageSizeChanged(value);
                }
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
                    OnMetroDefaultImageSizeChanged(value);
                }
            }
        }

        /// <summary>
        /// A label has no child components to render, so the renderer gets an empty sequence.
        /// </summary>
        System.Collections.Generic.IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get { return Enumerable.Empty<IMetroComponent>(); }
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

        public bool DisplayFocus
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

        /// <summary>
        /// Acts only on a style or router that already exists; a theme change never creates either
        /// one.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (_Style != null)
            {
                _Style.InvalidateTheme();
            }
            if (_MessageRouter != null)
            {
                _MessageRouter.OnRelayThemeChanged();
            }
        }

        /// <summary>
        /// Creates the router on demand, after the not-disposed check.
        /// </summary>
        internal virtual MessageRouter MessageRouter
        {
            get
            {
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }

        private Rendering.IMetroRenderer Renderer
        {
            get { return MetroLabelRenderer.Default; }
        }

        private MetroStyle Style
        {
            get
            {
                EnsureStyle();
                return _Style;
            }
        }

        /// <summary>
        /// The disposed check runs on every call. The disposing check runs only when a router must
        /// be created, so a control being disposed can reach an existing router but never gets a
        /// new one. The router receives base.WndProc, so the messages it passes on reach Label's
        /// handling rather than this override, which would feed them back into the router.
        /// </summary>
        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            if (_MessageRouter == null)
            {
                this.EnsureNotDisposing();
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

        /// <summary>
        /// Each level past None shrinks the rectangle further. Portions above None are deflated by
        /// the border thickness. Only portions above Padding are also deflated by Padding, so
        /// Content and Padding yield the same rectangle.
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            var r = new Rectangle(Point.Empty, Size);
            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref r, CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Content)
                {
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref r, Padding);
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Turns on double-buffered user painting that redraws on resize and allows a transparent
        /// BackColor. It then creates the router in the constructor, so WndProc routes messages
        /// from the first one the control receives.
        /// </summary>
        private void InitializeComponent()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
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
        {
            var eh = CustomPaint;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// Handlers run only while nothing has marked these args as handled.
        /// </summary>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            var eh = CustomPaintBackground;
            if (!e.Handled && eh != null)
            {
                eh(this, e);
            }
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
            // Mirrors Enabled into the style's Disabled state: the state is added when the label
            // is disabled and removed when it is enabled.
            SetControlStates(MetroControlStates.Disabled, !Enabled);
        }

        /// <summary>
        /// A theme border change reaches OnBorderThicknessChanged only while no override is in
        /// effect, because only then does BorderThickness change.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!_BorderThickness.ValueOverrided)
            {
                OnBorderThicknessChanged(value);
            }
        }

        protected virtual void OnMetroDefaultImageSizeChanged(Size value)
        {
            if (!_DefaultImageSize.ValueOverrided)
            {
                OnDefaultImageSizeChanged(value);
            }
        }

        protected virtual void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided)
            {
                OnPaddingChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Order matters here. CustomPaint runs first, and if a handler marks the args handled,
        /// nothing else is drawn. Otherwise the background handlers run, and the renderer draws the
        /// label, painting its own background only if no background handler handled it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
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

        /// <summary>
        /// If a CustomPaintBackground handler marks the args handled, the renderer's background is
        /// skipped.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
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
            Style.SetControlStates(value, add);
        }

        /// <summary>
        /// Uses the router while one exists and falls back to Label's own handling once Dispose has
        /// cleared it.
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
        /// Clears the field before disposing the router, so messages that arrive afterwards go
        /// straight to base.WndProc instead of a disposed router. The using block disposes the
        /// router and also accepts a null one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MessageRouter _m = _MessageRouter;
                _MessageRouter = null;
                using (_m)
                {
                }
            }
            base.Dispose(disposing);
        }

        #region IMetroLabel requirements

        /// <summary>
        /// Explicit IMetroLabel members, each forwarding to the matching Label property.
        /// </summary>
        bool Internal.IMetroLabel.AutoEllipsis
        {
            get { return AutoEllipsis; }
            set { AutoEllipsis = value; }
        }

        int Internal.IMetroLabel.ImageIndex
        {
            get { return base.ImageIndex; }
            set { base.ImageIndex = value; }
        }

        string Internal.IMetroLabel.ImageKey
        {
            get { return base.ImageKey; }
            set { base.ImageKey = value; }
        }

        ImageList Internal.IMetroLabel.ImageList
        {
            get { return base.ImageList; }
            set { base.ImageList = value; }
        }

        bool Internal.IMetroLabel.UseMnemonic
        {
            get { return base.UseMnemonic; }
            set { base.UseMnemonic = value; }
        }

        #endregion

        #region IMetroControl requirements

        /// <summary>
        /// Each IMetroControl member forwards to the base Control member, so code holding the
        /// interface reaches the label's own state.
        /// </summary>
        bool Internal.IMetroControl.CanFocus
        {
            get { return base.CanFocus; }
        }

        bool Internal.IMetroControl.CanSelect
        {
            get { return base.CanSelect; }
        }

        bool Internal.IMetroControl.Capture
        {
            get { return base.Capture; }
        }

        bool Internal.IMetroControl.CausesValidation
        {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }

        Rectangle Internal.IMetroControl.ClientRectangle
        {
            get { return base.ClientRectangle; }
        }

        Size Internal.IMetroControl.ClientSize
        {
            get { return base.ClientSize; }
            set { base.ClientSize = value; }
        }

        System.ComponentModel.IContainer Internal.IMetroControl.Container
        {
            get { return base.Container; }
        }

        bool Internal.IMetroControl.ContainsFocus
        {
            get { return base.ContainsFocus; }
        }

        Control.ControlCollection Internal.IMetroControl.Controls
        {
            get { return base.Controls; }
        }

        bool Internal.IMetroControl.Created
        {
            get { return base.Created; }
        }

        bool Internal.IMetroControl.Disposing
        {
            get { return base.Disposing; }
        }

        bool Internal.IMetroControl.HasChildren
        {
            get { return base.HasChildren; }
        }

        bool Internal.IMetroControl.IsHandleCreated
        {
            get { return base.IsHandleCreated; }
        }

        string Internal.IMetroControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        Control Internal.IMetroControl.Parent
        {
            get { return base.Parent; }
            set { base.Parent = value; }
        }

        Size Internal.IMetroControl.PreferredSize
        {
            get { return base.PreferredSize; }
        }

        Region Internal.IMetroControl.Region
        {
            get { return base.Region; }
            set { base.Region = value; }
        }

        int Internal.IMetroControl.TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }

        bool Internal.IMetroControl.TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }

        object Internal.IMetroControl.Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        bool Internal.IMetroControl.UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { base.UseWaitCursor = value; }
        }

        #endregion

        #region IMetroImage requirements

        /// <summary>
        /// Forwards to Label's Image and ImageAlign, which CurrentImage also reads.
        /// </summary>
        Image Internal.IMetroImage.Image
        {
            get { return base.Image; }
            set { base.Image = value; }
        }

        ContentAlignment Internal.IMetroImage.ImageAlign
        {
            get { return base.ImageAlign; }
            set { base.ImageAlign = value; }
        }

        #endregion

        #region IMetroComponent requirements

        /// <summary>
        /// Forwards subscriptions to Control.VisibleChanged, so interface handlers are added to and
        /// removed from the label's own event.
        /// </summary>
        event EventHandler Internal.IMetroComponent.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool Internal.IMetroComponent.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool Internal.IMetroComponent.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        Padding Internal.IMetroComponent.Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        Padding Internal.IMetroComponent.Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        bool Internal.IMetroComponent.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        Point Internal.IMetroComponent.PointToClient(Point a) { return base.PointToClient(a); }

        Point Internal.IMetroComponent.PointToScreen(Point a) { return base.PointToScreen(a); }

        Rectangle Internal.IMetroComponent.RectangleToClient(Rectangle a) { return base.RectangleToClient(a); }

        Rectangle Internal.IMetroComponent.RectangleToScreen(Rectangle a) { return base.RectangleToScreen(a); }

        void Internal.IMetroComponent.ResumeLayout() { base.ResumeLayout(); }

        void Internal.IMetroComponent.SuspendLayout() { base.SuspendLayout(); }

        #endregion

        #region IMetroPosition requirements

        /// <summary>
        /// Position and size members, each forwarding to the base Control.
        /// </summary>
        int Internal.IMetroPosition.Bottom
        {
            get { return base.Bottom; }
        }

        Rectangle Internal.IMetroPosition.Bounds
        {
            get { return base.Bounds; }
            set { base.Bounds = value; }
        }

        int Internal.IMetroPosition.Height
        {
            get { return base.Height; }
            set { base.Height = value; }
        }

        int Internal.IMetroPosition.Left
        {
            get { return base.Left; }
            set { base.Left = value; }
        }

        Point Internal.IMetroPosition.Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }

        int Internal.IMetroPosition.Right
        {
            get { return base.Right; }
        }

        Size Internal.IMetroPosition.Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }

        int Internal.IMetroPosition.Top
        {
            get { return base.Top; }
            set { base.Top = value; }
        }

        int Internal.IMetroPosition.Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }

        #endregion
    }
}
