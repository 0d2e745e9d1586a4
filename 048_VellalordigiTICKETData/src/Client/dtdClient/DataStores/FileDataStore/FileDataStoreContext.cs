/*
 * Holds a file data store's root directory, fixed at construction and read-only afterwards.
 */
using System.IO;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore
{
	internal class FileDataStoreContext : IFileDataStoreContext
	{
		public FileDataStoreContext(DirectoryInfo root)
		{
			DataStoreRoot = root;
		}

		public DirectoryInfo DataStoreRoot { get; private set; }
	}
}
