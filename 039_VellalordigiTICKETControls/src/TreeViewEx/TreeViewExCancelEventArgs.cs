/*
 * Wraps a WinForms TreeViewCancelEventArgs so that handlers see the node as a TreeViewNode taken
 * from the tree node's Tag, while Action and Cancel pass straight through to the wrapped object.
 * The implicit conversions let either type stand where the other is expected; converting back
 * returns the same wrapped instance, so a Cancel set on the wrapper is seen by the code that
 * raised the original event.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.TreeViewEx.TreeViewNodes;

namespace Vellalor.digiTICKET.Controls.TreeViewEx
{
    public class TreeViewExCancelEventArgs : EventArgs
    {
        private TreeViewCancelEventArgs _WrappedEventArgs = null;
        private TreeViewNode _Node = null;

        public TreeViewNode Node
        {
            get
            {
                // Looked up on first use and then cached; a Tag that is not a TreeViewNode makes
                // the cast throw.
                if (_Node == null)
                    _Node = _WrappedEventArgs.Node != null ? (TreeViewNode)_WrappedEventArgs.Node.Tag : null;

                return _Node;
            }
        }

        public TreeViewAction Action
        {
            get { return _WrappedEventArgs.Action; }
        }

        public bool Cancel
        {
            get { return _WrappedEventArgs.Cancel; }
            set { _WrappedEventArgs.Cancel = value; }
        }

        private TreeViewExCancelEventArgs(TreeViewCancelEventArgs eventArgs)
        {
            _WrappedEventArgs = eventArgs;
        }

        public static implicit operator TreeViewCancelEventArgs(TreeViewExCancelEventArgs eventArgs)
        {           
            return eventArgs != null ? eventArgs._WrappedEventArgs : null;
        }

        public static implicit operator TreeViewExCancelEventArgs(TreeViewCancelEventArgs eventArgs)
        {            
            return new TreeViewExCancelEventArgs(eventArgs);
        }
    }
}
