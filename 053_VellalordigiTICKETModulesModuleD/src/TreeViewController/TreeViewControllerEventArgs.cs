/*
 * Wraps either a tree view's node event arguments or its node hover arguments behind one type, so
 * handlers can get the node's controller from both. Each private constructor sets just one of the
 * two wrapped fields, and the static factories reject null and pick the constructor by argument
 * type. ToTreeViewEventArgs returns both fields as a pair, with the unused one null.
 */
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController
{
    public class TreeViewControllerEventArgs : TreeNodeControllerEventArgsBase
    {
        #region Fields (2)

        /// <summary>
        /// Set only when built from TreeViewEventArgs.
        /// </summary>
        private TreeViewEventArgs _WrappedEventArgs1;
        /// <summary>
        /// Set only when built from TreeNodeMouseHoverEventArgs.
        /// </summary>
        private TreeNodeMouseHoverEventArgs _WrappedEventArgs2;

        #endregion Fields

        #region Properties (2)

        public TreeViewAction Action
        {
            get
            {
                return _WrappedEventArgs1.Action;
            }
        }

        public override TreeNodeController Node
        {
            get
            {
                // Checks the node-event wrapper first, then the hover wrapper, and reads the
                // controller from the node's Tag in each case; with neither set it returns null.
                if (_WrappedEventArgs1 != null)
                    return (TreeNodeController)_WrappedEventArgs1.Node.Tag;
                if (_WrappedEventArgs2 != null)
                    return (TreeNodeController)_WrappedEventArgs2.Node.Tag;
                return null;
            }
        }

        #endregion Properties

        #region Constructors (2)

        private TreeViewControllerEventArgs([NotNull]TreeViewEventArgs eventArgs)
        {
            _WrappedEventArgs1 = eventArgs;
        }
        private TreeViewControllerEventArgs([NotNull]TreeNodeMouseHoverEventArgs eventArgs)
        {
            _WrappedEventArgs2 = eventArgs;
        }

        #endregion Constructors

        #region Methods (3)

        // Public Methods (1) 

        public static Tuple<TreeViewEventArgs, TreeNodeMouseHoverEventArgs> ToTreeViewEventArgs(TreeViewControllerEventArgs value)
        {
            // For a hover wrapper the pair is (null, hover arguments); for a node-event wrapper it
            // is (node arguments, null).
            return value == null ? null : new Tuple<TreeViewEventArgs,TreeNodeMouseHoverEventArgs>(value._WrappedEventArgs1, value._WrappedEventArgs2);
        }
        // Internal Methods (2) 

        internal static TreeViewControllerEventArgs FromTreeViewEventArgs([NotNull]TreeViewEventArgs value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return new TreeViewControllerEventArgs(value);
        }
        internal static TreeViewControllerEventArgs FromTreeViewEventArgs([NotNull]TreeNodeMouseHoverEventArgs value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return new TreeViewControllerEventArgs(value);
        }

        #endregion Methods
    }
}
