/*
 * Exposes the root directory that a file-based data store lives under.
 */
using System.IO;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore {
    internal interface IFileDataStoreContext {
        DirectoryInfo DataStoreRoot { get; }
    }
}
