using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController
{
    /// <summary>
    ///     Defines an event that provides a way to wrap a <see cref="TreeViewCancelEventArgs" />
    /// </summary>
    public class TreeViewControllerCancelEventArgs : EventArgs
    {
        private TreeNodeController _Node;
        private readonly TreeViewCancelEventArgs _WrappedEventArgs;

        /// <summary>
        ///     Gets the <see cref="TreeViewAction" /> that caused the event.
        /// </summary>
        /// <value>The action.</value>
        public TreeViewAction Action { get { return _WrappedEventArgs.Action; } }

        /// <summary>
        ///     Gets or sets a value indicating whether this event should be cancelled.
        /// </summary>
        /// <value><c>true</c> if cancel; otherwise, <c>false</c>.</value>
        public bool Cancel { get { return _WrappedEventArgs.Cancel; } set { _WrappedEventArgs.Cancel = value; } }

        /// <summary>
        ///     Gets the node.
        /// </summary>
        /// <value>The node.</value>
        public TreeNodeController Node
        {
            get
            {
                // The controller is looked up once and cached, so later reads return the same
                // instance.
                if (_Node == null)
                {
                    // Depends on every tree node's Tag holding its TreeNodeController; any other
                    // Tag makes the cast throw.
                    _Node = _WrappedEventArgs.Node != null ? (TreeNodeController)_WrappedEventArgs.Node.Tag : null;
                }
                return _Node;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TreeViewControllerCancelEventArgs" /> class.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        private TreeViewControllerCancelEventArgs(TreeViewCancelEventArgs eventArgs)
        {
            // Cancel reads and writes through to the wrapped args, so the tree view sees a cancel
            // set here.
            _WrappedEventArgs = eventArgs;
        }

        /// <summary>
        ///     Creates a <see cref="TreeViewControllerCancelEventArgs" /> from a <see cref="TreeViewCancelEventArgs" />.
        /// </summary>
        /// <param name="value">The value.</param>
        public static TreeViewControllerCancelEventArgs FromTreeViewEventArgs([NotNull] TreeViewCancelEventArgs value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            return new TreeViewControllerCancelEventArgs(value);
        }

        /// <summary>
        ///     Gets the wrapped <see cref="TreeViewCancelEventArgs" /> from a <see cref="TreeViewControllerCancelEventArgs" />.
        /// </summary>
        /// <param name="value">The value.</param>
        public static TreeViewCancelEventArgs ToTreeViewEventArgs(TreeViewControllerCancelEventArgs value)
        {
            // A null wrapper yields null instead of throwing.
            return value == null ? null : value._WrappedEventArgs;
        }
    }
}
