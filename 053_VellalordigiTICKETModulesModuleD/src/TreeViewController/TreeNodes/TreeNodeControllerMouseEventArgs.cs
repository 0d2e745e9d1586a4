using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes
{
    /// <summary>
    ///     Defines an event that provides a way to wrap a <see cref="TreeNodeMouseClickEventArgs" />
    /// </summary>
    public class TreeNodeControllerMouseEventArgs : MouseEventArgs
    {
        private readonly TreeNodeMouseClickEventArgs _WrappedEventArgs;

        /// <summary>
        ///     Gets the node.
        /// </summary>
        /// <value>The node.</value>
        public TreeNodeController Node
        {
            get
            {
                // Not cached; the Tag is read and cast to TreeNodeController on every access, and
                // a node whose Tag is another type makes the cast throw.
                return _WrappedEventArgs.Node != null ? (TreeNodeController)_WrappedEventArgs.Node.Tag : null;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TreeNodeControllerMouseEventArgs" /> class.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        private TreeNodeControllerMouseEventArgs(TreeNodeMouseClickEventArgs eventArgs)
            : base(eventArgs.Button, eventArgs.Clicks, eventArgs.X, eventArgs.Y, eventArgs.Delta)
        {
            _WrappedEventArgs = eventArgs;
        }

        /// <summary>
        ///     Creates a <see cref="TreeNodeControllerMouseEventArgs" /> from a <see cref="TreeNodeMouseClickEventArgs" />.
        /// </summary>
        /// <param name="value">The value.</param>
        internal static TreeNodeControllerMouseEventArgs FromTreeViewEventArgs([NotNull] TreeNodeMouseClickEventArgs value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            return new TreeNodeControllerMouseEventArgs(value);
        }

        /// <summary>
        ///     Gets the wrapped <see cref="TreeNodeMouseClickEventArgs" /> from a
        ///     <see cref="TreeNodeControllerMouseEventArgs" />.
        /// </summary>
        /// <param name="value">The value.</param>
        internal static TreeNodeMouseClickEventArgs ToTreeViewEventArgs(TreeNodeControllerMouseEventArgs value)
        {
            // A null wrapper yields null instead of throwing.
            return value == null ? null : value._WrappedEventArgs;
        }
    }
}
