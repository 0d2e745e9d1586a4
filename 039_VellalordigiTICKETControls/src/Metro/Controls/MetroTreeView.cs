/*
 * A Windows Forms TreeView subclass with Metro styling that draws itself fully through a shared
 * renderer instead of native painting. The constructor switches the control to full owner draw and
 * builds a message router that wraps the base window procedure, so every window message passes
 * through its filters before the TreeView's own handling. Paint requests first go to the
 * CustomPaint and CustomPaintBackground subscribers, and the renderer runs only when no subscriber
 * has marked the paint as handled. Border, padding and image-size values each keep a theme default
 * and an explicit override. State changes such as hover, disabled and focus display are forwarded
 * to a MetroStyle object that is created on first use. Per-node drawing and expand/collapse
 * notifications are handed to nodes that implement IMetroTreeNode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("TreeView")]
    internal class MetroTreeView : TreeView, IMetroTreeView
    {
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds a theme default and an explicit override for the border thickness. The public
        /// setter writes the override and MetroBorderThickness writes the default.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private MetroValueOrDefaultSlim<Size> _DefaultImageSize;
        private bool _DisplayFocus;
        /// <summary>
        /// Created in the constructor and set back to null by Dispose. WndProc checks this field
        /// directly, so while it is null messages go straight to the base TreeView.
        /// </summary>
        private MessageRouter _MessageRouter;
        /// <summary>
        /// Wrapper around base.Nodes, created on first access to Nodes and reused after that.
        /// </summary>
        private MetroTreeNodeCollection _Nodes;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private Color _PlusMinusColor;
        /// <summary>
        /// Created on first use by EnsureStyle. OnRelayThemeChanged reads the field directly so
        /// that a theme change does not create the style.
        /// </summary>
        private MetroStyle _Style;

        /// <summary>
        /// Backing delegate for CustomPaint. Its add and remove accessors replace it with
        /// compare-and-swap instead of a lock.
        /// </summary>
        private EventHandler<MetroPaintEventArgs> _CustomPaint;

        private EventHandler<MetroPaintEventArgs> _CustomPaintBackground;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }

        /// <summary>
        /// Returns the same value as BorderThickness. Both GetBounds and the renderer (through
        /// IMetroRendered) read it here.
        /// </summary>
        private Padding CurrentBorderThickness
        {
            get { return BorderThickness; }
        }

        /// <summary>
        /// Makes the base Control use the Metro default padding as its default, so a change to
        /// MetroPadding changes that default.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get { return _Padding.DefaultValue; }
        }

        /// <summary>
        /// Goes through EnsureMessageRouter, so a read after Dispose has cleared the field first
        /// passes EnsureNotDisposed before any rebuild is attempted.
        /// </summary>
        internal virtual MessageRouter MessageRouter
        {
            get
            {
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
                    OnMetroDefaultImageSizeChanged(value);
                }
            }
        }

        /// <summary>
        /// Every Render and RenderBackground call uses the one shared MetroTreeViewRenderer.Default
        /// instance rather than a renderer per control.
        /// </summary>
        private IMetroRenderer Renderer
        {
            get { return MetroTreeViewRenderer.Default; }
        }

        /// <summary>
        /// Uses a direct cast, so reading this throws InvalidCastException if the base holds a
        /// plain TreeNode that is not a MetroTreeNode.
        /// </summary>
        public new MetroTreeNode SelectedNode
        {
            get { return (MetroTreeNode) base.SelectedNode; }
            set { base.SelectedNode = value; }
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
        /// Same cast rule as SelectedNode: a non-Metro top node makes the getter throw.
        /// </summary>
        public new MetroTreeNode TopNode
        {
            get { return (MetroTreeNode) base.TopNode; }
            set { base.TopNode = value; }
        }

        public MetroTreeView()
        {
            // Runs the control setup, which also creates the message router before any window
            // handle exists.
            InitializeComponent();
        }

        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            set
            {
                // Compares with the shared comparer and notifies the style only on a real change,
                // so setting the same colours again does nothing.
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
                // OverridingValue() is called before the comparison, so the value is switched to
                // override mode even when the new value equals the old one.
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

        public Padding MetroBorderThickness
        {
            get { return _BorderThickness.DefaultValue; }
            set
            {
                // Updates only the theme default. OnMetroBorderThicknessChanged then propagates it
                // only while no override has been set.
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
            get { return Parent as IMetroComponent; }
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

        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            // Sizing is left entirely to the renderer, which is given this control and the
            // proposed size.
            return MetroTreeViewRenderer.Default.GetPreferredSize(this, proposedSize);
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

        /// <summary>
        /// Lock-free add: read the current delegate, combine it with the new one, and publish the
        /// result only if the field still holds what was read. If another thread changed the field
        /// in between, CompareExchange returns that newer delegate, and the loop retries with it.
        /// </summary>
        public event EventHandler<MetroPaintEventArgs> CustomPaint
        {
            add
            {
                EventHandler<MetroPaintEventArgs> current = _CustomPaint;
                EventHandler<MetroPaintEventArgs> original;
                do
                {
                    original = current;
                    EventHandler<MetroPaintEventArgs> combined =
                        (EventHandler<MetroPaintEventArgs>) Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref _CustomPaint, combined, original);
                } while (!ReferenceEquals(current, original));
            }
            // The remove mirrors add, using Delegate.Remove inside the same compare-and-swap retry
            // loop.
            remove
            {
                EventHandler<MetroPaintEventArgs> current = _CustomPaint;
                EventHandler<MetroPaintEventArgs> original;
                do
                {
                    original = current;
                    EventHandler<MetroPaintEventArgs> combined =
                        (EventHandler<MetroPaintEventArgs>) Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref _CustomPaint, combined, original);
                } while (!ReferenceEquals(current, original));
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern as CustomPaint, applied to the background delegate.
        /// </summary>
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground
        {
            add
            {
                EventHandler<MetroPaintEventArgs> current = _CustomPaintBackground;
                EventHandler<MetroPaintEventArgs> original;
                do
                {
                    original = current;
                    EventHandler<MetroPaintEventArgs> combined =
                        (EventHandler<MetroPaintEventArgs>) Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref _CustomPaintBackground, combined, original);
                } while (!ReferenceEquals(current, original));
            }
            remove
            {
                EventHandler<MetroPaintEventArgs> current = _CustomPaintBackground;
                EventHandler<MetroPaintEventArgs> original;
                do
                {
                    original = current;
                    EventHandler<MetroPaintEventArgs> combined =
                        (EventHandler<MetroPaintEventArgs>) Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref _CustomPaintBackground, combined, original);
                } while (!ReferenceEquals(current, original));
            }
        }

        MessageRouter IMetroControl.MessageRouter
        {
            get { return MessageRouter; }
        }

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            // The renderer is given no child components to draw for this control.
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
                if (_DisplayFocus != value)
                {
                    _DisplayFocus = value;
                    OnDisplayFocusChanged();
                }
            }
        }

        /// <summary>
        /// Calls Style.Ensure() first, which also creates the style if it does not exist yet,
        /// before reading the current value.
        /// </summary>
        public Size DefaultImageSize
        {
            get
            {
                Style.Ensure();
                return _DefaultImageSize.Value;
            }
            set
            {
                // As with BorderThickness, the value is put in override mode before comparing.
                // Only OnDefaultImageSizeChanged runs, and it is empty here.
                _DefaultImageSize.OverridingValue();
                if (_DefaultImageSize.OverrideValue != value)
                {
                    _DefaultImageSize.OverrideValue = value;
                    OnDefaultImageSizeChanged(value);
                }
            }
        }

        /// <summary>
        /// Hides base.Nodes so callers get the Metro collection wrapper, created once on first
        /// access.
        /// </summary>
        public new MetroTreeNodeCollection Nodes
        {
            get
            {
                EnsureNodes();
                return _Nodes;
            }
        }

        public Color PlusMinusColor
        {
            get { return _PlusMinusColor; }
            set
            {
                // Equality check through the shared comparer, so setting an unchanged colour
                // raises nothing.
                if (!MetroComparerProvider<Color>.Default.Equals(_PlusMinusColor, value))
                {
                    _PlusMinusColor = value;
                    OnPlusMinusColorChanged();
                }
            }
        }

        /// <summary>
        /// Passes a theme change down the chain. The style and the router are touched only if they
        /// already exist, and then every node in Nodes is told. The foreach casts each item to
        /// IRelayThemeChanged.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (_Style != null)
                _Style.InvalidateTheme();
            if (_MessageRouter != null)
                _MessageRouter.OnRelayThemeChanged();
            foreach (IRelayThemeChanged node in Nodes)
                node.OnRelayThemeChanged();
        }

        /// <summary>
        /// EnsureNotDisposed runs on every call, but EnsureNotDisposing runs only when a new router
        /// is about to be built.
        /// </summary>
        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            if (_MessageRouter == null)
            {
                this.EnsureNotDisposing();
                // Binds to base.WndProc, not the override. Passing the override would send
                // unfiltered messages back into RouteMessage and loop. RenderOnPaintFilter is
                // added through the collection initializer.
                _MessageRouter = new MessageRouter(base.WndProc)
                {
                    new RenderOnPaintFilter(),
                };
            }
        }

        private void EnsureNodes()
        {
            if (_Nodes == null)
            {
                _Nodes = new MetroTreeNodeCollection(base.Nodes);
            }
        }

        /// <summary>
        /// The style is constructed with this control as its owner, and it is created only once per
        /// control.
        /// </summary>
        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (_Style == null)
            {
                _Style = new MetroStyle(this);
            }
        }

        /// <summary>
        /// Builds the rectangle for the requested portion starting at the origin. When a handle
        /// exists, its size comes from the native window rectangle, which includes the non-client
        /// area; otherwise it comes from Size. Any portion above None removes the border thickness.
        /// A portion above Padding also removes Padding. A portion equal to Padding therefore
        /// returns the same rectangle as Border.
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            Rectangle bounds = new Rectangle(Point.Empty,
                IsHandleCreated ? Win32.GetWindowRect(Handle).Size : Size);
            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref bounds, CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Border)
                {
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref bounds, Padding);
                    }
                }
            }
            return bounds;
        }

        public new MetroTreeNode GetNodeAt(Point pt)
        {
            return (MetroTreeNode) base.GetNodeAt(pt);
        }

        public new MetroTreeNode GetNodeAt(int x, int y)
        {
            return (MetroTreeNode) base.GetNodeAt(x, y);
        }

        /// <summary>
        /// AllPaintingInWmPaint together with OptimizedDoubleBuffer sends background and foreground
        /// painting through one buffered WM_PAINT pass. OwnerDrawAll makes the base raise DrawNode
        /// for every node, which is what lets OnDrawNode hand drawing to Metro nodes. The native
        /// border is removed, and border settings reach the renderer through IMetroRendered. The
        /// router is created last, so even the first messages are filtered.
        /// </summary>
        private void InitializeComponent()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
            BorderStyle = BorderStyle.None;
            EnsureMessageRouter();
        }

        /// <summary>
        /// Calls base first so BeforeCollapse subscribers can cancel. A Metro node is told about
        /// the collapse only when it was not cancelled; plain TreeNodes are skipped.
        /// </summary>
        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);
            if (!e.Cancel)
            {
                IMetroTreeNode node = e.Node as IMetroTreeNode;
                if (node != null)
                {
                    node.OnCollapse(new TreeNodeActionEventArgs(e.Action));
                }
            }
        }

        /// <summary>
        /// Same order as collapse: subscribers may cancel first, and only then does a Metro node
        /// get its OnExpand call.
        /// </summary>
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            if (!e.Cancel)
            {
                IMetroTreeNode node = e.Node as IMetroTreeNode;
                if (node != null)
                {
                    node.OnExpand(new TreeNodeActionEventArgs(e.Action));
                }
            }
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// Copies the delegate into a local so a concurrent unsubscribe cannot leave it null
        /// between the check and the call.
        /// </summary>
        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> handler = _CustomPaint;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Does nothing once the arguments are already marked handled, so a CustomPaint subscriber
        /// that handled the paint also blocks the background subscribers.
        /// </summary>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> handler = _CustomPaintBackground;
            if (!e.Handled && handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnDefaultImageSizeChanged(Size value)
        {
        }

        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// Metro nodes draw themselves. Any other node sets DrawDefault so the native tree draws
        /// it. Base is called afterwards so DrawNode subscribers still get the event.
        /// </summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            IMetroTreeNode node = e.Node as IMetroTreeNode;
            if (node != null)
            {
                node.OnDrawNode(e);
            }
            else
            {
                e.DrawDefault = true;
            }
            base.OnDrawNode(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Keeps the Disabled state flag matching !Enabled after the base has raised
            // EnabledChanged.
            SetControlStates(MetroControlStates.Disabled, !Enabled);
        }

        protected override void OnLeave(EventArgs e)
        {
            // Clears the Press flag when focus leaves, so the control is not left drawn as
            // pressed.
            SetControlStates(MetroControlStates.Press, false);
            base.OnLeave(e);
        }

        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // A theme default change reaches the style only while the border thickness has not
            // been overridden; after an override, theme changes are ignored here.
            if (!_BorderThickness.ValueOverrided)
            {
                OnBorderThicknessChanged(value);
            }
        }

        protected virtual void OnMetroDefaultImageSizeChanged(Size value)
        {
            // Follows the same rule: OnDefaultImageSizeChanged runs for a new default only while
            // no override is in effect.
            if (!_DefaultImageSize.ValueOverrided)
            {
                OnDefaultImageSizeChanged(value);
            }
        }

        protected virtual void OnMetroPaddingChanged()
        {
            // Raises the base PaddingChanged only while ValueOverrided is false for _Padding.
            if (!_Padding.ValueOverrided)
            {
                OnPaddingChanged(EventArgs.Empty);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Sets the Hover flag before the base raises MouseEnter, so subscribers see the
            // updated state.
            SetControlStates(MetroControlStates.Hover, true);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            SetControlStates(MetroControlStates.Hover, false);
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Sealed, so subclasses change painting through the events and virtual hooks only. Order
        /// of steps: CustomPaint subscribers run first, and if one sets Handled the renderer is
        /// skipped. Otherwise the background subscribers run, and Render is asked to draw the
        /// background only if none of them handled it. Handled is then set before the arguments are
        /// disposed.
        /// </summary>
        protected sealed override void OnPaint(PaintEventArgs e)
        {
            using (MetroPaintEventArgs args = new MetroPaintEventArgs(e))
            {
                OnCustomPaint(args);
                if (!args.Handled)
                {
                    OnCustomPaintBackground(args);
                    // Debug.WriteLine is marked with the DEBUG conditional, so this trace is
                    // dropped from release builds.
                    Debug.WriteLine("***OnPaint");
                    Render(e.Graphics, !args.Handled);
                    args.Handled = true;
                }
            }
        }

        /// <summary>
        /// Background subscribers may take over completely. The renderer paints the background only
        /// when none of them set Handled.
        /// </summary>
        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            using (MetroPaintEventArgs args = new MetroPaintEventArgs(pevent))
            {
                OnCustomPaintBackground(args);
                if (!args.Handled)
                {
                    Debug.WriteLine("***OnPaintBackground");
                    RenderBackground(pevent.Graphics);
                    args.Handled = true;
                }
            }
        }

        protected virtual void OnPlusMinusColorChanged()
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

        protected override void OnHandleCreated(EventArgs e)
        {
            // Turns on the native TreeView double-buffer extended style (mask and value both
            // DOUBLEBUFFER). This is done before base, so it is in place before any HandleCreated
            // subscriber runs.
            Win32.TreeView_SetExtendedStyle(Handle, TVS_EX.DOUBLEBUFFER,
                TVS_EX.DOUBLEBUFFER);
            base.OnHandleCreated(e);
        }

        protected virtual void SetControlStates(MetroControlStates value, bool add)
        {
            // Goes through the Style property, so the first state change creates the style object.
            Style.SetControlStates(value, add);
        }

        /// <summary>
        /// The overload is chosen by the out parameter's type. This one uses the MetroTreeNode
        /// overload and returns the node as IRelayMouse, or null when no node is at that point.
        /// </summary>
        private bool TryGetNodeAt(Point point, out IRelayMouse result)
        {
            MetroTreeNode node;
            result = TryGetNodeAt(point, out node) ? node : null;
            return result != null;
        }

        private bool TryGetNodeAt(Point point, out IMetroTreeNode result)
        {
            // Uses the hiding GetNodeAt, whose cast throws InvalidCastException when a plain
            // TreeNode lies under the point.
            result = GetNodeAt(point.X, point.Y);
            return result != null;
        }

        private bool TryGetNodeAt(Point point, out MetroTreeNode result)
        {
            result = GetNodeAt(point.X, point.Y);
            return result != null;
        }

        /// <summary>
        /// Takes coordinates instead of a Point. Like the other overloads, it returns false with a
        /// null result when no node is at that location.
        /// </summary>
        protected bool TryGetNodeAt(int x, int y, out MetroTreeNode result)
        {
            result = GetNodeAt(x, y);
            return result != null;
        }

        protected override void WndProc(ref Message m)
        {
            // Reads the field, not the property, so WndProc never creates a router. While the
            // field is null, messages fall through to the base window procedure.
            if (_MessageRouter != null)
            {
                _MessageRouter.RouteMessage(ref m);
            }
            else
                base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Interlocked.Exchange takes the router out and clears the field in one step, so
                // only one caller gets a non-null router to dispose. A using statement with a null
                // resource skips Dispose. Messages after this point go straight to the base.
                using (Interlocked.Exchange(ref _MessageRouter, null))
                {
                }
            }
            base.Dispose(disposing);
        }

        #region IMetroTreeView Explicit Members

        /// <summary>
        /// The explicit IMetroTreeView members below pass reads and writes straight through to the
        /// matching TreeView base properties, with no Metro processing.
        /// </summary>
        bool IMetroTreeView.CheckBoxes
        {
            get { return base.CheckBoxes; }
            set { base.CheckBoxes = value; }
        }

        bool IMetroTreeView.FullRowSelect
        {
            get { return base.FullRowSelect; }
            set { base.FullRowSelect = value; }
        }

        bool IMetroTreeView.HideSelection
        {
            get { return base.HideSelection; }
            set { base.HideSelection = value; }
        }

        bool IMetroTreeView.HotTracking
        {
            get { return base.HotTracking; }
            set { base.HotTracking = value; }
        }

        int IMetroTreeView.ImageIndex
        {
            get { return base.ImageIndex; }
            set { base.ImageIndex = value; }
        }

        string IMetroTreeView.ImageKey
        {
            get { return base.ImageKey; }
            set { base.ImageKey = value; }
        }

        ImageList IMetroTreeView.ImageList
        {
            get { return base.ImageList; }
            set { base.ImageList = value; }
        }

        int IMetroTreeView.Indent
        {
            get { return base.Indent; }
            set { base.Indent = value; }
        }

        int IMetroTreeView.ItemHeight
        {
            get { return base.ItemHeight; }
            set { base.ItemHeight = value; }
        }

        bool IMetroTreeView.LabelEdit
        {
            get { return base.LabelEdit; }
            set { base.LabelEdit = value; }
        }

        Color IMetroTreeView.LineColor
        {
            get { return base.LineColor; }
            set { base.LineColor = value; }
        }

        string IMetroTreeView.PathSeparator
        {
            get { return base.PathSeparator; }
            set { base.PathSeparator = value; }
        }

        bool IMetroTreeView.Scrollable
        {
            get { return base.Scrollable; }
            set { base.Scrollable = value; }
        }

        int IMetroTreeView.SelectedImageIndex
        {
            get { return base.SelectedImageIndex; }
            set { base.SelectedImageIndex = value; }
        }

        string IMetroTreeView.SelectedImageKey
        {
            get { return base.SelectedImageKey; }
            set { base.SelectedImageKey = value; }
        }

        /// <summary>
        /// Typed as TreeNode, with no cast, so unlike the public SelectedNode it also accepts and
        /// returns plain TreeNodes.
        /// </summary>
        TreeNode IMetroTreeView.SelectedNode
        {
            get { return base.SelectedNode; }
            set { base.SelectedNode = value; }
        }

        bool IMetroTreeView.ShowLines
        {
            get { return base.ShowLines; }
            set { base.ShowLines = value; }
        }

        bool IMetroTreeView.ShowNodeToolTips
        {
            get { return base.ShowNodeToolTips; }
            set { base.ShowNodeToolTips = value; }
        }

        bool IMetroTreeView.ShowPlusMinus
        {
            get { return base.ShowPlusMinus; }
            set { base.ShowPlusMinus = value; }
        }

        bool IMetroTreeView.ShowRootLines
        {
            get { return base.ShowRootLines; }
            set { base.ShowRootLines = value; }
        }

        bool IMetroTreeView.Sorted
        {
            get { return base.Sorted; }
            set { base.Sorted = value; }
        }

        ImageList IMetroTreeView.StateImageList
        {
            get { return base.StateImageList; }
            set { base.StateImageList = value; }
        }

        /// <summary>
        /// Like the SelectedNode member above, this passes TreeNode through without the
        /// MetroTreeNode cast used by the public TopNode.
        /// </summary>
        TreeNode IMetroTreeView.TopNode
        {
            get { return base.TopNode; }
            set { base.TopNode = value; }
        }

        IComparer IMetroTreeView.TreeViewNodeSorter
        {
            get { return base.TreeViewNodeSorter; }
            set { base.TreeViewNodeSorter = value; }
        }

        int IMetroTreeView.VisibleCount
        {
            get { return base.VisibleCount; }
        }

        #endregion

        #region IMetroControl Explicit Members

        /// <summary>
        /// The explicit IMetroControl members below expose base Control state unchanged, so callers
        /// using the interface see the same values as the control.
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

        IContainer IMetroControl.Container
        {
            get { return base.Container; }
        }

        bool IMetroControl.ContainsFocus
        {
            get { return base.ContainsFocus; }
        }

        Control.ControlCollection IMetroControl.Controls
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
            set { base.Parent = value; }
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

        #endregion

        #region IMetroComponent Explicit Members

        /// <summary>
        /// Adding or removing a handler through the interface subscribes or unsubscribes it on the
        /// base VisibleChanged event itself.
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
        /// Reads and writes base.Padding directly, not MetroPadding.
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

        Point IMetroComponent.PointToClient(Point point)
        {
            return base.PointToClient(point);
        }

        Point IMetroComponent.PointToScreen(Point point)
        {
            return base.PointToScreen(point);
        }

        Rectangle IMetroComponent.RectangleToClient(Rectangle rectangle)
        {
            return base.RectangleToClient(rectangle);
        }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle rectangle)
        {
            return base.RectangleToScreen(rectangle);
        }

        void IMetroComponent.ResumeLayout()
        {
            base.ResumeLayout();
        }

        void IMetroComponent.SuspendLayout()
        {
            base.SuspendLayout();
        }

        #endregion

        #region IMetroPosition Explicit Members

        /// <summary>
        /// The IMetroPosition members below map straight onto the base Control's position and size.
        /// Bottom and Right are read-only, as in Control.
        /// </summary>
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
