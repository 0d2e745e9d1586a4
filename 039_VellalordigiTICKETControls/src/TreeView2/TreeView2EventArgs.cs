/*
 * Event data that wraps either a WinForms TreeViewEventArgs or a TreeNodeMouseHoverEventArgs and
 * exposes the node as the TreeViewNode stored in the WinForms node's Tag. The constructors are
 * private and both factories reject null, so each instance wraps exactly one of the two.
 * ToTreeViewEventArgs hands that one back as a tuple, or returns null for null input.
 */
using System;
using Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.TreeView2
{
    public class TreeView2EventArgs : TreeViewNodeEventArgsBase
    {
        private readonly TreeViewEventArgs _WrappedEventArgs1;
        private readonly TreeNodeMouseHoverEventArgs _WrappedEventArgs2;
        
        public override TreeViewNode Node
        {
            get
            {
                // This casts Tag, so a Tag that is not a TreeViewNode throws InvalidCastException,
                // and a null Tag gives null.
                return _WrappedEventArgs1 != null ? (TreeViewNode) _WrappedEventArgs1.Node.Tag : (_WrappedEventArgs2 != null ? (TreeViewNode) _WrappedEventArgs2.Node.Tag : null);
            }
        }

        /// <summary>
        /// This is only valid on instances made from TreeViewEventArgs. For hover data the wrapped
        /// field is null, and reading it throws.
        /// </summary>
        public TreeViewAction Action => _WrappedEventArgs1.Action;
        
        private TreeView2EventArgs(TreeViewEventArgs eventArgs)
        {
            _WrappedEventArgs1 = eventArgs;
        }

        private TreeView2EventArgs(TreeNodeMouseHoverEventArgs eventArgs)
        {
            _WrappedEventArgs2 = eventArgs;
        }

        internal static TreeView2EventArgs FromTreeViewEventArgs([NotNull] TreeViewEventArgs value)
        {
            if (value is null)
            {
                throw new ArgumentNullException("value");
            }

            return new TreeView2EventArgs(value);
        }
        
        internal static TreeView2EventArgs FromTreeViewEventArgs([NotNull] TreeNodeMouseHoverEventArgs value)
        {
            if (value is null)
            {
                throw new ArgumentNullException("value");
            }

            return new TreeView2EventArgs(value);
        }

        public static Tuple<TreeViewEventArgs, TreeNodeMouseHoverEventArgs> ToTreeViewEventArgs(TreeView2EventArgs value)
        {
            return !(value is null) ? new Tuple<TreeViewEventArgs, TreeNodeMouseHoverEventArgs>(value._WrappedEventArgs1, value._WrappedEventArgs2) : null;
        }
    }
}
