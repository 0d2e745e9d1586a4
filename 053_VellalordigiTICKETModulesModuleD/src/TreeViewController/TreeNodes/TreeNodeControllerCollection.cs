/*
 * Keeps a list of node controllers in step with a Windows Forms node collection, creating one
 * controller per item of an items source through the attached tree view. Assigning ItemsSource or
 * attaching a tree view rebuilds the nodes. A source that raises collection-change notifications
 * is then followed change by change, with the work run on the control's thread. Check state flows
 * both ways: a parent change is pushed to every child, and a child change sets the parent to
 * checked, unchecked or indeterminate. Two counters stop each cascade from echoing back into the
 * other direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes
{
    /// <summary>A tree node collection used as the nodes property of tree view and tree node controllers.</summary>
    public class TreeNodeControllerCollection : Disposable, IEnumerable<TreeNodeController>, IEnumerable
    {
        /// <summary>
        /// Kept index-for-index with _UnderlyingTreeNodeCollection, so every insert and removal
        /// touches both at the same position.
        /// </summary>
        List<TreeNodeController> _InternalNodeCollection;
        /// <summary>
        /// Non-zero while UpdateChildrenIsChecked is writing child states, so
        /// OnChildIsCheckedChanged ignores the resulting child events.
        /// </summary>
        int _IsSettingChildrenIsCheckedState;
        /// <summary>
        /// Non-zero while UpdateParentIsChecked is writing the parent state, so
        /// OnParentIsCheckedChanged does not push that value back down to the children.
        /// </summary>
        int _IsSettingParentIsCheckedState;
        IEnumerable _ItemsSource;
        WeakValue<TreeViewController> _TreeView;
        TreeNodeCollection _UnderlyingTreeNodeCollection;
        TreeNodeControllerCollection() => _InternalNodeCollection = new List<TreeNodeController>();

        internal TreeNodeControllerCollection(TreeNodeCollection underlyingTreeNodeCollection) : this() => _UnderlyingTreeNodeCollection = underlyingTreeNodeCollection;
        /// <summary>
        /// Subscribing to the parent lets a check on the parent cascade into this collection's
        /// children.
        /// </summary>
        internal TreeNodeControllerCollection(TreeNodeController parent) : this(parent.Node.Nodes)
        {
            Parent = parent;
            parent.IsCheckedChanged += OnParentIsCheckedChanged;
        }

        /// <summary>
        /// Setting TreeView runs OnTreeViewChanged, but ItemsSource is still null at this point, so
        /// no nodes are created yet.
        /// </summary>
        internal TreeNodeControllerCollection(TreeViewController parent) : this(parent.UnderlyingNodes) => TreeView = parent;

        /// <summary>Gets or sets an <see cref="IEnumerable" /> that contains the items corresponding to each node in this collection.</summary>
        public IEnumerable ItemsSource
        {
            get => _ItemsSource;
            set
            {
                // The same list reassigned here causes no rebuild and no resubscription.
                if (!ReferenceEquals(_ItemsSource, value))
                {
                    var oldValue = _ItemsSource;
                    _ItemsSource = value;
                    OnItemsSourceChanged(oldValue, value);
                }
            }
        }

        /// <summary>Gets the <see cref="TreeNodeController" /> that this collection is attached to.</summary>
        public TreeNodeController Parent { get; private set; }

        /// <summary>Gets the <see cref="TreeViewController" /> that this collection is attached to.</summary>
        public TreeViewController TreeView
        {
            get => _TreeView?.Value;
            internal set
            {
                var oldTreeView = _TreeView?.Value;
                if (oldTreeView != value)
                {
                    var oldValue = oldTreeView;
                    _TreeView = value != null ? new WeakValue<TreeViewController>(value) : null;
                    OnTreeViewChanged(oldValue, value);
                }
            }
        }

        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        IEnumerator<TreeNodeController> IEnumerable<TreeNodeController>.GetEnumerator() => _InternalNodeCollection.GetEnumerator();
        #endregion

        void Clear() => RemoveRange(0, _InternalNodeCollection.Count);

        /// <summary>Gets an enumerator which may be used to iterate over the collection.</summary>
        /// <returns>An <see cref="IEnumerator" /> which may be used to iterate over the collection.</returns>
        public IEnumerator<TreeNodeController> GetEnumerator() => _InternalNodeCollection.Cast<TreeNodeController>().GetEnumerator();

        void InsertRange(int index, IEnumerable values)
        {
            // Without a tree view there is no way to create controllers, so nothing is inserted;
            // OnTreeViewChanged builds the nodes later from ItemsSource.
            var treeView = TreeView;
            if (treeView != null && values != null)
                foreach (var value in values)
                {
                    var child = treeView.CreateTreeNodeController(value);
                    _InternalNodeCollection.Insert(index, child);
                    // The post-increment keeps source order: inserting [a, b] at index 2 places a
                    // at 2 and b at 3 in both lists.
                    _UnderlyingTreeNodeCollection.Insert(index++, child.Node);
                    child.SetParent(this);
                    child.TreeView = treeView;
                    child.IsCheckedChanged += OnChildIsCheckedChanged;
                }
        }

        void OnChildIsCheckedChanged(object sender, ValueChangedEventArgs<bool?> e)
        {
            // CompareExchange with 0, 0 is an atomic read of the counter; a non-zero value means
            // the parent is currently pushing its state down.
            if (Interlocked.CompareExchange(ref _IsSettingChildrenIsCheckedState, 0, 0) == 0 && Parent != null && _InternalNodeCollection.Count > 0)
                UpdateParentIsChecked(e.Value);
        }

        void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // Invoke re-enters this same method on the control's thread with the same arguments.
            if (TreeView != null && TreeView.InvokeRequired)
                TreeView.Invoke(new Action<IEnumerable, IEnumerable>(OnItemsSourceChanged), oldValue, newValue);
            else
            {
                try
                {
                    if (oldValue != null)
                    {
                        var notifyCollectionChanged = oldValue as INotifyCollectionChanged;
                        if (notifyCollectionChanged != null)
                            notifyCollectionChanged.CollectionChanged -= OnItemsSourceCollectionChanged;
                        // Removes as many nodes from the front as the old source currently yields.
                        RemoveRange(0, oldValue.Cast<object>().Count());
                    }
                    if (newValue != null)
                    {
                        var notifyCollectionChanged = newValue as INotifyCollectionChanged;
                        if (notifyCollectionChanged != null)
                            notifyCollectionChanged.CollectionChanged += OnItemsSourceCollectionChanged;
                        InsertRange(0, newValue);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex);
                }
            }
        }

        void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var treeView = TreeView;
            if (treeView != null && treeView.InvokeRequired)
                treeView.Invoke(new Action<object, NotifyCollectionChangedEventArgs>(OnItemsSourceCollectionChanged), sender, e);
            else if (e.Action == NotifyCollectionChangedAction.Reset)
                Clear();
            else
            {
                // Replace and Move arrive with both old and new items and are handled as a removal
                // at the old index followed by an insert at the new index.
                if (e.OldItems != null)
                    RemoveRange(e.OldStartingIndex, e.OldItems.Cast<object>().Count());
                if (e.NewItems != null)
                    InsertRange(e.NewStartingIndex, e.NewItems);
            }
        }

        void OnParentIsCheckedChanged(object sender, ValueChangedEventArgs<bool?> e)
        {
            // Skipped while this collection is itself setting the parent, and when there are no
            // children to update.
            if (Interlocked.CompareExchange(ref _IsSettingParentIsCheckedState, 0, 0) == 0 && _InternalNodeCollection.Count > 0)
                UpdateChildrenIsChecked(e.Value);
        }

        void OnTreeViewChanged(TreeViewController oldValue, TreeViewController newValue)
        {
            // Detaching from one tree view drops the current nodes; attaching to another recreates
            // them from ItemsSource with the new view's factory.
            if (oldValue != null)
                Clear();
            if (newValue != null)
                InsertRange(0, ItemsSource);
        }

        void RemoveRange(int startIndex, int count)
        {
            if (_InternalNodeCollection.Count > 0)
                for (int i = 0; i < count; i++)
                {
                    // The same index is read on every pass because each removal shifts the later
                    // nodes down: startIndex 1 with count 2 removes the nodes first at 1 and 2.
                    var node = _InternalNodeCollection[startIndex];
                    node.IsCheckedChanged -= OnChildIsCheckedChanged;
                    _UnderlyingTreeNodeCollection.Remove(node.Node);
                    _InternalNodeCollection.Remove(node);
                }
        }

        void UpdateChildrenIsChecked(bool? parentIsChecked)
        {
            Interlocked.Increment(ref _IsSettingChildrenIsCheckedState);
            try
            {
                // An indeterminate parent (null) leaves the children's states unchanged.
                if (parentIsChecked != null)
                    foreach (var x in this)
                        x.IsChecked = parentIsChecked;
            }
            finally
            {
                Interlocked.Decrement(ref _IsSettingChildrenIsCheckedState);
            }
        }

        void UpdateParentIsChecked(bool? childIsChecked)
        {
            Interlocked.Increment(ref _IsSettingParentIsCheckedState);
            // Any child that differs from the changed child makes the parent indeterminate. For
            // example, with children true, true, false, switching the last one to true makes them
            // all true, so the parent becomes true; switching the first one to false instead
            // leaves a mix, so the parent becomes null.
            try { Parent.IsChecked = _InternalNodeCollection.Any(x => x.IsChecked != childIsChecked) ? new bool?() : childIsChecked; }
            finally
            {
                Interlocked.Decrement(ref _IsSettingParentIsCheckedState);
            }
        }

        /// <summary>Disposes this instance.</summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Detaches from a notifying source, then disposes each child controller before
            // releasing both lists.
            var inccItemsSource = _ItemsSource as INotifyCollectionChanged;
            if (inccItemsSource != null)
                inccItemsSource.CollectionChanged -= OnItemsSourceCollectionChanged;

            if (_InternalNodeCollection != null)
            {
                _InternalNodeCollection.ForEach(x => x.Dispose());
                _InternalNodeCollection = null;
            }
            _UnderlyingTreeNodeCollection = null;
            base.Dispose(disposing);
        }
    }
}
