/*
 * Keeps a list of tree nodes whose parent links follow their membership. The collection is itself
 * a node of type T. Every item that is added, inserted or set is told to take this collection as
 * its parent. An item taken out loses that parent only if its parent still points here. When
 * SetParent gives a node a new parent, it also asks the previous parent to Remove the node. Parent
 * is kept through a WeakValue wrapper, and null means the node has no parent.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
	public abstract class TreeNodeCollectionBase<T> : ListBase<T>, ITreeNodeCollection<T>
		where T : class, ITreeNode<T>, IChildOf<T>
	{
		private T _Self;

		private WeakValue<T> _WeakParent;
		protected T Parent
		{
			get { return (_WeakParent != null ? _WeakParent.Value : default(T)); }
			private set { _WeakParent = (value != null ? new WeakValue<T>(value) : null); }
		}

		protected TreeNodeCollectionBase() 
		{
			// _Self is this collection seen as a T. The cast throws InvalidCastException unless
			// the derived class is itself a T, and every parent link set below points at _Self.
			_Self = (T)(object)this;
		}

		protected TreeNodeCollectionBase(T parent)
			: this()
		{
			_Self = (T)(object)this;
			SetParent(parent);
		}

		protected TreeNodeCollectionBase(IList<T> collection)
			: base(collection) 
		{
			_Self = (T)(object)this;
			// Items passed to the constructor are adopted here, after the base has received them,
			// just as AddItem does for each single item.
			collection.ForEach(x => x.SetParent(_Self));
		}

		protected TreeNodeCollectionBase(T parent, IList<T> collection)
			: base(collection) 
		{
			_Self = (T)(object)this;
			SetParent(parent);
			collection.ForEach(x => x.SetParent(_Self));
		}

		protected TreeNodeCollectionBase(IList<T> collection, IEqualityComparer<T> comparer)
			: base(collection, comparer) 
		{
			_Self = (T)(object)this;
			collection.ForEach(x => x.SetParent(_Self));
		}

		protected TreeNodeCollectionBase(T parent, IList<T> collection, IEqualityComparer<T> comparer)
			: base(collection, comparer) 
		{
			_Self = (T)(object)this;
			SetParent(parent);
			collection.ForEach(x => x.SetParent(_Self));
		}

		/// <summary>
		/// ToList enumerates the sequence once, so the items handed to the base are the same
		/// objects that are then re-parented.
		/// </summary>
		protected TreeNodeCollectionBase(IEnumerable<T> collection)
			: this(collection.ToList()) { }

		protected TreeNodeCollectionBase(T parent, IEnumerable<T> collection)
			: this(parent, collection.ToList()) { }

		protected TreeNodeCollectionBase(IEnumerable<T> collection, IEqualityComparer<T> comparer)
			: this(collection.ToList(), comparer) { }

		protected TreeNodeCollectionBase(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer)
			: this(parent, collection.ToList(), comparer) { }

		protected TreeNodeCollectionBase(int capacity)
			: base(capacity) 
		{
			_Self = (T)(object)this;
		}

		/// <summary>
		/// this(capacity) sets _Self before SetParent runs, so the parent link is never set against
		/// an empty _Self.
		/// </summary>
		protected TreeNodeCollectionBase(T parent, int capacity)
			: this(capacity) 
		{
			SetParent(parent);
		}

		protected TreeNodeCollectionBase(int capacity, IEqualityComparer<T> comparer)
			: base(capacity, comparer) 
		{
			_Self = (T)(object)this;
		}

		protected TreeNodeCollectionBase(T parent, int capacity, IEqualityComparer<T> comparer)
			: this(capacity, comparer) 
		{
			SetParent(parent);
		}

		protected override int AddItem(T item)
		{
			int addIndex =
				base.AddItem(item);

			// Adopting after the base add means the item is already in this list when SetParent
			// asks its previous parent to remove it.
			item.SetParent(_Self);

			return addIndex;
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);

			item.SetParent(_Self);
		}

		protected override T RemoveItemAt(int index)
		{
			T removed =
				base.RemoveItemAt(index);

			// The link is cleared only if it still points here, so a node already moved to another
			// parent keeps that parent.
			if (removed.Parent == _Self)
			{
				removed.SetParent(null);
			}

			return removed;
		}

		protected override T SetItem(int index, T item)
		{
			T oldValue =
				base.SetItem(index, item);

			// The new item is adopted before the old one is released; an item replaced with itself
			// is not released, so its parent stays set.
			item.SetParent(_Self);

			if (oldValue != item && oldValue.Parent == _Self)
			{
				oldValue.SetParent(null);
			}

			return oldValue;
		}

		/// <summary>
		/// Example: a node in A moves to B. Parent is set to B first, and then A.Remove(node) runs.
		/// If that reaches A's TryRemoveItem, its Parent == _Self test fails, so the node is not
		/// reset to null. Passing the current parent again does nothing, and passing null detaches
		/// the node and removes it from its old parent.
		/// </summary>
		protected virtual void SetParent(T parent)
		{
			if (parent != this.Parent)
			{
				T oldParent =
					this.Parent;
				Parent = parent;

				if (oldParent != null)
				{
					oldParent.Remove(_Self);
				}
			}
		}

		protected override bool TryClearItems(out IEnumerable<T> result)
		{
			bool isCleared =
				base.TryClearItems(out result);

			if (isCleared)
			{
				foreach (T x in result)
				{
					// Items that another parent has already claimed are left alone.
					if (x.Parent == _Self)
					{
						x.SetParent(null);
					}
				}
			}
			return isCleared;
		}

		protected override bool TryRemoveItem(T item, out int index)
		{
			bool removed =
				base.TryRemoveItem(item, out index);

			if (removed)
			{
				if (item.Parent == _Self)
				{
					item.SetParent(null);
				}
			}
			return removed;
		}
	}
}
