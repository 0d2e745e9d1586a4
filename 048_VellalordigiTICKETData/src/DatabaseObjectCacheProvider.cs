/*
 * Finds the singleton cache for a data object type by naming convention: for a type T in namespace
 * N it looks for a type named N.TCache and returns the value of its public static Default
 * property. The non-generic provider does the reflection. Each generic provider creates one on
 * every call, looks up the cache for TLookup and narrows it with an as-cast to the typed cache
 * interface. A failure at any step returns false.
 */
using System;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Data
{
	public class DatabaseObjectCacheProvider : IAssociatedItemProvider<Type, IDatabaseObjectCache>, IAssociatedItemProvider<IDatabaseObjectCache>
	{
		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			var success = false;

			result = null;
			IDatabaseObjectCache item;
			// A value that is not a Type becomes null and reports false.
			if (TryGetItem(value as Type, out item))
			{
				result = item;
				success = true;
			}

			return success;
		}

		bool IAssociatedItemProvider<IDatabaseObjectCache>.TryGetItem(object value, out IDatabaseObjectCache result)
		{
			return TryGetItem(value as Type, out result);
		}

		public bool TryGetItem(Type objectType, out IDatabaseObjectCache result)
		{
			result = null;
			if (objectType != null)
			{
				// Interface names lose their first character, so IExporter in the DataFramework
				// namespace yields Vellalor.digiTICKET.Data.DataFramework.ExporterCache, which
				// matches ExporterCache and its Default property.
				var className = objectType.IsInterface ? objectType.Name.Remove(0, 1) : objectType.Name;

				var name = String.Format("{0}.{1}Cache", objectType.Namespace, className);
				// A name without an assembly qualifier is searched only in the executing assembly
				// and the core library; with throwOnError false, a miss gives null.
				var cacheType = Type.GetType(name, false);
				if (cacheType != null)
				{
					var propertyInfo = cacheType.GetProperty("Default", BindingFlags.Static | BindingFlags.Public);
					if (propertyInfo != null)
						result = (IDatabaseObjectCache)propertyInfo.GetValue(null, null);
				}
			}
			return result != null;
		}
	}

	public class DatabaseObjectCacheProvider<TLookup> : IItemProvider<IDatabaseObjectCache<TLookup>>
		where TLookup : IDatabaseObject
	{
		#region Explicit IItemProvider Interface

		bool IItemProvider.TryGetItem(out object result)
		{
			var success = false;

			result = null;
			IDatabaseObjectCache<TLookup> item;
			if (TryGetItem(out item))
			{
				result = item;
				success = true;
			}

			return success;
		}

		#endregion

		#region Public Methods

		public bool TryGetItem(out IDatabaseObjectCache<TLookup> result)
		{
			result = null;
			IDatabaseObjectCache item;
			if (new DatabaseObjectCacheProvider().TryGetItem(typeof(TLookup), out item))
				result = item as IDatabaseObjectCache<TLookup>;
			return result != null;
		}

		#endregion
	}

	public class DatabaseObjectCacheProvider<TKey, TLookup> : IItemProvider<IDatabaseObjectCache<TKey, TLookup>>
		where TLookup : IDatabaseObject
	{
		#region Explicit IItemProvider Interface

		bool IItemProvider.TryGetItem(out object result)
		{
			var success = false;

			result = null;
			IDatabaseObjectCache<TKey, TLookup> item;
			if (TryGetItem(out item))
			{
				result = item;
				success = true;
			}

			return success;
		}

		#endregion

		#region Public Methods

		public bool TryGetItem(out IDatabaseObjectCache<TKey, TLookup> result)
		{
			result = null;
			IDatabaseObjectCache item;
			if (new DatabaseObjectCacheProvider().TryGetItem(typeof(TLookup), out item))
				result = item as IDatabaseObjectCache<TKey, TLookup>;
			return result != null;
		}

		#endregion
	}

	public class DatabaseObjectCacheProvider<TKey, TAltKey, TLookup> : IItemProvider<IDatabaseObjectCache<TKey, TAltKey, TLookup>>
		where TLookup : IDatabaseObject
	{
		#region Explicit IItemProvider Interface

		bool IItemProvider.TryGetItem(out object result)
		{
			var success = false;

			result = null;
			IDatabaseObjectCache<TKey, TAltKey, TLookup> item;
			if (TryGetItem(out item))
			{
				result = item;
				success = true;
			}

			return success;
		}

		#endregion

		#region Public Methods

		public bool TryGetItem(out IDatabaseObjectCache<TKey, TAltKey, TLookup> result)
		{
			result = null;
			IDatabaseObjectCache item;
			if (new DatabaseObjectCacheProvider().TryGetItem(typeof(TLookup), out item))
				result = item as IDatabaseObjectCache<TKey, TAltKey, TLookup>;
			return result != null;
		}

		#endregion
	}
}
