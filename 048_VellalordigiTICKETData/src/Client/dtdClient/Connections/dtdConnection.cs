/*
 * Tracks an open or closed state for a client connection and forwards queries, deletes, upserts
 * and last-modified lookups to a data store. The static constructor registers the file data store
 * provider before any instance exists, so the registry already holds it when an instance takes its
 * first store. Open and Close run under a lock and only move the state from Closed to Open and
 * back; every other state throws. The data operations check only for disposal, not for an open
 * state, and pass this connection to the store.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.Client.dtdClient.DataStores;
using Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore;
using Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.Connections
{
	internal class dtdConnection : Disposable, IdtdConnection
	{
		private readonly object _ConnectionLock = new object();
		private IDataStore _DataStore;
		private ConnectionState _State;
		private int _ConnectionTimeout;

		public dtdConnection()
		{
			_DataStore = DataStoreStore.Default.GetFirstItem();
			_State = ConnectionState.Closed;
			// The timeout is a fixed 2000 with no setter; the shown code only reports it through
			// ConnectionTimeout.
			_ConnectionTimeout = 2000;
		}

		public dtdConnection(string connectionString)
			: this()
		{
			// The connection string is written onto the store obtained by the chained
			// parameterless constructor, which runs first.
			_DataStore.ConnectionString = connectionString;
		}

		/// <summary>
		/// Credentials go through interface casts because UserName and Password are explicit
		/// interface implementations.
		/// </summary>
		public dtdConnection(string connectionString, string userName, string password)
			: this(connectionString)
		{
			(this as IdtdConnection).UserName = userName;
			(this as IdtdConnection).Password = password;
		}

		static dtdConnection()
		{
			DataStoreStore.Default.AddProvider(new FileDataStoreProvider());
		}

		IDataStore IdtdConnection.DataStore
		{
			get { return _DataStore; }
		}

		string IdtdConnection.UserName { get; set; }

		string IdtdConnection.Password { get; set; }

		void IdtdConnection.Open()
		{
			lock (_ConnectionLock)
			{
				// Opening a connection that is already open throws instead of doing nothing.
				switch (_State)
				{
					case ConnectionState.Closed:
						OpenInternal();
						break;

					case ConnectionState.Open:
						throw new InvalidOperationException("Connection already open");

					case ConnectionState.Connecting:
					case ConnectionState.Executing:
					case ConnectionState.Fetching:
					case ConnectionState.Broken:
						throw new InvalidOperationException(
							$"Invalid connection state \"{_State}\".  Cannot open");

					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		void IdtdConnection.Close()
		{
			lock (_ConnectionLock)
			{
				switch (_State)
				{
					case ConnectionState.Closed:
						throw new InvalidOperationException("Connection is not open");

					case ConnectionState.Open:
						CloseInternal();
						break;

					case ConnectionState.Connecting:
					case ConnectionState.Executing:
					case ConnectionState.Fetching:
					case ConnectionState.Broken:
						throw new InvalidOperationException(
							$"Invalid connection state \"{_State}\".  Cannot close");

					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		IEnumerable<IDatabaseObject> IdtdConnection.Select(QueryPredicate predicate)
		{
			EnsureNotDisposed();
			return _DataStore.Select(this, predicate);
		}

		int IdtdConnection.Delete(QueryPredicate predicate)
		{
			EnsureNotDisposed();
			return _DataStore.Delete(this, predicate);
		}

		void IdtdConnection.Upsert(IEnumerable<IDatabaseObject> values)
		{
			EnsureNotDisposed();
			_DataStore.Upsert(this, values);
		}

		DateTime? IdtdConnection.GetLastModified(QueryPredicate predicate)
		{
			EnsureNotDisposed();
			return _DataStore.GetLastModified(this, predicate);
		}

		ConnectionState IdtdConnection.State
		{
			get { return _State; }
		}

		int IdtdConnection.ConnectionTimeout
		{
			get { return _ConnectionTimeout; }
		}

		private void OpenInternal()
		{
			_State = ConnectionState.Open;
		}

		private void CloseInternal()
		{
			_State = ConnectionState.Closed;
		}

		protected override void Dispose(bool disposing)
		{
			// Disposing only resets the state to Closed; a connection that is already closed is
			// left as is.
			if (_State != ConnectionState.Closed)
				CloseInternal();
		}
	}
}
