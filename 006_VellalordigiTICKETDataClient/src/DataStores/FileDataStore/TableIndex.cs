/*
 * Maintains a per-table index file that maps record names, compared without regard to case, to the
 * encrypted, serialized values of the object type's properties that carry LocalIndexAttribute, so
 * those values can be looked up without loading whole records. On first use GetEntryDictionary
 * loads the entry offsets from the file, or rebuilds the file from the table's records, into an
 * in-memory dictionary. TryGetValue decrypts an entry's values on first lookup and caches them on
 * the entry. Add appends entries at an atomically reserved offset, Remove zeroes an entry's bytes
 * in place, and when the last connection that used the index closes, CloseStream compacts the file
 * or deletes it if it is empty. One exclusive FileStream and one non-recursive reader/writer lock
 * are shared by all connections, and the lock guards both the dictionary and the stream position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates;
using Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters;
using Vellalor.digiTICKET.Utilities.Reflection;

namespace Vellalor.digiTICKET.Data.Client.DataStores.FileDataStore
{
    /// <summary>
    /// Only lookup, Add, Remove and Clear(connection) are supported; enumeration, the indexer,
    /// Keys, Values, Count, IsReadOnly, CopyTo and the parameterless Clear throw
    /// NotSupportedException.
    /// </summary>
    internal class TableIndex : Disposable, IDictionary<Record, IReadOnlyDictionary<string, object>>
    {
        /// <summary>
        /// False when the object type is null or has no LocalIndexAttribute properties; any call
        /// that needs the entry dictionary then throws InvalidOperationException.
        /// </summary>
        public bool HasIndexedProperties
        {
            get
            {
                return _IndexedProperties.Length > 0;
            }
        }

        /// <summary>
        /// In-memory record of one on-disk entry: where it starts, how long its key and encrypted
        /// value are, and, once read or written, the decrypted values.
        /// </summary>
        private class TableIndexEntry
        {
            /// <summary>
            /// Entries begin right after the 30-byte header; the header constants place the types
            /// hash code at bytes 0-3, a last-modified field at 4-12 and reserved space at 13-29,
            /// which add up to 30.
            /// </summary>
            internal const int FIRST_ENTRY_OFFSET = 30;
            internal const int HEADER_SIZE = 30;
            internal const int START_OF_ENTRY_DELIMITER_SIZE = 1;
            internal const int TYPES_HASH_CODE_SIZE = 4;
            internal const int INDEX_ENTRY_KEY_SIZE_SIZE = 4;
            internal const int INDEX_ENTRY_VALUE_SIZE_SIZE = 4;
            private const int INDEX_FILE_LAST_MODIFIED_OFFSET = 4;
            private const int INDEX_FILE_LAST_MODIFIED_SIZE = 9;
            private const int INDEX_FILE_RESERVED_OFFSET = 13;
            internal const int INDEX_FILE_RESERVED_SIZE = 17;
            internal const int INDEX_FILE_TYPES_HASH_CODE_OFFSET = 0;
            private const int INDEX_FILE_TYPES_HASH_CODE_SIZE = 4;
            /// <summary>
            /// Each entry starts with this byte, and reads check it to catch a wrong offset; a
            /// region zeroed by EntryClear fails the check.
            /// </summary>
            internal const byte START_OF_ENTRY_BYTE = 0xBB;

            /// <summary>
            /// KeySize and ValueSize are byte counts of the encoded name and the encrypted value;
            /// Offset is the absolute file position of the entry's delimiter byte.
            /// </summary>
            public int KeySize;
            public long Offset;
            public int ValueSize;

            public int Size
            {
                get
                {
                    // A 10-byte key with a 32-byte value gives 1 + 4 + 10 + 4 + 32 = 51.
                    return (START_OF_ENTRY_DELIMITER_SIZE + INDEX_ENTRY_KEY_SIZE_SIZE + KeySize + INDEX_ENTRY_VALUE_SIZE_SIZE + ValueSize);
                }
            }

            /// <summary>
            /// Null for entries loaded from the file until EntryRead decrypts them; set directly
            /// when an entry is created from known values.
            /// </summary>
            public IReadOnlyDictionary<string, object> Value { get; set; }
        }

        private const string INDEX_FILE_EXTENSION = ".DTI";

        /// <summary>
        /// Null until the first GetEntryDictionary call, and again after CloseStream finds it
        /// empty; keys use _KeyComparer, so names differing only in case count as one entry.
        /// </summary>
        private IDictionary<string, TableIndexEntry> _IndexEntryDictionary;
        private Table _Table;
        private PropertyInfo[] _IndexedProperties;
        private Type[] _IndexedPropertyTypes;
        /// <summary>
        /// Set when an entry is zeroed on disk; tells CloseStream that gaps exist and the file
        /// needs compacting.
        /// </summary>
        private bool _EntriesRemoved;
        private IEqualityComparer<string> _KeyComparer;
        private string _IndexFile;
        /// <summary>
        /// NoRecursion means a thread holding this lock must not call another method that takes it,
        /// which is why the public methods call GetEntryDictionary before entering the lock.
        /// </summary>
        private ReaderWriterLockSlim _ReadWriteLock;
        /// <summary>
        /// Written at the start of the file together with the first entry and compared on load; a
        /// mismatch discards the file so that it is rebuilt.
        /// </summary>
        private int _TypesHashCode;
        /// <summary>
        /// Absolute position where the next entry will be written; -1 until TryReadEntries or
        /// CreateEntryDictionary sets it, and reset to FIRST_ENTRY_OFFSET when CloseStream empties
        /// the index.
        /// </summary>
        private long _NextEntryOffset = -1;
        /// <summary>
        /// One FileStream shared by all connections, opened by GetStream and closed by CloseStream.
        /// </summary>
        private Stream _Stream;
        /// <summary>
        /// Connections that have used the stream, each subscribed to for its Closed event;
        /// _ConnectionCount counts the same set and reaching zero closes the stream.
        /// </summary>
        private IList<IClientDataStoreConnection> _Connections;
        private int _ConnectionCount;

        public TableIndex(Table table)
        {
            _Table = table;
            // The order of these properties fixes the order of the serialized values, the types
            // used to deserialize them and the types hash code.
            _IndexedProperties = GetIndexedProperties(table.ObjectType);
            _IndexedPropertyTypes = _IndexedProperties.Select(x => x.PropertyType).ToArray();
            _TypesHashCode = GetTypesHashCode(_IndexedPropertyTypes);
            _KeyComparer = StringComparer.OrdinalIgnoreCase;
            _ReadWriteLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            // The file sits inside the table's directory and is named after it, e.g. a table path
            // ending in a folder Orders gives Orders.DTI within that folder.
            _IndexFile = Path.Combine(_Table.TablePath, Path.GetFileName(_Table.TablePath) + INDEX_FILE_EXTENSION);
            _Connections = new List<IClientDataStoreConnection>();
        }

        /// <summary>
        /// Entries are only reachable by record, so enumeration is refused.
        /// </summary>
        public IEnumerator<KeyValuePair<Record, IReadOnlyDictionary<string, object>>> GetEnumerator()
        {
            throw new NotSupportedException();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Looks the record up by name and returns false when it is absent. An entry loaded from
        /// the file has no decrypted Value yet, so the lock is upgraded to a write lock, since
        /// reading moves the shared stream's position. The decrypted values are then cached on the
        /// entry for later calls.
        /// </summary>
        public bool TryGetValue(Record record, out IReadOnlyDictionary<string, object> result)
        {
            result = null;

            // Called before taking the lock because GetEntryDictionary may take the write lock
            // itself, and the lock does not allow recursion.
            IDictionary<string, TableIndexEntry> indexEntryDictionary = GetEntryDictionary(record.Connection);
            // The upgradeable read lock still lets other readers in, and it can switch to a write
            // lock only when the file must be read.
            _ReadWriteLock.EnterUpgradeableReadLock();
            try
            {
                TableIndexEntry indexEntry;
                if (indexEntryDictionary.TryGetValue(record.Name, out indexEntry))
                {
                    if (indexEntry.Value == null)
                    {
                        _ReadWriteLock.EnterWriteLock();
                        try
                        {
                            result = EntryRead(record.Connection, ref indexEntry, GetStream(record.Connection));
                        }
                        finally
                        {
                            _ReadWriteLock.ExitWriteLock();
                        }
                    }
                    else
                    {
                        result = indexEntry.Value;
                    }
                }
            }
            finally
            {
                _ReadWriteLock.ExitUpgradeableReadLock();
            }

            return (result != null);
        }

        public IReadOnlyDictionary<string, object> this[Record key]
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public ICollection<Record> Keys
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public ICollection<IReadOnlyDictionary<string, object>> Values
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Only consults the in-memory dictionary; the file is not touched.
        /// </summary>
        public bool ContainsKey(Record key)
        {
            bool result;
            IDictionary<string, TableIndexEntry> indexEntryDictionary = GetEntryDictionary(key.Connection);
            _ReadWriteLock.EnterReadLock();
            try
            {
                result = indexEntryDictionary.ContainsKey(key.Name);
            }
            finally
            {
                _ReadWriteLock.ExitReadLock();
            }

            return result;
        }

        /// <summary>
        /// Encrypts the values, appends them to the end of the file and flushes, then adds the new
        /// entry to the dictionary under the write lock.
        /// </summary>
        public void Add(Record key, IReadOnlyDictionary<string, object> value)
        {
            IDictionary<string, TableIndexEntry> indexEntryDictionary = GetEntryDictionary(key.Connection);
            _ReadWriteLock.EnterWriteLock();
            try
            {
                indexEntryDictionary.Add(key.Name, EntryCreate(key, GetStream(key.Connection), value, true));
            }
            finally
            {
                _ReadWriteLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Drops the entry from the dictionary, overwrites its bytes in the file with zeros and
        /// flushes. The gap stays until CloseStream compacts the file, and _EntriesRemoved records
        /// that it exists. Returns false when the name is not indexed.
        /// </summary>
        public bool Remove(Record record)
        {
            if (record == null) throw new ArgumentNullException("record");

            IDictionary<string, TableIndexEntry> indexEntryDictionary = GetEntryDictionary(record.Connection);
            bool result = false;
            _ReadWriteLock.EnterWriteLock();
            try
            {
                TableIndexEntry indexEntry;
                if (indexEntryDictionary.TryRemove(record.Name, out indexEntry))
                {
                    EntryClear(ref indexEntry, GetStream(record.Connection), true);
                    result = _EntriesRemoved = true;
                }
            }
            finally
            {
                _ReadWriteLock.ExitWriteLock();
            }

            return result;
        }

        /// <summary>
        /// The key-value pair forms forward to the Record overloads; Contains and Remove look only
        /// at the key and ignore the value.
        /// </summary>
        void ICollection<KeyValuePair<Record, IReadOnlyDictionary<string, object>>>.Add(KeyValuePair<Record, IReadOnlyDictionary<string, object>> item)
        {
            Add(item.Key, item.Value);
        }

        void ICollection<KeyValuePair<Record, IReadOnlyDictionary<string, object>>>.Clear()
        {
            throw new NotSupportedException();
        }

        bool ICollection<KeyValuePair<Record, IReadOnlyDictionary<string, object>>>.Contains(KeyValuePair<Record, IReadOnlyDictionary<string, object>> item)
        {
            return ContainsKey(item.Key);
        }

        void ICollection<KeyValuePair<Record, IReadOnlyDictionary<string, object>>>.CopyTo(KeyValuePair<Record, IReadOnlyDictionary<string, object>>[] array, Int32 arrayIndex)
        {
            throw new NotSupportedException();
        }

        bool ICollection<KeyValuePair<Record, IReadOnlyDictionary<string, object>>>.Remove(KeyValuePair<Record, IReadOnlyDictionary<string, object>> item)
        {
            return Remove(item.Key);
        }

        Int32 ICollection<KeyValuePair<Record, IReadOnlyDictionary<string, object>>>.Count
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        Boolean ICollection<KeyValuePair<Record, IReadOnlyDictionary<string, object>>>.IsReadOnly
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Closes the stream first, which may compact or delete the file, then unsubscribes from
        /// every registered connection so that a later Closed event does not reach this disposed
        /// index.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (_Stream != null)
            {
                CloseStream();
            }

            if (_Connections != null)
            {
                foreach (IClientDataStoreConnection connection in _Connections)
                {
                    connection.Closed -= OnConnectionClosed;
                }
            }
            _Connections = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads and decrypts one entry's value. It seeks to the entry and checks the delimiter
        /// byte, then seeks past the delimiter, the key-size field and the key: offset 30 with a
        /// 10-byte key puts the value-size field at 45. The value must fit in one pooled buffer,
        /// and the decrypted values are stored on the entry as well as returned.
        /// </summary>
        private IReadOnlyDictionary<string, object> EntryRead(IClientDataStoreConnection connection, ref TableIndexEntry entry, Stream stream)
        {
            // Seek to start position
            if (stream.Seek((Int64)entry.Offset, SeekOrigin.Begin) != entry.Offset) throw new InvalidOperationException();
            if (stream.ReadByte() != (Int32)TableIndexEntry.START_OF_ENTRY_BYTE) throw new InvalidOperationException("Invalid offset");

            // Skip key
            long valueStart = entry.Offset +
                TableIndexEntry.START_OF_ENTRY_DELIMITER_SIZE +
                TableIndexEntry.INDEX_ENTRY_KEY_SIZE_SIZE +
                entry.KeySize;
            if (stream.Seek(valueStart, SeekOrigin.Begin) != valueStart) throw new InvalidOperationException();

            IReadOnlyDictionary<string, object> result;

            byte[] buffer = BufferPool.Default.Allocate();
            try
            {
                // Read the encrypted indexed values
                Int32 valueSize = BinaryTypeFormatter<Int32>.Default.Read(stream);
                // Fewer bytes than the stored value size is treated as an error.
                if (stream.Read(buffer, 0, valueSize) != valueSize) throw new InvalidOperationException();

                // Decrypt the index values
                result = Decrypt(connection, _IndexedProperties, _IndexedPropertyTypes, buffer, 0, valueSize);
                entry.Value = result;
            }
            finally
            {
                BufferPool.Default.Release(buffer);
            }

            return result;
        }

        /// <summary>
        /// Overwrites the whole entry, from its delimiter through the end of its value, with zeros.
        /// The delimiter is checked first so that a stale offset is caught before anything is
        /// written, and the stream then steps back one byte to the entry start. Entry.Size must not
        /// exceed the pooled buffer's length.
        /// </summary>
        private void EntryClear(ref TableIndexEntry entry, Stream stream, bool flush)
        {
            // Seek to start position
            if (stream.Seek((Int64)entry.Offset, SeekOrigin.Begin) != entry.Offset) throw new InvalidOperationException();
            if (stream.ReadByte() != (Int32)TableIndexEntry.START_OF_ENTRY_BYTE) throw new InvalidOperationException("Invalid offset");
            if (stream.Seek(-1, SeekOrigin.Current) != entry.Offset) throw new InvalidOperationException();

            byte[] buffer = BufferPool.Default.Allocate();
            try
            {
                Array.Clear(buffer, 0, entry.Size);
                stream.Write(buffer, 0, entry.Size);
            }
            finally
            {
                BufferPool.Default.Release(buffer);
            }

            if (flush)
            {
                stream.Flush();
            }
        }

        /// <summary>
        /// Builds an entry for the record from the encoded name length, the values encrypted into a
        /// pooled buffer, and the plain values kept as the cached Value. It then reserves space at
        /// the end of the file and writes the entry there.
        /// </summary>
        private TableIndexEntry EntryCreate(Record record, Stream stream, IReadOnlyDictionary<string, object> value, bool flush)
        {
            TableIndexEntry entry;

            byte[] buffer = BufferPool.Default.Allocate();
            try
            {
                entry = new TableIndexEntry()
                {
                    KeySize = digiTICKETEncoding.Default.GetByteCount(record.Name),
                    ValueSize = Encrypt(record.Connection, _IndexedPropertyTypes, value, buffer, 0, buffer.Length),
                    Value = value
                };

                // Interlocked.Add returns the new end, so subtracting the size gives the reserved
                // start: with _NextEntryOffset at 30 and a Size of 51, Add returns 81, the entry
                // goes at 30 and the next one at 81. This relies on the dictionary having been
                // loaded first, which sets _NextEntryOffset.
                entry.Offset = Interlocked.Add(ref _NextEntryOffset, entry.Size) - entry.Size;
                EntryWrite(ref entry, stream, record.Name, buffer, 0, entry.ValueSize, flush);
            }
            finally
            {
                BufferPool.Default.Release(buffer);
            }

            return entry;
        }

        /// <summary>
        /// Writes one entry at entry.Offset as delimiter, key size, key bytes, value size and value
        /// bytes. Only the entry at FIRST_ENTRY_OFFSET also writes the types hash code at position
        /// 0; the rest of the header is not written here.
        /// </summary>
        private void EntryWrite(ref TableIndexEntry entry, Stream stream, String key, Byte[] value, Int32 valueOffset, Int32 valueCount, bool flush)
        {
            if (entry.Offset == TableIndexEntry.FIRST_ENTRY_OFFSET)
            {
                if (stream.Seek(0, SeekOrigin.Begin) != 0)
                {
                    throw new InvalidOperationException("Unable to seek to position");
                }
                if (BinaryTypeFormatter<Int32>.Default.Write(_TypesHashCode, stream) != TableIndexEntry.TYPES_HASH_CODE_SIZE) throw new InvalidOperationException();
            }
            if (stream.Seek((Int64)entry.Offset, SeekOrigin.Begin) != entry.Offset)
            {
                throw new InvalidOperationException("Unable to seek to position");
            }
            stream.WriteByte(TableIndexEntry.START_OF_ENTRY_BYTE);

            byte[] keyBuffer = BufferPool.Default.Allocate();
            try
            {
                // The key is encoded four bytes into keyBuffer, leaving room for its size in front
                // so that both go out in one Write; a byte count that differs from the KeySize
                // computed in EntryCreate is an error.
                if (digiTICKETEncoding.Default.GetBytes(key, 0, key.Length, keyBuffer, TableIndexEntry.INDEX_ENTRY_KEY_SIZE_SIZE) != entry.KeySize)
                {
                    throw new InvalidOperationException("Invalid KeySize");
                }
                if (BinaryTypeFormatter<Int32>.Default.Write(entry.KeySize, keyBuffer, 0, TableIndexEntry.INDEX_ENTRY_KEY_SIZE_SIZE) != TableIndexEntry.INDEX_ENTRY_KEY_SIZE_SIZE) throw new InvalidOperationException();

                stream.Write(keyBuffer, 0, TableIndexEntry.INDEX_ENTRY_KEY_SIZE_SIZE + entry.KeySize);
            }
            finally
            {
                BufferPool.Default.Release(keyBuffer);
            }

            if (BinaryTypeFormatter<Int32>.Default.Write(valueCount, stream) != TableIndexEntry.INDEX_ENTRY_VALUE_SIZE_SIZE) throw new InvalidOperationException();
            stream.Write(value, valueOffset, valueCount);

            if (flush)
            {
                stream.Flush();
            }
        }

        /// <summary>
        /// Builds the entry dictionary on first use by reconciling the table's records with the
        /// index file, and returns the cached dictionary afterwards. It takes the write lock
        /// itself, so it must be called without holding the lock. It throws when the table has no
        /// indexed properties.
        /// </summary>
        private IDictionary<string, TableIndexEntry> GetEntryDictionary(IClientDataStoreConnection connection)
        {
            if (_IndexEntryDictionary == null)
            {
                if (_IndexedProperties.Length == 0)
                {
                    throw new InvalidOperationException("Table does not have indexed values");
                }

                _ReadWriteLock.EnterWriteLock();
                try
                {
                    // The records selected here are the set the index file is reconciled against.
                    IEnumerable<Record> indexValueEnumerable = _Table.Select(connection, RecordPredicateWithDescriptionProvider.Create(_Table.ObjectType, _Table.KnownTypes));
                    _IndexEntryDictionary = CreateEntryDictionary(indexValueEnumerable, GetStream(connection));
                }
                finally
                {
                    _ReadWriteLock.ExitWriteLock();
                }
            }

            return _IndexEntryDictionary;
        }

        /// <summary>
        /// Empties the dictionary, truncates the file to zero length and flushes at once.
        /// </summary>
        public void Clear(IClientDataStoreConnection connection)
        {
            IDictionary<string, TableIndexEntry> indexEntryDictionary = GetEntryDictionary(connection);

            _ReadWriteLock.EnterWriteLock();
            try
            {
                indexEntryDictionary.Clear();
                var stream = GetStream(connection);
                stream.SetLength(0);
                stream.Flush();
            }
            finally
            {
                _ReadWriteLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Registers a connection the first time it is seen, counting it and subscribing to its
        /// Closed event, then opens the index file if no stream is open. OpenOrCreate makes an
        /// empty file when none exists, and FileShare.None keeps the file exclusive to this stream
        /// while it is open.
        /// </summary>
        private Stream GetStream(IClientDataStoreConnection connection)
        {
            if (!_Connections.Contains(connection))
            {
                Interlocked.Increment(ref _ConnectionCount);
                _Connections.Add(connection);
                connection.Closed += OnConnectionClosed;
            }

            if (_Stream == null)
            {
                _Stream = new FileStream(_IndexFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            return _Stream;
        }

        /// <summary>
        /// Unsubscribes the closing connection; when it was registered and was the last one, the
        /// shared stream is closed, which may compact or delete the index file.
        /// </summary>
        private void OnConnectionClosed(Object sender, EventArgs e)
        {
            IClientDataStoreConnection connection = (IClientDataStoreConnection)sender;
            connection.Closed -= OnConnectionClosed;
            if (_Connections.Remove(connection) && Interlocked.Decrement(ref _ConnectionCount) == 0)
            {
                CloseStream();
            }
        }

        /// <summary>
        /// Closes the shared stream under the write lock. If entries were removed and some remain,
        /// the file is compacted first; if compaction fails, the error is reported and the index is
        /// emptied. After the stream is disposed, an empty index deletes the file and sets the
        /// dictionary to null, so the next use rebuilds it from the table.
        /// </summary>
        private void CloseStream()
        {
            _ReadWriteLock.EnterWriteLock();
            try
            {
                Stream stream = _Stream;
                // The field is cleared before disposing so that the next GetStream opens a fresh
                // stream.
                _Stream = null;
                using (stream)
                {
                    if (_EntriesRemoved)
                    {
                        if (_IndexEntryDictionary.Count > 0)
                        {
                            try
                            {
                                ShrinkEntries(_IndexEntryDictionary, ref _NextEntryOffset, stream);
                            }
                            catch (Exception ex)
                            {
                                ExceptionHandler.Handle(new InvalidOperationException("Could not shrink index", ex));
                                // Emptying the dictionary leads to the file delete below, so a
                                // failed compaction ends with the index rebuilt on next use.
                                _IndexEntryDictionary.Clear();
                                Interlocked.Exchange(ref _NextEntryOffset, TableIndexEntry.FIRST_ENTRY_OFFSET);
                            }
                        }
                        _EntriesRemoved = false;
                    }
                }
                // Runs after the using block has disposed the stream, which held the file with
                // FileShare.None.
                if (_IndexEntryDictionary.Count == 0)
                {
                    File.Delete(_IndexFile);
                    Interlocked.Exchange(ref _NextEntryOffset, TableIndexEntry.FIRST_ENTRY_OFFSET);
                    _IndexEntryDictionary = null;
                }
            }
            finally
            {
                _ReadWriteLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Reconciles the index file with the table's records. Entries already in the file keep
        /// their offsets and stored values and are not compared with the records. Records without
        /// an entry get one appended, and file entries without a matching record are zeroed and
        /// marked for compaction. One Flush follows all the writes, and each record is disposed
        /// once its name and values have been used.
        /// </summary>
        private IDictionary<string, TableIndexEntry> CreateEntryDictionary(IEnumerable<Record> records, Stream stream)
        {
            IDictionary<string, TableIndexEntry> existingEntries;

            // Get offsets for existing index entries
            if (!TryReadEntries(stream, out existingEntries))
            {
                // An empty or unreadable file gives no entries, and new entries then start at
                // FIRST_ENTRY_OFFSET.
                existingEntries = new Dictionary<string, TableIndexEntry>(_KeyComparer);
                Interlocked.Exchange(ref _NextEntryOffset, TableIndexEntry.FIRST_ENTRY_OFFSET);
            }

            // Add non-existant entries
            HashSet<string> keysToRemove = new HashSet<string>(existingEntries.Keys, _KeyComparer);
            // keysToRemove starts as every key in the file, and each record found removes its own
            // key, so the keys left at the end have no record. With file keys A and B and records
            // B and C, C is appended and A is zeroed.
            foreach (Record record in records)
            {
                using (record)
                {
                    string key = record.Name;
                    if (!keysToRemove.Remove(key))
                    {
                        // New entries take their values from the record's object and are written
                        // without a flush.
                        TableIndexEntry entry = EntryCreate(record, stream, new IndexedValues(_IndexedProperties, ((IRecord)record).Value), false);
                        existingEntries.Add(key, entry);
                    }
                }
            }

            TableIndexEntry entryToRemove;
            foreach (string key in keysToRemove)
            {
                if (existingEntries.TryRemove(key, out entryToRemove))
                {
                    EntryClear(ref entryToRemove, stream, false);
                    _EntriesRemoved = true;
                }
            }

            stream.Flush();

            return existingEntries;
        }

        private bool TryReadEntries_Norm(Stream stream, out IDictionary<string, TableIndexEntry> result)
        {
            result = null;
            _NextEntryOffset = -1;
            if (stream.Length > 0)
            {
                byte[] buffer = BufferPool.Default.Allocate();
                try
                {
                    // Read and validate entry types hash code
                    if (stream.Seek(0, SeekOrigin.Begin) != 0)
                    {
                        throw new InvalidOperationException("Unable to seek to position");
                    }
                    if (BinaryTypeFormatter<Int32>.Default.Read(stream) != _TypesHashCode)
                    {
                        throw new InvalidOperationException("Index hash code is incorrect");
                    }

                    result = new Dictionary<string, TableIndexEntry>(_KeyComparer);

                    // Skip reserved space
                    if (stream.Seek(TableIndexEntry.FIRST_ENTRY_OFFSET, SeekOrigin.Begin) != TableIndexEntry.FIRST_ENTRY_OFFSET)
                    {
                        throw new InvalidOperationException("Unable to seek to position");
                    }
                    _NextEntryOffset = TableIndexEntry.FIRST_ENTRY_OFFSET;

                    while (stream.Position < stream.Length)
                    {
                        // Ensure positioned at the start of an entry
                        if (stream.ReadByte() != TableIndexEntry.START_OF_ENTRY_BYTE)
                        {
                            throw new InvalidOperationException("Invalid entry");
                        }

                        // Read key
                        Int32 keySize = BinaryTypeFormatter<Int32>.Default.Read(stream);
                        if (stream.Read(buffer, 0, keySize) != keySize)
                        {
                            throw new InvalidOperationException("Invalid entry key");
                        }
                        string key = digiTICKETEncoding.Default.GetString(buffer, 0, keySize);

                        // Skip data
                        TableIndexEntry entry = new TableIndexEntry()
                        {
                            Offset = _NextEntryOffset,
                            KeySize = keySize,
                            ValueSize = BinaryTypeFormatter<Int32>.Default.Read(stream)
                        };
                        result.Add(key, entry);
                        _NextEntryOffset += entry.Size;
                        if (stream.Seek(entry.ValueSize, SeekOrigin.Current) != _NextEntryOffset)
                        {
                            throw new InvalidOperationException("Unable to seek to position");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // error reading index
                    ExceptionHandler.Handle(ex);
                    stream.SetLength(0);
                    _NextEntryOffset = -1;
                    result = null;
                }
                finally
                {
                    BufferPool.Default.Release(buffer);
                }
            }

            return result != null;
        }

        /// <summary>
        /// Loads entry offsets from the file without reading or decrypting values. The first buffer
        /// must hold the 4-byte types hash code, and it must match _TypesHashCode. Entries are then
        /// parsed from FIRST_ENTRY_OFFSET, each Offset being the running _NextEntryOffset, which
        /// ends just past the last entry. A bad hash, a missing delimiter or a truncated entry is
        /// reported, the file is truncated to zero and false is returned so the caller rebuilds; an
        /// empty file also returns false.
        /// </summary>
        private bool TryReadEntries(Stream stream, out IDictionary<string, TableIndexEntry> result)
        {
            result = null;
            _NextEntryOffset = -1;
            if (stream.Length > 0)
            {
                byte[] buffer = BufferPool.Default.Allocate();
                try
                {
                    // Read and validate entry types hash code
                    if (stream.Seek(0, SeekOrigin.Begin) != 0)
                    {
                        throw new InvalidOperationException("Unable to seek to position");
                    }
                    Int32 bufferSize = stream.Read(buffer, 0, buffer.Length);
                    if (bufferSize < TableIndexEntry.TYPES_HASH_CODE_SIZE) throw new InvalidOperationException("Cannot read index header");
                    Int32 entryRead;
                    if (BinaryTypeFormatter<Int32>.Default.Read(buffer, 0, bufferSize, out entryRead) != _TypesHashCode)
                    {
                        throw new InvalidOperationException("Index hash code is incorrect");
                    }

                    result = new Dictionary<string, TableIndexEntry>(_KeyComparer);

                    // Set reserved space
                    _NextEntryOffset = TableIndexEntry.FIRST_ENTRY_OFFSET;

                    // Parsing starts inside the first buffer at the header's end. A file shorter
                    // than the header makes the first check below refill from offset 30, read
                    // nothing and finish with an empty dictionary.
                    Int32 index = TableIndexEntry.FIRST_ENTRY_OFFSET;
                    while (true)
                    {
                        // Fewer than 5 bytes left (delimiter plus key size) means the entry header
                        // may cross the buffer end, so the buffer is refilled from the entry's
                        // start; e.g. a 4096-byte buffer at index 4093 has 3 bytes left. A
                        // negative remainder, left after skipping a value that ran past the
                        // buffer, is handled the same way, and zero bytes read marks the end of
                        // the file.
                        if ((bufferSize - index) < (TableIndexEntry.START_OF_ENTRY_DELIMITER_SIZE + TableIndexEntry.INDEX_ENTRY_KEY_SIZE_SIZE))
                        {
                            // Move to next buffer
                            index = 0;
                            bufferSize = FillBuffer(stream, _NextEntryOffset, buffer);
                            if (bufferSize == 0) break; // EOF
                        }

                        // Ensure positioned at the start of an entry
                        if (buffer[index++] != TableIndexEntry.START_OF_ENTRY_BYTE)
                        {
                            throw new InvalidOperationException("Invalid entry");
                        }

                        // Read key
                        Int32 keySize = BinaryTypeFormatter<Int32>.Default.Read(buffer, index, bufferSize - index, out entryRead);
                        index += entryRead;
                        // If the key and the value-size field do not fit, the buffer is refilled
                        // from the key's first byte, which is the entry start plus 5; a buffer
                        // that is still too short means the entry is truncated.
                        if ((bufferSize - index) < (keySize + TableIndexEntry.INDEX_ENTRY_VALUE_SIZE_SIZE))
                        {
                            // Move to next buffer
                            index = 0;
                            bufferSize = FillBuffer(stream, _NextEntryOffset + TableIndexEntry.START_OF_ENTRY_DELIMITER_SIZE + TableIndexEntry.INDEX_ENTRY_KEY_SIZE_SIZE, buffer);
                            if (bufferSize < (keySize + TableIndexEntry.INDEX_ENTRY_VALUE_SIZE_SIZE)) throw new InvalidOperationException("Invalid entry");
                        }
                        string key = digiTICKETEncoding.Default.GetString(buffer, index, keySize);
                        index += keySize;

                        // Set data offset
                        Int32 valueSize = BinaryTypeFormatter<Int32>.Default.Read(buffer, index, bufferSize - index, out entryRead);
                        index += entryRead;
                        TableIndexEntry entry = new TableIndexEntry()
                        {
                            Offset = _NextEntryOffset,
                            KeySize = keySize,
                            ValueSize = valueSize
                        };
                        result.Add(key, entry);
                        _NextEntryOffset += entry.Size;
                        // The value bytes are skipped, not read. The index may pass bufferSize,
                        // which the next pass's check turns into a refill from _NextEntryOffset.
                        index += valueSize;
                    }
                }
                catch (Exception ex)
                {
                    // error reading index
                    ExceptionHandler.Handle(ex);
                    stream.SetLength(0);
                    _NextEntryOffset = -1;
                    result = null;
                }
                finally
                {
                    BufferPool.Default.Release(buffer);
                }
            }

            return result != null;
        }

        /// <summary>
        /// Wraps the object in IndexedValues over the indexed properties and adds it through the
        /// dictionary-valued Add.
        /// </summary>
        public void Add(Record record, IDatabaseObject value)
        {
            if (record == null) throw new ArgumentNullException("record");
            if (value == null) throw new ArgumentNullException("value");

            Add(record, new IndexedValues(_IndexedProperties, value));
        }

        /// <summary>
        /// Reads at most one buffer's worth from startPosition and returns the count read, which
        /// may be smaller than the buffer near the end; it returns 0 when startPosition is at or
        /// past the end of the file.
        /// </summary>
        private static Int32 FillBuffer(Stream stream, Int64 startPosition, Byte[] buffer)
        {
            Int32 bufferSize;
            if (stream.Length > startPosition)
            {
                if (stream.Seek(startPosition, SeekOrigin.Begin) != startPosition)
                {
                    throw new InvalidOperationException("Unable to seek to position");
                }
                bufferSize = stream.Read(buffer, 0, buffer.Length);
            }
            else
            {
                bufferSize = 0;
            }

            return bufferSize;
        }

        /// <summary>
        /// Compacts the file by moving entries down to close the zeroed gaps left by removals.
        /// Entries are visited in ascending offset order from FIRST_ENTRY_OFFSET, and one that
        /// starts before the expected offset overlaps its predecessor and aborts. Moved entries
        /// have their Offset updated in place, so the dictionary matches the file. E.g. entries at
        /// 30 (51 bytes) and 132 (40 bytes) with 81-131 cleared: the second moves to 81, the file
        /// is cut to 121, and 121 becomes the next entry offset.
        /// </summary>
        private static void ShrinkEntries(IEnumerable<KeyValuePair<String, TableIndexEntry>> indexEntries, ref Int64 nextEntryOffset, Stream stream)
        {
            Int64 nextExpectedOffset = TableIndexEntry.FIRST_ENTRY_OFFSET;
            Byte[] buffer = BufferPool.Default.Allocate();
            try
            {
                foreach (KeyValuePair<String, TableIndexEntry> entryPair in indexEntries.OrderBy(x => x.Value.Offset))
                {
                    String key = entryPair.Key;
                    TableIndexEntry entry = entryPair.Value;
                    Int32 size = entry.Size;
                    if (entry.Offset < nextExpectedOffset)
                    {
                        throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Entry offset for '{0}' is out of sync", key));
                    }
                    if (entry.Offset != nextExpectedOffset)
                    {
                        Int64 shift = entry.Offset - nextExpectedOffset;

                        // Move entry down to the expected offset
                        if (stream.Seek(entry.Offset, SeekOrigin.Begin) != entry.Offset)
                        {
                            throw new InvalidOperationException("Unable to seek to entry offset");
                        }
                        // Each entry is copied whole through the buffer, so it must fit in one
                        // pooled buffer; since moves go downward in offset order, an entry not yet
                        // visited is never overwritten.
                        if (stream.Read(buffer, 0, size) != size)
                        {
                            throw new InvalidOperationException("Unable to read entry");
                        }
                        entry.Offset -= shift;
                        Debug.Assert(entry.Offset == nextExpectedOffset);
                        if (stream.Seek(entry.Offset, SeekOrigin.Begin) != entry.Offset)
                        {
                            throw new InvalidOperationException("Unable to seek to entry offset");
                        }
                        stream.Write(buffer, 0, size);
                    }

                    nextExpectedOffset += size;
                }

                // Set the length of the index file, may be the same as the current length
                if (nextExpectedOffset != stream.Length)
                {
                    stream.SetLength(nextExpectedOffset);
                }

                Interlocked.Exchange(ref nextEntryOffset, nextExpectedOffset);
            }
            finally
            {
                BufferPool.Default.Release(buffer);
            }
        }

        /// <summary>
        /// Properties that carry LocalIndexAttribute, taken from the attribute cache; a null type
        /// gives none, which leaves the table without an index.
        /// </summary>
        private static PropertyInfo[] GetIndexedProperties(Type objectType)
        {
            return objectType != null ? PropertyCustomAttributeCache.Default.GetPropertiesWithAttributes<LocalIndexAttribute>(objectType).Keys.ToArray() : new PropertyInfo[0];
        }

        /// <summary>
        /// Combines the upper-cased type names, without namespaces, in order: each step multiplies
        /// by 397 and XORs in the next name's hash. Order matters and letter case does not; no
        /// types gives 0, and a single type gives that name's hash.
        /// </summary>
        private static Int32 GetTypesHashCode(IEnumerable<Type> types)
        {
            Int32 result = 0;
            foreach (var type in types)
            {
                result = (result * 397) ^ (type.Name.ToUpperInvariant().GetHashCode());
            }

            return result;
        }

        /// <summary>
        /// Decrypts the stored bytes with the connection's decryptor into a pooled buffer,
        /// deserializes them using the indexed property types, and pairs the resulting values with
        /// the indexed properties.
        /// </summary>
        private static IReadOnlyDictionary<string, object> Decrypt(IClientDataStoreConnection connection, PropertyInfo[] indexedProperties, Type[] indexedPropertyTypes, Byte[] encryptedIndexedValues, Int32 offset, Int32 count)
        {
            Object[] values;
            Byte[] buffer = BufferPool.Default.Allocate();
            try
            {
                Int32 bufferSize;
                using (ICryptoTransform tranform = connection.CreateDecryptor())
                {
                    bufferSize = tranform.Transform(encryptedIndexedValues, offset, count, buffer, 0, buffer.Length);
                }
                Int32 used;
                values = digiBinaryFormatter.Deserialize(buffer, 0, bufferSize, indexedPropertyTypes, out used);
            }
            finally
            {
                BufferPool.Default.Release(buffer);
            }

            return new IndexedValues(indexedProperties, values);
        }

        /// <summary>
        /// Serializes the values in the order the enumerable yields them, which has to line up with
        /// indexedPropertyTypes. It then encrypts them into the caller's buffer and returns the
        /// encrypted length, which becomes the entry's ValueSize.
        /// </summary>
        private static Int32 Encrypt(IClientDataStoreConnection connection, Type[] indexedPropertyTypes, IEnumerable<KeyValuePair<string, object>> indexedValues, Byte[] buffer, Int32 offset, Int32 count)
        {
            Int32 result;
            Byte[] bufferValue = BufferPool.Default.Allocate();
            try
            {
                Object[] valueArray = indexedValues.Select(x => x.Value).ToArray();
                Int32 size = digiBinaryFormatter.Serialize(bufferValue, 0, bufferValue.Length, indexedPropertyTypes, valueArray);

                using (ICryptoTransform tranform = connection.CreateEncryptor())
                {
                    result = tranform.Transform(bufferValue, 0, size, buffer, offset, count);
                }
            }
            finally
            {
                BufferPool.Default.Release(bufferValue);
            }

            return result;
        }
    }
}
