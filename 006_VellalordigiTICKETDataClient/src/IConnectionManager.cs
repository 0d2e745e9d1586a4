/*
 * Supplies new data store connections together with the invoke context used for calls.
 */
using Vellalor.digiTICKET.Data.Client.DataStores;

namespace Vellalor.digiTICKET.Data.Client {
    internal interface IConnectionManager {
        IInvokeContext InvokeContext { get; }

        IClientDataStoreConnection CreateConnection();
    }
}
