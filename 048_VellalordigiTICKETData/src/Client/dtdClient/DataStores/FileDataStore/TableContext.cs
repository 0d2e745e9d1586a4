/*
 * Bundles the per-table state that a file data store passes around: the table, its folder path,
 * its index and a record-changed callback. The store root is read through from the shared store
 * context.
 */
using Vellalor.digiTICKET.Data.Client.DataStores.FileDataStore;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore
{
	internal class TableContext : Disposable, ITableContext
	{
		readonly IFileDataStoreContext _DataStoreContext;

		public TableContext(IFileDataStoreContext dataStoreContext, ITable table, string tablePath, TableIndex tableIndex, RecordChangedCallback recordChangedCallback)
		{
			RecordChangedCallback = recordChangedCallback;
			_DataStoreContext = dataStoreContext;
			Table = table;
			TablePath = tablePath;
			TableIndex = tableIndex;
		}

		public TableIndex TableIndex { get; private set; }
		public RecordChangedCallback RecordChangedCallback { get; private set; }
		public string TablePath { get; private set; }
		public ITable Table { get; private set; }
		public System.IO.DirectoryInfo DataStoreRoot { get { return _DataStoreContext.DataStoreRoot; } }

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The context owns the index, and nulling it after disposal keeps a second Dispose
				// from disposing it again.
				if (TableIndex != null)
				{
					TableIndex.Dispose();
					TableIndex = null;
				}
			}
		}

		#endregion Dispose
	}
}
