/*
 * Caches query results for each record type in two text files in the type's table folder: one
 * holds lists of primary keys and one holds aggregate values, so a repeated predicate can be
 * answered from disk. The static methods get or create the single file object for a type from a
 * locked dictionary and pass the call to it. Each entry is a description line followed by a line
 * of fields, each field ending in the unit separator. A lookup scans for the first matching
 * description and converts its fields back with type converters. A reader-writer lock on each file
 * object orders threads, and file share modes with retried opens order processes.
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
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml.Serialization;

namespace Vellalor.digiTICKET.Data.Client.DataStores
{
    internal static class CachedResultsHelper
    {
        #region Constants

        /// <summary>
        /// Each suffix is appended directly after the type's name from GetTypeName to form that
        /// cache's file name.
        /// </summary>
        private const string CACHED_AGGREGATES_PREFIX = ".AGG";
        private const string CACHED_PRIMARY_KEYS_PREFIX = ".PKY";

        #endregion

        #region Static Fields

        /// <summary>
        /// These dictionaries are locked on themselves when accessed, so each type gets one file
        /// object.
        /// </summary>
        private static IDictionary<Type, CachedPrimaryKeysFile> _CachedPrimaryKeyFiles = new Dictionary<Type, CachedPrimaryKeysFile>();
        private static IDictionary<Type, CachedAggregateResultsFile> _CachedAggregatesFiles = new Dictionary<Type, CachedAggregateResultsFile>();

        #endregion

        #region Enums

        /// <summary>
        /// Selects which suffix Filename appends.
        /// </summary>
        private enum CacheType
        {
            PrimaryKeys,
            Aggregates
        }

        #endregion

        #region Methods

        /// <summary>
        /// Predicates that select by primary key already carry their keys in PrimaryKeyValues, so
        /// only other predicates have their key results cached.
        /// </summary>
        public static bool CanCachePrimaryKeyValues(IRecordPredicateWithDescription predicate)
        {
            return !(predicate is PrimaryKeyRecordPredicateWithDescription);
        }
        private static CachedAggregateResultsFile GetOrCreateCachedAggregatesFile(Type objectType)
        {
            lock (_CachedAggregatesFiles)
            {
                // Lookup and insert happen under one lock, so two threads asking for the same type
                // get the same object and share its reader-writer lock; separate objects would not
                // exclude each other.
                return _CachedAggregatesFiles.GetOrAdd(objectType, (Type type) => new CachedAggregateResultsFile(type));
            }
        }
        private static CachedPrimaryKeysFile GetOrCreateCachedPrimaryKeysFile(Type objectType)
        {
            lock (_CachedPrimaryKeyFiles)
            {
                return _CachedPrimaryKeyFiles.GetOrAdd(objectType, (Type type) => new CachedPrimaryKeysFile(type));
            }
        }
        /// <summary>
        /// Returns a lazy sequence. Records pass through as the caller enumerates, and their keys
        /// reach the cache file only when the sequence is enumerated to its end.
        /// </summary>
        public static IEnumerable<IRecord> SetPrimaryKeyValues(IRecordPredicateWithDescription predicate, IEnumerable<IRecord> values)
        {
            return GetOrCreateCachedPrimaryKeysFile(predicate.ObjectType).SetValues(predicate, values);
        }
        public static bool RemoveCachedResults([NotNull] Type objectType)
        {
            if (objectType == null)
                throw new ArgumentNullException("objectType");

            var result = GetOrCreateCachedPrimaryKeysFile(objectType).Delete();

            // Delete is evaluated before the || so the aggregate file is deleted even when result
            // is already true; true means at least one of the two files existed.
            result = GetOrCreateCachedAggregatesFile(objectType).Delete() || result;

            return result;
        }
        /// <summary>
        /// aggregateValues must follow the order of columns, because each value is formatted with
        /// the converter at its position.
        /// </summary>
        public static void SetValues([NotNull] IRecordPredicateWithDescription predicate, [NotNull] IList<QueryAggregateColumnDetail> columns, [NotNull] IList aggregateValues)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");
            if (columns == null)
                throw new ArgumentNullException("columns");
            if (columns.Count == 0)
                throw new ArgumentEmptyException("columns");
            if (aggregateValues == null)
                throw new ArgumentNullException("aggregateValues");

            GetOrCreateCachedAggregatesFile(predicate.ObjectType).SetValues(predicate, columns, aggregateValues);
        }
        /// <summary>
        /// Like the other entry points, the first call for a type creates its file object.
        /// </summary>
        public static bool TryGetAggregateValues(IRecordPredicateWithDescription predicate, IList<QueryAggregateColumnDetail> columns, out IList result)
        {
            return GetOrCreateCachedAggregatesFile(predicate.ObjectType).TryGetValue(predicate, columns, out result);
        }
        public static bool TryGetPrimaryKeyValues(IRecordPredicateWithDescription predicate, out IList result)
        {
            return GetOrCreateCachedPrimaryKeysFile(predicate.ObjectType).TryGetValue(predicate, out result);
        }

        #endregion

        #region Nested Type: CachedAggregateResultsFile

        private class CachedAggregateResultsFile : CachedResultsFileBase
        {
            #region Constructors

            public CachedAggregateResultsFile(Type objectType)
                : base(objectType, CacheType.Aggregates)
            { }

            #endregion

            #region Methods

            /// <summary>
            /// A hit needs the same predicate description and the same aggregates over the same
            /// columns in the same order, since all of them make up the description line.
            /// </summary>
            public bool TryGetValue(IRecordPredicateWithDescription predicate, IList<QueryAggregateColumnDetail> columns, out IList result)
            {
                result = null;

                if (predicate != null &&
                    columns != null && columns.Count > 0)
                {
                    // Throws InvalidOperationException when a column has no matching public
                    // instance property.
                    var typeConverters = GetTypeConverters(columns);

                    if (typeConverters != null)
                        return base.TryGetValue(GetDescription(predicate, columns), x => typeConverters[x], out result);
                }

                return false;
            }
            public void SetValues(IRecordPredicateWithDescription predicate, IList<QueryAggregateColumnDetail> columns, IEnumerable values)
            {
                var description = GetDescription(predicate, columns);
                var typeConverters = GetTypeConverters(columns);

                // Takes the write lock and opens the file with no sharing; the finally below must
                // dispose the stream and call ReleaseStream.
                var stream = AllocateStream();

                try
                {
                    // Appending keeps older entries, so for a repeated description TryGetValue
                    // returns the earliest one.
                    stream.Seek(0, SeekOrigin.End);

                    using (var writer = new StreamWriter(stream, digiTICKETEncoding.Default))
                    {
                        writer.WriteLine(description);

                        var index = 0;

                        foreach (var value in values)
                        {
                            // Every value, the last included, is followed by the separator, which
                            // is how the reader ends a field. Passing more values than columns
                            // throws IndexOutOfRangeException.
                            writer.Write(typeConverters[index++].ConvertToInvariantString(value) + UNIT_SEPARATOR);
                        }

                        writer.WriteLine();
                    }
                }
                finally
                {
                    // The stream is disposed before the write lock is released, so no reader in
                    // this process tries to open the file while this handle still denies sharing.
                    stream.Dispose();
                    ReleaseStream();
                }
            }
            private static TypeConverter[] GetTypeConverters(IList<QueryAggregateColumnDetail> columns)
            {
                var typeConverters = new TypeConverter[columns.Count];

                for (var index = 0; index < columns.Count; index++)
                {
                    var column = columns[index];
                    // Case is ignored, so a column name that differs from the property only in
                    // case still resolves.
                    var property = column.OwnerObjectType.GetProperty(column.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                    if (property == null)
                        throw new InvalidOperationException();

                    // The same converter both writes and reads a column, with invariant strings,
                    // so values round-trip across cultures.
                    typeConverters[index] = SystemTypeConverter.GetDefault(property.PropertyType);
                }
                return typeConverters;
            }
            private static string GetDescription(IRecordPredicateWithDescription predicate, IList<QueryAggregateColumnDetail> columns)
            {
                var columnDetails = new string[columns.Count];

                for (var index = 0; index < columns.Count; index++)
                {
                    var column = columns[index];

                    // Each column becomes its aggregate followed by the column name in
                    // parentheses. The parts are joined with ", " and appended after the predicate
                    // description and " : ".
                    columnDetails[index] = string.Format("{0}({1})", column.ColumnAggregate, column.Name);
                }
                return predicate.Description + " : " + string.Join(", ", columnDetails);
            }

            #endregion
        }

        #endregion

        #region Nested Type: CachedPrimaryKeysFile

        private class CachedPrimaryKeysFile : CachedResultsFileBase
        {
            #region Instance Fields

            // ReSharper disable PrivateFieldCanBeConvertedToLocalVariable
            private readonly IColumnProperty _ColumnProperty;

            // ReSharper restore PrivateFieldCanBeConvertedToLocalVariable

            #endregion

            #region Constructors

            public CachedPrimaryKeysFile(Type objectType)
                : base(objectType, CacheType.PrimaryKeys)
            {
                // The key column's converter parses every cached field on read, whatever its
                // position.
                this._ColumnProperty = Table.GetPrimaryKeyColumnProperty(objectType, AppConfig.CurrentPlatform);
            }

            #endregion

            #region Methods

            public bool TryGetValue(IRecordPredicateWithDescription predicateWithDescription, out IList result)
            {
                result = null;

                // A null predicate gives false without touching the file.
                return predicateWithDescription != null && base.TryGetValue(predicateWithDescription.Description, x => this._ColumnProperty.TypeConverter, out result);
            }
            public IEnumerable<IRecord> SetValues(IRecordPredicateWithDescription predicate, IEnumerable<IRecord> values)
            {
                // Names are buffered in a temporary stream while records are yielded, so no lock
                // is held while the caller handles each record; the cache file is locked only for
                // the final copy.
                using (var temporaryStream = new TemporaryStreamProvider().GetItem<Stream>())
                {
                    using (var writer = new SafeStreamWriter(temporaryStream, digiTICKETEncoding.Default, true))
                    {
                        writer.WriteLine(predicate.Description);

                        foreach (var value in values)
                        {
                            // Each record's Name is written, followed by the field separator.
                            writer.Write(value.Name + UNIT_SEPARATOR);

                            yield return value;
                        }

                        // Code after the loop runs only when enumeration reaches the end; if the
                        // caller stops early, the using blocks dispose the buffer and nothing is
                        // appended.
                        writer.WriteLine();
                    }

                    // Rewinding makes the copy start at the description line.
                    temporaryStream.Seek(0, SeekOrigin.Begin);

                    var stream = AllocateStream();

                    try
                    {
                        stream.Seek(0, SeekOrigin.End);
                        stream.Write(temporaryStream);
                    }
                    finally
                    {
                        stream.Dispose();
                        ReleaseStream();
                    }
                }
            }

            #endregion
        }

        #endregion

        #region Nested Type: CachedResultsFileBase

        private abstract class CachedResultsFileBase
        {
            #region Constants

            /// <summary>
            /// The -1 that Peek and Read return at end of stream.
            /// </summary>
            private const int EOF = -1;
            /// <summary>
            /// Ends every field, so a field's end is known without quoting.
            /// </summary>
            protected const char UNIT_SEPARATOR = '\x1F';
            private const char RECORD_SEPARATOR = '\x1E';
            private const char GROUP_SEPARATOR = '\x1D';
            private const char CARRAGE_RETURN = '\r';
            private const char NEWLINE = '\n';

            #endregion

            #region Instance Fields

            private readonly ReaderWriterLockSlim _ReadWriteLock;
            private Type _ObjectType;
            private readonly CacheType _CacheType;

            #endregion

            #region Properties

            /// <summary>
            /// Computed on every access from the first data store's table for the type. The cast
            /// requires that table to be a FileDataStore.Table.
            /// </summary>
            private string Filename
            {
                get
                {
                    var dataStore = DataStoreStore.Default.GetFirstItem();
                    var table = (FileDataStore.Table)dataStore.GetTable(this._ObjectType);
                    var directory = table.TablePath;
                    var prefix = this._ObjectType.GetTypeName();
                    string suffix;

                    switch (this._CacheType)
                    {
                        case CacheType.PrimaryKeys:
                            suffix = CACHED_PRIMARY_KEYS_PREFIX;
                            break;
                        case CacheType.Aggregates:
                            suffix = CACHED_AGGREGATES_PREFIX;
                            break;
                        default:
                            throw new InvalidOperationException();
                    }

                    return Path.Combine(directory, string.Format("{0}{1}", prefix, suffix));
                }
            }

            #endregion

            #region Constructors

            protected CachedResultsFileBase(Type objectType, CacheType cacheType)
            {
                this._ObjectType = objectType;
                this._CacheType = cacheType;
                // Under NoRecursion, a thread that already holds this lock throws
                // LockRecursionException if it enters the lock again, so AllocateStream and
                // TryGetValue must not nest on one thread.
                this._ReadWriteLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            }

            #endregion

            #region Methods

            /// <summary>
            /// Returns whether the file existed at the start. If it did, deletion is retried every
            /// 200 ms under the write lock until it succeeds, so the call can block while another
            /// process holds the file open.
            /// </summary>
            public bool Delete()
            {
                var filename = this.Filename;
                var result = File.Exists(filename);

                DebugX.WriteLine("{0}.Delete({1}) - Enter", this.GetType().Name, this.Filename);

                if (result)
                {
                    this._ReadWriteLock.EnterWriteLock();

                    try
                    {
                        bool success;

                        do
                        {
                            try
                            {
                                // Checked again because the file may have been removed between the
                                // first check and taking the lock.
                                if (File.Exists(filename))
                                {
                                    File.Delete(filename);
                                }
                                success = true;
                            }
                            catch
                            {
                                success = false;
                                System.Threading.Thread.Sleep(200);
                            }
                        }
                        while (!success);
                    }
                    finally
                    {
                        this._ReadWriteLock.ExitWriteLock();
                    }
                }

                DebugX.WriteLine("{0}.Delete({1}) - Exit", this.GetType().Name, this.Filename);

                return result;
            }
            /// <summary>
            /// The file is read as pairs of lines: a description line, then its values line.
            /// </summary>
            protected bool TryGetValue(string description, Func<int, TypeConverter> getTypeConverterMethod, out IList result)
            {
                result = null;

                DebugX.WriteLine("{0}.TryGetValue({1}, {2}) - Enter", this.GetType().Name, Filename, description);

                this._ReadWriteLock.EnterReadLock();

                try
                {
                    // OpenOrCreate means a missing cache file is created empty and the lookup
                    // returns false. FileShare.Read lets other readers in, while writers, which
                    // ask for no sharing, keep retrying in GetStream until the readers close.
                    using (var reader = new StreamReader(this.GetStream(FileAccess.Read, FileShare.Read), digiTICKETEncoding.Default))
                    {
                        while (reader.Peek() != EOF)
                        {
                            var descriptionData = reader.ReadLine();

                            if (descriptionData == description)
                            {
                                var recordValues = new List<object>();
                                // The buffer grows when a single field exceeds its length.
                                var fieldData = new char[256];
                                var index1 = 0;
                                var index2 = 0;
                                int c;

                                // Reads up to CR, LF or end of stream. For example, a line holding
                                // "1", separator, "2", separator gives two converted values, and
                                // two bare separators give two nulls.
                                while ((c = reader.Read()) > EOF && c != CARRAGE_RETURN && c != NEWLINE)
                                {
                                    if (c == UNIT_SEPARATOR)
                                    {
                                        // An empty field is read as null and still takes a
                                        // converter index.
                                        var typeConverter = getTypeConverterMethod(index1++);
                                        recordValues.Add(index2 > 0 ? typeConverter.ConvertFromInvariantString(new string(fieldData, 0, index2)) : null);

                                        index2 = 0;
                                    }
                                    else
                                    {
                                        if (index2 == fieldData.Length)
                                            Array.Resize(ref fieldData, fieldData.Length * 2);

                                        fieldData[index2++] = (char)c;
                                    }
                                }

                                result = recordValues;

                                break;
                            }
                            else
                            {
                                // Skips the values line of a non-matching entry so the next
                                // ReadLine lands on a description.
                                reader.ReadLine();
                            }
                        }
                    }
                }
                finally
                {
                    this._ReadWriteLock.ExitReadLock();
                }

                DebugX.WriteLine("{0}.TryGetValue({1}, {2}) - Exit", this.GetType().Name, Filename, description);

                // A matching entry with no fields yields an empty list and still counts as found.
                return result != null;
            }
            /// <summary>
            /// Returns with the write lock still held; the caller must dispose the stream and then
            /// call ReleaseStream exactly once on the same thread. If opening throws, the lock is
            /// released here before the rethrow.
            /// </summary>
            protected Stream AllocateStream()
            {
                DebugX.WriteLine("{0}.AllocateStream({1})", this.GetType().Name, this.Filename);

                this._ReadWriteLock.EnterWriteLock();

                try
                {
                    return this.GetStream(FileAccess.ReadWrite, FileShare.None);
                }
                catch
                {
                    this._ReadWriteLock.ExitWriteLock();
                    throw;
                }
            }
            /// <summary>
            /// ReaderWriterLockSlim must be exited by the thread that entered it, so this belongs
            /// in the caller's finally on the thread that called AllocateStream.
            /// </summary>
            protected void ReleaseStream()
            {
                this._ReadWriteLock.ExitWriteLock();

                DebugX.WriteLine("{0}.ReleaseStream({1})", this.GetType().Name, this.Filename);
            }
            /// <summary>
            /// Opening is retried immediately and without limit until it succeeds, for example
            /// while another process holds the file; a missing folder or denied access is thrown.
            /// </summary>
            private Stream GetStream(FileAccess access, FileShare share)
            {
                Stream stream;

                do
                {
                    try
                    {
                        stream = new FileStream(this.Filename, FileMode.OpenOrCreate, access, share);
                    }
                    catch (DirectoryNotFoundException)
                    {
                        throw;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        throw;
                    }
                    catch
                    {
                        stream = null;
                    }
                }
                while (stream == null);

                return stream;
            }

            #endregion
        }

        #endregion
    }
}
