/*
 * Finds each data framework type's cache by reading its public static property named after the
 * type plus "Cache", for example TicketCache on Ticket. It keeps the result in a static map, so
 * the reflection lookup runs once per type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
	public class DataFrameworkCacheHelper
	{
		private static readonly IDictionary<Type, IDatabaseObjectCache> _CachedCaches =
			new Dictionary<Type, IDatabaseObjectCache>();

		private static object _SyncRoot = new object();

		public static IDatabaseObjectCache<T> GetCache<T>()
			where T : IDataFramework
		{
			return (IDatabaseObjectCache<T>)GetCache(typeof(T));
		}

		public static IDatabaseObjectCache GetCache(Type objectType)
		{
			IDatabaseObjectCache cache;

			// The lookup and the insert share one lock, so concurrent first calls for a type read
			// the property once; a missing property throws and caches nothing.
			lock (_SyncRoot)
			{
				if (!_CachedCaches.TryGetValue(objectType, out cache))
				{
					cache =
						(IDatabaseObjectCache)GetObjectCacheProperty(objectType).GetValue(null, null);

					_CachedCaches.Add(objectType, cache);
				}
			}

			return cache;
		}

		private static PropertyInfo GetObjectCacheProperty(Type objectType)
		{
			PropertyInfo result =
				objectType.GetProperty($"{objectType.Name}Cache",
					BindingFlags.Public | BindingFlags.Static);

			if (result == null)
			{
				throw new InvalidOperationException(
					$"Type \"{objectType.Name}\" does not contain {objectType.Name}Cache property");
			}

			return result;
		}
	}
}
