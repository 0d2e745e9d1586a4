/*
 * Keeps a list of node wrappers and the WinForms TreeNodeCollection it wraps in the same order,
 * filling both from an item source. When the source or the owning TreeViewEx changes, old nodes
 * are removed and new ones are built with TreeViewEx.CreateTreeViewNode. If the source raises
 * collection-changed notifications, its adds, removes and resets are replayed onto both lists.
 * Inserts and removals are sent to the control's UI thread with Invoke when needed. Check state
 * flows both ways: a parent's value is pushed to its children, and a child's change recomputes the
 * parent as checked, unchecked or mixed (null).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.TreeViewEx.TreeViewNodes
{
	public class TreeViewNodeCollection : IEnumerable<TreeViewNode>, ITreeViewNodeCollection
	{
		private delegate void InsertRangeDelegate(int startIndex, IEnumerable values);
		private delegate void RemoveRangeDelegate(int startIndex, int count);

		IEnumerable _ItemsSource;
		ITreeViewNode _Parent;
		TreeViewEx _TreeView;
		TreeNodeCollection _UnderlyingTreeNodeCollection;

		/// <summary>
		/// Set while this collection is pushing check state down or up, so the change it causes is
		/// not echoed back in the other direction.
		/// </summary>
		bool _IsSettingChildrenIsChecked;
		bool _IsSettingParentIsChecked;

		/// <summary>
		/// Parallel to the underlying TreeNodeCollection: index i here holds the wrapper of the
		/// TreeNode at index i there.
		/// </summary>
		List<ITreeViewNode> _InternalNodeCollection;
		InsertRangeDelegate _InsertRangeDelegate;
		RemoveRangeDelegate _RemoveRangeDelegate;

		/// <summary>
		/// Gets the parent <see cref="TreeViewNode"/>.
		/// </summary>
		public TreeViewNode Parent { get { return (TreeViewNode)_Parent; } }

		/// <summary>
		/// Yields the direct children first, then each child's whole subtree, so a search matches a
		/// shallower node before a deeper one.
		/// </summary>
		private IEnumerable<ITreeViewNode> DescendantAndSelfNodes { get { return ((IEnumerable<ITreeViewNode>)this).Concat(GetDescendantNodes()); } }





		private TreeViewNodeCollection()
		{
			_InternalNodeCollection = new List<ITreeViewNode>();
			_RemoveRangeDelegate = new RemoveRangeDelegate(RemoveRangeUIThread);
			_InsertRangeDelegate = new InsertRangeDelegate(InsertRangeUIThread);
		}

		internal TreeViewNodeCollection(TreeNodeCollection underlyingTreeNodeCollection)
			: this()
		{
			_UnderlyingTreeNodeCollection = underlyingTreeNodeCollection;
		}

		internal TreeViewNodeCollection(ITreeViewNode parent)
			: this(parent.Node.Nodes)
		{
			_Parent = parent;
			// Lets a check change on the owning node be pushed down to this collection's children.
			parent.IsCheckedChanged += OnParentIsCheckedChanged;
		}

		internal TreeViewNodeCollection(TreeViewEx parent)
			: this(parent.UnderlyingNodes)
		{
			// Assigning through the property runs OnTreeViewChanged, which inserts whatever
			// ItemsSource holds at that moment.
			TreeView = parent;
		}





		/// <summary>
		/// Returns an enumerator that iterates through the <see cref="TreeViewNodeCollection"/>.
		/// </summary>
		/// <returns>An <see cref="IEnumerator{T}"/> that can be used to iterate through the <see cref="TreeViewNodeCollection"/>.</returns>
		public IEnumerator<TreeViewNode> GetEnumerator()
		{
			return _InternalNodeCollection.Cast<TreeViewNode>().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Gets the IEnumerable data source when the <see cref="TreeViewEx.ItemsSource"/> property is set.
		/// </summary>
		public IEnumerable ItemsSource
		{
			get
			{
				return _ItemsSource;
			}
			internal set
			{
				if (!ReferenceEquals(_ItemsSource, value))
				{
					IEnumerable oldValue = _ItemsSource;
					_ItemsSource = value;
					OnItemsSourceChanged(oldValue, value);
				}
			}
		}

		ITreeViewNode ITreeViewNodeCollection.Parent
		{
			get { return _Parent; }
		}

		/// <summary>
		/// Gets the assoicated <see cref="TreeViewEx"/> control.
		/// </summary>
		public TreeViewEx TreeView
		{
			get
			{
				return _TreeView;
			}
			internal set
			{
				if (!ReferenceEquals(_TreeView, value))
				{
					TreeViewEx oldValue = _TreeView;
					_TreeView = value;
					OnTreeViewChanged(oldValue, value);
				}
			}
		}

		IEnumerable<ITreeViewNode> ITreeViewNodeCollection.DescendantNodes
		{
			get { return GetDescendantNodes(); }
		}

		TreeNodeCollection ITreeViewNodeCollection.UnderlyingTreeNodeCollection { get { return _UnderlyingTreeNodeCollection; } }

		IEnumerator<ITreeViewNode> IEnumerable<ITreeViewNode>.GetEnumerator() { return _InternalNodeCollection.GetEnumerator(); }

		bool ITreeViewNodeCollection.TryFindNode(object value, out ITreeViewNode result) { return TryFindNode(value, out result); }

		private IEnumerable<ITreeViewNode> GetDescendantNodes()
		{
			// Recursive: each child contributes its own children followed by their descendants,
			// through the child collections' DescendantNodes.
			return _InternalNodeCollection.SelectMany(x => x.Nodes.Concat(x.Nodes.DescendantNodes));
		}

		/// <summary>
		/// Searches for the specified <see cref="TreeViewNode"/> and returns the zero-based index of the first occurrence within the entire <see cref="TreeViewNodeCollection"/>.
		/// </summary>
		/// <param name="value">The value to locate in the <see cref="TreeViewNodeCollection"/>.</param>
		/// <param name="result">Upon successful completion, the <see cref="TreeViewNode"/> containing the specified value.</param>
		/// <returns>True if the value was found; otherwise false.</returns>
		public bool TryFindNode(object value, out TreeViewNode result)
		{
			ITreeViewNode temp;
			if (TryFindNode(value, out temp)) { result = (TreeViewNode)temp; } else { result = null; }
			return !Object.ReferenceEquals(result, null);
		}

		/// <summary>
		/// Searches for the specified <see cref="ITreeViewNode"/> and returns the zero-based index of the first occurrence within the entire <see cref="TreeViewNodeCollection"/>.
		/// </summary>
		/// <param name="value">The value to locate in the <see cref="TreeViewNodeCollection"/>.</param>
		/// <param name="result">Upon successful completion, the <see cref="ITreeViewNode"/> containing the specified value.</param>
		/// <returns>True if the value was found; otherwise false.</returns>
		private bool TryFindNode(object value, out ITreeViewNode result)
		{
			// Values are matched with the tree view's NodeValueComparer, not reference equality. A
			// null value returns false without searching.
			result = (value == null) ? null : DescendantAndSelfNodes.FirstOrDefault(x => _TreeView.NodeValueComparer.Equals(x.Value, value));
			return !Object.ReferenceEquals(result, null);
		}


		private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			if (oldValue != null)
			{
				INotifyCollectionChanged snc = oldValue as INotifyCollectionChanged;
				if (snc != null) { snc.CollectionChanged -= OnItemsSourceCollectionChanged; }

				// Removes as many nodes from index 0 as the old source currently enumerates.
				RemoveRange(0, oldValue.Cast<object>().Count());
			}

			if (newValue != null)
			{
				INotifyCollectionChanged snc = newValue as INotifyCollectionChanged;
				if (snc != null) { snc.CollectionChanged += OnItemsSourceCollectionChanged; }

				InsertRange(0, newValue);
			}
		}

		private void OnTreeViewChanged(TreeViewEx oldValue, TreeViewEx newValue)
		{
			if (oldValue != null) { Clear(); }

			// Rebuilds the nodes from the current source once a tree view is attached. Nodes
			// cannot be created without one.
			if (newValue != null) { InsertRange(0, ItemsSource); }
		}

		private void InsertRange(int index, IEnumerable values)
		{
			if (_TreeView != null)
			{
				// Invoke blocks until the UI thread has finished, so the insert is complete when
				// this returns. With no tree view, the insert is skipped.
				if (_TreeView.InvokeRequired) { _TreeView.Invoke(_InsertRangeDelegate, index, values); }
				else { _InsertRangeDelegate(index, values); }
			}
		}

		private void InsertRangeUIThread(int index, IEnumerable values)
		{
			if (values != null && _TreeView != null)
			{
				// Incrementing the index keeps source order. For example, three values inserted at
				// index 2 land at 2, 3 and 4.
				foreach (object value in values) { InsertNodeUIThread(index++, _TreeView.CreateTreeViewNode(value)); }
			}
		}

		private void Clear()
		{
			RemoveRange(0, _InternalNodeCollection.Count);
		}

		private void RemoveRange(int startIndex, int count)
		{
			if (_InternalNodeCollection.Count > 0)
			{
				// With no tree view, removal runs directly on the calling thread.
				if (_TreeView != null && _TreeView.InvokeRequired) { _TreeView.Invoke(_RemoveRangeDelegate, startIndex, count); }
				else { _RemoveRangeDelegate(startIndex, count); }
			}
		}

		private void RemoveRangeUIThread(int startIndex, int count)
		{
			// Always removes at startIndex because later items shift down after each removal. For
			// example, start 1 and count 2 removes the items first at 1 and 2.
			for (int i = 0; i < count; i++) { RemoveNodeUIThread(_InternalNodeCollection[startIndex]); }
		}

		private void InsertNodeUIThread(int index, ITreeViewNode node)
		{
			_InternalNodeCollection.Insert(index, node);
			// Inserting at the same index in both lists keeps them aligned.
			_UnderlyingTreeNodeCollection.Insert(index, node.Node);
			// Links the node back to this collection and its tree view before listening for its
			// check changes.
			node.ParentNodeCollection = this;
			node.TreeView = _TreeView;
			node.IsCheckedChanged += OnChildIsCheckedChanged;
		}

		private void RemoveNodeUIThread(ITreeViewNode node)
		{
			// Unsubscribes first so a removed node no longer affects its old parent's check state.
			node.IsCheckedChanged -= OnChildIsCheckedChanged;
			_UnderlyingTreeNodeCollection.Remove(node.Node);
			_InternalNodeCollection.Remove(node);
		}

		private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// A reset carries no item lists, so every node is cleared.
			if (e.Action == NotifyCollectionChangedAction.Reset) { Clear(); }
			else
			{
				// Replace and Move supply both old and new items. Removing before inserting keeps
				// the indexes valid.
				if (e.OldItems != null) { RemoveRange(e.OldStartingIndex, e.OldItems.Cast<object>().Count()); }
				if (e.NewItems != null) { InsertRange(e.NewStartingIndex, e.NewItems); }
			}
		}

		private void OnChildIsCheckedChanged(object sender, ValueChangedEventArgs<bool?> e)
		{
			// Ignored while this collection is setting the children itself; otherwise each child
			// assignment would recompute the parent.
			if (!_IsSettingChildrenIsChecked && Parent != null && _InternalNodeCollection.Count > 0) { UpdateParentIsChecked(e.Value); }
		}

		private void UpdateParentIsChecked(bool? childIsChecked)
		{
			_IsSettingParentIsChecked = true;

			try
			{
				// If all children equal the changed child's value, the parent takes that value;
				// otherwise it becomes null. For example, children true, true, false give null.
				if (_InternalNodeCollection.Any(x => x.IsChecked != childIsChecked)) { Parent.IsChecked = null; }
				else { Parent.IsChecked = childIsChecked; }
			}
			finally { _IsSettingParentIsChecked = false; }
		}

		private void OnParentIsCheckedChanged(object sender, ValueChangedEventArgs<bool?> e)
		{
			// Ignored while this collection is itself updating the parent, which stops a
			// child-to-parent update from flowing back down.
			if (!_IsSettingParentIsChecked && _InternalNodeCollection.Count > 0) { UpdateChildrenIsChecked(e.Value); }
		}

		private void UpdateChildrenIsChecked(bool? parentIsChecked)
		{
			_IsSettingChildrenIsChecked = true;

			try
			{
				// A null (mixed) parent state leaves each child's own value unchanged.
				if (parentIsChecked.HasValue) { foreach (TreeViewNode child in this) { child.IsChecked = parentIsChecked; } }
				else { } //Do nothing.
			}
			finally { _IsSettingChildrenIsChecked = false; }
		}

		/// <summary>
		/// Counts by enumerating every item, so it accepts any non-generic sequence.
		/// </summary>
		private static int GetCount(IEnumerable items) { return items.Cast<object>().Count(); }
	}
}
