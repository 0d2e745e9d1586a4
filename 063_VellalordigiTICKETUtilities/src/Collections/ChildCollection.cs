/*
 * Lists that give their parent to every item added, inserted or replaced, so the items always
 * point at their owner. The parent is kept in a WeakValue and read back through Parent. SetParent
 * replaces it and passes the new parent to every existing item. One variant takes any object as
 * parent, and the other takes a typed TParent.
 */
namespace Vellalor.digiTICKET.Utilities.Collections
{
	using System;
	using System.Collections.Generic;

	public class ChildCollection<TChild> :
		ObservableList<TChild>,
		IChildOf
		where TChild : IChildOf
	{
		private WeakValue<object> _WeakParent;

		protected object Parent
		{
			get
			{
				return _WeakParent != null ? _WeakParent.Value : null;
			}
			private set
			{
				// Passing null drops the wrapper, so Parent returns null and children are given
				// null.
				_WeakParent = value != null ? new WeakValue<object>(value) : null;
			}
		}

		public ChildCollection()
		{
		}

		public ChildCollection(object parent)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}
			Parent = parent;
		}

		public void SetParent(object parent)
		{
			Parent = parent;
			foreach (TChild child in this)
			{
				child.SetParent(parent);
			}
		}

		protected override int AddItem(TChild item)
		{
			int index = base.AddItem(item);
			// The item is stored first, then given the parent; the base index is returned
			// unchanged.
			item.SetParent(Parent);
			return index;
		}

		protected override void InsertItem(int index, TChild item)
		{
			base.InsertItem(index, item);
			item.SetParent(Parent);
		}

		protected override TChild SetItem(int index, TChild item)
		{
			TChild oldItem = base.SetItem(index, item);
			item.SetParent(Parent);
			return oldItem;
		}
	}

	public class ChildCollection<TParent, TChild> :
		ObservableList<TChild>,
		IChildOf<TParent>
		where TParent : class
		where TChild : IChildOf<TParent>
	{
		private WeakValue<TParent> _WeakParent;

		protected TParent Parent
		{
			get
			{
				return _WeakParent == null ? default(TParent) : _WeakParent.Value;
			}
			private set
			{
				_WeakParent = value != null ? new WeakValue<TParent>(value) : null;
			}
		}

		public ChildCollection()
		{
			// When a subclass of this collection is itself a TParent, it becomes its own
			// children's parent.
			TParent parent = this as TParent;
			if (parent != null)
			{
				SetParent(parent);
			}
		}

		public ChildCollection(IEnumerable<TChild> collection)
			: this()
		{
			// This runs after this(), so any self-parent is already set and each added item
			// receives it.
			collection.ForEach(Add);
		}

		public ChildCollection(TParent parent)
		{
			Parent = parent;
		}

		public ChildCollection(TParent parent, IEnumerable<TChild> collection)
			: this(parent)
		{
			collection.ForEach(Add);
		}

		public void SetParent(TParent parent)
		{
			Parent = parent;
			foreach (TChild child in this)
			{
				child.SetParent(parent);
			}
		}

		protected override int AddItem(TChild item)
		{
			int index = base.AddItem(item);
			item.SetParent(Parent);
			return index;
		}

		protected override void InsertItem(int index, TChild item)
		{
			base.InsertItem(index, item);
			item.SetParent(Parent);
		}

		protected override TChild SetItem(int index, TChild item)
		{
			TChild oldItem = base.SetItem(index, item);
			item.SetParent(Parent);
			return oldItem;
		}
	}
}
