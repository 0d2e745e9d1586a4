using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing;
using Vellalor.digiTICKET.Utilities.Collections.Trees;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems
{
	internal static class ImportedSessionCollectionExtends
	{
		/// <summary>
		/// Drops the data items whose importer keeps its data under the given policy; true when
		/// any were dropped.
		/// </summary>
		public static bool RemoveMatchingDataItems(this ImportedSessionCollection source, ImportedDataRetention retention)
		{
			var items = source.GetDescendants().OfType<ImportedDataItem>().Where(x => x.Importer != null && x.Importer.DataRetentionPolicy == retention).ToList();
			foreach (var item in items)
				item.Parent.Remove(item);
			return items.Count > 0;
		}
	}
}
