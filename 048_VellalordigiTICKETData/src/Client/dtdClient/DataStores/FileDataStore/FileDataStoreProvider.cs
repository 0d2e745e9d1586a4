/*
 * Supplies FileDataStore instances to the data store registry, reporting itself reusable and
 * always valid, named after the store type, and never failing to create an item.
 */
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore
{
	internal class FileDataStoreProvider : ItemProvider<IDataStore>
	{
		protected override bool IsReusable
		{
			get { return true; }
		}

		protected override string Name
		{
			get { return typeof(FileDataStore).Name; }
		}

		protected override bool IsValid
		{
			get { return true; }
		}

		protected override bool TryCreateItem(out IDataStore result)
		{
			result = new FileDataStore();
			return true;
		}
	}
}
