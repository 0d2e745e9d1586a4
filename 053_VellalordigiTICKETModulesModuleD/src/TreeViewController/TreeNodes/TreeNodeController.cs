using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes
{
    /// <summary>
    /// Controls one <see cref="TreeNode"/> of a <see cref="TreeViewController"/>: the node's
    /// value, text, image, font, menu, three-state check and child nodes
    /// (<see cref="Nodes"/>, built from their ItemsSource while the node is in a tree view).
    /// </summary>
    public class TreeNodeController : Disposable, IRelayTreeNodeEvents
    {
        private readonly TreeNode _Node;
        private bool? _IsChecked = false;
        private TreeNodeControllerCollection _Nodes;
        private WeakValue<TreeViewController> _TreeView;

        public TreeNodeController(string text, object value)
        {
            Value = value;
            _Node = new TreeNode(text) { Tag = this };
        }

        public event EventHandler<ValueChangedEventArgs<bool?>> IsCheckedChanged;

        public virtual ContextMenuStrip ContextMenuStrip
        {
            get { return _Node.ContextMenuStrip; }
            set { _Node.ContextMenuStrip = value; }
        }

        public Font Font
        {
            get { return _Node.NodeFont; }
            set { _Node.NodeFont = value; }
        }

        public string ImageKey
        {
            get { return _Node.ImageKey; }
            set
            {
                _Node.ImageKey = value;
                _Node.SelectedImageKey = value;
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
                    _Node.Checked = value == true;
                    var handler = IsCheckedChanged;
                    if (handler != null)
                        handler(this, new ValueChangedEventArgs<bool?>(value));
                }
            }
        }

        public TreeNode Node
        {
            get { return _Node; }
        }

        public TreeNodeControllerCollection Nodes
        {
            get { return _Nodes ?? (_Nodes = new TreeNodeControllerCollection(this)); }
        }

        public TreeNodeControllerCollection Parent { get; private set; }

        public string Text
        {
            get { return _Node.Text; }
            set { _Node.Text = value; }
        }

        public TreeViewController TreeView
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
                        OnLoaded();
                }
            }
        }

        public object Value { get; private set; }

        internal void SetParent(TreeNodeControllerCollection parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Called once the node is in a tree view.
        /// </summary>
        protected virtual void OnLoaded()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_Nodes != null)
                    _Nodes.Dispose();
                _Node.Tag = null;
            }
            base.Dispose(disposing);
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
