/*
 * Mirrors an items source into a list of TreeViewNode wrappers and the WinForms TreeNodeCollection
 * beneath it, keeping both at the same indices. Changes to ItemsSource, its collection-changed
 * notifications and attaching a tree view all drive InsertRange and RemoveRange, marshalled to the
 * UI thread with Invoke. Checking a parent pushes the value to its children, and checking a child
 * recomputes the parent as true, false or indeterminate. Two flags keep these two directions from
 * triggering each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes
{
	public class TreeViewNodeCollection : Disposable, IEnumerable<TreeViewNode>
	{
		private List<TreeViewNode> _InternalNodeCollection;
		/// <summary>
		/// Set while this collection writes its children's IsChecked, so their change events don't
		/// recompute the parent mid-cascade.
		/// </summary>
		private bool _IsSettingChildrenIsChecked;
		/// <summary>
		/// Set while the parent's IsChecked is being written, so the parent's change event doesn't
		/// push that value back down to every child.
		/// </summary>
		private bool _IsSettingParentIsChecked;
		private IEnumerable _ItemsSource;
		private WeakValue<TreeView2> _TreeView;
		private TreeNodeCollection _UnderlyingTreeNodeCollection;

		#region ItemsSource

		public IEnumerable ItemsSource
		{
			get { return _ItemsSource; }
			internal set
			{
				// Uses EnumerableComparer rather than reference equality, so assigning a source it
				// deems equal triggers no rebuild.
				if (!EnumerableComparer.IsEqual(_ItemsSource, value))
				{
					IEnumerable oldValue = _ItemsSource;

					_ItemsSource = value;

					OnItemsSourceChanged(oldValue, value);
				}
			}
		}

		#endregion

		#region Parent

		private TreeViewNode _Parent;

		public TreeViewNode Parent
		{
			get { return _Parent; }
			private set { _Parent = value; }
		}

		#endregion

		#region TreeView

		public TreeView2 TreeView
		{
			get { return _TreeView == null ? null : _TreeView.Value; }
			internal set
			{
				TreeView2 oldValue = _TreeView == null ? null : _TreeView.Value;
				
				if (oldValue != value)
				{
					// Only whether this is null matters downstream: it decides whether existing
					// nodes are cleared.
					TreeView2 valueChangedEventArgs = oldValue;

					_TreeView = value == null ? null : new WeakValue<TreeView2>(value);

					OnTreeViewChanged(valueChangedEventArgs, value);
				}
			}
		}

		#endregion

		#region Constructors

		private TreeViewNodeCollection()
		{
			_InternalNodeCollection = new List<TreeViewNode>();
		}

		internal TreeViewNodeCollection(TreeNodeCollection underlyingTreeNodeCollection)
			: this()
		{
			_UnderlyingTreeNodeCollection = underlyingTreeNodeCollection;
		}

		/// <summary>
		/// A child collection wraps the parent's TreeNode children and listens to the parent's
		/// IsCheckedChanged so checking the parent cascades here.
		/// </summary>
		internal TreeViewNodeCollection(TreeViewNode parent)
			: this(parent.Node.Nodes)
		{
			Parent = parent;
			
			parent.IsCheckedChanged += OnParentIsCheckedChanged;
		}

		/// <summary>
		/// Setting TreeView runs OnTreeViewChanged, but ItemsSource is still null at this point, so
		/// no nodes are built yet.
		/// </summary>
		internal TreeViewNodeCollection(TreeView2 parent)
			: this(parent.UnderlyingNodes)
		{
			TreeView = parent;
		}

		#endregion

		#region IEnumerable.GetEnumerator

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region IEnumerable.GetEnumerator<TreeViewNode>

		IEnumerator<TreeViewNode> IEnumerable<TreeViewNode>.GetEnumerator()
		{
			return _InternalNodeCollection.GetEnumerator();
		}

		#endregion

		#region Clear

		private void Clear()
		{
			RemoveRange(0, _InternalNodeCollection.Count);
		}

		#endregion

		#region GetEnumerator

		public IEnumerator<TreeViewNode> GetEnumerator()
		{
			return _InternalNodeCollection.Cast<TreeViewNode>().GetEnumerator();
		}

		#endregion

		#region InsertRange

		/// <summary>
		/// Creates one node per item through the tree view and inserts it into both lists at
		/// consecutive positions. Does nothing without a tree view or items, so nodes appear only
		/// once a TreeView is attached. Example: index 2 with three items places them at 2, 3 and
		/// 4.
		/// </summary>
		private void InsertRange(int index, IEnumerable values)
		{
			TreeView2 treeView = TreeView;

			if (treeView != null && values != null)
			{
				foreach (object value in values)
				{
					TreeViewNode node = treeView.CreateTreeViewNode(value);

					_InternalNodeCollection.Insert(index, node);
					// The post-increment happens after both inserts, so the next item lands right
					// after this one in both lists.
					_UnderlyingTreeNodeCollection.Insert(index++, node.Node);

					node.SetParent(this);
					node.TreeView = treeView;
					node.IsCheckedChanged += OnChildIsCheckedChanged;
				}
			}
		}

		#endregion

		#region OnChildIsCheckedChanged

		private void OnChildIsCheckedChanged(object sender, ValueChangedEventArgs<bool?> e)
		{
			// Reacts only to changes from outside a cascade and only when there is a parent node;
			// a root collection has none.
			if (!_IsSettingChildrenIsChecked &&
			    Parent != null &&
			    _InternalNodeCollection.Count > 0)
			{
				UpdateParentIsChecked(e.Value);
			}
		}

		#endregion

		#region OnItemsSourceChanged

		/// <summary>
		/// From another thread this re-enters itself through Invoke. It unhooks the old source and
		/// removes as many nodes from index 0 as that source has items, then hooks the new source
		/// and inserts its items from 0. Exceptions go to ExceptionHandler instead of propagating.
		/// </summary>
		private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			if (TreeView != null && TreeView.InvokeRequired)
			{
				TreeView.Invoke(new Action<IEnumerable, IEnumerable>(OnItemsSourceChanged), oldValue, newValue);
			}
			else
			{
				try
				{
					if (oldValue != null)
					{
						var notifyCollectionChanged = oldValue as INotifyCollectionChanged;

						if (notifyCollectionChanged != null)
						{
							notifyCollectionChanged.CollectionChanged -= OnItemsSourceCollectionChanged;
						}

						RemoveRange(0, oldValue.Cast<object>().Count());
					}

					if (newValue != null)
					{
						var notifyCollectionChanged = newValue as INotifyCollectionChanged;

						if (notifyCollectionChanged != null)
						{
							notifyCollectionChanged.CollectionChanged += OnItemsSourceCollectionChanged;
						}

						InsertRange(0, newValue);
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.Handle(ex);
				}
			}
		}

		#endregion

		#region OnItemsSourceCollectionChanged

		private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			TreeView2 treeView = TreeView;

			if (treeView != null && treeView.InvokeRequired)
			{
				treeView.Invoke(new Action<object, NotifyCollectionChangedEventArgs>(OnItemsSourceCollectionChanged),
				                sender,
				                e);
			}
			else
			{
				// A Reset carries no item lists, so everything is removed and rebuilt from the
				// source.
				if (e.Action == NotifyCollectionChangedAction.Reset)
				{
					Clear();
					InsertRange(0, ItemsSource);
				}
				else
				{
					if (e.OldItems != null)
					{
						// For Replace or Move both lists are set, so the old nodes are removed
						// first and the new ones inserted at NewStartingIndex.
						RemoveRange(e.OldStartingIndex, e.OldItems.Cast<object>().Count());
					}

					if (e.NewItems != null)
					{
						InsertRange(e.NewStartingIndex, e.NewItems);
					}
				}
			}
		}

		#endregion

		#region OnParentIsCheckedChanged

		private void OnParentIsCheckedChanged(object sender, ValueChangedEventArgs<bool?> e)
		{
			// Skipped while UpdateParentIsChecked writes the parent, so a change from one child
			// doesn't overwrite every sibling.
			if (!_IsSettingParentIsChecked &&
			    _InternalNodeCollection.Count > 0)
			{
				UpdateChildrenIsChecked(e.Value);
			}
		}

		#endregion

		#region OnTreeViewChanged

		/// <summary>
		/// Nodes built for the previous tree view are cleared, then rebuilt from ItemsSource for
		/// the new one; assigning null only clears.
		/// </summary>
		private void OnTreeViewChanged(TreeView2 oldValue, TreeView2 newValue)
		{
			if (oldValue != null)
			{
				Clear();
			}

			if (newValue != null)
			{
				InsertRange(0, ItemsSource);
			}
		}
		
		#endregion

		#region RemoveRange

		/// <summary>
		/// Takes the node at startIndex on each pass, because each removal shifts the later nodes
		/// down. Example: startIndex 1 and count 2 removes the items originally at 1 and 2. Each
		/// removed node is unhooked from OnChildIsCheckedChanged, and an empty list returns at
		/// once.
		/// </summary>
		private void RemoveRange(int startIndex, int count)
		{
			if (_InternalNodeCollection.Count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					TreeViewNode node = _InternalNodeCollection[startIndex];

					node.IsCheckedChanged -= OnChildIsCheckedChanged;
					
					_UnderlyingTreeNodeCollection.Remove(node.Node);
					_InternalNodeCollection.Remove(node);
				}
			}
		}

		#endregion

		#region UpdateChildrenIsChecked

		private void UpdateChildrenIsChecked(bool? parentIsChecked)
		{
			_IsSettingChildrenIsChecked = true;
			
			try
			{
				// An indeterminate (null) parent leaves the children as they are; only true or
				// false is pushed down.
				if (parentIsChecked.HasValue)
				{
					foreach (TreeViewNode node in this)
					{
						node.IsChecked = parentIsChecked;
					}
				}
			}
			finally
			{
				_IsSettingChildrenIsChecked = false;
			}
		}

		#endregion

		#region UpdateParentIsChecked

		private void UpdateParentIsChecked(bool? childIsChecked)
		{
			_IsSettingParentIsChecked = true;

			try
			{
				// If any child differs from the changed child's value, the parent becomes null
				// (indeterminate); otherwise every child matches and the parent takes that value.
				// Example: children true, true and false after one is set false gives null.
				Parent.IsChecked = _InternalNodeCollection.Any(x => x.IsChecked != childIsChecked) ? default(bool?) : childIsChecked;
			}
			finally
			{
				_IsSettingParentIsChecked = false;
			}
		}

		#endregion

		#region Dispose

		/// <summary>
		/// The source's change handler is detached before the nodes are disposed, so later source
		/// changes can't reach the emptied lists.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			var collectionChanged = _ItemsSource as INotifyCollectionChanged;

			if (collectionChanged != null)
			{
				collectionChanged.CollectionChanged -= OnItemsSourceCollectionChanged;
			}

			if (_InternalNodeCollection != null)
			{
				_InternalNodeCollection.ForEach(x => x.Dispose());
				_InternalNodeCollection = null;
			}

			_UnderlyingTreeNodeCollection = null;

			base.Dispose(disposing);
		}

		#endregion
	}
}
