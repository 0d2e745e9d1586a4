namespace Vellalor.digiTICKET.Utilities.Collections.Trees.Notify
{
	using System.Collections.Generic;
	using System.Collections.Specialized;

	/// <summary>
	/// Defines the base class for the <see cref="ITree{T}"/> interface that notifies upon each transition.
	/// </summary>
	/// <typeparam name="T">The type of the tree node.</typeparam>
	public abstract class TreeNotifyBase2<T> : TreeNodeCollectionNotifyBase2<T>, ITree<T>
		where T : class, ITreeNode<T>, INotifyCollectionChanged
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNotifyBase2{T}"/> class.
		/// </summary>
		protected TreeNotifyBase2() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		protected TreeNotifyBase2(T parent)
			: base(parent) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="capacity">The capacity.</param>
		protected TreeNotifyBase2(int capacity)
			: base(capacity) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="capacity">The capacity.</param>
		protected TreeNotifyBase2(T parent, int capacity)
			: base(parent, capacity) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="capacity">The capacity.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNotifyBase2(int capacity, IEqualityComparer<T> comparer)
			: base(capacity, comparer) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="capacity">The capacity.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNotifyBase2(T parent, int capacity, IEqualityComparer<T> comparer)
			: base(parent, capacity, comparer) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="collection">The collection.</param>
		protected TreeNotifyBase2(IEnumerable<T> collection)
			: base(collection) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="collection">The collection.</param>
		protected TreeNotifyBase2(T parent, IEnumerable<T> collection)
			: base(parent, collection) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNotifyBase2(IEnumerable<T> collection, IEqualityComparer<T> comparer)
			: base(collection, comparer) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="collection">The collection.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNotifyBase2(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer)
			: base(parent, collection, comparer) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionBase&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="collection">The collection.</param>
		protected TreeNotifyBase2(IList<T> collection)
			: base(collection) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionBase&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="collection">The collection.</param>
		protected TreeNotifyBase2(T parent, IList<T> collection)
			: base(parent, collection) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionBase&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNotifyBase2(IList<T> collection, IEqualityComparer<T> comparer)
			: base(collection, comparer) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionBase&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="collection">The collection.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNotifyBase2(T parent, IList<T> collection, IEqualityComparer<T> comparer)
			: base(parent, collection, comparer) { }
	}
}
