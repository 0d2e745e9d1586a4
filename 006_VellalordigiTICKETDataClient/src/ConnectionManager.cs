/*
 * Opens connections to a database file under the configured data path and offers an invoke context
 * that runs delegates synchronously on the calling thread. Each returned connection belongs to the
 * caller, who must dispose it.
 */
using System;
using System.IO;

using Vellalor.digiTICKET.Data.Client.DataStores;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client
{
	internal class ConnectionManager : Disposable, IConnectionManager
	{
		public IInvokeContext InvokeContext
		{
			get { return _InvokeContext; }
		}
		public IClientDataStoreConnection CreateConnection()
		{
			IClientDataStoreConnection rRetValue = new ClientDataStoreConnection(
				Path.Combine(AppConfig.DataPath, LocalDataAccess.DatabaseName),
				"<DATASTORE_SECRET_1>",
				"<DATASTORE_SECRET_2>"
				);
			// If Open throws, the connection is disposed before rethrowing, so callers only
			// receive opened connections.
			try
			{
				rRetValue.Open();
			}
			catch
			{
				rRetValue.Dispose();
				throw;
			}
			return rRetValue;
		}
		protected override void Dispose(bool disposing)
		{
			DebugX.WriteLine("{0}.Dispose({1})", GetType().Name, disposing);
			base.Dispose(disposing);
		}
		private IInvokeContext _InvokeContext = new LocalInvokeContext();
		internal class LocalInvokeContext : IInvokeContext
		{
			public object Invoke(Delegate method, params object[] args)
			{
				// Exceptions thrown by the method arrive wrapped in TargetInvocationException.
				return method.DynamicInvoke(args);
			}
		}
	}
}
