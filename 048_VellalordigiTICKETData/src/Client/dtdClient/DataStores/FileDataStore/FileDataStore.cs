/*
 * Stores database objects in a directory tree, with one subdirectory per table under a root
 * directory taken from the connection string. Select, Delete, Upsert and GetLastModified each find
 * a table for an object type and pass the call on to it. Tables are loaded lazily and cached by
 * name. The first lookup scans the root's existing subdirectories, and an unknown type later gets
 * a new table built with the shared file context. Changing the root and disposing the store both
 * dispose the cached tables, so the next lookup rescans.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.Client.dtdClient.Connections;
using Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore
{
    internal class FileDataStore : Disposable, IDataStore
    {
        /// <summary>
        /// Holds the root directory path; it is only acted on when set to a different, non-empty
        /// value.
        /// </summary>
        private string _ConnectionString;
        private DirectoryInfo _Root; // Table Directory
        private IDictionary<string, ITable> _Tables; //The loaded tables
        private IFileDataStoreContext _Context; //Ref to the file context used in the file datastore tables

        string IDataStore.ConnectionString
        {
            get
            {
                return _ConnectionString;
            }
            set
            {
                // Only a changed value does anything. Setting null or empty stores it but keeps
                // the previous root, context and tables.
                if (_ConnectionString != value)
                {
                    _ConnectionString = value;
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Releasing first disposes tables tied to the old directory, and clears
                        // the cache so the next GetTable scans the new root.
                        ReleaseTables();
                        _Root = new DirectoryInfo(value);
                        _Root.EnsureExists();
                        _Context = new FileDataStoreContext(_Root);
                    }
                }
            }
        }

        IEnumerable<IDatabaseObject> IDataStore.Select(IdtdConnection connection, QueryPredicate predicate)
        {
            // The projection is deferred, so each matched entry is read through the connection
            // only as the caller enumerates the result.
            return GetTable(predicate)
                .Select(connection, predicate)
                .Select(x => x.Read(connection));
        }

        int IDataStore.Delete(IdtdConnection connection, QueryPredicate predicate)
        {
            return GetTable(predicate)
                .Delete(connection, predicate);
        }

        void IDataStore.Upsert(IdtdConnection connection, IEnumerable<IDatabaseObject> values)
        {
            // The table is chosen from the first value's runtime type, and every value goes to
            // that table. An empty sequence makes First throw InvalidOperationException.
            var type = values.First().GetType();

            GetTable(type)
                .Upsert(connection, values);
        }

        DateTime? IDataStore.GetLastModified(IdtdConnection connection, QueryPredicate predicate)
        {
            return GetTable(predicate)
                .GetLastModified(connection, predicate);
        }

        /// <summary>
        /// Resolves the table from the predicate's object type, passing its known types on in case
        /// a new table must be created.
        /// </summary>
        private ITable GetTable(QueryPredicate predicate)
        {
            return GetTable(predicate.ObjectType, predicate.KnownTypes);
        }

        private ITable GetTable(Type objectType, params Type[] knownTypes)
        {
            //Ensure the tables collection is prepopulated
            if (_Tables == null)
            {
                // Table names are matched ignoring case under the current culture. Two
                // subdirectories whose names differ only by case would make Add throw.
                _Tables = new Dictionary<string, ITable>(StringComparer.CurrentCultureIgnoreCase);
                foreach (var tableDir in _Root.GetDirectories())
                {
                    // Tables found on disk are built from their directory alone, without the
                    // context or known types.
                    var table = new Table(tableDir);
                    _Tables.Add(table.Name, table);
                }
            }
            ITable res;
            // GetTable relies on _Root, so ConnectionString must be set before any data call.
            // Otherwise the directory scan above meets a null root.
            if (!_Tables.TryGetValue(Table.GetTableName(objectType), out res))
            {
                res = new Table(_Context, objectType, knownTypes);
                _Tables.Add(res.Name, res);
            }
            return res;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseTables();
            }
        }

        private void ReleaseTables()
        {
            if (_Tables != null)
            {
                foreach (var disposable in _Tables.Values.OfType<IDisposable>())
                {
                    disposable.Dispose();
                }
                // Nulling the cache makes the next lookup rebuild it from disk.
                _Tables = null;
            }
        }
    }
}
