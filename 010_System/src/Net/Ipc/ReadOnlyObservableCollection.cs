/*
 * Exposes an ObservableCollection as read-only. Enumeration and Count read the wrapped collection
 * directly, and its change notifications are raised again with this wrapper as the sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace System.Net.Ipc
{
	public class ReadOnlyObservableCollection<T> : IReadOnlyCollection<T>, INotifyCollectionChanged
	{
		private readonly ObservableCollection<T> _Collection;

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public ReadOnlyObservableCollection(ObservableCollection<T> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			_Collection = collection;
			// This handler is never removed, so the source collection keeps the wrapper reachable
			// for as long as the source lives.
			collection.CollectionChanged += OnCollectionChanged;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		public IEnumerator<T> GetEnumerator()
		{
			return _Collection.GetEnumerator();
		}

		public int Count
		{
			get
			{
				return _Collection.Count;
			}
		}

		/// <summary>
		/// The source's sender is dropped, and this wrapper is passed on instead.
		/// </summary>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			OnCollectionChanged(e);
		}
		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			var handler = CollectionChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
	}
}
