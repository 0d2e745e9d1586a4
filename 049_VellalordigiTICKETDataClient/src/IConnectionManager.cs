/*
 * Supplies an invoke context and creates data store connections.
 */
namespace Vellalor.digiTICKET.Data.Client
{
    using DataStores;

    internal interface IConnectionManager
    {
        IInvokeContext InvokeContext { get; }

        IClientDataStoreConnection CreateConnection();
    }
}
