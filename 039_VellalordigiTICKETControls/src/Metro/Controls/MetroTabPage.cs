namespace Vellalor.digiTICKET.Controls.Metro.Controls {
    using Messages;
    using Messages.MessageRelaying;
    using Rendering;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Utilities;
    using Internal;

    /// <summary>
    /// Implements a MetroTabPage. Which replace the .NET one for a beautyfull custon made implementation.
    /// </summary>
    [MetroStyleName("*.TabPage")]
    [ToolboxItem(false)]
    internal class MetroTabPage :
        TabPage, IMetroTabPage, IRelayThemeChanged, IMetroChildStyle {

        #region Fields

        private BorderColors _BorderColor;
        // Border
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        // Whethers to focus when user interacts with.
        private Boolean _DisplayFocus;

        private MessageRouter _MessageRouter;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private MetroStyle _Style;
        private WeakValue<IMetroTabControl> _TabControl;
        private ContentAlignment _TextAlign;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initialize a new instance of the MetroTabPage class.
        /// </summary>
        public MetroTabPage() {
            // Styles are set before the router is created. From this point on, WndProc sends every
            // message through the router.
            InitalizeComponent();
        }

        #endregion Constructors
        private Padding CurrentBorderThickness {
            get { 
                return BorderThickness;
            }
        }

        /// <summary>
        /// Gets the default padding.
        /// </summary>
        protected sealed override Padding DefaultPadding {
            // The padding default comes from the same slot that MetroPadding edits, so changing
            // MetroPadding changes what the framework treats as the default padding.
            get { return _Padding.DefaultValue; }
        }

        /// <summary>
        /// Gets the message router for this instance.
        /// </summary>
        internal virtual MessageRouter MessageRouter {
            get {
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }
        /// <summary>
        /// Gets the IMetroComponentRenderer.
        /// </summary>
        private IMetroRenderer Renderer {
            // One shared renderer instance serves every page, so it holds no state for any single
            // page and reads all of it through this page's interfaces.
            get { return MetroTabPageRenderer.Default; }
        }
        /// <summary>
        /// Gets the style.
        /// </summary>
        private MetroStyle Style {
            get {
                EnsureStyle();
                return _Style;
            }
        }
        /// <summary>
        /// Gets the parent MetroTabControl.
        /// </summary>
        internal IMetroTabControl TabControl {
            get {
                EnsureTabControl();
                return _TabControl.Value;
            }
        }

        #region IChildStyleResolveTarget Member
        // Obtains the style name of the parent.
        Boolean IMetroChildStyle.TryGetParentStyleName(out String result) {
            // TabControl throws InvalidOperationException when the page has no IMetroTabControl
            // parent, so in that case this does not return false. It returns false only when the
            // tab control's style name is null, or when the cached tab control is no longer alive.
            IMetroTabControl result1 = TabControl;

            result = result1 != null ? ((IMetroComponent)result1).Style.Name : null;
            return result != null;
        }

        #endregion

        #region Properties


        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        public BorderColors BorderColor {
            get { return _BorderColor; }
            set {
                // Equality is decided by the theme comparer for BorderColors, so setting an equal
                // value raises no change and causes no style update.
                if (!Themes.Internal.MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value)) {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        public Padding BorderThickness {
            get { return _BorderThickness.Value; }
            set {
                // OverridingValue is called before the comparison, so it runs even when the new
                // value equals the current override. OnBorderThicknessChanged fires only when the
                // override actually changes.
                this._BorderThickness.OverridingValue();
                if (_BorderThickness.OverrideValue != value) {
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Gets the value indicating whether MetroComponent currently has input focus.
        /// </summary>
        Boolean IMetroComponent.Focused {
            get { return this.Focused; }
        }
        /// <summary>
        /// Gets or sets the default border thickness.
        /// </summary>
        public Padding MetroBorderThickness {
            get {
                return _BorderThickness.DefaultValue;
            }
            set {
                // This changes the themed default. Listeners hear about it only while no explicit
                // BorderThickness override is in effect (see OnMetroBorderThicknessChanged).
                if (_BorderThickness.DefaultValue != value) {
                    _BorderThickness.DefaultValue = value;
                    OnMetroBorderThicknessChanged(value);
                }
            }
        }
        /// <summary>
        /// Gets or sets the default padding.
        /// </summary>
        public Padding MetroPadding {
            get {
                return _Padding.DefaultValue;
            }
            set {
                if (_Padding.DefaultValue != value) {
                    _Padding.DefaultValue = value;
                    OnMetroPaddingChanged();
                }
            }
        }
        /// <summary>
        /// Gets the parent metro renderer.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent {
            get { return Parent as IMetroComponent; }
        }
        /// <summary>
        /// Gets the style.
        /// </summary>
        MetroStyle IMetroComponent.Style {
            get {
                EnsureStyle();
                return Style;
            }
        }
        /// <summary>
        /// Retrieves the size of a rectangular area into which a control can be fitted.
        /// </summary>
        /// <param name="proposedSize">The custom-sized area for a control.</param>
        /// <returns>An ordered pair of type System.Drawing.Size representing the width and height of a rectangle.</returns>
        public sealed override Size GetPreferredSize(Size proposedSize) {
            // Sizing is delegated wholly to the shared renderer. The base TabPage measurement is
            // not used.
            return MetroTabPageRenderer.Default.GetPreferredSize(this, proposedSize);
        }
   
        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion) {
            return GetBounds(portion);
        }
        void IMetroComponent.Invalidate(Rectangle r) {
            base.Invalidate(r);
        }
        void IMetroComponent.Invalidate() {
            base.Invalidate();
        }
        void IMetroComponent.Render(Graphics graphics, Boolean renderBackground) {
            Render(graphics, renderBackground);
        }
        void IMetroComponent.RenderBackground(Graphics graphics) {
            RenderBackground(graphics);
        }
        /// <summary>
        /// Occurs when the control is painted.
        /// </summary>
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint;

        /// <summary>
        /// Occurs when the background of the control is painted.
        /// </summary>
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;
        MessageRouter IMetroControl.MessageRouter {
            get { return MessageRouter; }
        }

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers {
            get {
                // The page exposes no child renderers, so themed rendering stops at this page.
                // Child controls paint themselves.
                return Enumerable.Empty<IMetroComponent>();
            }
        }



        /// <summary>
        /// Gets the background color for a current configuration.
        /// </summary>
        Color IMetroRendered.CurrentBackColor {
            get { return this.BackColor; }
        }



        /// <summary>
        /// Gets the border color for a current configuration.
        /// </summary>
        BorderColors IMetroRendered.CurrentBorderColor {
            get { return BorderColor; }
        }

        /// <summary>
        /// Gets the border thickness for a current configuration.
        /// </summary>
        Padding IMetroRendered.CurrentBorderThickness {
            get { return CurrentBorderThickness; }
        }

        /// <summary>
        /// Gets the foreground color for a current configuration.
        /// </summary>
        Color IMetroRendered.CurrentForeColor {
            get { return this.ForeColor; }
        }
        /// <summary>
        /// Gets or sets whether to focus when user interacts with.
        /// </summary>
        public Boolean DisplayFocus {
            get { return _DisplayFocus; }
            set {
                // Setting the same value again does not notify the style.
                if (_DisplayFocus != value) {
                    _DisplayFocus = value;
                    OnDisplayFocusChanged();
                }
            }
        }
        /// <summary>
        /// Gets the current font for a current configuration.
        /// </summary>
        Font IMetroRenderedText.CurrentFont {
            get { return this.Font; }
        }

        /// <summary>
        /// Gets the index of the current MetroTabPage.
        /// </summary>
        public Int32 Index {
            get {
                // TabControl throws when there is no metro parent at the first lookup, so -1 comes
                // only from the tab control getter returning null.
                IMetroTabControl result = TabControl;

                return result != null ? result.TabPages.IndexOf(this) : -1;
            }
        }
        /// <summary>
        /// Gets the parent MetroTabControl.
        /// </summary>
        IMetroTabControl IMetroTabPage.TabControl {
            get { return TabControl; }
        }

        /// <summary>
        /// Gets or sets the alignment of the text.
        /// </summary>
        public ContentAlignment TextAlign {
            get { return _TextAlign; }
            set {
                // A change is reported only when the alignment actually differs.
                // OnTextAlignChanged does nothing here, and subclasses can extend it.
                if (_TextAlign != value) {
                    _TextAlign = value;
                    OnTextAlignChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the image displayed on this tab.
        /// </summary>
        Int32 IMetroTabPage.ImageIndex {
            get { return base.ImageIndex; }
            set { base.ImageIndex = value; }
        }

        /// <summary>
        /// Gets or sets the key accessor of the image given on System.Windows.Forms.TabPage.
        /// </summary>
        String IMetroTabPage.ImageKey {
            get { return base.ImageKey; }
            set { base.ImageKey = value; }
        }

        /// <summary>
        /// Gets or sets the ToolTip text for this tab.
        /// </summary>
        String IMetroTabPage.ToolTipText {
            get { return base.ToolTipText; }
            set { base.ToolTipText = value; }
        }

        /// <summary>
        /// Gets or sets the size of the automatic scroll margin.
        /// </summary>
        Size IMetroScrollableControl.AutoScrollMargin {
            get { return base.AutoScrollMargin; }
            set { base.AutoScrollMargin = value; }
        }

        /// <summary>
        /// Gets or sets the minimum size of the automatic scroll.
        /// </summary>
        Size IMetroScrollableControl.AutoScrollMinSize {
            get { return base.AutoScrollMinSize; }
            set { base.AutoScrollMinSize = value; }
        }

        /// <summary>
        /// Gets or sets the location of the automatic scroll position.
        /// </summary>
        Point IMetroScrollableControl.AutoScrollPosition {
            get { return base.AutoScrollPosition; }
            set { base.AutoScrollPosition = value; }
        }

        /// <summary>
        /// Gets the dock padding settings for all edges of the container.
        /// </summary>
        ScrollableControl.DockPaddingEdges IMetroScrollableControl.DockPadding {
            get { return base.DockPadding; }
        }

        /// <summary>
        /// Gets the horizontal scroll bar of this instance.
        /// </summary>
        HScrollProperties IMetroScrollableControl.HorizontalScroll {
            get { return base.HorizontalScroll; }
        }

        /// <summary>
        /// Gets the vertical scroll bar of this instance.
        /// </summary>
        VScrollProperties IMetroScrollableControl.VerticalScroll {
            get { return base.VerticalScroll; }
        }

        /// <summary>
        /// Determines if the control can receive focus.
        /// </summary>
        Boolean IMetroControl.CanFocus {
            get { return base.CanFocus; }
        }

        /// <summary>
        /// Determines if the control can be selected.
        /// </summary>
        Boolean IMetroControl.CanSelect {
            get { return base.CanSelect; }
        }

        /// <summary>
        /// Determines if the control has captured the mouse.
        /// </summary>
        Boolean IMetroControl.Capture {
            get { return base.Capture; }
        }

        /// <summary>
        /// Determines if an action is captured on validate.
        /// </summary>
        Boolean IMetroControl.CausesValidation {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }

        /// <summary>
        /// Gets the client rectangle.
        /// </summary>
        Rectangle IMetroControl.ClientRectangle {
            get { return base.ClientRectangle; }
        }

        /// <summary>
        /// Gets or sets the client size.
        /// </summary>
        Size IMetroControl.ClientSize {
            get { return base.ClientSize; }
            set { base.ClientSize = value; }
        }

        /// <summary>
        /// Gets the component container.
        /// </summary>
        IContainer IMetroControl.Container {
            get { return base.Container; }
        }

        /// <summary>
        /// Determines if the control or any controls it contains have focus.
        /// </summary>
        Boolean IMetroControl.ContainsFocus {
            get { return base.ContainsFocus; }
        }

        /// <summary>
        /// Gets the collection of controls.
        /// </summary>
        Control.ControlCollection IMetroControl.Controls {
            get { return base.Controls; }
        }

        /// <summary>
        /// Determines if a Win32 handle has been created for the control.
        /// </summary>
        Boolean IMetroControl.Created {
            get { return base.Created; }
        }

        /// <summary>
        /// Determines if the control is currently being disposed of.
        /// </summary>
        Boolean IMetroControl.Disposing {
            get { return base.Disposing; }
        }

        /// <summary>
        /// Determines if the control contains any child controls.
        /// </summary>
        Boolean IMetroControl.HasChildren {
            get { return base.HasChildren; }
        }

        /// <summary>
        /// Determines if the handle for the control has been created.
        /// </summary>
        Boolean IMetroControl.IsHandleCreated {
            get { return base.IsHandleCreated; }
        }

        /// <summary>
        /// Gets or sets the name of the control.
        /// </summary>
        String IMetroControl.Name {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Gets or sets the parent control.
        /// </summary>
        Control IMetroControl.Parent {
            get { return base.Parent; }
            set { base.Parent = value; }
        }

        /// <summary>
        /// Gets the preferred size.
        /// </summary>
        Size IMetroControl.PreferredSize {
            get { return base.PreferredSize; }
        }

        /// <summary>
        /// Gets or sets the region.
        /// </summary>
        Region IMetroControl.Region {
            get { return base.Region; }
            set { base.Region = value; }
        }

        /// <summary>
        /// Gets or sets the tab index.
        /// </summary>
        Int32 IMetroControl.TabIndex {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }

        /// <summary>
        /// Determines if navigation with the TAB key should include the control.
        /// </summary>
        Boolean IMetroControl.TabStop {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }

        /// <summary>
        /// Gets or sets the user created data for the control.
        /// </summary>
        Object IMetroControl.Tag {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        /// <summary>
        /// Determines if the wait cursor is displayed and allows user input.
        /// </summary>
        Boolean IMetroControl.UseWaitCursor {
            get { return base.UseWaitCursor; }
            set { base.UseWaitCursor = value; }
        }

        /// <summary>
        /// Occurs when the control is displayed.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        /// <summary>
        /// Determines if the control can respond to user interaction.
        /// </summary>
        Boolean IMetroComponent.Enabled {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        /// <summary>
        /// Determines if the control has been disposed of.
        /// </summary>
        Boolean IMetroComponent.IsDisposed {
            get { return base.IsDisposed; }
        }

        /// <summary>
        /// Gets or sets the margin around a control.
        /// </summary>
        Padding IMetroComponent.Margin {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        /// <summary>
        /// Gets or sets the padding within a control.
        /// </summary>
        Padding IMetroComponent.Padding {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Determines if the control and all its parents are visible.
        /// </summary>
        Boolean IMetroComponent.Visible {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        /// <summary>
        /// Translates a point from screen to client coordinates.
        /// </summary>
        /// <param name="a">The coordinate to translate.</param>
        /// <returns>A new System.Drawing.Point translated from screen to client coordinates.</returns>
        Point IMetroComponent.PointToClient(Point a) {
            return base.PointToClient(a);
        }

        /// <summary>
        /// Translates a point from client to screen coordinates.
        /// </summary>
        /// <param name="a">The coordinate to translate.</param>
        /// <returns>A new System.Drawing.Point translated from client to screen coordinates.</returns>
        Point IMetroComponent.PointToScreen(Point a) {
            return base.PointToScreen(a);
        }

        /// <summary>
        /// Translates a rectangle from screen to client coordinates.
        /// </summary>
        /// <param name="a">The coordinate to translate.</param>
        /// <returns>A new System.Drawing.Rectangle translated from screen to client coordinates.</returns>
        Rectangle IMetroComponent.RectangleToClient(Rectangle a) {
            return base.RectangleToClient(a);
        }

        /// <summary>
        /// Translates a rectangle from client to screen coordinates.
        /// </summary>
        /// <param name="a">The coordinate to translate.</param>
        /// <returns>A new System.Drawing.Rectangle translated from client to screen coordinates.</returns>
        Rectangle IMetroComponent.RectangleToScreen(Rectangle a) {
            return base.RectangleToScreen(a);
        }

        /// <summary>
        /// Resumes usual layout logic.
        /// </summary>
        void IMetroComponent.ResumeLayout() {
            base.ResumeLayout();
        }

        /// <summary>
        /// Temporarily suspends the layout logic for the control.
        /// </summary>
        void IMetroComponent.SuspendLayout() {
            base.SuspendLayout();
        }

        /// <summary>
        /// Gets the bottom edge of a client.
        /// </summary>
        Int32 IMetroPosition.Bottom {
            get { return base.Bottom; }
        }

        /// <summary>
        /// Sets the client area of the control.
        /// </summary>
        Rectangle IMetroPosition.Bounds {
            get { return base.Bounds; }
            set { base.Bounds = value; }
        }

        /// <summary>
        /// Gets or sets the height of the control.
        /// </summary>
        Int32 IMetroPosition.Height {
            get { return base.Height; }
            set { base.Height = value; }
        }

        /// <summary>
        /// Gets or sets x-coordinate of control's left edge.
        /// </summary>
        Int32 IMetroPosition.Left {
            get { return base.Left; }
            set { base.Left = value; }
        }

        /// <summary>
        /// Gets or sets the coordinates of the upper-left corner of the control.
        /// </summary>
        Point IMetroPosition.Location {
            get { return base.Location; }
            set { base.Location = value; }
        }

        /// <summary>
        /// Gets the right edge of the control.
        /// </summary>
        Int32 IMetroPosition.Right {
            get { return base.Right; }
        }

        /// <summary>
        /// Gets or sets the size of the control.
        /// </summary>
        Size IMetroPosition.Size {
            get { return base.Size; }
            set { base.Size = value; }
        }

        /// <summary>
        /// Gets or sets the y-coordinate of the control's top edge.
        /// </summary>
        Int32 IMetroPosition.Top {
            get { return base.Top; }
            set { base.Top = value; }
        }

        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        Int32 IMetroPosition.Width {
            get { return base.Width; }
            set { base.Width = value; }
        }


        #endregion Properties
        #region Methods



        #region Virtual Methods
        // Event router method for the IRelayThemeChanged interface.
        void IRelayThemeChanged.OnRelayThemeChanged() {
            // This uses the fields directly, not the Style and MessageRouter properties. A theme
            // change therefore never creates a style or a router, and never hits the disposed
            // checks those properties make.
            if (_Style != null) {
                _Style.InvalidateTheme();
            }
            if (_MessageRouter != null) {
                _MessageRouter.OnRelayThemeChanged();
            }
        }


        // Ensure the MessageRouter field gets initialized.
        private void EnsureMessageRouter() {
            // Reading the router after disposal fails here. Before creation it also refuses a
            // control that is in the middle of disposing, so Dispose cannot bring back a router it
            // has just cleared.
            this.EnsureNotDisposed();
            if (_MessageRouter == null) {
                this.EnsureNotDisposing();
                // The router is given base.WndProc, not this override, so messages it passes on
                // reach the TabPage handling without coming back into the router.
                _MessageRouter = new MessageRouter(base.WndProc);
            }
        }
        // Ensures that the Style field is not null.
        private void EnsureStyle() {
            // A style is created on first use and is tied to this page. After disposal it cannot
            // be obtained.
            this.EnsureNotDisposed();
            if (_Style == null) {
                _Style = new MetroStyle(this);
            }
        }
        // Ensures that the TabControl field is not null.
        private void EnsureTabControl() {
            // The parent is looked up once and kept behind a WeakValue. Moving the page to another
            // tab control afterwards does not change the cached value. If there is no
            // IMetroTabControl parent at the first lookup, this throws and nothing is cached.
            if (_TabControl == null) {
                IMetroTabControl result = Parent as IMetroTabControl;

                if (result == null) { 
                    throw new InvalidOperationException("Tab control not set");
                }
                _TabControl = new WeakValue<IMetroTabControl>(result);
            }
        }
        // Gets the bounds of the given portion of the control.
        internal Rectangle GetBounds(MetroBoundsPortion portion) {
            // Each portion past Bounds shrinks the rectangle further. For example, with Size
            // 100x50, a 1-pixel border and Padding of 3: Bounds gives (0,0,100,50); Border and
            // Control both give (1,1,98,48); any portion past Control gives (4,4,92,42).
            Rectangle result = new Rectangle(Point.Empty, Size);

            if (portion > MetroBoundsPortion.None) {
                // CurrentBorderThickness returns BorderThickness, meaning the override when one is
                // set and the themed default otherwise.
                ShapeHelper.Deflate(ref result, CurrentBorderThickness);
                // Border and Control produce the same rectangle, because the padding is removed
                // only for portions past Control.
                if (portion > MetroBoundsPortion.Border) {
                    if (portion > MetroBoundsPortion.Padding) {
                        ShapeHelper.Deflate(ref result, Padding);
                    }
                }
            }
            return result;
        }

        // Initializes the control's properties.
        private void InitalizeComponent() {
            // Set styles
            SetStyle(ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.UserPaint
                | ControlStyles.AllPaintingInWmPaint,
                true);

            // Initialize message router
            EnsureMessageRouter();
        }






        /// <summary>
        /// Called after the value of the BorderColor changed.
        /// </summary>
        protected virtual void OnBorderColorChanged(BorderColors value) {
            Style.OnBorderColorChanged(value);
        }

        /// <summary>
        /// Called after the value of the BorderThickness changed.
        /// </summary>
        protected virtual void OnBorderThicknessChanged(Padding value) {
            Style.OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// Raises the CustomPaint event.
        /// </summary>
        protected virtual void OnCustomPaint(MetroPaintEventArgs e) {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            EventHandler<MetroPaintEventArgs> handler = CustomPaint;

            if (handler != null) {
                handler(this, e);
            }
        }
        /// <summary>
        /// Raises the CustomPaintBackground event.
        /// </summary>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e) {
            EventHandler<MetroPaintEventArgs> handler = CustomPaintBackground;

            // A handler is skipped once the args are already handled. This covers OnPaint's shared
            // args, where CustomPaint may have claimed the paint.
            if (!e.Handled && handler != null) {
                handler(this, e);
            }
        }
        /// <summary>
        /// Called after the value of the DisplayFocus changed.
        /// </summary>
        protected virtual void OnDisplayFocusChanged() {
            Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// Called after the value of the Enabled changed.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e) {
            // The base handler runs first so Enabled already holds the new value. The Disabled
            // state is added when the page is disabled and removed when it is enabled.
            base.OnEnabledChanged(e);
            // Modify control states
            SetControlStates(MetroControlStates.Disabled, !base.Enabled);
        }

        /// <summary>
        /// Called after the value of the MetroBorderThickness changed.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value) {
            // When an override exists, the visible thickness has not changed, so the style is not
            // notified of a default that has no effect.
            if (!_BorderThickness.ValueOverrided) {
                OnBorderThicknessChanged(value);
            }
        }
        /// <summary>
        /// Called after the value of the MetroPadding changed.
        /// </summary>
        protected virtual void OnMetroPaddingChanged() {
            // As with the border, a new default padding counts as a padding change only while no
            // explicit padding override is in effect.
            if (!_Padding.ValueOverrided) {
                OnPaddingChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.Paint event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
        protected sealed override void OnPaint(PaintEventArgs e) {
            // CustomPaint runs first and gets the first chance. If it sets Handled, nothing else
            // is drawn here: no background handler and no renderer. Otherwise the background
            // handler gets the same args. The renderer draws the background only if that handler
            // left Handled false.
            using (MetroPaintEventArgs args = new MetroPaintEventArgs(e)) {
                // Paint the control
                OnCustomPaint(args);
                if (!args.Handled) {
                    // Paint background
                    OnCustomPaintBackground(args);
                    // Paint the components
                    Render(e.Graphics, !args.Handled);
                    // Set handled state
                    args.Handled = true;
                }
            }
        }
        /// <summary>
        /// Raises the System.Windows.Forms.Control.PaintBackground event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
        protected sealed override void OnPaintBackground(PaintEventArgs e) {
            // With UserPaint and AllPaintingInWmPaint set, this runs inside WM_PAINT just before
            // OnPaint. A CustomPaintBackground handler that sets Handled stops the theme
            // background from being drawn here. OnPaint may still draw it again through Render.
            using (MetroPaintEventArgs args = new MetroPaintEventArgs(e)) {
                // Paint background
                OnCustomPaintBackground(args);
                if (!args.Handled) {
                    // Just render our background
                    Renderer.RenderBackground(this, e.Graphics);
                    // Set handled state
                    args.Handled = true;
                }
            }
        }
        /// <summary>
        /// Called after the value of the TextAlign changed.
        /// </summary>
        protected virtual void OnTextAlignChanged() {
        }


        /// <summary>
        /// Renders the MetroComponent.
        /// </summary>
        /// <param name="graphics">The used to render.</param>
        protected void Render(Graphics graphics, Boolean renderBackground) {
            Renderer.Render(this, graphics, renderBackground);
        }
        /// <summary>
        /// Renders the MetroComponent background.
        /// </summary>
        /// <param name="graphics">The used to render.</param>
        protected void RenderBackground(Graphics graphics) {
            Renderer.RenderBackground(this, graphics);
        }


        /// <summary>
        /// Modifies the control state(s).
        /// </summary>
        protected virtual void SetControlStates(MetroControlStates value, Boolean add) {
            // States go through the style, which owns the current state set used for rendering.
            Style.SetControlStates(value, add);
        }

        /// <summary>
        /// Called for each windows message. Send windows messages throught the event router.
        /// </summary>
        /// <param name="m">A System.Windows.Forms.Message, passed by reference. The m parameter represents the window message to process. </param>
        protected override void WndProc(ref System.Windows.Forms.Message m) {
            // WndProc message rooting
            if (_MessageRouter != null) {
                _MessageRouter.RouteMessage(ref m);
            } else {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the MetroTabPage and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The field is swapped to null before the router is disposed, so any message
                // arriving during or after disposal takes the base.WndProc path in WndProc. The
                // using statement does nothing when the field was already null.
                using (Interlocked.Exchange(ref _MessageRouter, null)) {
                    // Dispose of the message router
                }
            }
            base.Dispose(disposing);
        }


        #endregion

        #endregion
    }
}
