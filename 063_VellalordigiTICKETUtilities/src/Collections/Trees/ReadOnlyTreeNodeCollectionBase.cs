/*
 * A read-only, indexable list of tree nodes whose items are either given up front or produced on
 * demand by a delegate. That delegate takes no arguments or receives the collection itself cast to
 * T. Count, the indexer, enumeration and IndexOf all read through the Items property, which calls
 * EnsureItems to load the list under a lock on first use. IndexOf uses the comparer when one was
 * supplied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
	public abstract class ReadOnlyTreeNodeCollectionBase<T> :
		IReadOnlyTreeNodeCollection<T>
		where T : IReadOnlyTreeNode<T>
	{
		private Func<T, IReadOnlyList<T>> _GetItemsFromThisMethod;
		private Func<IReadOnlyList<T>> _GetItemsMethod;
		private IReadOnlyList<T> _Items;
		private readonly object _SyncRoot = new object();

		/// <summary>
		/// When this is null, IndexOf falls back to the comparer-less IndexOf.
		/// </summary>
		protected IEqualityComparer<T> Comparer { get; private set; }

		protected ReadOnlyTreeNodeCollectionBase(
			[NotNull] IReadOnlyList<T> items,
			[CanBeNull] IEqualityComparer<T> comparer)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			_Items = items;
			Comparer = comparer;
		}

		protected ReadOnlyTreeNodeCollectionBase(
			[NotNull] Func<IReadOnlyList<T>> getItemsMethod,
			[CanBeNull] IEqualityComparer<T> comparer)
		{
			if (getItemsMethod == null)
				throw new ArgumentNullException("getItemsMethod");


			_GetItemsMethod = getItemsMethod;
			Comparer = comparer;
		}


		protected ReadOnlyTreeNodeCollectionBase(
			[NotNull] Func<T, IReadOnlyList<T>> getItemsFromThisMethod,
			[CanBeNull] IEqualityComparer<T> comparer)
		{
			if (getItemsFromThisMethod == null)
				throw new ArgumentNullException("getItemsFromThisMethod");


			_GetItemsFromThisMethod = getItemsFromThisMethod;
			Comparer = comparer;
		}


		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		public int Count
		{
			get { return Items.Count; }
		}

		public T this[int index]
		{
			get { return Items[index]; }
		}

		private IReadOnlyList<T> Items
		{
			get
			{
				// Passing the field by ref lets EnsureItems store the loaded list directly in
				// _Items.
				EnsureItems(ref _Items);

				return _Items;
			}
		}


		public int IndexOf(T item)
		{
			return Comparer != null
				? Items.IndexOf(item, Comparer)
				: Items.IndexOf(item);
		}


		protected virtual void EnsureItems(ref IReadOnlyList<T> items)
		{
			if (items == null)
			{
				var lockTaken = false;

				try
				{
					System.Threading.Monitor.Enter(_SyncRoot, ref lockTaken);

					// The check is repeated under the lock so that only one of several threads
					// that saw null runs the loader.
					if (items == null)
					{
						// If both loaders were set, the parameterless one wins. The other receives
						// this collection cast to T, which throws InvalidCastException unless the
						// derived class is itself a T.
						if (_GetItemsMethod != null)
							items = _GetItemsMethod();
						else if (_GetItemsFromThisMethod != null)
							items = _GetItemsFromThisMethod((T)(object)this);
						else
							throw new InvalidOperationException();
					}
				}
				finally
				{
					if (lockTaken)
						System.Threading.Monitor.Exit(_SyncRoot);
				}
			}
		}
	}
}
