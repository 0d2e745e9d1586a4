using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes
{
    /// <summary>
    /// Controls one <see cref="TreeNode"/> of a <see cref="TreeViewController"/>: the node's
    /// value, text, image, font, menu, three-state check and child nodes
    /// (<see cref="Nodes"/>, built from their ItemsSource while the node is in a tree view).
    /// </summary>
    public class TreeNodeController : TreeNode, IRelayTreeNodeEvents, IDisposable
    {
        private bool? _IsChecked = false;
        private bool _IsSelected;
        private TreeNodeControllerCollection _Nodes;
        private WeakValue<TreeViewController> _TreeView;

        /// <summary>
        /// The tree holds <see cref="Node"/>, made by the component provider (a themed node, which
        /// the themed tree view and the status helpers need); its Tag and this one's hold the
        /// controller, so the tree's nodes map back to their controllers.
        /// </summary>
        public TreeNodeController(string text, object value)
            : base(text)
        {
            Node = ComponentProvider.Default.CreateComponent<TreeNode>();
            Node.Text = text;
            Node.Tag = this;
            Tag = this;
            Value = value;
        }

        public event EventHandler<ValueChangedEventArgs<bool?>> IsCheckedChanged;

        public override ContextMenuStrip ContextMenuStrip
        {
            get { return Node.ContextMenuStrip; }
            set { Node.ContextMenuStrip = value; }
        }

        public Font Font
        {
            get { return Node.NodeFont; }
            set { Node.NodeFont = value; }
        }

        public new string ImageKey
        {
            get { return Node.ImageKey; }
            set
            {
                Node.ImageKey = value;
                Node.SelectedImageKey = value;
            }
        }

        /// <summary>
        /// Checked (<c>true</c>), unchecked (<c>false</c>) or, when only some children are
        /// checked, <c>null</c>.
        /// </summary>
        public bool? IsChecked
        {
            get { return _IsChecked; }
            set
            {
                if (_IsChecked != value)
                {
                    _IsChecked = value;
                    Node.Checked = value == true;
                    var handler = IsCheckedChanged;
                    if (handler != null)
                        handler(this, new ValueChangedEventArgs<bool?>(value));
                }
            }
        }

        protected bool IsDisposed { get; private set; }

        protected bool IsDisposing { get; private set; }

        public new bool IsExpanded
        {
            get { return Node.IsExpanded; }
            set
            {
                if (value)
                    Node.Expand();
                else
                    Node.Collapse();
            }
        }

        /// <summary>
        /// Set before the node is in a tree view, the selection is made once it is.
        /// </summary>
        public bool IsSelected
        {
            get { return TreeView != null ? TreeView.SelectedNode == this : _IsSelected; }
            set
            {
                _IsSelected = value;
                if (value && TreeView != null)
                    TreeView.SelectedNode = this;
            }
        }

        public TreeNode Node { get; private set; }

        public new TreeNodeControllerCollection Nodes
        {
            get { return _Nodes ?? (_Nodes = new TreeNodeControllerCollection(this)); }
        }

        public TreeNodeControllerCollection ParentNodeCollection { get; private set; }

        public new TreeViewController TreeView
        {
            get { return _TreeView != null ? _TreeView.Value : null; }
            internal set
            {
                var oldValue = TreeView;
                if (oldValue != value)
                {
                    _TreeView = value != null ? new WeakValue<TreeViewController>(value) : null;
                    Nodes.TreeView = value;
                    if (value != null)
                    {
                        OnLoaded();
                        if (_IsSelected)
                            value.SelectedNode = this;
                    }
                }
            }
        }

        public object Value { get; private set; }

        internal void SetParent(TreeNodeControllerCollection parent)
        {
            ParentNodeCollection = parent;
        }

        protected void EnsureNotDisposed()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
        }

        /// <summary>
        /// Called once the node is in a tree view.
        /// </summary>
        protected virtual void OnLoaded()
        {
        }

        public void Dispose()
        {
            IsDisposing = true;
            try
            {
                Dispose(true);
            }
            finally
            {
                IsDisposing = false;
                IsDisposed = true;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_Nodes != null)
                    _Nodes.Dispose();
                Node.Tag = null;
                Tag = null;
            }
        }

        #region IRelayTreeNodeEvents

        void IRelayTreeNodeEvents.OnAfterLabelEdit(TreeNodeControllerEditEventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnBeforeCollapse(CancelEventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnBeforeCheck(CancelEventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnBeforeExpand(CancelEventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnBeforeLabelEdit(TreeNodeControllerEditEventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnBeforeSelect(CancelEventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnCheckedChanged(bool value)
        {
            IsChecked = value;
        }

        void IRelayTreeNodeEvents.OnCollapsed() { }

        void IRelayTreeNodeEvents.OnDrawNode(TreeNodeControllerDrawEventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnExpanded() { }

        void IRelayTreeNodeEvents.OnKeyPress(KeyPressEventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnMouseClick(MouseEventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnMouseDoubleClick(MouseEventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnMouseOver(EventArgs eventArgs) { }

        void IRelayTreeNodeEvents.OnSelected() { }

        void IRelayTreeNodeEvents.OnUnselected() { }

        #endregion
    }

    /// <summary>
    /// The drawing states of a tree node; the same values as <see cref="TreeNodeStates"/>.
    /// </summary>
    [Flags]
    public enum TreeNodeControllerStates
    {
        Selected = TreeNodeStates.Selected,
        Grayed = TreeNodeStates.Grayed,
        Checked = TreeNodeStates.Checked,
        Focused = TreeNodeStates.Focused,
        Default = TreeNodeStates.Default,
        Hot = TreeNodeStates.Hot,
        Marked = TreeNodeStates.Marked,
        Indeterminate = TreeNodeStates.Indeterminate,
        ShowKeyboardCues = TreeNodeStates.ShowKeyboardCues
    }
}
