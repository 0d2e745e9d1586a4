using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly.Internal
{
	/// <summary>
	/// Provides read access to the source list.
	/// </summary>
	/// <typeparam name="T">Indicates the type of item objects in the list.</typeparam>
	/// <remarks>Created: 2006-05-15.</remarks>
#if !SILVERLIGHT
    [Serializable]
#endif
	internal class AsReadOnlyList<T> : IReadOnlyList<T>
	{
		/// <summary>
		/// Provides the item source list.
		/// </summary>
		protected IList<T> Items { get; private set; }

		/// <summary>
		/// Creates a new instance of <see cref="AsReadOnlyList{T}"/>.
		/// </summary>
		public AsReadOnlyList(IList<T> items)
		{
			Items = items;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the list.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		/// <summary>
		/// Gets the number of elements contained in the <see cref="AsReadOnlyList{T}"/>.
		/// </summary>
		public int Count
		{
			get { return Items.Count; }
		}

		/// <summary>
		/// Gets the element at the specified index.
		/// </summary>
		public T this[int index]
		{
			get { return Items[index]; }
		}
	}
}
