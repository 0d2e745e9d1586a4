/*
 * Makes a sequence whose items have each been passed through an IValueConverter, with target type
 * object and the given parameter. A null converter returns the source unchanged. A source that
 * raises INotifyCollectionChanged gets the nested wrapper, which converts items as it enumerates
 * and re-raises the source's change events with converted item lists. Any other source goes
 * through the GetConvert helper with the same conversion. The wrapper listens to the source's
 * event only while it has subscribers of its own.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Converters
{
	internal class ConvertedItemsSource
	{
		#region Methods (1)

		// Public Methods (1) 

		public static IEnumerable Create([NotNull] IEnumerable itemsSource, IValueConverter converter,
			object converterParameter)
		{
			if (itemsSource == null) throw new ArgumentNullException("itemsSource");

			if (converter == null)
			{
				return itemsSource;
			}

			var notifyCollectionChanged = itemsSource as INotifyCollectionChanged;

			return notifyCollectionChanged != null
				       ? new NotifyConvertedItemsSource(itemsSource, converter, converterParameter)
				       : itemsSource.GetConvert(x => converter.Convert(x, typeof (object), converterParameter));
		}
		#endregion Methods

		#region Nested Classes (1)

		/// <summary>
		/// Nothing is cached: GetEnumerator runs the converter on each item every time the sequence
		/// is enumerated, so two enumerations mean two rounds of converter calls.
		/// </summary>
		private class NotifyConvertedItemsSource : IEnumerable, INotifyCollectionChanged
		{
			#region Fields (6)

			private NotifyCollectionChangedEventHandler _CollectionChanged;
			private readonly IValueConverter _Converter;
			private readonly object _ConverterParameter;
			private readonly IEnumerable _ItemsSource;
			/// <summary>
			/// True while OnCollectionChanged is attached to the source; it guards against
			/// attaching twice or detaching when not attached.
			/// </summary>
			private bool _ListeningForCollectionChanged;
			private INotifyCollectionChanged _NotifyCollectionChanged;
			#endregion Fields

			#region Constructors (1)

			public NotifyConvertedItemsSource(IEnumerable itemsSource, [NotNull] IValueConverter converter,
				object converterParameter)
			{
				if (itemsSource == null) throw new ArgumentNullException("itemsSource");
				if (converter == null) throw new ArgumentNullException("converter");

				_NotifyCollectionChanged = itemsSource as INotifyCollectionChanged;

				if (_NotifyCollectionChanged == null)
				{
					throw new ArgumentException("Value must be of type 'INotifyCollectionChanged'", "itemsSource");
				}

				_ItemsSource = itemsSource;
				_Converter = converter;
				_ConverterParameter = converterParameter;
			}

			#endregion Constructors

			/// <summary>
			/// Rebuilds the args with converted NewItems and OldItems while keeping the action and
			/// indexes, so listeners see converted objects at the same positions. Reset carries no
			/// item lists and is passed on as is, and Move converts only NewItems.
			/// </summary>
			private NotifyCollectionChangedEventArgs Convert(NotifyCollectionChangedEventArgs e)
			{
				NotifyCollectionChangedEventArgs result;

				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add:
						result = new NotifyCollectionChangedEventArgs(
							e.Action,
							Convert(e.NewItems),
							e.NewStartingIndex);
						break;

					case NotifyCollectionChangedAction.Remove:
						result = new NotifyCollectionChangedEventArgs(
							e.Action,
							Convert(e.OldItems),
							e.OldStartingIndex);
						break;

					case NotifyCollectionChangedAction.Replace:
						result = new NotifyCollectionChangedEventArgs(
							e.Action,
							Convert(e.NewItems),
							Convert(e.OldItems),
							e.OldStartingIndex);
						break;

					case NotifyCollectionChangedAction.Move:
						result = new NotifyCollectionChangedEventArgs(
							e.Action,
							Convert(e.NewItems),
							e.NewStartingIndex,
							e.OldStartingIndex);
						break;

					case NotifyCollectionChangedAction.Reset:
						result = e;
						break;

					default:
						throw new InvalidOperationException(
							String.Format("Invalid action '{0}'", e.Action));
				}

				return result;
			}

			/// <summary>
			/// Builds a new object array the same length as value, converting by index; an empty
			/// list gives an empty array. These converter calls are separate from the ones made in
			/// GetEnumerator.
			/// </summary>
			private IList Convert(IList value)
			{
				var result = new object[value.Count];

				for (int i = 0; i < value.Count; i++)
				{
					result[i] = _Converter.Convert(value[i], typeof (object), _ConverterParameter);
				}

				return result;
			}

			private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
				var handler = _CollectionChanged;

				if (handler != null)
				{
					// The sender becomes this wrapper rather than the source, so handlers see the
					// converted collection.
					handler(this, Convert(e));
				}
			}

			#region Public Methods (1) 

			public IEnumerator GetEnumerator()
			{
				foreach (var item in _ItemsSource)
				{
					yield return _Converter.Convert(item, typeof (object), _ConverterParameter);
				}
			}

			#endregion Public Methods

			public event NotifyCollectionChangedEventHandler CollectionChanged
			{
				add
				{
					_CollectionChanged += value;

					// Attaches to the source only when the first subscriber arrives; later adds
					// just join the multicast list.
					if (_CollectionChanged != null && !_ListeningForCollectionChanged)
					{
						_NotifyCollectionChanged.CollectionChanged += OnCollectionChanged;
						_ListeningForCollectionChanged = true;
					}
				}
				remove
				{
					_CollectionChanged -= value;

					// Detaches once the last subscriber leaves, so the source's event stops
					// holding a delegate to this wrapper.
					if (_CollectionChanged == null && _ListeningForCollectionChanged)
					{
						_NotifyCollectionChanged.CollectionChanged -= OnCollectionChanged;
						_ListeningForCollectionChanged = false;
					}
				}
			}
		}

		#endregion Nested Classes
	}
}
