/*
 * Gives tree-view event data that resolves its TreeViewNode on first access through an abstract
 * lookup and then caches it. The draw variant wraps a WinForms DrawTreeNodeEventArgs and passes
 * its members through, so setting DrawDefault changes the wrapped arguments. The node is read from
 * the wrapped TreeNode's Tag. Implicit conversions run both ways: wrapping builds a new wrapper
 * each time, and unwrapping returns the original instance.
 */
using System;


namespace Vellalor.digiTICKET.Controls.TreeViewEx.TreeViewNodes
{
    public abstract class TreeViewNodeEventArgsBase : EventArgs
    {
        private TreeViewNode _Node;

        /// <summary>
        /// A null lookup result is not cached, so GetTreeViewNode runs again on each read until it
        /// returns a node.
        /// </summary>
        public TreeViewNode Node { get { if (_Node == null) { _Node = GetTreeViewNode(); } return _Node; } }

        protected abstract TreeViewNode GetTreeViewNode();
    }

    public class TreeViewNodeDrawEventArgs : TreeViewNodeEventArgsBase
    {
        private System.Windows.Forms.DrawTreeNodeEventArgs _WrappedEventArgs;

        public bool DrawDefault { get { return _WrappedEventArgs.DrawDefault; } set { _WrappedEventArgs.DrawDefault = value; } }
        public System.Drawing.Graphics Graphics { get { return _WrappedEventArgs.Graphics; } }
        public System.Drawing.Rectangle Bounds { get { return _WrappedEventArgs.Bounds; } }
        public TreeViewNodeStates State { get { return Cast(_WrappedEventArgs.State); } }

        private TreeViewNodeDrawEventArgs(System.Windows.Forms.DrawTreeNodeEventArgs eventArgs)
        {
            _WrappedEventArgs = eventArgs;
        }

        protected override TreeViewNode GetTreeViewNode()
        {
            // A node with a null Tag gives null. A Tag holding anything other than a TreeViewNode
            // throws InvalidCastException.
            return (_WrappedEventArgs.Node != null) ? (TreeViewNode)_WrappedEventArgs.Node.Tag : null;
        }

        private static TreeViewNodeStates Cast(System.Windows.Forms.TreeNodeStates value)
        {
            // Converts by integer value, so each TreeNodeStates bit maps to the TreeViewNodeStates
            // member with the same number.
            return (TreeViewNodeStates)(int)value;
        }

        public static implicit operator System.Windows.Forms.DrawTreeNodeEventArgs(TreeViewNodeDrawEventArgs eventArgs)
        {
            // Null converts to null.
            return eventArgs == null ? null : eventArgs._WrappedEventArgs;
        }

        public static implicit operator TreeViewNodeDrawEventArgs(System.Windows.Forms.DrawTreeNodeEventArgs eventArgs)
        {
            // Null is still wrapped, and the wrapper's members then throw NullReferenceException
            // when read.
            return new TreeViewNodeDrawEventArgs(eventArgs);
        }
    }
}
