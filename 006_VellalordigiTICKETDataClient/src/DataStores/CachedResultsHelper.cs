/*
 * Caches query results in per-type files beside each table's data, with one file for primary key
 * lists and one for aggregate values. Each entry is a description line followed by a line of
 * values, and each value ends with character 31. Writes append an entry, and lookups scan from the
 * top, so the first entry with a matching description is the one returned. The static methods map
 * each object type to one file object per cache kind. That object's reader-writer lock orders
 * reads, appends and deletes within the process. Removing a type's results deletes both of its
 * files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Data.Client.DataStores {
    internal static class CachedResultsHelper {
        /// <summary>
        /// Selects the file suffix in Filename: .PKY for primary keys and .AGG for aggregates; any
        /// other value makes Filename throw.
        /// </summary>
        enum CacheType {
            PrimaryKeys = 0,
            Aggregates = 1,
        }

        /// <summary>
        /// Owns one cache file and its lock. Subclasses read through TryGetValue and append through
        /// AllocateStream and ReleaseStream, which must be called as a pair.
        /// </summary>
        abstract class CachedResultsFileBase {
            const int EOF = -1;
            const char RECORD_SEPARATOR = (char)30;
            protected const char UNIT_SEPARATOR = (char)31;
            const char GROUP_SEPARATOR = (char)29;
            const char CARRAGE_RETURN = '\r';
            const char NEWLINE = '\n';

            readonly CacheType _CacheType;
            /// <summary>
            /// With NoRecursion, a thread that holds the write lock between AllocateStream and
            /// ReleaseStream and then calls TryGetValue or Delete gets a LockRecursionException.
            /// The lock is thread-affine, so ReleaseStream must run on the thread that called
            /// AllocateStream.
            /// </summary>
            readonly ReaderWriterLockSlim _ReadWriteLock;

            Type _ObjectType;

            protected CachedResultsFileBase(Type objectType, CacheType cacheType) {
                _ObjectType = objectType;
                _CacheType = cacheType;
                _ReadWriteLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            }

            /// <summary>
            /// Returns whether the file existed at the start of the call. The write lock keeps
            /// lookups and appends out while the file is removed.
            /// </summary>
            public bool Delete() {
                const string ENTER_MESSAGE = "{0}.Delete({1}) - Enter";
                const string EXIT_MESSAGE = "{0}.Delete({1}) - Exit";

                Type type = GetType();
                string filename = Filename;

                bool result = File.Exists(filename);

                DebugX.WriteLine(ENTER_MESSAGE, type.Name, Filename);

                if (result == true) {
                    _ReadWriteLock.EnterWriteLock();
                    try {
                        bool done;
                        // Retries every 200 ms until deletion succeeds, for example while another
                        // process holds the file open. The loop has no limit and keeps holding the
                        // write lock while it waits.
                        do {
                            try {
                                if (File.Exists(filename)) {
                                    File.Delete(filename);
                                }
                                done = true;
                            } catch {
                                done = false;
                                Thread.Sleep(200);
                            }
                        } while (done == false);
                    } finally {
                        _ReadWriteLock.ExitWriteLock();
                    }
                }

                DebugX.WriteLine(EXIT_MESSAGE, type.Name, Filename);

                return result;
            }
            /// <summary>
            /// Recomputed on every use from the first data store, whose table for the type must be
            /// a FileDataStore.Table or the cast throws. For a type whose serialized name is Foo,
            /// the primary key cache is TablePath/Foo.PKY and the aggregate cache is
            /// TablePath/Foo.AGG.
            /// </summary>
            string Filename {
                get {
                    IDataStore dataStore = DataStoreStore.Default.GetFirstItem();
                    var fileDataStoreTable = (FileDataStore.Table)dataStore.GetTable(_ObjectType);
                    string path = fileDataStoreTable.TablePath;
                    string typeName = Utilities.Xml.Serialization.GetTypeName(_ObjectType);

                    string cacheSuffix;
                    switch (_CacheType) {
                        case CacheType.PrimaryKeys:
                            cacheSuffix = CACHED_PRIMARY_KEYS_PREFIX;
                            break;
                        case CacheType.Aggregates:
                            cacheSuffix = CACHED_AGGREGATES_PREFIX;
                            break;
                        default:
                            throw new InvalidOperationException();
                    }

                    return Path.Combine(path, string.Format("{0}{1}", typeName, cacheSuffix));
                }
            }

            /// <summary>
            /// Scans the file two lines at a time: a description line, then its values line, which
            /// is skipped when the description differs. On the first exact match, the values line
            /// is split at character 31 and each field is converted with the converter for its
            /// position. A stored empty line therefore gives true with an empty list. Returns
            /// false, with result null, when no description matches.
            /// </summary>
            protected bool TryGetValue(string description, Func<int, TypeConverter> getTypeConverterMethod, out IList result) {
                const string ENTER_MESSAGE = "{0}.TryGetValue({1}, {2}) - Enter";
                const string EXIT_MESSAGE = "{0}.TryGetValue({1}, {2}) - Exit";

                Type type = GetType();
                string filename = Filename;
                result = null;

                DebugX.WriteLine(ENTER_MESSAGE, type.Name, filename, description);

                _ReadWriteLock.EnterReadLock();
                try {
                    using (TextReader textReader = new StreamReader(GetStream(FileAccess.Read, FileShare.Read), digiTICKETEncoding.Default)) {
                        while (textReader.Peek() != EOF) {
                            string line = textReader.ReadLine();
                            if (line == description) {
                                List<object> list = new List<object>();
                                // The buffer grows when a single value exceeds its length.
                                char[] buffer = new char[256];
                                int parseIndex = 0;
                                int bufferIndex = 0;

                                int c;
                                // Reading stops at end of line or end of file, and text after the
                                // last separator is never converted; both writers end every value
                                // with a separator. For the fields 12, empty and 7, each ended by
                                // a separator, the list is 12, null, 7, converted by the
                                // converters for indexes 0 and 2.
                                while (((c = textReader.Read()) > EOF) && (c != CARRAGE_RETURN) && (c != NEWLINE)) {
                                    if (c == UNIT_SEPARATOR) {
                                        // Empty fields between separators are read as null and
                                        // still advance the converter index.
                                        var typeConverter = getTypeConverterMethod(parseIndex++);
                                        list.Add(bufferIndex > 0 ? typeConverter.ConvertFromInvariantString(new string(buffer, 0, bufferIndex)) : null);
                                        bufferIndex = 0;
                                    } else {
                                        if (bufferIndex == buffer.Length) {
                                            Array.Resize(ref buffer, buffer.Length * 2);
                                        }
                                        buffer[bufferIndex++] = (char)c;
                                    }
                                }

                                result = list;
                                break;
                            } else {
                                // Skips the values line of a non-matching entry so the next
                                // ReadLine lands on the following description.
                                textReader.ReadLine();
                            }
                        }
                    }
                } finally {
                    _ReadWriteLock.ExitReadLock();
                }

                DebugX.WriteLine(EXIT_MESSAGE, type.Name, filename, description);

                return (result != null);
            }
            /// <summary>
            /// Returns the file opened for exclusive read-write while holding the write lock; the
            /// caller must dispose the stream and then call ReleaseStream exactly once. If opening
            /// throws, the lock is released here before rethrowing, so the caller must not release
            /// it.
            /// </summary>
            protected Stream AllocateStream() {
                DebugX.WriteLine("{0}.AllocateStream({1})", GetType().Name, Filename);

                _ReadWriteLock.EnterWriteLock();

                try {
                    return GetStream(FileAccess.ReadWrite, FileShare.None);
                } catch {
                    _ReadWriteLock.ExitWriteLock();
                    throw;
                }
            }
            protected void ReleaseStream() {
                _ReadWriteLock.ExitWriteLock();

                DebugX.WriteLine("{0}.ReleaseStream({1})", GetType().Name, Filename);
            }

            /// <summary>
            /// Retries without any delay until the file opens, so this spins for as long as the
            /// file stays locked; a missing folder or denied access is thrown.
            /// </summary>
            private Stream GetStream(FileAccess access, FileShare share) {
                FileStream fileStream;
                do {
                    try {
                        // OpenOrCreate turns a missing file into an empty one, so a first lookup
                        // finds no entry instead of failing.
                        fileStream = new FileStream(Filename, FileMode.OpenOrCreate, access, share);
                    } catch (DirectoryNotFoundException) {
                        throw;
                    } catch (UnauthorizedAccessException) {
                        throw;
                    } catch {
                        fileStream = null;
                    }
                } while (fileStream == null);
                return fileStream;
            }
        }

        /// <summary>
        /// Caches, per predicate description, the names of the records a selection produced.
        /// </summary>
        class CachedPrimaryKeysFile : CachedResultsFileBase {
            readonly IColumnProperty _ColumnProperty;

            public CachedPrimaryKeysFile(Type objectType)
                : base(objectType, CacheType.PrimaryKeys) {
                // Every stored field is read back with this one primary key column's converter.
                _ColumnProperty = DatabaseObjectExtends.GetLocalPrimaryKeyColumnProperty(objectType);
            }
            /// <summary>
            /// A null predicate is a miss, not an error.
            /// </summary>
            public bool TryGetValue(IRecordPredicateWithDescription predicateWithDescription, out IList result) {
                result = null;

                if (predicateWithDescription == null)
                    return false;

                return base.TryGetValue(predicateWithDescription.Description, x => _ColumnProperty.TypeConverter, out result);
            }
            /// <summary>
            /// Passes the records through unchanged while collecting their names in a temporary
            /// stream. The entry is appended to the cache file only after the caller has enumerated
            /// to the end, so a sequence that is abandoned or never enumerated writes nothing. The
            /// write lock is taken and released within the final MoveNext on one thread, and is not
            /// held while the caller handles records.
            /// </summary>
            public IEnumerable<IRecord> SetValues(IRecordPredicateWithDescription predicate, IEnumerable<IRecord> values) {
                using (var temporaryStream = ItemProviderExtends.GetItem(new TemporaryStreamProvider())) {
                    using (var streamWriter = new SafeStreamWriter(temporaryStream, digiTICKETEncoding.Default, true)) {
                        streamWriter.WriteLine(predicate.Description);

                        foreach (IRecord value in values) {
                            // The record's Name is the key text stored for it.
                            streamWriter.Write(value.Name);
                            streamWriter.Write(UNIT_SEPARATOR);
                            yield return value;
                        }

                        // Ends the values line. An empty selection stores an empty line, which
                        // later reads back as an empty list and counts as a hit.
                        streamWriter.WriteLine();
                    }

                    temporaryStream.Seek(0, SeekOrigin.Begin);

                    var cachedResultsStream = base.AllocateStream();
                    try {
                        // Appends, so an older entry with the same description stays first and
                        // keeps winning lookups.
                        cachedResultsStream.Seek(0, SeekOrigin.End);
                        cachedResultsStream.Write(temporaryStream);
                    } finally {
                        cachedResultsStream.Dispose();
                        ReleaseStream();
                    }
                }
            }
        }
        /// <summary>
        /// Caches aggregate results keyed by the predicate description plus the aggregate column
        /// list.
        /// </summary>
        class CachedAggregateResultsFile : CachedResultsFileBase {
            public CachedAggregateResultsFile(Type objectType)
                : base(objectType, CacheType.Aggregates) {
            }
            /// <summary>
            /// Null predicate, null columns or no columns is a miss. A column with no matching
            /// property or a None aggregate makes GetTypeConverters throw instead.
            /// </summary>
            public bool TryGetValue(IRecordPredicateWithDescription predicate, IList<QueryAggregateColumnDetail> columns, out IList result) {
                result = null;
                if ((predicate != null)
                    && (columns != null)
                    && (columns.Count > 0)) {

                    TypeConverter[] typeConverters = GetTypeConverters(columns);

                    if (typeConverters != null) {
                        return base.TryGetValue(GetDescription(predicate, columns), x => typeConverters[x], out result);
                    }
                }

                return false;
            }
            /// <summary>
            /// Values are matched to columns by position, and more values than columns throws
            /// IndexOutOfRangeException partway through the write. The write lock is held for the
            /// whole append and released in the finally block.
            /// </summary>
            public void SetValues(IRecordPredicateWithDescription predicate, IList<QueryAggregateColumnDetail> columns, IEnumerable values) {
                string description = GetDescription(predicate, columns);
                TypeConverter[] typeConverters = GetTypeConverters(columns);

                var stream = base.AllocateStream();
                try {
                    stream.Seek(0, SeekOrigin.End);

                    using (var textWriter = new StreamWriter(stream, digiTICKETEncoding.Default)) {
                        textWriter.WriteLine(description);

                        int propertyIndex = 0;
                        foreach (object value in values) {
                            textWriter.Write(typeConverters[propertyIndex++].ConvertToInvariantString(value));
                            textWriter.Write(UNIT_SEPARATOR);
                        }
                        textWriter.WriteLine();
                    }
                } finally {
                    stream.Dispose();
                    ReleaseStream();
                }
            }

            /// <summary>
            /// Count results are int. Min and Max take the type of the public instance property on
            /// OwnerObjectType whose name matches ignoring case. None, any other aggregate or a
            /// missing property throws InvalidOperationException.
            /// </summary>
            private static Type GetColumnType([NotNull] QueryAggregateColumnDetail column) {
                if (column == null) {
                    throw new ArgumentNullException("column");
                }

                Type columnType;
                switch (column.ColumnAggregate) {
                    case ColumnAggregate.Min:
                    case ColumnAggregate.Max:
                        const BindingFlags BINDING_FLAGS = BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.Public;

                        var propertyInfo = column.OwnerObjectType.GetProperty(column.Name, BINDING_FLAGS);
                        if (propertyInfo == null) {
                            throw new InvalidOperationException();
                        }

                        columnType = propertyInfo.PropertyType;
                        break;
                    case ColumnAggregate.Count:
                        columnType = typeof(int);
                        break;
                    case ColumnAggregate.None:
                    default:
                        throw new InvalidOperationException();
                }

                return columnType;
            }
            private static TypeConverter[] GetTypeConverters(IList<QueryAggregateColumnDetail> columns) {
                TypeConverter[] typeConverters = new TypeConverter[columns.Count];
                for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++) {
                    var columnType = GetColumnType(columns[columnIndex]);

                    typeConverters[columnIndex] = Utilities.Converters.SystemTypeConverter.GetDefault(columnType);
                }

                return typeConverters;
            }
            /// <summary>
            /// For predicate description X with Count of Id and Max of Price, the key is "X :
            /// Count(Id), Max(Price)". The same predicate with its columns in another order is
            /// therefore a separate entry.
            /// </summary>
            private static string GetDescription(IRecordPredicateWithDescription predicate, IList<QueryAggregateColumnDetail> columns) {
                string[] columnNames = new string[columns.Count];
                for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++) {
                    var column = columns[columnIndex];

                    columnNames[columnIndex] = column.ColumnAggregate + "(" + column.Name + ")";
                }

                return predicate.Description + " : " + string.Join(", ", columnNames);
            }
        }

        /// <summary>
        /// Appended after the type name to form each cache file name.
        /// </summary>
        private const string CACHED_PRIMARY_KEYS_PREFIX = ".PKY";
        private const string CACHED_AGGREGATES_PREFIX = ".AGG";

        /// <summary>
        /// Plain dictionaries, locked on themselves when accessed. Each type maps to one file object, so all access to
        /// a file shares one lock.
        /// </summary>
        static IDictionary<Type, CachedPrimaryKeysFile> _CachedPrimaryKeyFiles = new Dictionary<Type, CachedPrimaryKeysFile>();
        /// <summary>
        /// Entries are never removed, so a type keeps the same file object and lock for the life of
        /// the process, even after its files are deleted.
        /// </summary>
        static IDictionary<Type, CachedAggregateResultsFile> _CachedAggregatesFiles = new Dictionary<Type, CachedAggregateResultsFile>();
        /// <summary>
        /// False only for a PrimaryKeyRecordPredicateWithDescription; the key list of any other
        /// predicate may be cached.
        /// </summary>
        public static bool CanCachePrimaryKeyValues(IRecordPredicateWithDescription predicate) {
            return !(predicate is PrimaryKeyRecordPredicateWithDescription);
        }
        /// <summary>
        /// Lookup and creation happen under the dictionary's lock, so concurrent callers for one
        /// type get the same file object.
        /// </summary>
        static CachedAggregateResultsFile GetOrCreateCachedAggregatesFile(Type objectType) {
            lock (_CachedAggregatesFiles) {
                return _CachedAggregatesFiles.GetOrAdd(objectType, type => new CachedAggregateResultsFile(type));
            }
        }
        static CachedPrimaryKeysFile GetOrCreateCachedPrimaryKeysFile(Type objectType) {
            lock (_CachedPrimaryKeyFiles) {
                return _CachedPrimaryKeyFiles.GetOrAdd(objectType, type => new CachedPrimaryKeysFile(type));
            }
        }
        /// <summary>
        /// Returns a lazy sequence; nothing is stored until it is enumerated to the end.
        /// </summary>
        public static IEnumerable<IRecord> SetPrimaryKeyValues(IRecordPredicateWithDescription predicate, IEnumerable<IRecord> values) {
            return GetOrCreateCachedPrimaryKeysFile(predicate.ObjectType).SetValues(predicate, values);
        }
        public static bool RemoveCachedResults([NotNull] Type objectType) {
            if (objectType == null) {
                throw new ArgumentNullException("objectType");
            }

            bool result = GetOrCreateCachedPrimaryKeysFile(objectType).Delete();
            // The aggregate delete comes first in the expression so it runs even when the primary
            // key delete returned true. The result is true when either file existed.
            result = GetOrCreateCachedAggregatesFile(objectType).Delete() || result;

            return result;
        }
        /// <summary>
        /// Checks each argument for null and columns for being empty, but not that aggregateValues
        /// holds at most one value per column.
        /// </summary>
        public static void SetValues([NotNull] IRecordPredicateWithDescription predicate, [NotNull] IList<QueryAggregateColumnDetail> columns, [NotNull] IList aggregateValues) {
            if (predicate == null) {
                throw new ArgumentNullException("predicate");
            }
            if (columns == null) {
                throw new ArgumentNullException("columns");
            }
            if (columns.Count == 0) {
                throw new ArgumentEmptyException("columns");
            }
            if (aggregateValues == null) {
                throw new ArgumentNullException("aggregateValues");
            }
            GetOrCreateCachedAggregatesFile(predicate.ObjectType).SetValues(predicate, columns, aggregateValues);
        }
        /// <summary>
        /// Both lookups read predicate.ObjectType before the file object's own null check, so the
        /// predicate must not be null here.
        /// </summary>
        public static bool TryGetAggregateValues(IRecordPredicateWithDescription predicate, IList<QueryAggregateColumnDetail> columns, out IList result) {
            return GetOrCreateCachedAggregatesFile(predicate.ObjectType).TryGetValue(predicate, columns, out result);
        }
        public static bool TryGetPrimaryKeyValues(IRecordPredicateWithDescription predicate, out IList result) {
            return GetOrCreateCachedPrimaryKeysFile(predicate.ObjectType).TryGetValue(predicate, out result);
        }
    }
}
