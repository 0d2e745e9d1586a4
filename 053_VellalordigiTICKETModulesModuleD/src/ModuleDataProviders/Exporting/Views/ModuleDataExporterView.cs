/*
 * Shows imported items as a checkable tree on the left of a split container and a properties view
 * on the right. Selecting a node loads its item into the properties view and raises
 * SelectedItemChanged, and checking a node raises ItemCheckedChanged. Callers can also push state
 * the other way, through SelectedItem and SetItemChecked, which find a node by matching its Tag
 * against the given object. Child controls exist only between OnCreateControls and
 * OnDestroyControls, and the public members guard against the tree being null to different
 * degrees.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Views
{
    internal class ModuleDataExporterView : UserControlBase
    {
        /// <summary>
        /// Pixel width set aside for the splitter when OnLayoutControls splits the width between
        /// the two panels.
        /// </summary>
        private const Int32 SPLITTER_WIDTH = 6;

        /// <summary>
        /// Lock object taken by Dispose.
        /// </summary>
        private Object _SyncRoot = new Object();
        private TreeViewController.TreeViewController _ImportedItemTreeViewController;
        private SplitContainer _MainContainer;
        /// <summary>
        /// The control that held focus when the mouse went down on the split container, so focus
        /// can be given back to it on mouse up.
        /// </summary>
        private Control _SplitterPreviouslyFocused;
        private PropertiesView _PropertiesView;

        /// <summary>
        /// Forwards to the tree's node collection; before the tree is created or after it is
        /// destroyed, the getter returns null and the setter silently does nothing.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get
            {
                return (_ImportedItemTreeViewController == null || _ImportedItemTreeViewController.Nodes == null) ? null : _ImportedItemTreeViewController.Nodes.ItemsSource;
            }
            set
            {
                if (_ImportedItemTreeViewController != null && _ImportedItemTreeViewController.Nodes != null)
                {
                    _ImportedItemTreeViewController.Nodes.ItemsSource = value;
                }
            }
        }

        protected override Boolean LayoutControlOnResize
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The getter returns the Tag of the selected node's controller, or null when nothing is
        /// selected.
        /// </summary>
        public Object SelectedItem
        {
            get
            {
                TreeNodeController controller = _ImportedItemTreeViewController.SelectedNode;
                return controller != null ? controller.Tag : null;
            }
            // Null, or an object that matches no node's Tag by reference, clears the selection.
            set
            {
                _ImportedItemTreeViewController.SelectedNode = value != null && this.TryFindNode(value, out TreeNodeController controller) ? controller : null;
            }
        }

        /// <summary>
        /// Relays a check change as ItemCheckedChanged; the item is null when the node's Tag is not
        /// an ImportedItemController, and the node's nullable IsChecked state is passed through as
        /// is.
        /// </summary>
        private void OnAfterCheck(Object sender, TreeViewControllerEventArgs e)
        {
            TreeNode node = e.Node;
            ImportedItemController controller = node != null ? node.Tag as ImportedItemController : null;
            IImportedItem item = null;
            if (controller != null)
            {
                item = controller.ImportedItem;
            }
            this.OnItemCheckedChanged(item, e.Node.IsChecked);
        }

        /// <summary>
        /// Only IImportedDataItem items supply a property attributes provider, taken from their
        /// importer; any other item, or none, resets the provider to null before SelectedItem is
        /// set.
        /// </summary>
        private void OnAfterSelect(Object sender, TreeViewControllerEventArgs e)
        {
            TreeNode node = e.Node;
            ImportedItemController controller = node != null ? node.Tag as ImportedItemController : null;
            IImportedItem item = null;
            if (controller != null)
            {
                item = controller.ImportedItem;
            }
            if (item is IImportedDataItem)
            {
                _PropertiesView.PropertyAttributesProvider = ((IImportedDataItem)item).Importer.PropertyAttributesProvider;
            }
            else
            {
                _PropertiesView.PropertyAttributesProvider = null;
            }
            _PropertiesView.SelectedItem = item;
            // Passes the selected item as IList<IImportedItem>, or null when it is not a list; the
            // item is null when the node's Tag is not an ImportedItemController.
            this.OnSelectedItemChanged(new ValueChangedEventArgs<IList<IImportedItem>>(item as IList<IImportedItem>));
        }

        /// <summary>
        /// Cancels every collapse, so expanded nodes stay expanded.
        /// </summary>
        private void OnBeforeCollapse(Object sender, TreeViewControllerCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Builds the tree in Panel1 and the properties view in Panel2 and hooks the tree and
        /// container events that OnDestroyControls later unhooks.
        /// </summary>
        protected override void OnCreateControls()
        {
            _MainContainer = ComponentProvider.Default.CreateComponent<SplitContainer>();
            _MainContainer.FixedPanel = FixedPanel.None;
            _MainContainer.TabIndex = 1;
            _MainContainer.TabStop = false;
            // The container shows a split cursor while both panels reset it to Default, so the
            // split cursor appears only over the splitter.
            _MainContainer.Cursor = Cursors.VSplit;
            _MainContainer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            _MainContainer.Panel1.SuspendLayout();
            _MainContainer.Panel2.SuspendLayout();
            _MainContainer.SuspendLayout();
            _ImportedItemTreeViewController = new TreeViewController.TreeViewController();
            _ImportedItemTreeViewController.CheckBoxes = true;
            _ImportedItemTreeViewController.Dock = DockStyle.Fill;
            _ImportedItemTreeViewController.HideSelection = false;
            _ImportedItemTreeViewController.ShowLines = false;
            _ImportedItemTreeViewController.ShowPlusMinus = true;
            _ImportedItemTreeViewController.ShowRootLines = true;
            _ImportedItemTreeViewController.TabIndex = 0;
            // The node provider is given the controller it serves, and OnDestroyControls clears it
            // again.
            _ImportedItemTreeViewController.TreeViewNodeProvider = new ImportedItemControllerProvider(_ImportedItemTreeViewController);
            _ImportedItemTreeViewController.BeforeNodeCollapse += this.OnBeforeCollapse;
            _ImportedItemTreeViewController.AfterNodeCheck += this.OnAfterCheck;
            _ImportedItemTreeViewController.AfterNodeSelect += this.OnAfterSelect;
            _MainContainer.Panel1.Controls.Add(_ImportedItemTreeViewController);
            _MainContainer.Panel1.Cursor = Cursors.Default;
            _PropertiesView = new PropertiesView();
            _PropertiesView.BackColor = Color.Transparent;
            _PropertiesView.Dock = DockStyle.Fill;
            _PropertiesView.SelectedItem = null;
            _PropertiesView.TabIndex = 18;
            _MainContainer.Panel2.Controls.Add(_PropertiesView);
            _MainContainer.Panel2.Cursor = Cursors.Default;
            _MainContainer.MouseDown += this.OnMainContainerMouseDown;
            _MainContainer.MouseUp += this.OnMainContainerMouseUp;
            this.BackColor = Color.Transparent;
            this.Controls.Add(_MainContainer);
            this.Name = this.GetType().Name;
            this.Size = new Size(789, 461);
        }

        protected override void Dispose(Boolean disposing)
        {
            lock (_SyncRoot)
            {
                if (!IsDisposed)
                {
                    lock (_SyncRoot)
                    {
                        base.Dispose(disposing);
                    }
                }
            }
        }

        protected override void OnDestroyControls()
        {
            // Interlocked.Exchange takes the field and nulls it in one step, so a second call sees
            // null and neither unhooks nor disposes anything twice.
            using (TreeViewController.TreeViewController treeViewController = Interlocked.Exchange(ref _ImportedItemTreeViewController, null))
            {
                if (treeViewController != null)
                {
                    treeViewController.BeforeNodeCollapse -= this.OnBeforeCollapse;
                    treeViewController.AfterNodeCheck -= this.OnAfterCheck;
                    treeViewController.AfterNodeSelect -= this.OnAfterSelect;
                    treeViewController.TreeViewNodeProvider = null;
                }
            }
            // Disposes the properties view through using; the empty block is only there to end the
            // using statement.
            using (Interlocked.Exchange(ref _PropertiesView, null))
            {
            }
            SplitContainer mainContainer = Interlocked.Exchange(ref _MainContainer, null);
            try
            {
                // Handlers are removed in try so that the container is disposed in finally even if
                // unhooking throws.
                if (mainContainer != null)
                {
                    mainContainer.MouseDown -= this.OnMainContainerMouseDown;
                    mainContainer.MouseUp -= this.OnMainContainerMouseUp;
                }
            }
            finally
            {
                if (mainContainer != null) mainContainer.Dispose();
            }
        }

        /// <summary>
        /// Wraps the item and the new check state in RelayedEventArgs, so subscribers get both the
        /// source item and the value.
        /// </summary>
        private void OnItemCheckedChanged(Object item, Nullable<Boolean> value)
        {
            EventHandler<RelayedEventArgs<ValueChangedEventArgs<Nullable<Boolean>>>> handler = this.ItemCheckedChanged;
            if (handler != null)
            {
                handler(this, new RelayedEventArgs<ValueChangedEventArgs<Nullable<Boolean>>>(item, new ValueChangedEventArgs<Nullable<Boolean>>(value)));
            }
        }

        /// <summary>
        /// Splits the width evenly around the splitter, with any odd pixel going to the right
        /// panel: at 789 wide, the left panel gets (789 - 6) / 2 = 391 and the right panel gets 789
        /// - 391 - 6 = 392, both at full height.
        /// </summary>
        protected override void OnLayoutControls()
        {
            Rectangle parentBounds = new Rectangle(0, 0, this.Size.Width, this.Size.Height);
            Rectangle panel1Bounds = new Rectangle(0, 0, (parentBounds.Width - SPLITTER_WIDTH) / 2, parentBounds.Height);
            Rectangle panel2Bounds = new Rectangle(0, 0, parentBounds.Width - panel1Bounds.Width - SPLITTER_WIDTH, parentBounds.Height);
            _MainContainer.Bounds = parentBounds;
            _MainContainer.SplitterDistance = panel1Bounds.Width;
            _ImportedItemTreeViewController.Bounds = panel1Bounds;
            _PropertiesView.Bounds = panel2Bounds;
        }

        /// <summary>
        /// Records which control had focus before the press on the splitter.
        /// </summary>
        private void OnMainContainerMouseDown(Object sender, MouseEventArgs e)
        {
            _SplitterPreviouslyFocused = GetFocusedControl();
        }

        /// <summary>
        /// Gives focus back to that control once the splitter is released; if nothing had focus,
        /// focus is left where it is.
        /// </summary>
        private void OnMainContainerMouseUp(Object sender, MouseEventArgs e)
        {
            if (_SplitterPreviouslyFocused != null)
            {
                _SplitterPreviouslyFocused.Focus();
            }
        }

        protected virtual void OnSelectedItemChanged(ValueChangedEventArgs<IList<IImportedItem>> e)
        {
            EventHandler<ValueChangedEventArgs<IList<IImportedItem>>> handler = this.SelectedItemChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Does nothing when no node's Tag is the given object; a null value unchecks the node.
        /// </summary>
        public void SetItemChecked(IImportedItem dataObject, Nullable<Boolean> value)
        {
            TreeNodeController nodeController;
            if (this.TryFindNode(dataObject, out nodeController))
            {
                SetIsChecked(nodeController.Node, value);
            }
        }

        /// <summary>
        /// Scans every node in depth-first order and returns the first whose Tag is the same
        /// reference as value, so equal but distinct objects do not match; it yields false for a
        /// null value or a destroyed tree.
        /// </summary>
        private Boolean TryFindNode(Object value, out TreeNodeController result)
        {
            result = null;
            if (value != null)
            {
                if (_ImportedItemTreeViewController != null)
                {
                    result = GetAllNodes(_ImportedItemTreeViewController.Nodes).FirstOrDefault(x => x.Node.Tag == value);
                }
            }
            return result != null;
        }

        /// <summary>
        /// Yields nodes lazily in pre-order, with each parent before its children, so
        /// FirstOrDefault in TryFindNode stops at the first match without walking the rest of the
        /// tree.
        /// </summary>
        private static IEnumerable<TreeNodeController> GetAllNodes(TreeNodeControllerCollection nodes)
        {
            foreach (TreeNodeController node in nodes)
            {
                yield return node;
                if (node.Nodes.Any())
                {
                    foreach (TreeNodeController childNode in GetAllNodes(node.Nodes))
                    {
                        yield return childNode;
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the form returned by Win32.GetActiveForm and returns null when there is
        /// none.
        /// </summary>
        private static Control GetFocusedControl()
        {
            Form activeWindow = Win32.GetActiveForm();
            return activeWindow != null ? GetFocusedControl(activeWindow.Controls) : null;
        }

        /// <summary>
        /// Returns the first child that has focus itself; otherwise it descends into the first
        /// child that contains focus. It returns null when no control in the collection holds
        /// focus.
        /// </summary>
        private static Control GetFocusedControl(Control.ControlCollection controls)
        {
            Control focusedControl = null;
            foreach (Control control in controls)
            {
                if (control.Focused)
                {
                    focusedControl = control;
                    break;
                }
                if (control.ContainsFocus)
                {
                    focusedControl = GetFocusedControl(control.Controls);
                    break;
                }
            }
            return focusedControl;
        }

        /// <summary>
        /// A tree node has only two states, so an indeterminate (null) value is shown as unchecked.
        /// </summary>
        private static void SetIsChecked(TreeNode node, Nullable<Boolean> value)
        {
            node.Checked = value ?? false;
        }

        /// <summary>
        /// Its arguments carry the item whose node was checked, or null when the node has no
        /// imported item, together with the node's new nullable check state.
        /// </summary>
        public event EventHandler<RelayedEventArgs<ValueChangedEventArgs<Nullable<Boolean>>>> ItemCheckedChanged;
        /// <summary>
        /// Its argument holds the selected item cast to IList&lt;IImportedItem&gt;, which is null
        /// for items that are not such a list.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<IList<IImportedItem>>> SelectedItemChanged;
    }
}
