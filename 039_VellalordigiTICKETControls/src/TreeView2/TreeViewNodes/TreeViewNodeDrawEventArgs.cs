/*
 * Wraps a Windows Forms DrawTreeNodeEventArgs for TreeViewNode consumers: bounds, graphics and
 * state are read from it, DrawDefault writes through to it, and the node is mapped back through
 * the native node's Tag.
 */
using sd = System.Drawing;
using swf = System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes
{
    public class TreeViewNodeDrawEventArgs : TreeViewNodeEventArgsBase
    {
        private swf.DrawTreeNodeEventArgs _WrappedEventArgs;


        public sd.Rectangle Bounds
        {
            get { return _WrappedEventArgs.Bounds; }
        }
        public bool DrawDefault
        {
            get { return _WrappedEventArgs.DrawDefault; }
            // Written straight to the wrapped arguments, so the TreeView sees the value after the
            // handler returns.
            set { _WrappedEventArgs.DrawDefault = value; }
        }
        public sd.Graphics Graphics
        {
            get { return _WrappedEventArgs.Graphics; }
        }
        public override TreeViewNode Node
        {
            // Each native node's Tag must hold its TreeViewNode or the cast throws; a null native
            // node gives null.
            get { return (_WrappedEventArgs.Node != null) ? (TreeViewNode)_WrappedEventArgs.Node.Tag : null; }
        }
        public TreeViewNodeStates State
        {
            get { return Cast(_WrappedEventArgs.State); }
        }

        private TreeViewNodeDrawEventArgs(swf.DrawTreeNodeEventArgs eventArgs)
        {
            _WrappedEventArgs = eventArgs;
        }


        private static TreeViewNodeStates Cast(swf.TreeNodeStates value)
        {
            // A plain numeric cast, so TreeViewNodeStates must use the same flag values as
            // TreeNodeStates.
            return (TreeViewNodeStates)value;
        }


        internal static TreeViewNodeDrawEventArgs FromTreeViewEventArgs([Utilities.Annotations.NotNull] swf.DrawTreeNodeEventArgs value)
        {
            if (value == null) { throw new System.ArgumentNullException("value"); }
            return new TreeViewNodeDrawEventArgs(value);
        }
        internal static swf.DrawTreeNodeEventArgs ToTreeViewEventArgs(TreeViewNodeDrawEventArgs value)
        {
            // Null gives null; otherwise the original wrapped instance is returned, so changes
            // made through either are shared.
            return (value != null) ? value._WrappedEventArgs : null;
        }
    }
}
