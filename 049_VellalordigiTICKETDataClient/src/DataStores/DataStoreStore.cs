/*
 * Holds the registered data store implementations and exposes one shared instance through Default,
 * whose GetFirstItem returns the first store found.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Data.Client.DataStores
{
	internal class DataStoreStore : ExtensibleStore<IDataStore>
	{
		public IDataStore GetFirstItem()
		{
			IEnumerable<IDataStore> dataStores;
			// A failed lookup throws here instead of returning null.
			if (!TryGetItems(out dataStores)) { throw new System.InvalidOperationException("Unable to locate data store"); }
			return dataStores.First();
		}

		public static DataStoreStore Default { get { return _Default; } }

		private static DataStoreStore _Default = new DataStoreStore();
	}
}
