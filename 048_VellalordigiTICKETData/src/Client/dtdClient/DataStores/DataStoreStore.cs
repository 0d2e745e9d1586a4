using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores
{
    /// <summary>
    /// Global data store for instances of <see cref="IDataStore"/>.
    /// </summary>    
    internal class DataStoreStore
    {
        /// <summary>
        ///  Gets the default instance of <see cref="DataStoreStore"/>.
        /// </summary>        
        public static readonly DataStoreStore Default = new DataStoreStore();

        /// <summary>
        /// Adds the specified instance of <see cref="IItemProvider{IDataStore}"/>.
        /// </summary>        
        public void AddProvider(IItemProvider<IDataStore> dataStore)
        {
            // Providers are kept in insertion order, which decides which one GetFirstItem uses.
            // The list is not locked, so adding from several threads at once is not guarded.
            _Providers.Add(dataStore);
        }

        /// <summary>
        /// Gets the instance of <see cref="IDataStore"/> from the first added provider.
        /// </summary>        
        public IDataStore GetFirstItem()
        {
            // Throws if no provider has been added yet; only the first provider is ever consulted,
            // so later additions have no effect on this result.
            return _Providers[0].GetItem();
        }

        /// <summary>
        /// The added providers.
        /// </summary>        
        private List<IItemProvider<IDataStore>> _Providers = new List<IItemProvider<IDataStore>>(); 
    }
}
