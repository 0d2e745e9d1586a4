/*
 * Creates and opens local data store connections on one database file under the configured data
 * path, passing two fixed cryptography strings to each new connection. It also exposes an invoke
 * context that calls delegates in place. Each manager keeps one context instance for its whole
 * lifetime.
 */
namespace Vellalor.digiTICKET.Data.Client
{
    using System;
    using System.IO;
    using DataStores;
    using Utilities;

    internal class ConnectionManager
        : Disposable,
          IConnectionManager
    {
        public IInvokeContext InvokeContext
        {
            get
            {
                return _InvokeContext;
            }
        }

        public IClientDataStoreConnection CreateConnection()
        {
            IClientDataStoreConnection connection = new ClientDataStoreConnection(
                Path.Combine(AppConfig.DataPath, LocalDataAccess.DatabaseName),
                "CRYPTOGRAPHY_PASS_PHRASE_PLACEHOLDER",
                "CRYPTOGRAPHY_SALT_VALUE_PLACEHOLDER");

            // If Open fails, the connection is disposed before the exception is rethrown, so a
            // failed call leaves nothing open. On success the caller owns the returned connection
            // and must dispose it.
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
           
            return connection;
        }

        protected override void Dispose(bool disposing)
        {
            // Only traces the call; the base class does the actual disposal.
            DebugX.WriteLine("{0}.Dispose({1})", GetType().Name, disposing);
            base.Dispose(disposing);
        }

        private IInvokeContext _InvokeContext = new LocalInvokeContext();

        /// <summary>
        /// Runs the given delegate through the adaptation helper and returns whatever it returns.
        /// </summary>
        internal class LocalInvokeContext
           : IInvokeContext
        {
            public object Invoke(Delegate method, params object[] args)
            {
                return CompactFrameworkAdaptationExtends.DynamicInvoke(method, args);
            }
        }
    }
}
