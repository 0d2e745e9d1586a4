/*
 * Wraps a WinForms TreeView so callers work with TreeNodeController objects and plain item values
 * instead of raw TreeNodes, reading each node's controller from its TreeNode.Tag. Each OnXxx
 * method raises the public event first and then passes the same args object to a Relay method, so
 * the relay sees anything subscribers changed, such as Cancel. Selection lives in three places
 * that must agree: _SelectedItem, _SelectedNode and the control's own SelectedNode. The
 * SelectedItem and SelectedNode setters reach each other through OnSelectedItemChanging and
 * OnSelectedNodeChanging until all three match. Lookups flatten the root collection with
 * GetDescendantsAndSelf and compare values with NodeValueComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController
{
    public partial class TreeViewController : IDisposable
    {
        /// <summary>
        /// Builds the control through InitializeTreeView; the Nodes collection is not made here but
        /// on first access to Nodes.
        /// </summary>
        public TreeViewController()
        {
            this.InitializeTreeView();
        }

        #region Methods

        internal TreeNodeController CreateTreeNodeController(Object item)
        {
            // Uses the configured provider, or the default provider when none is set, to produce
            // the controller for an item.
            return this.GetTreeNodeControllerProviderSafe().GetItem(item);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Tells the runtime not to finalize this instance, since the cleanup in Dispose(true)
            // has already run.
            GC.SuppressFinalize(this);
        }

        private void EnsureNodes()
        {
            // Lazy creation, so the collection exists only once something reads Nodes.
            if (this._Nodes == null)
            {
                this._Nodes = new TreeNodeControllerCollection(this);
            }
        }

        /// <summary>
        /// A null value returns null without throwing, while a non-null value with no matching node
        /// throws; use TryFindNode when a miss is expected.
        /// </summary>
        public TreeNodeController FindNode(Object value)
        {
            TreeNodeController result = null;

            if ((value != null) && !this.TryFindNode(value, out result))
            {
                throw new InvalidOperationException("Unable to locate tree view node");
            }

            return result;
        }

        private IAssociatedItemProvider<TreeNodeController> GetTreeNodeControllerProviderSafe()
        {
            // Falls back to the shared default provider, so callers never get null here even when
            // TreeNodeControllerProvider is unset.
            return this.TreeNodeControllerProvider ?? DefaultTreeNodeControllerProvider.Default;
        }

        #region OnEvent Methods

        protected virtual void OnAfterNodeCheck(TreeViewControllerEventArgs e)
        {
            var handler = this.AfterNodeCheck;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnCheckedChanged(e.Node);
        }

        protected virtual void OnAfterNodeCollapse(TreeViewControllerEventArgs e)
        {
            var handler = this.AfterNodeCollapse;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnCollapsed(e.Node);
        }

        protected virtual void OnAfterNodeEdit(TreeNodeControllerEditEventArgs e)
        {
            var handler = this.AfterNodeEdit;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnAfterLabelEdit(e);
        }

        protected virtual void OnAfterNodeExpand(TreeViewControllerEventArgs e)
        {
            var handler = this.AfterNodeExpand;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnExpanded(e.Node);
        }

        protected virtual void OnAfterNodeSelect(TreeViewControllerEventArgs e)
        {
            var handler = this.AfterNodeSelect;

            if (handler != null)
            {
                handler(this, e);
            }

            // Pushes the control's selection into SelectedNode, which starts the selection sync;
            // when that node is already current the setter does nothing.
            this.SelectedNode = GetNode(e.Node);
        }

        protected virtual void OnBeforeNodeCheck(TreeViewControllerCancelEventArgs e)
        {
            var handler = this.BeforeNodeCheck;
            
            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnBeforeCheck(e);
        }

        protected virtual void OnBeforeNodeCollapse(TreeViewControllerCancelEventArgs e)
        {
            var handler = this.BeforeNodeCollapse;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnBeforeCollapse(e);
        }

        protected virtual void OnBeforeNodeEdit(TreeNodeControllerEditEventArgs e)
        {
            var handler = this.BeforeNodeEdit;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnBeforeLabelEdit(e);
        }

        protected virtual void OnBeforeNodeExpand(TreeViewControllerCancelEventArgs e)
        {
            var handler = this.BeforeNodeExpand;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnBeforeExpand(e);
        }

        protected virtual void OnBeforeNodeSelect(TreeViewControllerCancelEventArgs e)
        {
            var handler = this.BeforeNodeSelect;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnBeforeSelect(e);
        }

        private void OnCheckBoxesChanged(Boolean value)
        {
        }

        private void OnCheckBoxesTriStateChanged(Boolean value)
        {
        }

        protected virtual void OnDrawTreeNodeController(TreeNodeControllerDrawEventArgs e)
        {
            var handler = this.DrawTreeNodeController;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnDrawNode(e);
        }

        protected virtual void OnNodeClick(TreeNodeControllerMouseEventArgs e)
        {
            var handler = this.NodeClick;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnMouseClick(e);
        }

        protected virtual void OnNodeDoubleClick(TreeNodeControllerMouseEventArgs e)
        {
            var handler = this.NodeDoubleClick;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnMouseDoubleClick(e);
        }
        
        protected virtual void OnNodeMouseOver(TreeViewControllerEventArgs e)
        {
            var handler = this.NodeMouseOver;

            if (handler != null)
            {
                handler(this, e);
            }

            this.RelayOnMouseOver(e);
        }

        /// <summary>
        /// Runs after any nested SelectedItem set has finished and is passed _SelectedItem, so
        /// subscribers see the final value rather than the one first requested.
        /// </summary>
        protected virtual void OnSelectedItemChanged(Object value)
        {
            var handler = this.SelectedItemChanged;

            if (handler != null)
            {
                handler(this, new ValueChangedEventArgs(value));
            }
        }
        /// <summary>
        /// Keeps SelectedNode in step with a new item. A non-null item that matches no node puts
        /// _SelectedItem back to the current node's value and throws.
        /// </summary>
        private void OnSelectedItemChanging(Object newValue)
        {
            if (newValue != null)
            {
                // Skips the search when the current node already holds an equal value. This is the
                // path taken when OnSelectedNodeChanging writes the node's value back into
                // SelectedItem, and it keeps the two setters from recursing.
                if ((this.SelectedNode == null) || !this.NodeValueComparer.Equals(this.SelectedNode.Value, newValue))
                {
                    TreeNodeController node;
                    if (!this.TryFindNode(newValue, out node))
                    {
                        // The setter stored the rejected value before calling here, so it is
                        // rolled back first; with node A selected, setting an unknown item leaves
                        // SelectedItem equal to A's value and then throws.
                        this._SelectedItem = (this.SelectedNode != null) ? this.SelectedNode.Value : null;
                        throw new InvalidOperationException("Unable to locate tree view node");
                    }
                    this.SelectedNode = node;
                }
            }
            else
            {
                // A null item clears the node, which in turn clears the control's selection
                // through OnSelectedNodeChanging.
                this.SelectedNode = null;
            }

            this.OnSelectedItemChanged(this._SelectedItem);
        }

        protected virtual void OnSelectedNodeChanged(TreeNodeController value)
        {
            var handler = this.SelectedNodeChanged;

            if (handler  != null)
            {
                handler(this, new ValueChangedEventArgs<TreeNodeController>(value));
            }
        }

        /// <summary>
        /// Runs after _SelectedNode already holds newValue. Order: unselect relay on the old node,
        /// select relay on the new one, update the control, raise SelectedNodeChanged, then mirror
        /// the node's value into SelectedItem.
        /// </summary>
        private void OnSelectedNodeChanging(TreeNodeController oldValue, TreeNodeController newValue)
        {
            if (oldValue  != null)
            {
                this.RelayOnUnselected(oldValue);
            }

            TreeNode selectedNode;

            if (newValue != null)
            {
                this.RelayOnSelected(newValue);
                selectedNode = newValue.Node;
            }
            else
            {
                selectedNode = null;
            }

            // Assigns only when the control shows a different node, so a change that came from the
            // control itself through OnAfterNodeSelect is not written back to it.
            if (!object.ReferenceEquals(this._TreeView.SelectedNode, selectedNode))
            {
                this._TreeView.SelectedNode = selectedNode;
            }
            
            this.OnSelectedNodeChanged(this._SelectedNode);
            // The SelectedItem setter compares by reference, so if the node's Value is a different
            // object from the item first requested, SelectedItem ends up holding the node's own
            // Value.
            this.SelectedItem = (this._SelectedNode != null) ? this._SelectedNode.Value : null;

            // In debug builds, checks that the kept node is the controller tagged on the control's
            // selected node.
            Debug.Assert(object.ReferenceEquals(this._SelectedNode, GetNode(this._TreeView.SelectedNode)), "SelectedNode is out of sync");
        }

        #endregion

        /// <summary>
        /// Returns false with a null result for a null value. Otherwise each root is expanded with
        /// its descendants in the order GetDescendantsAndSelf gives, and the first node whose Value
        /// the comparer deems equal is returned, so duplicate values resolve to the earliest match.
        /// </summary>
        public bool TryFindNode(Object value, out TreeNodeController result)
        {
            Object internalValue = value;
                
            result = null;

            var comparer = this.NodeValueComparer;

            return ((internalValue != null) && this.Nodes.SelectMany(x => x.GetDescendantsAndSelf()).TryGetFirst(x => comparer.Equals(x.Value, internalValue), out result));
        }

        private static TreeNodeController GetNode(TreeNode node)
        {
            // A null TreeNode or a null Tag gives null; a Tag holding another type makes the cast
            // throw InvalidCastException.
            return (node != null) ? (TreeNodeController)node.Tag : null;
        }
        #endregion

        #region TreeViewController Relay

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the disposing path does work; nothing runs when called with false.
                this.DisposeTreeView();

                // Interlocked.Exchange takes the collection and nulls the field in one step, and
                // the using block disposes the taken collection or does nothing if it was never
                // created. A later read of Nodes would build a fresh, empty collection.
                using (Interlocked.Exchange(ref this._Nodes, null)) { }
                this._SelectedItem = null;
                this._SelectedNode = null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public IEnumerable CheckedItems
        {
            get
            {
                // Projects CheckedNodes to their values; like that query, it is lazy and walks the
                // tree again on each enumeration.
                return this.CheckedNodes.Select(x => x.Value);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IEnumerable<TreeNodeController> CheckedNodes
        {
            get
            {
                // A node counts only when IsChecked is true; a null IsChecked is the mixed state
                // and shows up in MixedNodes instead.
                return this.Nodes.SelectMany(x => x.GetDescendantsAndSelf()).Where(x => x.IsChecked.HasValue && x.IsChecked.Value);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IEnumerable MixedItems
        {
            get
            {
                return this.MixedNodes.Select(x => x.Value);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IEnumerable<TreeNodeController> MixedNodes
        {
            get
            {
                // Mixed means IsChecked has no value, the third state beside true and false.
                return this.Nodes.SelectMany(x => x.GetDescendantsAndSelf()).Where(x => !x.IsChecked.HasValue);
            }
        }

        internal int NodeImageWidth
        {
            get
            {
                // Returns 18 whenever the control has an ImageList and 0 otherwise; it does not
                // read the list's image size.
                return (this._TreeView.ImageList == null) ? 0 : 18;
            }
        }
        #region Nodes

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public TreeNodeControllerCollection Nodes
        {
            get
            {
                // Never returns null, even after Dispose has cleared the field.
                this.EnsureNodes();
                return this._Nodes;
            }
        }

        #endregion

        #region SelectedItem

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object SelectedItem
        {
            get
            {
                return this._SelectedItem;
            }
            set
            {
                // The != here is reference comparison on object, so equal boxed numbers or equal
                // strings held in separate objects still count as a change and rerun the search.
                if (this._SelectedItem != value)
                {
                    // Stored before OnSelectedItemChanging runs, which is why that method may have
                    // to roll it back.
                    this._SelectedItem = value;
                    this.OnSelectedItemChanging(value);
                }
            }
        }

        #endregion

        #region SelectedNode

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeNodeController SelectedNode
        {
            get
            {
                return this._SelectedNode;
            }
            set
            {
                // The new node is stored before OnSelectedNodeChanging runs, so the SelectedItem
                // setter reached from there already sees it.
                if (!ReferenceEquals(this._SelectedNode, value))
                {
                    TreeNodeController oldValue = this._SelectedNode;
                    this._SelectedNode = value;
                    // oldValue is captured first so the unselect relay reaches the node that was
                    // current before this set.
                    this.OnSelectedNodeChanging(oldValue, this._SelectedNode);
                }
            }
        }

        #endregion

        /// <summary>
        /// Another name for TreeNodeControllerProvider; reads and writes go straight through, and
        /// null is allowed because GetTreeNodeControllerProviderSafe falls back to the default.
        /// </summary>
        public IAssociatedItemProvider<TreeNodeController> TreeViewNodeProvider
        {
            get
            {
                return this.TreeNodeControllerProvider;
            }
            set
            {
                this.TreeNodeControllerProvider = value;
            }
        }

        internal TreeNodeCollection UnderlyingNodes
        {
            get
            {
                // The control's raw TreeNode collection, as opposed to Nodes, which holds
                // controllers.
                return this._TreeView.Nodes;
            }
        }
        #endregion
       
        private EventHandlerList _Events = new EventHandlerList();
        
        /// <summary>
        /// Defaults to EqualityComparer&lt;object&gt;.Default, so node values match through their
        /// own Equals overrides.
        /// </summary>
        private IEqualityComparer _NodeValueComparer = EqualityComparer<object>.Default;

        #region Nested types

        /// <summary>
        /// Each member is one bit, from bit 0 for BackColorChanged up to bit 57 for VisibleChanged,
        /// so sets of events combine with bitwise OR in a ulong; AutomaticEvents has all 58 of
        /// those bits set.
        /// </summary>
        [Flags]
        private enum EmulatedEvents : ulong
        {
            None = 0UL,
            BackColorChanged = 1UL,
            BindingContextChanged = 2UL,
            CausesValidationChanged = 4UL,
            ChangeUICues = 8UL,
            Click = 0x10UL,
            ClientSizeChanged = 0x20UL,
            ContextMenuChanged = 0x40UL,
            ContextMenuStripChanged = 0x80UL,
            ControlAdded = 0x100UL,
            ControlRemoved = 0x200UL,
            CursorChanged = 0x400UL,
            Disposed = 0x800UL,
            DockChanged = 0x1000UL,
            DoubleClick = 0x2000UL,
            EnabledChanged = 0x4000UL,
            Enter = 0x8000UL,
            FontChanged = 0x10000UL,
            ForeColorChanged = 0x20000UL,
            GiveFeedback = 0x40000UL,
            GotFocus = 0x80000UL,
            HandleCreated = 0x100000UL,
            HandleDestroyed = 0x200000UL,
            HelpRequested = 0x400000UL,
            ImeModeChanged = 0x800000UL,
            Invalidated = 0x1000000UL,
            KeyDown = 0x2000000UL,
            KeyPress = 0x4000000UL,
            KeyUp = 0x8000000UL,
            Layout = 0x10000000UL,
            Leave = 0x20000000UL,
            LocationChanged = 0x40000000UL,
            LostFocus = 0x80000000L,
            MarginChanged = 0x100000000L,
            MouseCaptureChanged = 0x200000000L,
            MouseClick = 0x400000000L,
            MouseDoubleClick = 0x800000000L,
            MouseDown = 0x1000000000L,
            MouseEnter = 0x2000000000L,
            MouseHover = 0x4000000000L,
            MouseLeave = 0x8000000000L,
            MouseMove = 0x10000000000L,
            MouseUp = 0x20000000000L,
            MouseWheel = 0x40000000000L,
            Move = 0x80000000000L,
            ParentChanged = 0x100000000000L,
            PreviewKeyDown = 0x200000000000L,
            RegionChanged = 0x400000000000L,
            Resize = 0x800000000000L,
            RightToLeftChanged = 0x1000000000000L,
            RightToLeftLayoutChanged = 0x2000000000000L,
            SizeChanged = 0x4000000000000L,
            StyleChanged = 0x8000000000000L,
            SystemColorsChanged = 0x10000000000000L,
            TabIndexChanged = 0x20000000000000L,
            TabStopChanged = 0x40000000000000L,
            Validated = 0x80000000000000L,
            Validating = 0x100000000000000L,
            VisibleChanged = 0x200000000000000L,
            // Every event above: the set the wrapper hooks for itself, never requested one by one.
            AutomaticEvents = 0x3FFFFFFFFFFFFFFUL
        }
        #endregion
    }
}
