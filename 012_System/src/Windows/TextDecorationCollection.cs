using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows
{
	/// <summary>
	/// Collection of TextDecoration.
	/// </summary>
	public sealed class TextDecorationCollection : IList, IList<TextDecoration>
	{
		#region Instantiation

		/// <summary>
		///     Constructor for the TextDecorationCollection object.
		/// </summary>
		public TextDecorationCollection()
		{
			// Holds only non-null decorations. Every change through this class bumps Version so
			// holders can see that the list changed.
			Collection = new List<TextDecoration>();
		}

		/// <summary>
		///     Constructor for the TextDecorationCollection object.
		/// </summary>
		public TextDecorationCollection(int capacity)
		{
			Collection = new List<TextDecoration>(capacity);
		}

		/// <summary>
		///     Constructor for the TextDecorationCollection object.
		/// </summary>
		/// <param name="collection">IEnumerable of TextDecoration objects to initialize collection with</param>
		/// <exception cref="System.ArgumentException">If collection contains null items</exception>
		/// <exception cref="System.ArgumentNullException">If collection is null</exception>
		public TextDecorationCollection(IEnumerable<TextDecoration> collection)
		{
			// The sequence is enumerated twice, once to check for nulls and once to copy it.
			if (collection != null)
			{
				foreach (TextDecoration item in collection)
				{
					if (item == null)
					{
						throw new ArgumentException("item is null");
					}
				}
				// Always make a copy
				Collection = new List<TextDecoration>(collection);
			}
			else
			{
				throw new ArgumentNullException("collection");
			}
		}

		#endregion

		#region Methods

		/// <summary>
		///     Clears the collection
		/// </summary>
		public void Clear()
		{
			Collection.Clear();
			// Version is a uint, so in an unchecked context it wraps from 4294967295 to 0.
			Version++;
		}

		/// <summary>
		///     Removes an item at a specified index.
		/// </summary>
		/// <param name="index">Removal postition</param>
		public void RemoveAt(int index)
		{
			Collection.RemoveAt(index);
			Version++;
		}

		#endregion Methods

		#region IList members

		/// <summary>
		///     Counts the number of objects in the collection.
		/// </summary>
		public int Count
		{
			get { return Collection.Count; }
		}

		bool IList.IsReadOnly
		{
			get { return ((IList)Collection).IsReadOnly; }
		}

		bool IList.IsFixedSize
		{
			get { return ((IList)Collection).IsFixedSize; }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			// Convert is a plain cast, so a value of another type throws InvalidCastException. A
			// null reaches the typed setter, which throws ArgumentException.
			set { this[index] = Convert(value); }
		}

		int IList.Add(object value)
		{
			this.Add(Convert(value));
			// This returns the index of the appended item: adding to 3 items gives Count 4 and
			// returns 3.
			return this.Count - 1;
		}

		bool IList.Contains(object value)
		{
			// The "as" cast turns a value of another type into null. Because no nulls are stored,
			// Contains is false, IndexOf is -1 and Remove does nothing.
			return Contains(value as TextDecoration);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf(value as TextDecoration);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, Convert(value));
		}

		void IList.Remove(object value)
		{
			Remove(value as TextDecoration);
		}

		#endregion

		#region ICollection members

		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}
			// With Count 3 and an array of length 5, arrayIndex may be 0 to 2.
			if (arrayIndex < 0 || (arrayIndex + Collection.Count > array.Length))
			{
				throw new ArgumentOutOfRangeException("arrayIndex");
			}
			if (array.Rank != 1)
			{
				throw new ArgumentException("Bad Rank");
			}

			// SetValue throws InvalidCastException when the array's element type cannot hold a
			// TextDecoration, and that is rethrown as ArgumentException.
			try
			{
				int count = Collection.Count;
				for (int i = 0; i < count; i++)
				{
					array.SetValue(Collection[i], arrayIndex + i);
				}
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException("Bad Dest Array", e);
			}
		}

		bool ICollection.IsSynchronized
		{
			get { return ((ICollection)Collection).IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region IEnumerable<TextDecoration>

		/// <summary>
		///     Gets an enumerator for this collection.
		/// </summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<TextDecoration> GetEnumerator()
		{
			return Collection.GetEnumerator();
		}

		#endregion

		#region ICollection<TextDecoration>

		/// <summary>
		///     Adds the given item to the collection.
		/// </summary>
		/// <param name="item">New item to add</param>
		/// <exception cref="System.ArgumentNullException">If item is null </exception>
		public void Add(TextDecoration item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			Collection.Add(item);
			Version++;
		}

		/// <summary>
		///     Gets if the given item is contained in the collection.
		/// </summary>
		/// <param name="item">Item to check for</param>
		/// <returns>If this item is contained in the collection</returns>
		public bool Contains(TextDecoration item)
		{
			return Collection.Contains(item);
		}

		/// <summary>
		/// Finds the index of a given item.
		/// </summary>
		/// <param name="item">Item to look for</param>
		/// <returns>Index of the given item, -1 if not found</returns>
		public int IndexOf(TextDecoration item)
		{
			return Collection.IndexOf(item);
		}

		/// <summary>
		/// Inserts an item at a position index.
		/// </summary>
		/// <param name="index">index The location index to insert the item. </param>
		/// <param name="item">Item to insert</param>
		/// <exception cref="System.ArgumentNullException">If item is null</exception>        
		public void Insert(int index, TextDecoration item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			Collection.Insert(index, item);
			Version++;
		}

		/// <summary>
		/// Removes an item from the collection.
		/// </summary>
		/// <param name="item">item to remove</param>
		/// <returns>If the item was successfully removed</returns>
		public bool Remove(TextDecoration item)
		{
			Int32 index = IndexOf(item);
			if (index >= 0)
			{
				Collection.RemoveAt(index);
				Version++;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Get accessor for this[ index ].
		/// </summary>
		public TextDecoration this[Int32 index]
		{
			get
			{
				return Collection[index];
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("Value is null");
				}

				// Version is bumped even when the same reference is assigned again.
				if (!Object.ReferenceEquals(Collection[index], value))
				{
					Collection[index] = value;
				}

				Version++;
			}
		}

		/// <summary>
		///     Copies to a typed array.
		/// </summary>
		/// <param name="array">Array to copy items to.</param>
		/// <param name="arrayIndex">Array index to start at.</param>
		/// <exception cref="System.ArgumentNullException">If array is null</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">If index is less than zero, or index + Count > array.Length. </exception>
		public void CopyTo(TextDecoration[] array, Int32 arrayIndex)
		{
			if (array == null)
			{
				throw new System.ArgumentNullException("array");
			}
			if (arrayIndex < 0 || (arrayIndex + Collection.Count > array.Length))
			{
				throw new System.ArgumentOutOfRangeException("arrayIndex");
			}
			Collection.CopyTo(array, arrayIndex);
		}

		bool ICollection<TextDecoration>.IsReadOnly
		{
			get { return ((System.Collections.Generic.ICollection<TextDecoration>)Collection).IsReadOnly; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Returns a clone of the current collection.
		/// </summary>
		public TextDecorationCollection Clone()
		{
			// Each decoration is cloned, and the copies go through the validating constructor.
			return new TextDecorationCollection(Collection.Select(x => x.Clone()).ToArray());
		}
		#endregion

		#region Internal fields

		/// <summary>
		/// Changes made straight on this list bypass the null checks and the Version bump.
		/// </summary>
		internal List<TextDecoration> Collection;
		internal uint Version;

		#endregion

		#region Private methods

		/// <summary>
		/// This is created on first read and is the same instance for every caller. Nothing in this
		/// class stops items from being added to it.
		/// </summary>
		internal static TextDecorationCollection Empty
		{
			get
			{
				if (_Empty == null)
				{
					TextDecorationCollection result = new TextDecorationCollection();
					_Empty = result;
				}
				return _Empty;
			}
		}

		private static TextDecoration Convert(object value)
		{
			return (TextDecoration)value;
		}
		#endregion

		private static TextDecorationCollection _Empty;
	}

}
