/*
 * Supplies item sequences to an extensible store, and each provider can be attached to at most one
 * owner at a time. When ReusableAttribute reports the single-type provider's type as reusable,
 * TryGetItems goes through a lazily built ReusableValueCache that is fed by
 * TryCreateReusableItems. That method wraps the created sequence so its source is enumerated at
 * most once and its items are shared by later enumerations. Otherwise each call runs
 * TryCreateItems afresh, and the two-type provider always forwards straight to TryCreateItems with
 * no caching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using Vellalor.Activity.belsaTro.Utilities.Attributes;
using Vellalor.Activity.belsaTro.Utilities.Extensibility.Stores;
using Vellalor.Activity.belsaTro.Utilities.Providers;

namespace Vellalor.Activity.belsaTro.Utilities.Extensibility.Providers
{
	public abstract class ExtendedItemsProvider<TItem> : ItemsProviderBase<TItem>, IExtendedItemsProvider<TItem>
	{
		private volatile ReusableValueCache<IEnumerable<TItem>> _Cache;

		// Used to decide if the _Cache should try to be created.
		private readonly bool _IsReusable;

		private IExtensibleStore<TItem> _Owner;

		protected readonly object SyncRoot = new object();

		/// <summary>
		/// Double-checked creation under SyncRoot; the volatile field keeps other threads from
		/// seeing a partly built cache, and at most one cache is stored.
		/// </summary>
		private ReusableValueCache<IEnumerable<TItem>> Cache
		{
			get
			{
				if (_Cache == null)
				{
					lock (SyncRoot)
					{
						if (_Cache == null)
						{
							_Cache = new ReusableValueCache<IEnumerable<TItem>>(TryCreateReusableItems);
						}
					}
				}

				return _Cache;
			}
		}

		protected IExtensibleStore<TItem> Owner
		{
			get => _Owner;
			// OnOwnerChanged runs only when the reference actually changes, so assigning the same
			// owner again raises nothing.
			private set
			{
				if (!ReferenceEquals(_Owner, value))
				{
					IExtensibleStore<TItem> oldValue = _Owner;
					_Owner = value;
					OnOwnerChanged(oldValue, value);
				}
			}
		}

		protected ExtendedItemsProvider()
		{
			_IsReusable = ReusableAttribute.GetIsReusable(GetType());
		}

		/// <summary>
		/// Rejects any second attach, even to the same owner, until Detach clears Owner.
		/// </summary>
		void IExtension<IExtensibleStore<TItem>>.Attach(IExtensibleStore<TItem> owner)
		{
			if (Owner != null)
			{
				throw new InvalidOperationException("Extension already attached");
			}

			Owner = owner ?? throw new ArgumentNullException(nameof(owner));
		}

		void IExtension<IExtensibleStore<TItem>>.Detach(IExtensibleStore<TItem> owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException(nameof(owner));
			}

			// Detaching from a store other than the current owner, or while unattached, throws and
			// leaves Owner unchanged.
			if (!ReferenceEquals(Owner, owner))
			{
				throw new InvalidOperationException("Extension not attached to owner");
			}

			Owner = null;
		}

		public override bool TryGetItems(out IEnumerable<TItem> result)
		{
			return _IsReusable ? Cache.TryGetValue(out result) : TryCreateItems(out result);
		}

		protected abstract bool TryCreateItems(out IEnumerable<TItem> result);

		protected virtual void OnOwnerChanged(IExtensibleStore<TItem> oldValue, IExtensibleStore<TItem> newValue)
		{
		}

		private bool TryCreateReusableItems(out IEnumerable<TItem> result)
		{
			bool success;
			if (TryCreateItems(out IEnumerable<TItem> source))
			{
				result = new ReusableItemsEnumerable(source);

				success = true;
			}
			else
			{
				result = null;

				success = false;
			}

			return success;
		}

		private class ReusableItemsEnumerable : IEnumerable<TItem>
		{
			private IEnumerator<TItem> _Enumerator;
			private IList<TItem> _Items;
			private object _SyncRoot = new object();

			/// <summary>
			/// Only the source enumerator is taken here; items are pulled on demand by TryGetValue.
			/// </summary>
			public ReusableItemsEnumerable(IEnumerable<TItem> enumerable)
			{
				_Enumerator = enumerable.GetEnumerator();
				_Items = new List<TItem>();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public IEnumerator<TItem> GetEnumerator()
			{
				IEnumerator<TItem> result;
				// Once the source has been drained and disposed, later enumerations read the
				// filled list directly.
				if (_Enumerator != null)
				{
					result = new ReusableItemsEnumerator(TryGetValue);
				}
				else
				{
					result = _Items.GetEnumerator();
				}

				return result;
			}

			/// <summary>
			/// Advances the shared source under the lock until the requested index is buffered or
			/// the source ends, and disposes it at the end. If one enumerator reads index 0, one
			/// item is pulled; a second enumerator then gets index 0 from the list without touching
			/// the source.
			/// </summary>
			private bool TryGetValue(int index, out TItem result)
			{
				lock (_SyncRoot)
				{
					while (_Enumerator != null && index >= _Items.Count)
					{
						if (_Enumerator.MoveNext())
						{
							_Items.Add(_Enumerator.Current);
						}
						else
						{
							_Enumerator.Dispose();
							_Enumerator = null;
						}
					}
				}

				bool success;
				if (index < _Items.Count)
				{
					result = _Items[index];

					success = true;
				}
				else
				{
					result = default;

					success = false;
				}

				return success;
			}

			private class ReusableItemsEnumerator : IEnumerator<TItem>
			{
				private TryGetValueDelegate<int, TItem> _TryGetValueDelegate;

				private int _Index = -1;

				public ReusableItemsEnumerator(TryGetValueDelegate<int, TItem> tryGetValueDelegate)
				{
					_TryGetValueDelegate = tryGetValueDelegate;
				}

				public void Dispose()
				{
					// Clearing the delegate makes later MoveNext and Reset calls throw
					// ObjectDisposedException.
					_TryGetValueDelegate = null;
				}

				object IEnumerator.Current => Current;

				public bool MoveNext()
				{
					if (_TryGetValueDelegate == null)
					{
						throw new ObjectDisposedException(GetType().Name);
					}

					bool result;
					// Asks for the next index; on failure _Index stays put and Current becomes
					// default, so repeated MoveNext calls after the end keep returning false.
					if (_TryGetValueDelegate(_Index + 1, out TItem value))
					{
						_Index++;
						Current = value;

						result = true;
					}
					else
					{
						Current = default;

						result = false;
					}

					return result;
				}

				public void Reset()
				{
					if (_TryGetValueDelegate == null)
					{
						throw new ObjectDisposedException(GetType().Name);
					}

					_Index = -1;
					Current = default;
				}

				public TItem Current { get; private set; }
			}
		}
	}

	public abstract class ExtendedItemsProvider<TInput, TItem> : AssociatedItemsProviderBase<TInput, TItem>, IExtendedItemsProvider<TInput, TItem>
	{
		protected IExtensibleStore<TInput, TItem> Owner { get; private set; }

		/// <summary>
		/// Unlike the single-type provider, attaching again to the same owner is allowed and leaves
		/// it in place.
		/// </summary>
		void IExtension<IExtensibleStore<TInput, TItem>>.Attach(IExtensibleStore<TInput, TItem> owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException(nameof(owner));
			}
			else if (Owner != null && !ReferenceEquals(Owner, owner))
			{
				throw new InvalidOperationException("Item already attached");
			}

			Owner = owner;
		}

		/// <summary>
		/// When nothing is attached, detaching from any non-null owner succeeds and leaves Owner
		/// null.
		/// </summary>
		void IExtension<IExtensibleStore<TInput, TItem>>.Detach(IExtensibleStore<TInput, TItem> owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException(nameof(owner));
			}
			else if (Owner != null && !ReferenceEquals(Owner, owner))
			{
				throw new InvalidOperationException($"Item is not attached to {owner.GetType().FriendlyName()}");
			}

			Owner = null;
		}

		protected override bool TryGetItems(TInput value, out IEnumerable<TItem> result)
		{
			return TryCreateItems(value, out result);
		}

		protected abstract bool TryCreateItems(TInput value, out IEnumerable<TItem> result);
	}
}
