/*
 * Stores that collect items from their extensions. ExtensionManager builds the extension set on
 * the first access to Extensions, and the store keeps it for its lifetime. Each TryGetItems call
 * asks every extension in turn and copies the items into an array. The keyed store works the same
 * way but passes its input value to each provider.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Stores
{
	/// <summary>
	/// Gathers items from the providers that ExtensionManager finds for IExtensibleStore&lt;TItem&gt;.
	/// The extensions are created once per store, on first use.
	/// </summary>
	public class ExtensibleStore<TItem> : IExtensibleStore<TItem>
	{
		/// <summary>
		/// Volatile, together with the lock below, gives double-checked creation: concurrent first
		/// readers build the collection once, and later reads skip the lock.
		/// </summary>
		private volatile IExtensionCollection<IExtensibleStore<TItem>> _Extensions;
		private readonly object _SyncRoot = new object();

		public IExtensionCollection<IExtensibleStore<TItem>> Extensions
		{
			get
			{
				if (_Extensions == null)
				{
					lock (_SyncRoot)
					{
						if (_Extensions == null)
						{
							// CreateExtensions receives this store as the owner of the new
							// extensions.
							_Extensions = ExtensionManager.CreateExtensions<IExtensibleStore<TItem>>(this);
						}
					}
				}
				return _Extensions;
			}
		}

		public bool TryGetItems(out IEnumerable<TItem> result)
		{
			// Materialized so the providers run once per call; false when none supplies an item.
			result = EnumerateItems().ToArray();
			// result is an empty array, never null, when false is returned.
			return result.Any();
		}

		private IEnumerable<TItem> EnumerateItems()
		{
			foreach (var extension in Extensions)
			{
				var itemProvider = extension as IItemProvider<TItem>;
				var itemsProvider = extension as IItemsProvider<TItem>;
				TItem item;
				IEnumerable<TItem> items;
				// An extension that implements both interfaces is used only as a single-item
				// provider.
				if (itemProvider != null)
				{
					if (itemProvider.TryGetItem(out item))
						yield return item;
				}
				else if (itemsProvider != null && itemsProvider.TryGetItems(out items))
				{
					foreach (var value in items)
						yield return value;
				}
			}
		}
	}

	/// <summary>
	/// Same as ExtensibleStore&lt;TItem&gt;, but each provider is asked with an input value.
	/// </summary>
	public class ExtensibleStore<TInput, TItem> : IExtensibleStore<TInput, TItem>
	{
		private volatile IExtensionCollection<IExtensibleStore<TInput, TItem>> _Extensions;
		private readonly object _SyncRoot = new object();

		public IExtensionCollection<IExtensibleStore<TInput, TItem>> Extensions
		{
			get
			{
				if (_Extensions == null)
				{
					lock (_SyncRoot)
					{
						if (_Extensions == null)
						{
							_Extensions = ExtensionManager.CreateExtensions<IExtensibleStore<TInput, TItem>>(this);
						}
					}
				}
				return _Extensions;
			}
		}

		public bool TryGetItems(TInput value, out IEnumerable<TItem> result)
		{
			// Materialized as in the unkeyed store, so provider exceptions surface from this call.
			result = EnumerateItems(value).ToArray();
			return result.Any();
		}

		private IEnumerable<TItem> EnumerateItems(TInput value)
		{
			foreach (var extension in Extensions)
			{
				var itemProvider = extension as IAssociatedItemProvider<TInput, TItem>;
				var itemsProvider = extension as IAssociatedItemsProvider<TInput, TItem>;
				TItem item;
				IEnumerable<TItem> items;
				// As above, the single-item interface wins when both are implemented.
				if (itemProvider != null)
				{
					if (itemProvider.TryGetItem(value, out item))
						yield return item;
				}
				else if (itemsProvider != null && itemsProvider.TryGetItems(value, out items))
				{
					foreach (var x in items)
						yield return x;
				}
			}
		}
	}
}
