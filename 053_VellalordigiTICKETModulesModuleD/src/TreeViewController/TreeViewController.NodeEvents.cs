/*
 * Routes per-node notifications from the tree view to the node objects that handle them, and
 * declares the controller's public events and its tri-state checkbox setting. Each private Relay
 * method takes a node controller, or event args carrying one, reads its underlying WinForms
 * TreeNode, gets that node's IRelayTreeNodeEvents object through GetRelay, and calls the matching
 * handler. GetRelay only forwards to the static GetNode lookup, so every relay depends on that
 * lookup. The Before events for check, collapse, expand and select use cancelable args.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController
{
    /// <summary>
    /// Controller class to provide abstraction to MVP functionlity of a TreeView object. The Controller attachs itself to a TreeView object and 
    /// provides functions to simplify and decouple technology specific requests from the view. This is also the starting point (or access point 
    /// of the relay chain) for events from TreeNodes and specialized TreeNodeControllers.
    /// </summary>
    public partial class TreeViewController : IDisposable
    {
        /// <summary>
        /// The same args instance is passed on unchanged, so the node's handler sees exactly what
        /// the controller received. The node is reached through e.Node.Node, so both the node
        /// controller and its TreeNode must be set.
        /// </summary>
        private void RelayOnDrawNode([NotNull]Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes.TreeNodeControllerDrawEventArgs e)
        {
            GetRelay(e.Node.Node).OnDrawNode(e);
        }

        /// <summary>
        /// The expanded, selected and unselected relays take the node controller directly. They
        /// call parameterless handlers, so the node learns only that the change happened and gets
        /// no event data.
        /// </summary>
        private void RelayOnExpanded(Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes.TreeNodeController node)
        {
            GetRelay(node.Node).OnExpanded();
        }

        /// <summary>
        /// Key presses need both the node controller, used to find the relay, and the key args,
        /// which are forwarded as they are.
        /// </summary>
        private void RelayOnKeyPress(Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes.TreeNodeController node, [NotNull]KeyPressEventArgs e)
        {
            GetRelay(node.Node).OnKeyPress(e);
        }

        private void RelayOnMouseClick([NotNull]Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes.TreeNodeControllerMouseEventArgs e)
        {
            GetRelay(e.Node.Node).OnMouseClick(e);
        }

        private void RelayOnMouseDoubleClick([NotNull]Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes.TreeNodeControllerMouseEventArgs e)
        {
            GetRelay(e.Node.Node).OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Mouse-over uses the general TreeViewControllerEventArgs rather than the mouse args used
        /// for click and double click.
        /// </summary>
        private void RelayOnMouseOver([NotNull]Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeViewControllerEventArgs e)
        {
            GetRelay(e.Node.Node).OnMouseOver(e);
        }

        private void RelayOnSelected(Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes.TreeNodeController node)
        {
            GetRelay(node.Node).OnSelected();
        }

        private void RelayOnUnselected(Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes.TreeNodeController node)
        {
            GetRelay(node.Node).OnUnselected();
        }

        /// <summary>
        /// This is static and holds no state of its own. The result of GetNode is returned as
        /// IRelayTreeNodeEvents, which is the interface the relays call into.
        /// </summary>
        private static IRelayTreeNodeEvents GetRelay(TreeNode node)
        {
            return TreeViewController.GetNode(node);
        }

        [Category("Behavior")]
        public event EventHandler<TreeViewControllerEventArgs> AfterNodeCheck;

        [Category("Behavior")]
        public event EventHandler<TreeViewControllerEventArgs> AfterNodeCollapse;

        /// <summary>
        /// The edit events, both before and after, use edit-specific args instead of the cancel
        /// args used by the other Before events.
        /// </summary>
        [Category("Behavior")]
        public event EventHandler<TreeNodeControllerEditEventArgs> AfterNodeEdit;

        [Category("Behavior")]
        public event EventHandler<TreeViewControllerEventArgs> AfterNodeExpand;

        [Category("Behavior")]
        public event EventHandler<TreeViewControllerEventArgs> AfterNodeSelect;

        [Category("Behavior")]
        public event EventHandler<TreeViewControllerCancelEventArgs> BeforeNodeCheck;

        [Category("Behavior")]
        public event EventHandler<TreeViewControllerCancelEventArgs> BeforeNodeCollapse;

        [Category("Behavior")]
        public event EventHandler<TreeNodeControllerEditEventArgs> BeforeNodeEdit;

        [Category("Behavior")]
        public event EventHandler<TreeViewControllerCancelEventArgs> BeforeNodeExpand;

        [Category("Behavior")]
        public event EventHandler<TreeViewControllerCancelEventArgs> BeforeNodeSelect;

        [Category("Behavior")]
        public event EventHandler<TreeNodeControllerDrawEventArgs> DrawTreeNodeController;

        [Category("Behavior")]
        public event EventHandler<TreeNodeControllerMouseEventArgs> NodeClick;

        [Category("Behavior")]
        public event EventHandler<TreeNodeControllerMouseEventArgs> NodeDoubleClick;

        [Category("Action")]
        public event EventHandler<TreeViewControllerEventArgs> NodeMouseOver;

        /// <summary>
        /// SelectedItemChanged carries untyped value-change args. SelectedNodeChanged carries the
        /// same kind of change, typed as TreeNodeController.
        /// </summary>
        [Category("Behavior")]
        public event EventHandler<ValueChangedEventArgs> SelectedItemChanged;

        [Category("Behavior")]
        public event EventHandler<ValueChangedEventArgs<TreeNodeController>> SelectedNodeChanged;

        /// <summary>
        /// DefaultValue only tells the designer and serializer which value counts as the default.
        /// It does not assign the backing field.
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        [Description("Sets tree view to use tri-state checkboxes or not.")]
        public bool CheckBoxesTriState
        {
            get
            {
                return this._CheckBoxesTriState;
            }
            set
            {
                // The change hook runs only when the value really changes. For example, setting
                // true while the field is already true does nothing, so handlers are not called
                // again.
                if (this._CheckBoxesTriState != value)
                {
                    this._CheckBoxesTriState = value;
                    this.OnCheckBoxesTriStateChanged(value);
                }
            }
        }
    }
}
