/*
 * Caches items in a two-level dictionary keyed first by TIn1 and then by TIn2. On a miss it builds
 * the item through the subclass's TryCreateItem and stores it only when creation succeeds, so a
 * failed creation is tried again on the next lookup. The untyped and single-key interface methods
 * all end in the public three-argument TryGetItem. Optional comparers set key equality for the
 * outer dictionary and for each inner dictionary created later.
 */
using System;
using System.Collections.Generic;

using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Providers;

namespace Vellalor.Activity.digiTICKET.Utilities.Caching
{
	public abstract class CachedItemProviderBase<TIn1, TIn2, TOut> :
		IAssociatedItemProvider<TIn1, TIn2, TOut>,
		IAssociatedItemProvider<TIn1, TOut>,
		IAssociatedItemProvider<TOut>,
		IAssociatedItemProvider
	{
		private IDictionary<TIn1, IDictionary<TIn2, TOut>> _CachedItems;
		/// <summary>
		/// Null means inner dictionaries use the default TIn2 comparer; only the constructors that
		/// take a key2 comparer set it.
		/// </summary>
		private IEqualityComparer<TIn2> _Key2Comparer;

		#region Constructors

		protected CachedItemProviderBase()
		{
			_CachedItems = new Dictionary<TIn1, IDictionary<TIn2, TOut>>();
		}

		protected CachedItemProviderBase([NotNull] IEqualityComparer<TIn1> key1Comparer)
		{
			if (key1Comparer == null)
			{
				throw new ArgumentNullException("key1Comparer");
			}
			else
			{
				_CachedItems = new Dictionary<TIn1, IDictionary<TIn2, TOut>>(key1Comparer);
			}
		}

		protected CachedItemProviderBase([NotNull] IEqualityComparer<TIn2> key2Comparer)
		{
			if (key2Comparer == null)
			{
				throw new ArgumentNullException("key2Comparer");
			}
			else
			{
				_Key2Comparer = key2Comparer;
				_CachedItems = new Dictionary<TIn1, IDictionary<TIn2, TOut>>();
			}
		}

		protected CachedItemProviderBase([NotNull] IEqualityComparer<TIn1> key1Comparer, [NotNull] IEqualityComparer<TIn2> key2Comparer)
		{
			if (key1Comparer == null)
			{
				throw new ArgumentNullException("key1Comparer");
			}
			else
			{
				_Key2Comparer = key2Comparer ?? throw new ArgumentNullException("key2Comparer");
				_CachedItems = new Dictionary<TIn1, IDictionary<TIn2, TOut>>(key1Comparer);
			}
		}

		#endregion Constructors

		#region Explicit interfaces

		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			var tryGetItemResult = TryGetItem(value, out var item);
			// The result is boxed only on success, so a miss gives null to callers of the untyped
			// interface.
			result = tryGetItemResult ? (object)item : null;
			return tryGetItemResult;
		}

		bool IAssociatedItemProvider<TIn1, TOut>.TryGetItem(TIn1 value, out TOut result)
		{
			return TryGetItem(value, out result);
		}

		bool IAssociatedItemProvider<TOut>.TryGetItem(object value, out TOut result)
		{
			return TryGetItem(value, out result);
		}

		#endregion Explicit interfaces

		#region Methods

		/// <summary>
		/// If either key is null, this returns false with a default result and leaves the cache
		/// unchanged. On the first lookup for key1, the inner dictionary is stored before creation
		/// is attempted, so it stays in the cache even if creation fails.
		/// </summary>
		public virtual bool TryGetItem(TIn1 key1, TIn2 key2, out TOut result)
		{
			bool retval = false;
			result = default(TOut);
			if (key1 != null && key2 != null)
			{
				// Try get items by first key.
				if (retval = _CachedItems.TryGetValue(key1, out var items))
				{ }
				else
				{
					items = _Key2Comparer == null ?
						new Dictionary<TIn2, TOut>() :
						new Dictionary<TIn2, TOut>(_Key2Comparer);
					_CachedItems[key1] = items;
				}

				// Try get item by second key.
				if (retval = items.TryGetValue(key2, out result))
				{ }
				else
				{
					// Item is not cached yet, create one and cache it.
					if (retval = TryCreateItem(key1, key2, out result))
					{
						items[key2] = result;
					}
				}
			}
			return retval;
		}

		#endregion Methods

		#region Non-public methods

		/// <summary>
		/// A bare TIn1 is checked first, then an object[] of exactly two elements typed TIn1 and
		/// TIn2; anything else gives false. If TIn1 is itself object[], a two-element array is
		/// treated as a single key.
		/// </summary>
		private bool TryGetItem(object value, out TOut result)
		{
			if (value is TIn1)
			{
				return TryGetItem((TIn1)value, out result);
			}
			else if (value is object[] items && items.Length == 2 && items[0] is TIn1 && items[1] is TIn2)
			{
				return TryGetItem((TIn1)items[0], (TIn2)items[1], out result);
			}
			else
			{
				result = default(TOut);
				return false;
			}
		}

		/// <summary>
		/// The second key is default(TIn2). For a reference type that is null, so the lookup fails;
		/// for an int it is 0, which works as a real key.
		/// </summary>
		private bool TryGetItem(TIn1 value, out TOut result)
		{
			return TryGetItem(value, default(TIn2), out result);
		}

		/// <summary>
		/// A true return makes the result cached under this key pair.
		/// </summary>
		protected abstract bool TryCreateItem(TIn1 key1, TIn2 key2, out TOut result);

		#endregion Non-public methods
	}
}
