/*
 * Lets a stock WinForms tree node act as a Metro component. Every appearance setter stores its
 * value and then notifies a MetroStyle created on first use. The renderer reads the Current*
 * values, which switch to the Selected* values while the node is selected. Painting, invalidation,
 * focus and coordinate conversion all go through base.TreeView, and become no-ops or return their
 * input unchanged once the node is detached. Dispose removes the node from its tree only once and
 * then raises Disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// A tree node drawn by MetroTreeNodeRenderer when its MetroTreeView owner-draws. Its bounds are
    /// the node's bounds in the tree view; colours and fonts left empty fall back to the theme.
    /// Position setters throw, since the tree view lays its nodes out.
    /// </summary>
    [MetroStyleName("*.TreeNode")]
    internal class MetroTreeNode : TreeNode, IMetroTreeNode, IRelayMouse, IMetroChildStyle
    {
        private BorderColors _BorderColor;
        /// <summary>
        /// Null means no explicit value, so BorderThickness reads MetroBorderThickness instead;
        /// once set through the property it can't be put back to null.
        /// </summary>
        private Padding? _BorderThickness;
        private bool _DisplayFocus;
        private bool _Enabled = true;
        /// <summary>
        /// Set only by Dispose; the IsDisposed property also reports true when the hosting tree
        /// view is disposed.
        /// </summary>
        private bool _IsDisposed;
        private Padding _Margin;
        private Padding _MetroBorderThickness;
        private Padding _MetroPadding;
        /// <summary>
        /// Same null-means-fallback rule as _BorderThickness, with MetroPadding as the fallback.
        /// </summary>
        private Padding? _Padding;
        private RightToLeft _RightToLeft;
        private Color _SelectedBackColor;
        private BorderColors _SelectedBorderColor;
        private Padding _SelectedBorderThickness;
        private Font _SelectedFont;
        private Color _SelectedForeColor;
        private MetroStyle _Style;
        private ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;
        /// <summary>
        /// Created lazily over base.Nodes so every read of Nodes returns the same wrapper.
        /// </summary>
        private MetroTreeNodeCollection _Nodes;

        public MetroTreeNode()
        {
        }

        public MetroTreeNode(string text)
            : base(text)
        {
        }

        public MetroTreeNode(string key, string text)
            : base(text)
        {
            Name = key;
        }

        public MetroTreeNode(string key, string text, int imageIndex)
            : this(key, text)
        {
            ImageIndex = imageIndex;
        }

        public MetroTreeNode(string key, string text, string imageKey)
            : this(key, text)
        {
            ImageKey = imageKey;
        }

        public MetroTreeNode(string key, string text, int imageIndex, int selectedImageIndex)
            : this(key, text, imageIndex)
        {
            SelectedImageIndex = selectedImageIndex;
        }

        public MetroTreeNode(string key, string text, string imageKey, string selectedImageKey)
            : this(key, text, imageKey)
        {
            SelectedImageKey = selectedImageKey;
        }

        public event EventHandler Disposed;

        public event EventHandler VisibleChanged;

        public event EventHandler<TreeNodeActionEventArgs> Collapsing;

        public event EventHandler<TreeNodeActionEventArgs> Expanding;

        #region Appearance

        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            // Unlike the other appearance setters, this one skips notifying the style when the new
            // value equals the old.
            set { if (!_BorderColor.Equals(value)) { _BorderColor = value; Style.OnBorderColorChanged(value); } }
        }

        public Padding BorderThickness
        {
            get { return _BorderThickness ?? _MetroBorderThickness; }
            // Notifies the style on every assignment, even when the value is unchanged.
            set { _BorderThickness = value; Style.OnBorderThicknessChanged(value); }
        }

        public bool DisplayFocus
        {
            get { return _DisplayFocus; }
            set { if (_DisplayFocus != value) { _DisplayFocus = value; Style.OnDisplayFocusChanged(); } }
        }

        public bool Enabled
        {
            get { return _Enabled; }
            // Only a real change reaches OnEnabledChanged, which notifies the style and repaints
            // the row.
            set { if (_Enabled != value) { _Enabled = value; OnEnabledChanged(EventArgs.Empty); } }
        }

        public Font Font
        {
            // Falls back from NodeFont to the tree view's font, then to Control.DefaultFont for a
            // detached node; assigning null restores this inheritance.
            get { return NodeFont ?? (base.TreeView != null ? base.TreeView.Font : Control.DefaultFont); }
            set { NodeFont = value; }
        }

        public Padding Margin
        {
            get { return _Margin; }
            set { _Margin = value; Style.OnPropertyChanged(); }
        }

        public Padding MetroBorderThickness
        {
            get { return _MetroBorderThickness; }
            // No style notification here; the value only shows while no explicit BorderThickness
            // has been set.
            set { _MetroBorderThickness = value; }
        }

        public Padding MetroPadding
        {
            get { return _MetroPadding; }
            set { _MetroPadding = value; }
        }

        public Padding Padding
        {
            get { return _Padding ?? _MetroPadding; }
            set { _Padding = value; Style.OnPropertyChanged(); }
        }

        public RightToLeft RightToLeft
        {
            get { return _RightToLeft; }
            set { _RightToLeft = value; }
        }

        public Color SelectedBackColor
        {
            get { return _SelectedBackColor; }
            set { _SelectedBackColor = value; Style.OnPropertyChanged(); }
        }

        public BorderColors SelectedBorderColor
        {
            get { return _SelectedBorderColor; }
            set { _SelectedBorderColor = value; Style.OnSelectedBorderColorChanged(value); }
        }

        public Padding SelectedBorderThickness
        {
            get { return _SelectedBorderThickness; }
            set { _SelectedBorderThickness = value; Style.OnSelectedBorderThicknessChanged(value); }
        }

        public Font SelectedFont
        {
            get { return _SelectedFont; }
            set { _SelectedFont = value; Style.OnPropertyChanged(); }
        }

        public Color SelectedForeColor
        {
            get { return _SelectedForeColor; }
            set { _SelectedForeColor = value; Style.OnPropertyChanged(); }
        }

        public ContentAlignment TextAlign
        {
            get { return _TextAlign; }
            set { _TextAlign = value; Style.OnPropertyChanged(); }
        }

        private MetroStyle Style
        {
            // Created on first access, so any notifying setter creates it; OnRelayThemeChanged
            // reads _Style directly to avoid creating one.
            get { return _Style ?? (_Style = new MetroStyle(this)); }
        }

        #endregion

        #region Tree

        public new IMetroTreeNode FirstNode
        {
            // The as-cast also yields null when the child is a plain TreeNode, not only when there
            // is no child; the same holds for the other sibling and child accessors.
            get { return base.FirstNode as IMetroTreeNode; }
        }

        public new IMetroTreeNode LastNode
        {
            get { return base.LastNode as IMetroTreeNode; }
        }

        public new IMetroTreeNode NextNode
        {
            get { return base.NextNode as IMetroTreeNode; }
        }

        public new IMetroTreeNode NextVisibleNode
        {
            get { return base.NextVisibleNode as IMetroTreeNode; }
        }

        public new MetroTreeNodeCollection Nodes
        {
            // Wraps base.Nodes, so adds and removes through this wrapper act on the real WinForms
            // collection.
            get { return _Nodes ?? (_Nodes = new MetroTreeNodeCollection(base.Nodes)); }
        }

        /// <summary>
        /// The parent node, or the tree view for a root node.
        /// </summary>
        public new IMetroComponent Parent
        {
            // A parent that is a plain TreeNode fails the cast, so the tree view is returned
            // instead; the result is null when the tree view is not an IMetroComponent either.
            get { return (IMetroComponent)(base.Parent as IMetroTreeNode) ?? base.TreeView as IMetroComponent; }
        }

        /// <summary>
        /// The collection holding this node: its parent's nodes, or the tree view's for a root node.
        /// </summary>
        public MetroTreeNodeCollection ParentNodes
        {
            get
            {
                var parent = base.Parent as MetroTreeNode;
                var treeView = base.TreeView as MetroTreeView;
                // Needs a MetroTreeNode parent or a MetroTreeView host; a detached node, or one
                // under other types, gets null.
                return parent != null ? parent.Nodes : treeView != null ? treeView.Nodes : null;
            }
        }

        public new IMetroTreeNode PrevNode
        {
            get { return base.PrevNode as IMetroTreeNode; }
        }

        public new IMetroTreeNode PrevVisibleNode
        {
            get { return base.PrevVisibleNode as IMetroTreeNode; }
        }

        /// <summary>
        /// The node's row across the whole client width of the tree view.
        /// </summary>
        public Rectangle RowBounds
        {
            get
            {
                Rectangle bounds = base.Bounds;
                // Example: bounds (40, 60, 80, 20) in a tree view 300 pixels wide give (0, 60,
                // 300, 20); a detached node keeps its own bounds.
                return base.TreeView != null ? new Rectangle(0, bounds.Y, base.TreeView.ClientSize.Width, bounds.Height) : bounds;
            }
        }

        public new IMetroTreeView TreeView
        {
            get { return base.TreeView as IMetroTreeView; }
        }

        public void OnCollapse(TreeNodeActionEventArgs e)
        {
            Collapsing?.Invoke(this, e);
        }

        public void OnContextMenuChanged(EventArgs e)
        {
            // A context menu change repaints only this node's row.
            Invalidate();
        }

        public void OnContextMenuStripChanged(EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Draws the node with its renderer into the tree view's paint.
        /// </summary>
        public void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // Only e.Graphics is passed on; the bounds and state in e are not used here.
            Render(e.Graphics, true);
        }

        public void OnEnabledChanged(EventArgs e)
        {
            // The style is notified before the repaint is requested.
            Style.OnPropertyChanged();
            Invalidate();
        }

        public void OnExpand(TreeNodeActionEventArgs e)
        {
            Expanding?.Invoke(this, e);
        }

        #endregion

        #region IMetroComponent

        public ISite Site { get; set; }

        public bool IsDisposed
        {
            // A node whose tree view is disposed reads as disposed even though its own Dispose
            // never ran.
            get { return _IsDisposed || (base.TreeView != null && base.TreeView.IsDisposed); }
        }

        bool IMetroComponent.Focused
        {
            // The tree view owns keyboard focus, so the node counts as focused only while it is
            // selected and its tree view has focus.
            get { return IsSelected && base.TreeView != null && base.TreeView.Focused; }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            get { return Parent; }
        }

        MetroStyle IMetroComponent.Style
        {
            get { return Style; }
        }

        /// <summary>
        /// The node's style is named under its tree view's, as its "*.TreeNode" style name asks.
        /// </summary>
        bool IMetroChildStyle.TryGetParentStyleName(out string result)
        {
            // Example: a tree view styled "TreeView" yields "TreeView.TreeNode" for the
            // "*.TreeNode" name; returns false when the tree view is no IMetroComponent or its
            // style name is empty.
            result = base.TreeView is IMetroComponent parent ? parent.Style.Name : null;
            return !string.IsNullOrEmpty(result);
        }

        bool IMetroComponent.Visible
        {
            get { return IsVisible; }
            // IsVisible reflects whether the node shows in the tree view's client area, which
            // expansion and scrolling decide, so it can't be set.
            set { throw new NotSupportedException(); }
        }

        public void Dispose()
        {
            // The guard makes repeated calls harmless, so Remove runs and Disposed is raised only
            // once.
            if (!_IsDisposed)
            {
                _IsDisposed = true;
                // After Remove, base.TreeView is null, so later Invalidate calls do nothing.
                Remove();
                Disposed?.Invoke(this, EventArgs.Empty);
            }
        }

        public Rectangle GetBounds(MetroBoundsPortion portion)
        {
            Rectangle bounds = base.Bounds;
            // Relies on the order of MetroBoundsPortion values. For example, bounds (10, 5, 100,
            // 20) with a 1-pixel border and padding 2 become (11, 6, 98, 18) after the border and
            // (13, 8, 94, 14) after the padding. None returns the raw bounds.
            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref bounds, ((IMetroRendered)this).CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Padding)
                {
                    ShapeHelper.Deflate(ref bounds, Padding);
                }
            }
            return bounds;
        }

        public Size GetPreferredSize(Size proposedSize)
        {
            // Measuring is left to the shared renderer instance.
            return MetroTreeNodeRenderer.Default.GetPreferredSize(this, proposedSize);
        }

        public void Invalidate()
        {
            // Invalidates the full-width row rather than the label bounds, so the whole row is
            // repainted.
            if (base.TreeView != null)
                base.TreeView.Invalidate(RowBounds);
        }

        public void Invalidate(Rectangle r)
        {
            // r is in tree view client coordinates, the node having no window of its own.
            if (base.TreeView != null)
                base.TreeView.Invalidate(r);
        }

        /// <summary>
        /// The node's coordinates are those of its tree view.
        /// </summary>
        public Point PointToClient(Point p)
        {
            // Detached nodes return the point unchanged.
            return base.TreeView != null ? base.TreeView.PointToClient(p) : p;
        }

        public Point PointToScreen(Point p)
        {
            return base.TreeView != null ? base.TreeView.PointToScreen(p) : p;
        }

        public Rectangle RectangleToClient(Rectangle r)
        {
            return base.TreeView != null ? base.TreeView.RectangleToClient(r) : r;
        }

        public Rectangle RectangleToScreen(Rectangle r)
        {
            return base.TreeView != null ? base.TreeView.RectangleToScreen(r) : r;
        }

        public void Render(Graphics graphics, bool renderBackground)
        {
            MetroTreeNodeRenderer.Default.Render(this, graphics, renderBackground);
        }

        public void RenderBackground(Graphics graphics)
        {
            MetroTreeNodeRenderer.Default.RenderBackground(this, graphics);
        }

        /// <summary>
        /// Layout is no-op because the tree view positions its nodes.
        /// </summary>
        void IMetroComponent.ResumeLayout()
        {
        }

        void IMetroComponent.SuspendLayout()
        {
        }

        #endregion

        #region IRelayMouse

        // The tree view relays its mouse messages to the node under the pointer; the node redraws
        // its row so hover and pressed looks follow the pointer.
        void IRelayMouse.OnRelayClick() { }
        void IRelayMouse.OnRelayDoubleClick() { }
        void IRelayMouse.OnRelayMouseClick(MouseEventArgs e) { }
        void IRelayMouse.OnRelayMouseDoubleClick(MouseEventArgs e) { }
        /// <summary>
        /// Only down, up, enter and leave change the hover or pressed look; move, hover, wheel and
        /// clicks leave it as is and skip the repaint.
        /// </summary>
        void IRelayMouse.OnRelayMouseDown(MouseEventArgs e) { Invalidate(); }
        void IRelayMouse.OnRelayMouseEnter() { Invalidate(); }
        void IRelayMouse.OnRelayMouseHover() { }
        void IRelayMouse.OnRelayMouseLeave() { Invalidate(); }
        void IRelayMouse.OnRelayMouseMove(MouseEventArgs e) { }
        void IRelayMouse.OnRelayMouseUp(MouseEventArgs e) { Invalidate(); }
        void IRelayMouse.OnRelayMouseWheel(MouseEventArgs e) { }

        #endregion

        #region IMetroPosition


        /// <summary>
        /// All getters read base.Bounds, the label area in tree view coordinates, so they shift as
        /// the tree scrolls or expands.
        /// </summary>
        int IMetroPosition.Bottom { get { return base.Bounds.Bottom; } }
        Rectangle IMetroPosition.Bounds { get { return base.Bounds; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Height { get { return base.Bounds.Height; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Left { get { return base.Bounds.Left; } set { throw new NotSupportedException(); } }
        Point IMetroPosition.Location { get { return base.Bounds.Location; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Right { get { return base.Bounds.Right; } }
        Size IMetroPosition.Size { get { return base.Bounds.Size; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Top { get { return base.Bounds.Top; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Width { get { return base.Bounds.Width; } set { throw new NotSupportedException(); } }

        #endregion

        #region IMetroRendered

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            // A node has no nested rendered parts; its child nodes are painted by the tree view.
            get { return Enumerable.Empty<IMetroComponent>(); }
        }

        Color IMetroRendered.CurrentBackColor
        {
            // Example: a selected node with an empty SelectedBackColor keeps BackColor; an
            // unselected node always uses BackColor.
            get { return IsSelected && !SelectedBackColor.IsEmpty ? SelectedBackColor : BackColor; }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get { return IsSelected && !SelectedBorderColor.IsEmpty ? SelectedBorderColor : BorderColor; }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            // Unlike the colours, this switches on selection alone, so a node whose
            // SelectedBorderThickness was never set has zero border while selected, and GetBounds
            // then removes no border.
            get { return IsSelected ? SelectedBorderThickness : BorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get { return IsSelected && !SelectedForeColor.IsEmpty ? SelectedForeColor : ForeColor; }
        }

        Font IMetroRenderedText.CurrentFont
        {
            // SelectedFont is a reference, so null, not IsEmpty, marks it as unset.
            get { return IsSelected && SelectedFont != null ? SelectedFont : Font; }
        }

        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Without a style there is no cached theme to drop.
            if (_Style != null)
                _Style.InvalidateTheme();
        }

        #endregion
    }
}
