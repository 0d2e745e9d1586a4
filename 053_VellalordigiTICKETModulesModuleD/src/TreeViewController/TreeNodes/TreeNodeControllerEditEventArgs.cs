/*
 * Wraps the tree view's label-edit event arguments so handlers see the edited node's controller,
 * the new text and the cancel flag instead of the raw WinForms objects. FromTreeViewEventArgs
 * builds the wrapper, and ToTreeViewEventArgs hands back the same wrapped instance, so changes
 * made through the wrapper reach the tree view.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes
{
    public class TreeNodeControllerEditEventArgs : TreeNodeControllerEventArgsBase
    {
        #region Fields (1)

        private NodeLabelEditEventArgs _WrappedEventArgs;

        #endregion Fields

        #region Properties (3)

        /// <summary>
        /// Writes straight through to the wrapped arguments, so setting it makes the tree view
        /// reject the edited label.
        /// </summary>
        public bool CancelEdit
        {
            get
            {
                return _WrappedEventArgs.CancelEdit;
            }
            set
            {
                _WrappedEventArgs.CancelEdit = value;
            }
        }

        public override TreeNodeController Node
        {
            get
            {
                // The node's Tag is expected to hold its TreeNodeController; a null node gives
                // null rather than an exception.
                TreeNode node = _WrappedEventArgs.Node;
                if (node != null)
                    return (TreeNodeController)node.Tag;
                return null;
            }
        }

        public string Text
        {
            get
            {
                return _WrappedEventArgs.Label;
            }
        }

        #endregion Properties

        #region Constructors (1)

        private TreeNodeControllerEditEventArgs(NodeLabelEditEventArgs eventArgs)
        {
            _WrappedEventArgs = eventArgs;
        }

        #endregion Constructors

        #region Methods (2)

        // Internal Methods (2) 

        internal static TreeNodeControllerEditEventArgs FromTreeViewEventArgs([NotNull]NodeLabelEditEventArgs value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return new TreeNodeControllerEditEventArgs(value);
        }

        internal static NodeLabelEditEventArgs ToTreeViewEventArgs(TreeNodeControllerEditEventArgs value)
        {
            // A null wrapper maps to null instead of throwing.
            return value == null ? null : value._WrappedEventArgs;
        }

        #endregion Methods
    }
}
