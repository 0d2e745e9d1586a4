/*
 * Keeps a cache of one Table per record type, with the tables stored under a directory named by
 * the connection string. Setting a different, non-empty connection string disposes and drops every
 * cached table, then points the root at that directory and creates it if needed. Tables are
 * created lazily on first request for a type. Disposing the store disposes every cached table.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client.DataStores.FileDataStore
{
	internal class FileDataStore : Disposable, IDataStore
	{
		private string _ConnectionString;
		private object _SyncRoot = new object();
		/// <summary>
		/// The concurrent dictionary lets lookups run without the lock, while _SyncRoot serializes
		/// table creation with clearing.
		/// </summary>
		private IDictionary<Type, ITable> _Tables;

		internal DirectoryInfo DataStoreRoot { get; private set; }

		public FileDataStore()
		{
			_Tables = new ConcurrentDictionary<Type, ITable>();
		}

		string IDataStore.ConnectionString {
			get {
				return _ConnectionString;
			}
			set {
				// A null or empty value is still stored, but the root and the cached tables are
				// left unchanged.
				if (_ConnectionString != value) {
					_ConnectionString = value;
					if (!string.IsNullOrEmpty(value)) {
						// Tables cached under a previous root are released, so they are reopened
						// under the new one.
						lock (_SyncRoot) {
							foreach (var disposable in _Tables.Values.OfType<IDisposable>()) {
								disposable.Dispose();
							}
							_Tables.Clear();
						}
						DataStoreRoot = new DirectoryInfo(value);
						DataStoreRoot.EnsureExists();
					}
				}
			}
		}

		ITable IDataStore.GetTable(Type objectType, params Type[] knownTypes)
		{
			return GetTable(objectType, knownTypes);
		}

		private ITable GetTable(Type objectType, params Type[] knownTypes)
		{
			ITable result;
			// The lock is taken only on a miss, and the second lookup inside it means two threads
			// missing together still create one Table per type. The knownTypes are used only when
			// the table is first created; later calls for the same type get the cached table
			// regardless of what they pass.
			if (!_Tables.TryGetValue(objectType, out result)) {
				lock (_SyncRoot) {
					if (!_Tables.TryGetValue(objectType, out result)) {
						result = new Table(this, objectType, knownTypes);
						_Tables[objectType] = result;
					}
				}
			}
			return result;
		}

		protected override void Dispose(bool disposing)
		{
			if (_Tables != null) {
				foreach (var disposable in _Tables.Values.OfType<IDisposable>()) {
					disposable.Dispose();
				}
				_Tables = null;
			}
			base.Dispose(disposing);
		}
	}
}
