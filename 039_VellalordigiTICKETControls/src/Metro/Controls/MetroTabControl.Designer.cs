using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls {
    [ToolboxBitmap(typeof(TabControl))]
    [MetroStyleName("TabControl")]
    internal partial class MetroTabControl : TabControl, IMetroTabControl, IMetroControl, IMetroComponent, IMetroPosition, IMetroRendered, Messages.MessageRelaying.IRelayThemeChanged {
        private BorderColors _BorderColor;
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private MetroValueOrDefaultSlim<Size> _DefaultImageSize;
        private Boolean _DisplayFocus;
        private MessageRouter _MessageRouter;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private MetroStyle _Style;
        private MetroTabHeader _TabHeader;
        private MetroTabPageCollection _TabPages;

        /// <summary>
        /// Permite seleccionar un tab No Habilitado.
        /// </summary>
        public bool CanSelectDisabledTab { get; set; }
        private Padding CurrentBorderThickness {
            get {
                return this.BorderThickness;
            }
        }
        protected sealed override Padding DefaultPadding {
            get {
                return _Padding.DefaultValue;
            }
        }

        internal virtual MessageRouter MessageRouter {
            get {
                this.EnsureMessageRouter();
                return _MessageRouter;
            }
        }
        private IMetroRenderer Renderer {
            get {
                return MetroTabControlRenderer.Default;
            }
        }

        public new MetroTabPage SelectedTab {
            get { return (MetroTabPage)base.SelectedTab; }
            set { base.SelectedTab = value; }
        }
        private MetroStyle Style {
            get {
                this.EnsureStyle();
                return _Style;
            }
        }

        private MetroTabHeader TabHeader {
            get {
                this.EnsureTabHeader();
                return _TabHeader;
            }
        }

        public MetroTabControl() {
            InitializeComponent();
        }

        public BorderColors BorderColor {
            get {
                return _BorderColor;
            }
            set {
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value)) {
                    _BorderColor = value;
                    this.OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the <see cref="MetroTabControl" /> border.
        /// </summary>
        public Padding BorderThickness {
            get {
                return _BorderThickness.Value;
            }
            set {
                _BorderThickness.OverridingValue();
                if (_BorderThickness.OverrideValue != value) {
                    _BorderThickness.OverrideValue = value;
                    this.OnBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the <see cref="MetroTabControl" /> border.
        /// </summary>
        /// <remarks>
        /// Mainly used in Metro interfaces.
        /// </remarks>
        public Padding MetroBorderThickness {
            get {
                return _BorderThickness.DefaultValue;
            }
            set {
                if (_BorderThickness.DefaultValue != value) {
                    _BorderThickness.DefaultValue = value;
                    this.OnMetroBorderThicknessChanged(value);
                }
            }
        }

        public Padding MetroPadding {
            get {
                return _Padding.DefaultValue;
            }
            set {
                if (_Padding.DefaultValue != value) {
                    _Padding.DefaultValue = value;
                    this.OnMetroPaddingChanged();
                }
            }
        }

        public new Padding Padding {
            get {
                return _Padding.Value;
            }
            set {
                _Padding.OverridingValue();
                if (_Padding.OverrideValue != value) {
                    _Padding.OverrideValue = value;
                    this.OnPaddingXChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Permite determinar si el foco se muestra.
        /// </summary>
        public bool DisplayFocus {
            get { return _DisplayFocus; }
            set {
                if (_DisplayFocus != value) {
                    _DisplayFocus = value;
                    this.OnDisplayFocusChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the default size of the images in the <see cref="MetroTabControl" />.
        /// </summary>
        public Size DefaultImageSize {
            get {
                this.Style.Ensure();
                return _DefaultImageSize.Value;
            }
            set {
                _DefaultImageSize.OverridingValue();
                if (_DefaultImageSize.OverrideValue != value) {
                    _DefaultImageSize.OverrideValue = value;
                    this.OnDefaultImageSizeChanged(value);
                }
            }
        }

        public new MetroTabPageCollection TabPages {
            get {
                EnsureTabPages();
                return _TabPages;
            }
        }

        IMetroComponent IMetroComponent.MetroParent {
            get { return Parent as IMetroComponent; }
        }
        MetroStyle IMetroComponent.Style {
            get {
                this.EnsureStyle();
                return this.Style;
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion) {
            return this.GetBounds(portion);
        }

        public sealed override Size GetPreferredSize(Size proposedSize) {
            return MetroTabControlRenderer.Default.GetPreferredSize(this, proposedSize);
        }

        void IMetroComponent.Invalidate(Rectangle r) {
            this.Invalidate(r);
        }
        void IMetroComponent.Invalidate() {
            this.Invalidate();
        }
        void IMetroComponent.Render(Graphics graphics, Boolean renderBackground) {
            this.Render(graphics, renderBackground);
        }
        void IMetroComponent.RenderBackground(Graphics graphics) {
            this.RenderBackground(graphics);
        }

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint;
        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        public override Rectangle DisplayRectangle {
            get {
                return ShapeHelper.Deflate(base.DisplayRectangle, -4, 0, -4, -4);
            }
        }

        MessageRouter IMetroControl.MessageRouter {
            get { return this.MessageRouter; }
        }

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers {
            get {
                return new IMetroComponent[] {
                    this.TabHeader
                };
            }
        }
        Color IMetroRendered.CurrentBackColor {
            get {
                return this.BackColor;
            }
        }
        BorderColors IMetroRendered.CurrentBorderColor {
            get {
                return this.BorderColor;
            }
        }
        Padding IMetroRendered.CurrentBorderThickness {
            get {
                return this.CurrentBorderThickness;
            }
        }
        Color IMetroRendered.CurrentForeColor {
            get {
                return this.ForeColor;
            }
        }

        void Messages.MessageRelaying.IRelayThemeChanged.OnRelayThemeChanged() {
            if (_Style != null) {
                this._Style.InvalidateTheme();
            }
            if (_MessageRouter != null) {
                this._MessageRouter.OnRelayThemeChanged();
            }
        }

        /// <summary>
        /// Ensures the MessageRouter is initialized.
        /// </summary>
        private void EnsureMessageRouter() {
            this.EnsureNotDisposed();
            if (this._MessageRouter == null) {
                this.EnsureNotDisposing();
                this._MessageRouter = new MessageRouter(base.WndProc);
            }
        }

        /// <summary>
        /// Ensures the Style is initialized.
        /// </summary>
        private void EnsureStyle() {
            this.EnsureNotDisposed();
            if (this._Style == null) {
                this._Style = new MetroStyle(this);
            }
        }

        /// <summary>
        /// Ensures the TabHeader is initialized.
        /// </summary>
        private void EnsureTabHeader() {

            this.EnsureNotDisposed();
            if (this._TabHeader == null) {
                this.EnsureNotDisposing();
                this._TabHeader = new MetroTabHeader(this);
            }
        }

        /// <summary>
        /// Ensures the TabPages is initialized.
        /// </summary>
        private void EnsureTabPages() {
            if (_TabPages == null) {
                _TabPages = new MetroTabPageCollection(this);
            }
        }

        internal Rectangle GetBounds(MetroBoundsPortion portion) {
            var r = new Rectangle(Point.Empty, this.IsHandleCreated ? Win32.GetWindowRect(this.Handle).Size : this.Size);
            if (portion != MetroBoundsPortion.None) {
                ShapeHelper.Deflate(ref r, this.CurrentBorderThickness);

                if (portion != MetroBoundsPortion.Border) {
                    if (portion == MetroBoundsPortion.Padding) {
                        ShapeHelper.Deflate(ref r, this.Padding);
                    }
                }
            }
            return r;
        }
        private void InitializeComponent() {
            base.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.UserMouse | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            
            EnsureMessageRouter();
            this.MessageRouter.Add(this.TabHeader);
        }

        /// <Summary>
        /// Called when the border color changes.
        /// </Summary>
        /// <param name="value">
        /// The value.
        /// </param>
        protected virtual void OnBorderColorChanged(BorderColors value) {
            this.Style.OnBorderColorChanged(value);
        }

        /// <summary>
        /// Called when the border thickness changes.
        /// </summary>
        /// <param name="value">
        /// The new thickness of the <see cref="MetroTabControl" /> border.
        /// </param>
        protected virtual void OnBorderThicknessChanged(Padding value) {
            this.Style.OnBorderThicknessChanged(value);
        }

        protected override void OnControlAdded(ControlEventArgs e) {
            e.Control.Dock = DockStyle.Fill;
            base.OnControlAdded(e);
            e.Control.TextChanged += OnTabPageTextChanged;
            _TabHeader?.ReadTabPages();
        }

        protected override void OnControlRemoved(ControlEventArgs e) {
            base.OnControlRemoved(e);
            e.Control.TextChanged -= OnTabPageTextChanged;
            _TabHeader?.ReadTabPages();
        }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            _TabHeader?.ReadTabPages();
        }

        protected override void OnSelectedIndexChanged(EventArgs e) {
            base.OnSelectedIndexChanged(e);
            _TabHeader?.ReadTabPages();
        }

        private void OnTabPageTextChanged(object sender, EventArgs e) => _TabHeader?.ReadTabPages();

        /// <summary>
        /// Raises the <see cref="CustomPaint" /> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="MetroPaintEventArgs" /> that contains the event data.
        /// </param>
        protected virtual void OnCustomPaint(MetroPaintEventArgs e) {
            EventHandler<MetroPaintEventArgs> h = this.CustomPaint;
            if (h != null) {
                h(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="CustomPaintBackground" /> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="MetroPaintEventArgs" /> that contains the event data.
        /// </param>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e) {
            EventHandler<MetroPaintEventArgs> h = this.CustomPaintBackground;
            if (!e.Handled && h != null) {
                h(this, e);
            }
        }

        /// <summary>
        /// Called when the default image size changes.
        /// </summary>
        /// <param name="value">
        /// The new default size of the images.
        /// </param>
        protected virtual void OnDefaultImageSizeChanged(Size value) {
        }

        protected virtual void OnDisplayFocusChanged() {
            this.Style.OnDisplayFocusChanged();
        }

        protected override void OnEnabledChanged(EventArgs e) {
            base.OnEnabledChanged(e);
            this.SetControlStates(MetroControlStates.Disabled, !this.Enabled);
        }
        protected override void OnFontChanged(EventArgs e) {
            Debug.WriteLine("OnFontChanged");
            base.OnFontChanged(e);
            this.RefreshLayout();
        }

        /// <Summary>
        /// Called when the Metro border thickness changes.
        /// </Summary>
        /// <param name="value">The value.</param>
        protected virtual void OnMetroBorderThicknessChanged(Padding value) {
            if (!_BorderThickness.ValueOverrided) {
                this.OnBorderThicknessChanged(value);
            }
        }

        /// <Summary>
        /// Called when the Metro padding changes.
        /// </Summary>
        protected virtual void OnMetroPaddingChanged() {
            if (!_Padding.ValueOverrided) {
                this.OnPaddingXChanged(EventArgs.Empty);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e) {
            int i = base.SelectedIndex;
            if (i != -1) {
                var page = this.TabPages[i];
                if (!page.Focused && !page.Controls.Cast<Control>().Any(x => x.Focused)) {
                    page.Select();
                    page.Focus();
                }
            }
            base.OnMouseWheel(e);
        }
        protected virtual void OnPaddingXChanged(EventArgs e) {
        }

        protected sealed override void OnPaint(PaintEventArgs e) {
            using (var p = new MetroPaintEventArgs(e)) {
                this.OnCustomPaint(p);
                if (!p.Handled) {
                    this.OnCustomPaintBackground(p);
                    this.Render(e.Graphics, !p.Handled);
                    p.Handled = true;
                }
            }
        }
        protected sealed override void OnPaintBackground(PaintEventArgs pevent) {
            using (var p = new MetroPaintEventArgs(pevent)) {
                this.OnCustomPaintBackground(p);
                if (!p.Handled) {
                    this.RenderBackground(pevent.Graphics);
                    p.Handled = true;
                }
            }
        }

        protected override void OnParentBackColorChanged(EventArgs e) {
            base.OnParentBackColorChanged(e);
            this.Invalidate();
        }
        protected override void OnSelected(TabControlEventArgs e) {
            base.OnSelected(e);
            base.ResumeLayout(true);
        }
        protected override void OnSelecting(TabControlCancelEventArgs e) {
            if (e.TabPage != null && !e.TabPage.Enabled && !this.CanSelectDisabledTab) {
                e.Cancel = true;
            }
            base.OnSelecting(e);
            if (!e.Cancel)
                base.SuspendLayout();
        }
        protected override void OnVisibleChanged(EventArgs e) {
            if (!this.IsDesignMode()) {
                Win32.ShowScrollBar(this.Handle, SB.BOTH, false);
            }
            base.OnVisibleChanged(e);
        }

        internal void RefreshLayout() {
            if (this.IsHandleCreated) {
                Win32.SendMessage(this.Handle, Win32.WM_SETFONT, this.Font.ToHfont(), new IntPtr(-1));
                this.UpdateStyles();
            }
        }

        protected void Render(Graphics graphics, Boolean renderBackground) {
            this.Renderer.Render(this, graphics, renderBackground);
        }
        
        protected void RenderBackground(Graphics graphics) {
            this.Renderer.RenderBackground(this, graphics);
        }

        protected virtual void SetControlStates(MetroControlStates value, Boolean add) {
            this.Style.SetControlStates(value, add);
        }

        protected override void WndProc(ref Message m) {
            if (this._MessageRouter != null) {
                this._MessageRouter.RouteMessage(ref m);
            }
            else {
                base.WndProc(ref m);
            }
        }

        protected override void Dispose(Boolean disposing) {
            if (disposing) {
                using (Interlocked.Exchange(ref this._MessageRouter, null)) { }
                using (Interlocked.Exchange(ref this._TabHeader, null)) { }
            }
            base.Dispose(disposing);
        }

        #region DesignerHacks
        TabAlignment IMetroTabControl.Alignment {
                get { return this.Alignment; }
                set { this.Alignment = value; }
        }
        Boolean IMetroTabControl.HotTrack {
                get { return this.HotTrack; }
                set { this.HotTrack = value; }
        }
        ImageList IMetroTabControl.ImageList {
                get { return this.ImageList; }
        }
        Size IMetroTabControl.ItemSize {
                get { return this.ItemSize; }
                set { this.ItemSize = value; }
        }
        Boolean IMetroTabControl.Multiline {
                get { return this.Multiline; }
                set { this.Multiline = value; }
        }
        Int32 IMetroTabControl.RowCount  {
                get { return this.RowCount; }
        }
        Int32 IMetroTabControl.SelectedIndex {
                get { return this.SelectedIndex; }
                set { this.SelectedIndex = value; }
        }
        Boolean IMetroTabControl.ShowToolTips {
                get { return this.ShowToolTips; }
                set { this.ShowToolTips = value; }
        }
        TabSizeMode IMetroTabControl.SizeMode {
                get { return this.SizeMode; }
                set { this.SizeMode = value; }
        }
        Int32 IMetroTabControl.TabCount {
                get { return this.TabCount; }
        }
        Rectangle IMetroTabControl.GetTabRect(Int32 index) {
                return this.GetTabRect(index);
        }

        #region Delegating

        Boolean IMetroControl.CanFocus {
                get { return this.CanFocus; }
        }
        Boolean IMetroControl.CanSelect {
                get { return this.CanSelect; }
        }
        Boolean IMetroControl.Capture {
                get { return this.Capture; }
        }
        Boolean IMetroControl.CausesValidation {
                get { return this.CausesValidation; }
                set { this.CausesValidation = value; }
        }
        Rectangle IMetroControl.ClientRectangle {
                get { return this.ClientRectangle; }
        }
        Size IMetroControl.ClientSize {
                get { return this.ClientSize; }
                set { this.ClientSize = value; }
        }
        IContainer IMetroControl.Container {
                get { return this.Container; }
        }
        Boolean IMetroControl.ContainsFocus {
                get { return this.ContainsFocus; }
        }
        Control.ControlCollection IMetroControl.Controls {
                get { return this.Controls; }
        }
        Boolean IMetroControl.Created {
                get { return this.Created; }
        }
        Boolean IMetroControl.Disposing {
                get { return this.Disposing; }
        }
        Boolean IMetroControl.HasChildren {
                get { return this.HasChildren; }
        }
        Boolean IMetroControl.IsHandleCreated {
                get { return this.IsHandleCreated; }
        }
        event EventHandler IMetroComponent.VisibleChanged {
                add { this.VisibleChanged += value; }
                remove { this.VisibleChanged -= value; }
        }
        String IMetroControl.Name {
                get { return this.Name; }
                set { this.Name = value; }
        }
        Control IMetroControl.Parent {
                get { return this.Parent; }
                set { this.Parent = value; }
        }
        Size IMetroControl.PreferredSize {
                get { return this.PreferredSize; }
        }
        Region IMetroControl.Region {
                get { return this.Region; }
                set { this.Region = value; }
        }
        Int32 IMetroControl.TabIndex {
                get { return this.TabIndex; }
                set { this.TabIndex = value; }
        }
        Boolean IMetroControl.TabStop {
                get { return this.TabStop; }
                set { this.TabStop = value; }
        }
        Object IMetroControl.Tag {
                get { return this.Tag; }
                set { this.Tag = value; }
        }
        Boolean IMetroControl.UseWaitCursor {
                get { return this.UseWaitCursor; }
                set { this.UseWaitCursor = value; }
        }
        Boolean IMetroComponent.Enabled {
                get { return this.Enabled; }
                set { this.Enabled = value; }
        }
        Boolean IMetroComponent.IsDisposed {
                get { return this.IsDisposed; }
        }
        Padding IMetroComponent.Margin {
                get { return this.Margin; }
                set { this.Margin = value; }
        }
        Boolean IMetroComponent.Visible {
                get { return this.Visible; }
                set { this.Visible = value; }
        }
        Point IMetroComponent.PointToClient(Point point) {
                return this.PointToClient(point);
        }
        Point IMetroComponent.PointToScreen(Point point) {
                return this.PointToScreen(point);
        }
        Rectangle IMetroComponent.RectangleToClient(Rectangle rectangle) {
                return this.RectangleToClient(rectangle);
        }
        Rectangle IMetroComponent.RectangleToScreen(Rectangle rectangle) {
                return this.RectangleToScreen(rectangle);
        }
        void IMetroComponent.ResumeLayout() {
                this.ResumeLayout();
        }
        void IMetroComponent.SuspendLayout() {
                this.SuspendLayout();
        }
        Int32 IMetroPosition.Bottom {
                get { return this.Bottom; }
        }
        Rectangle IMetroPosition.Bounds {
                get { return this.Bounds; }
                set { this.Bounds = value; }
        }
        Int32 IMetroPosition.Height {
                get { return this.Height; }
                set { this.Height = value; }
        }
        Int32 IMetroPosition.Left {
                get { return this.Left; }
                set { this.Left = value; }
        }
        Point IMetroPosition.Location {
                get { return this.Location; }
                set { this.Location = value; }
        }
        Int32 IMetroPosition.Right {
                get { return this.Right; }
        }
        Size IMetroPosition.Size {
                get { return this.Size; }
                set { this.Size = value; }
        }
        Int32 IMetroPosition.Top {
                get { return this.Top; }
                set { this.Top = value; }
        }
        Int32 IMetroPosition.Width {
                get { return this.Width; }
                set { this.Width = value; }
        }

        #endregion Delegating
        #endregion DesignerHacks

    }
}
