using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.Data.Client.DataStores.FileDataStore
{
	/// <summary>
	/// Supplies the file data store to DataStoreStore; the connection registers it when no other
	/// store is found. One store serves every caller, so the table folders and indexes it opens
	/// are shared.
	/// </summary>
	[Reusable]
	internal class FileDataStoreProvider : ExtendedItemProvider<IDataStore>
	{
		protected override bool TryCreateItem(out IDataStore result)
		{
			result = new FileDataStore();
			return true;
		}
	}
}
