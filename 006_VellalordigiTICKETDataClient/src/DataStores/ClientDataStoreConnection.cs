/*
 * Maps the IClientDataStoreConnection operations onto tables of a data store that is found on
 * first use. The public members check their arguments and turn a type or a set of template objects
 * into a record predicate. They then pass it to private Delete, Exists, Select or Upsert, which
 * fetch the table for the predicate's object type and mostly read rows through SelectRecords.
 * CachedResultsHelper sits on that path: it holds primary keys and aggregate values per predicate,
 * and Delete and Upsert drop the cached results for the affected type. Open, Close and Dispose
 * move _State under _ConnectionLock, and the crypto key for encryptors and decryptors is derived
 * once from the stored user name and password.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using Vellalor.digiTICKET.Data.Client.DataStores.FileDataStore;
using Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Cryptography;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Data.Client.DataStores
{
    /// <summary>
    /// Starts Closed; Open moves Closed to Open, Close moves Open to Closed and raises Closed, and
    /// Dispose forces Closed from any state other than Closed.
    /// </summary>
    internal class ClientDataStoreConnection : Disposable, IClientDataStoreConnection
    {
        /// <summary>
        /// Taken by Open and Close; the query and save members read nothing under it.
        /// </summary>
        private readonly object _ConnectionLock = new object();
        /// <summary>
        /// Set to two seconds by the parameterless constructor, which every other constructor
        /// chains to, and only read through the interface.
        /// </summary>
        private TimeSpan _ConnectionTimeout;
        /// <summary>
        /// Filled by EnsureCryptoKey on first use of CryptoKey and then kept for the life of the
        /// connection.
        /// </summary>
        private byte[] _CryptoKey;
        /// <summary>
        /// Resolved by EnsureDataStore the first time the DataStore property is read.
        /// </summary>
        private IDataStore _DataStore;
        /// <summary>
        /// Set, like _UserName, only by the three-argument constructor; otherwise both stay null
        /// when the key is derived.
        /// </summary>
        private string _Password;
        private ConnectionStates _State;
        private string _UserName;

        /// <summary>
        /// Leaves the data store unresolved, so no provider lookup happens until a member touches
        /// DataStore.
        /// </summary>
        public ClientDataStoreConnection()
        {
            _State = ConnectionStates.Closed;
            _ConnectionTimeout = TimeSpan.FromSeconds(2);
        }

        public ClientDataStoreConnection([NotNull] string connectionString)
            : this()
        {
            if (connectionString == null)
            {
                throw new ArgumentNullException("connectionString");
            }

            // Reading DataStore here resolves the store at construction, so a file store provider
            // may be registered before the connection is ever opened.
            DataStore.ConnectionString = connectionString;
        }

        public ClientDataStoreConnection([NotNull] string connectionString, [NotNull] string userName, [NotNull] string password)
            : this(connectionString)
        {
            if (connectionString == null)
            {
                throw new ArgumentNullException("connectionString");
            }

            if (userName == null)
            {
                throw new ArgumentNullException("userName");
            }

            if (password == null)
            {
                throw new ArgumentNullException("password");
            }

            // The connection string has already been applied by the chained constructor, so a null
            // userName or password throws only after the store was resolved.
            _UserName = userName;
            _Password = password;
        }

        private byte[] CryptoKey
        {
            get
            {
                EnsureCryptoKey();
                return _CryptoKey;
            }
        }

        private IDataStore DataStore
        {
            get
            {
                EnsureDataStore();
                return _DataStore;
            }
        }

        public event EventHandler Closed;

        /// <summary>
        /// Read-only through the interface; the class itself has no way to change it.
        /// </summary>
        TimeSpan IClientDataStoreConnection.ConnectionTimeout
        {
            get
            {
                return _ConnectionTimeout;
            }
        }

        ConnectionStates IClientDataStoreConnection.State
        {
            get
            {
                return _State;
            }
        }

        /// <summary>
        /// Only an Open connection can be closed this way; for example, closing twice throws
        /// "Connection is not open" on the second call. Because the private Close runs inside this
        /// lock, Closed handlers run while the lock is held.
        /// </summary>
        void IClientDataStoreConnection.Close()
        {
            lock (_ConnectionLock)
            {
                switch (_State)
                {
                    case ConnectionStates.Closed:
                        throw new InvalidOperationException("Connection is not open");
                    case ConnectionStates.Open:
                        Close();
                        break;
                    case ConnectionStates.Connecting:
                    case ConnectionStates.Executing:
                    case ConnectionStates.Fetching:
                    case ConnectionStates.Broken:
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Invalid connection state '{0}'.  Cannot close", _State));

                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Decryptor and encryptor use the same lazily derived key and differ only in the stream
        /// mode, Read for decrypting and Write for encrypting.
        /// </summary>
        ICryptoTransform IClientDataStoreConnection.CreateDecryptor()
        {
            return VellalorCryptoTransformProvider.Default.GetItem(CryptoStreamMode.Read, CryptoKey);
        }

        ICryptoTransform IClientDataStoreConnection.CreateEncryptor()
        {
            return VellalorCryptoTransformProvider.Default.GetItem(CryptoStreamMode.Write, CryptoKey);
        }

        int IClientDataStoreConnection.Delete(Type objectType, Type[] knownTypes)
        {
            if (objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }

            // Builds the predicate from the type and known types alone, with no templates, and
            // returns the number of records removed.
            return Delete(RecordPredicateWithDescriptionProvider.Create(objectType, knownTypes));
        }

        int IClientDataStoreConnection.Delete(IEnumerable<IDatabaseObject> templates, Type[] knownTypes)
        {
            if (templates == null)
            {
                throw new ArgumentNullException("templates");
            }

            IEnumerable<IDatabaseObject> values;
            // TryGetAny yields values, which is what gets passed on; an empty sequence fails with
            // ArgumentEmptyException rather than deleting nothing.
            if (!templates.TryGetAny(out values))
            {
                throw new ArgumentEmptyException("templates");
            }

            return Delete(RecordPredicateWithDescriptionProvider.Create(values, knownTypes));
        }

        bool IClientDataStoreConnection.Exists(Type objectType, Type[] knownTypes)
        {
            if (objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }

            return Exists(RecordPredicateWithDescriptionProvider.Create(objectType, knownTypes));
        }

        bool IClientDataStoreConnection.Exists(IEnumerable<IDatabaseObject> templates, Type[] knownTypes)
        {
            if (templates == null)
            {
                throw new ArgumentNullException("templates");
            }

            IEnumerable<IDatabaseObject> values;
            if (!templates.TryGetAny(out values))
            {
                throw new ArgumentEmptyException("templates");
            }

            return Exists(RecordPredicateWithDescriptionProvider.Create(values, knownTypes));
        }

        /// <summary>
        /// Only a Closed connection can be opened; opening an open one throws "Connection already
        /// open".
        /// </summary>
        void IClientDataStoreConnection.Open()
        {
            lock (_ConnectionLock)
            {
                switch (_State)
                {
                    case ConnectionStates.Closed:
                        Open();
                        break;
                    case ConnectionStates.Open:
                        throw new InvalidOperationException("Connection already open");
                    case ConnectionStates.Connecting:
                    case ConnectionStates.Executing:
                    case ConnectionStates.Fetching:
                    case ConnectionStates.Broken:
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Invalid connection state '{0}'.  Cannot open", _State));

                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        int IClientDataStoreConnection.Save(IEnumerable<IDatabaseObject> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            IEnumerable<IDatabaseObject> values;
            if (!items.TryGetAny(out values))
            {
                throw new ArgumentEmptyException("items");
            }

            // Upsert materialises values and checks it for emptiness again before writing.
            return Upsert(values);
        }

        IEnumerable<IDatabaseObject> IClientDataStoreConnection.Select(Type objectType, Type[] knownTypes)
        {
            // The private Select is an iterator, so its predicate check and the table lookup run
            // only when the result is first enumerated.
            return Select(RecordPredicateWithDescriptionProvider.Create(objectType, knownTypes));
        }

        IEnumerable<IDatabaseObject> IClientDataStoreConnection.Select(IEnumerable<IDatabaseObject> templates, Type[] knownTypes)
        {
            if (templates == null)
            {
                throw new ArgumentNullException("templates");
            }

            IEnumerable<IDatabaseObject> values;
            if (!templates.TryGetAny(out values))
            {
                throw new ArgumentEmptyException("templates");
            }

            return Select(RecordPredicateWithDescriptionProvider.Create(values, knownTypes));
        }

        public IEnumerable<object[]> Select(Type objectType, IEnumerable<QueryColumn> columns, Type[] knownTypes)
        {
            if (objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }

            // columns.ToArray() runs at once, so a null columns fails here with the LINQ argument
            // exception.
            return Select(RecordPredicateWithDescriptionProvider.Create(objectType, knownTypes), columns.ToArray());
        }

        public IEnumerable<object[]> Select(IEnumerable<IDatabaseObject> templates, IEnumerable<QueryColumn> columns, Type[] knownTypes)
        {
            if (templates == null)
            {
                throw new ArgumentNullException("templates");
            }

            IEnumerable<IDatabaseObject> values;
            if (!templates.TryGetAny(out values))
            {
                throw new ArgumentEmptyException("templates");
            }

            return Select(RecordPredicateWithDescriptionProvider.Create(values, knownTypes), columns.ToArray());
        }

        /// <summary>
        /// The state change is made under the lock, and the event is raised after it is released.
        /// When called from the interface Close, the outer lock is still held, because Monitor
        /// locks are re-entrant.
        /// </summary>
        private void Close()
        {
            lock (_ConnectionLock)
            {
                _State = ConnectionStates.Closed;
            }

            OnClosed();
        }

        /// <summary>
        /// Each matched record is deleted and counted. The cached results for the type are cleared
        /// after the loop even when nothing matched, so later aggregate and key lookups query the
        /// table again.
        /// </summary>
        private int Delete([NotNull] IRecordPredicateWithDescription predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            int result = 0;
            ITable table = DataStore.GetTable(predicate.ObjectType, predicate.KnownTypes);
            foreach (IRecord item in SelectRecords(table, predicate))
            {
                using (item)
                {
                    item.Delete();
                    result++;
                }
            }

            CachedResultsHelper.RemoveCachedResults(predicate.ObjectType);

            return result;
        }

        private void EnsureCryptoKey()
        {
            if (_CryptoKey == null)
            {
                // Derived only once; later changes to the credentials fields would not change an
                // existing key.
                _CryptoKey = VellalorCryptoTransformProvider.Default.GetKey(_UserName, _Password);
            }
        }

        /// <summary>
        /// Uses the first registered store if any exist. Otherwise it adds a FileDataStoreProvider
        /// extension and takes the first item that yields.
        /// </summary>
        private void EnsureDataStore()
        {
            if (_DataStore == null)
            {
                IEnumerable<IDataStore> dataStore;
                if (!DataStoreStore.Default.TryGetItems(out dataStore))
                {
                    DataStoreStore.Default.Extensions.Add(new FileDataStoreProvider());
                    _DataStore = DataStoreStore.Default.GetFirstItem();
                }
                else
                {
                    _DataStore = dataStore.First();
                }
            }
        }

        /// <summary>
        /// Queries the table directly, without the primary key cache in SelectRecords, and stops at
        /// the first match, disposing it at once.
        /// </summary>
        private bool Exists([NotNull] IRecordPredicateWithDescription predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            var result = false;
            IRecord existingRecord;
            ITable table = DataStore.GetTable(predicate.ObjectType, predicate.KnownTypes);
            if (table.Select(this, predicate).TryGetFirst(out existingRecord))
            {
                existingRecord.Dispose();
                result = true;
            }

            return result;
        }

        protected virtual void OnClosed()
        {
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }

        private void Open()
        {
            // Only flips the state; the data store and key are still resolved lazily on first use.
            _State = ConnectionStates.Open;
        }

        /// <summary>
        /// Each record is disposed by SelectRecords once the caller advances, so only item.Value,
        /// read before that, is handed out.
        /// </summary>
        private IEnumerable<IDatabaseObject> Select([NotNull] IRecordPredicateWithDescription predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            ITable table = DataStore.GetTable(predicate.ObjectType, predicate.KnownTypes);
            foreach (IRecord item in SelectRecords(table, predicate))
            {
                yield return item.Value;
            }
        }

        private IEnumerable<object[]> Select([NotNull] IRecordPredicateWithDescription predicate, [NotNull] QueryColumn[] columns)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }

            if (columns.Length == 0)
            {
                throw new ArgumentEmptyException("columnNames");
            }

            // Splits the requested columns into plain and aggregate lists while keeping each
            // column's position i as its output ordinal. For example, [Name, Count(Id), Price]
            // gives plain Name at 0 and Price at 2, and aggregate Count at 1, over a three-slot
            // template.
            var columnDetails = new List<QueryColumnDetail>();
            var aggregateColumnDetails = new List<QueryAggregateColumnDetail>();
            for (var i = 0; i < columns.Length; i++)
            {
                QueryColumn column = columns[i];
                if (column.ColumnAggregate == ColumnAggregate.None)
                {
                    columnDetails.Add(new QueryColumnDetail(column, i, predicate.ObjectType));
                }
                else
                {
                    aggregateColumnDetails.Add(new QueryAggregateColumnDetail(column, i, predicate.ObjectType));
                }
            }

            ITable table = DataStore.GetTable(predicate.ObjectType, predicate.KnownTypes);

            var columnValuesTemplate = new object[columns.Length];

            var returnRecords = true;
            // The aggregates must fill their template slots first, because every per-row array
            // below is cloned from the template and carries those values.
            if (aggregateColumnDetails.Count > 0) // order is important
            {
                returnRecords = SelectAggregateColumns(table, predicate, aggregateColumnDetails, columnValuesTemplate);
            }

            // Only when the aggregate step found neither a cached result nor any matching record:
            // the query then returns no rows at all.
            if (!returnRecords)
            {
                yield break;
            }

            if (columnDetails.Count > 0) // order is important
            {
                // Each row gets its own clone, so the aggregate slots repeat on every row. For
                // example, two matching rows give [A, 2, 5.0] and [B, 2, 7.5].
                foreach (IRecord item in SelectRecords(table, predicate))
                {                    
                    // clone column value - for every row
                    var rowColumnValues = (object[])columnValuesTemplate.Clone();
                    foreach (QueryColumnDetail column in columnDetails)
                    {
                        rowColumnValues[column.OutputOrdinal] = column.GetValue(item);
                    }

                    yield return rowColumnValues;
                }
            }
            else
            {
                // Only aggregates were asked for, so the single filled template is the one result
                // row.
                yield return columnValuesTemplate;
            }
        }

        /// <summary>
        /// Fills the aggregate slots of columnValuesTemplate and returns whether there is anything
        /// to report. A cache hit always counts as true. On a miss, every matching record is fed to
        /// each column's Aggregate, and false is returned when none matched, which leaves the
        /// template untouched and stores nothing in the cache.
        /// </summary>
        private bool SelectAggregateColumns([NotNull] ITable table, [NotNull] IRecordPredicateWithDescription predicate, [NotNull] IList<QueryAggregateColumnDetail> columns, [NotNull] object[] columnValuesTemplate)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }

            IList values;
            if (CachedResultsHelper.TryGetAggregateValues(predicate, columns, out values))
            {
                // Cached values are read back by position, so values[i] belongs to columns[i];
                // this holds because SetValues below stores them in the same column order.
                for (var i = 0; i < values.Count; i++)
                {
                    columnValuesTemplate[columns[i].OutputOrdinal] = values[i];
                }

                return true;
            }

            var returnRecords = false;
            foreach (IRecord item in SelectRecords(table, predicate))
            {
                returnRecords = true;

                foreach (QueryAggregateColumnDetail column in columns)
                {
                    column.Aggregate(item);
                }
            }

            if (returnRecords)
            {
                foreach (QueryAggregateColumnDetail column in columns)
                {
                    columnValuesTemplate[column.OutputOrdinal] = column.AggregateValue;
                }

                // Cached only when at least one record matched, keyed by the predicate and these
                // columns.
                CachedResultsHelper.SetValues(predicate, columns, columns.Select(x => x.AggregateValue).ToArray());
            }

            return returnRecords;
        }

        /// <summary>
        /// Each record is disposed as soon as the caller moves past it, so callers must copy what
        /// they need from it before advancing.
        /// </summary>
        private IEnumerable<IRecord> SelectRecords([NotNull] ITable table, IRecordPredicateWithDescription predicate)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            bool usedCachedPrimaryKeys = false;
            IList cachedPrimaryKeys;
            // Replaces the predicate with one that matches the cached primary key values of the
            // local primary key column. An empty cached list counts as a miss and runs the full
            // query.
            if (CachedResultsHelper.CanCachePrimaryKeyValues(predicate) && CachedResultsHelper.TryGetPrimaryKeyValues(predicate, out cachedPrimaryKeys) && cachedPrimaryKeys.Count > 0)
            {
                Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties.IColumnProperty primaryKey = DatabaseObjectExtends.GetLocalPrimaryKeyColumnProperty(predicate.ObjectType);
                predicate = RecordPredicateWithDescriptionProvider.Create(predicate.ObjectType, primaryKey, cachedPrimaryKeys, predicate.KnownTypes);
                usedCachedPrimaryKeys = true;
            }

            IEnumerable<IRecord> items = table.Select(this, predicate);

            // When the predicate was not replaced and can be cached, the query results are passed
            // through SetPrimaryKeyValues, and what it returns is enumerated instead.
            if (!usedCachedPrimaryKeys && CachedResultsHelper.CanCachePrimaryKeyValues(predicate))
            {
                items = CachedResultsHelper.SetPrimaryKeyValues(predicate, items);
            }

            foreach (IRecord record in items)
            {
                // The using around yield disposes the record when the caller advances or stops
                // enumerating early.
                using (record)
                {
                    yield return record;
                }
            }
        }

        /// <summary>
        /// Writes every item to the table for the first item's runtime type, creating or updating a
        /// record per local primary key. It returns the item count whether records were created or
        /// updated.
        /// </summary>
        private int Upsert([NotNull] IEnumerable<IDatabaseObject> values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            List<IDatabaseObject> valuesList = values.ToList();
            if (valuesList.Count == 0)
            {
                throw new ArgumentEmptyException("values");
            }

            Type objectType = valuesList[0].GetType();

            // Cached results for the type are cleared before any record is written.
            CachedResultsHelper.RemoveCachedResults(objectType);

            var result = 0;
            ITable table = DataStore.GetTable(objectType);

            foreach (IDatabaseObject value in valuesList)
            {
                // Assigning Value and disposing the record is the whole write for one item.
                using (IRecord record = table.GetOrCreateRecord(this, value.GetLocalPrimaryKeyValue()))
                {
                    record.Value = value;
                }

                result++;
            }

            return result;
        }

        /// <summary>
        /// Closes from any non-Closed state, including Broken or Executing, which the interface
        /// Close would reject, and raises Closed before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_State != ConnectionStates.Closed)
            {
                Close();
            }

            base.Dispose(disposing);
        }
    }
}
