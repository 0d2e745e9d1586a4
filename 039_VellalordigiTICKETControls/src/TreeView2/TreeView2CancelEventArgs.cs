/*
 * Wraps a Windows Forms TreeViewCancelEventArgs for TreeView2. Action and Cancel pass straight
 * through, so setting Cancel here cancels the wrapped event.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.TreeView2 {
    public class TreeView2CancelEventArgs : EventArgs {
        private TreeViewNode _Node;
        private TreeViewCancelEventArgs _WrappedEventArgs;

        public TreeViewAction Action { get
        {
            return _WrappedEventArgs.Action;
        } }
        public bool Cancel { get
        {
            return _WrappedEventArgs.Cancel;
        } set
        {
            _WrappedEventArgs.Cancel=value;
        } }
        /// <summary>
        /// Reads the wrapped node's Tag as a TreeViewNode and caches it; a Tag of another type
        /// makes the cast throw. A null result is not cached, so it is recomputed on the next read.
        /// </summary>
        public TreeViewNode Node { get
        {
            if (_Node == null)
            {
                _Node = _WrappedEventArgs.Node != null ? (TreeViewNode)_WrappedEventArgs.Node.Tag : null;
            }
            return _Node;
        } }

        private TreeView2CancelEventArgs(TreeViewCancelEventArgs eventArgs) {
            _WrappedEventArgs = eventArgs;
        }

        /// <summary>
        /// Both conversions map to and from the same wrapped instance; ToTreeViewEventArgs maps
        /// null to null, while FromTreeViewEventArgs rejects null.
        /// </summary>
        public static TreeViewCancelEventArgs ToTreeViewEventArgs(TreeView2CancelEventArgs value){return value==null?null:value._WrappedEventArgs;}
        public static TreeView2CancelEventArgs FromTreeViewEventArgs([NotNull]TreeViewCancelEventArgs value){
        	if(value==null){throw new ArgumentNullException("value");}
        	return new TreeView2CancelEventArgs(value);}
    }
}
