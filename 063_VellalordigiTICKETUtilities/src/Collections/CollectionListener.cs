using System.Collections;
using System.Collections.Specialized;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Collections
{
	/// <summary>
	/// Follows Source: a new source is reported as a Reset (when the old one had items) and one Add of
	/// all its items from index 0; after that the source's own CollectionChanged events are passed on.
	/// </summary>
	public class CollectionListener : ICollectionListener
	{
		private IEnumerable _Source;

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public IEnumerable Source
		{
			get { return _Source; }
			set
			{
				var oldValue = _Source;
				if (ReferenceEquals(oldValue, value)) return;
				var oldNotifier = oldValue as INotifyCollectionChanged;
				if (oldNotifier != null) oldNotifier.CollectionChanged -= OnSourceCollectionChanged;
				_Source = value;
				if (oldValue != null && oldValue.GetAny())
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				if (value != null && value.GetAny())
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value.Cast<object>().ToList(), 0));
				var newNotifier = value as INotifyCollectionChanged;
				if (newNotifier != null) newNotifier.CollectionChanged += OnSourceCollectionChanged;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return (_Source ?? Enumerable.Empty<object>()).GetEnumerator();
		}

		private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			OnCollectionChanged(e);
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			var handler = CollectionChanged;
			if (handler != null) handler(this, e);
		}
	}
}
