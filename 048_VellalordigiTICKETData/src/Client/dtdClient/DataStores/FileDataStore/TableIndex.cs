/*
 * Keeps a per-table index file that maps each record's primary key string to an encrypted blob of
 * that record's indexed property values, so those values can be read without loading the record.
 * The in-memory dictionary of key to entry offset is built lazily from the file and then
 * reconciled with the table's records, adding missing ones and dropping stale ones. New entries
 * are appended after the last one, and deletions zero their bytes in place; the gaps are closed
 * only when the file is closed. The file is opened exclusively on demand and closed by a timer 10
 * seconds after the last access. The public methods do their stream work under one lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Vellalor.digiTICKET.Data.Client.dtdClient.Connections;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Cryptography;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore
{
    internal class TableIndex : Disposable
    {
        /// <summary>
        /// Matched case-insensitively against the indexed property names; when it matches, the
        /// header tracks the newest value of this property.
        /// </summary>
        private const string MODIFIED_DATE = "ModifiedDate";

        /// <summary>
        /// Header layout: a hash of the indexed property type names at offset 0, the newest
        /// ModifiedDate at offset 4, and zero-filled reserved bytes from 13 up to 30;
        /// RESERVED_OFFSET plus RESERVED_SIZE equals HEADER_SIZE.
        /// </summary>
        private const int HEADER_SIZE = 30;
        private const int TYPES_HASH_CODE_OFFSET = 0;
        private const int LAST_MODIFIED_OFFSET = 4;
        private const int RESERVED_OFFSET = 13;
        private const int RESERVED_SIZE = 17;

        private const int FIRST_ENTRY_OFFSET = HEADER_SIZE;

        /// <summary>
        /// Marks the first byte of every live entry. Deleted entries are zeroed, so the reader
        /// skips them while it scans for this byte.
        /// </summary>
        private const byte START_OF_ENTRY_BYTE = (byte)187;
        /// <summary>
        /// Width of the length prefix that comes before the key bytes and before the encrypted
        /// bytes; GetSize and ReadEncryptedValues both count on it.
        /// </summary>
        private const int VALUE_SIZE_LENGTH = 4;

        private const string INDEX_FILE_EXTENSION = ".DTI";

        /// <summary>
        /// How long the file stays open after the last GetStream call before the timer closes it.
        /// </summary>
        private static readonly TimeSpan _DefaultOpenDuration = TimeSpan.FromSeconds(10.00);

        private readonly ITable _Table;
        private SafeTimer _CloseTimer;

        /// <summary>
        /// Keyed by the primary key string. It is null until first use, and becomes null again when
        /// Close finds no entries, which forces a rebuild from the file and the table.
        /// </summary>
        private IDictionary<string, TableIndexEntry> _IndexEntryDictionary;

        /// <summary>
        /// Set by RemoveImpl so that Close knows there are zeroed gaps to shrink out of the file.
        /// </summary>
        private bool _ItemsRemoved;
        private PropertyInfo[] _IndexedProperties;
        private Type[] _IndexedPropertyTypes;

        /// <summary>
        /// Newest ModifiedDate among added entries, or MinValue. It is mirrored in the file header.
        /// </summary>
        private DateTime _LastModified;

        private Stream _IndexFileStream;

        private readonly string _Path;

        private PropertyInfo[] IndexedProperties
        {
            get
            {
                if (_IndexedProperties == null)
                {
                    lock (_SyncRoot)
                    {
                        if (_IndexedProperties == null) // needed since there is no lock above in the calling method
                        {
                            _IndexedProperties = _Table.ObjectType != null
                                ? LocalIndexAttributeHelper.GetIndexedProperties(_Table.ObjectType)
                                : new PropertyInfo[0];
                        }
                    }
                }

                return _IndexedProperties;
            }
        }

        /// <summary>
        /// Built without a lock; concurrent first calls derive the same types from the cached
        /// IndexedProperties, so either result is equivalent.
        /// </summary>
        private Type[] IndexedPropertyTypes
        {
            get
            {
                if (_IndexedPropertyTypes == null)
                {
                    _IndexedPropertyTypes = IndexedProperties.Select(x => x.PropertyType).ToArray();
                }

                return _IndexedPropertyTypes;
            }
        }

        public bool HasIndexedValues
        {
            get { return IndexedProperties.Length > 0; }
        }

        public bool ModifiedDateIndexed { get; private set; }

        /// <summary>
        /// Returns the field without loading the index, so it reads DateTime.MinValue until the
        /// index has been built. It throws when the table has no indexed properties.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                EnsureHasIndexedValues();
                return _LastModified;
            }
        }

        /// <summary>
        /// Double-checked lazy build. The build runs under the lock: it opens the stream, reads the
        /// file and reconciles it with the table, which can read records through the connection.
        /// </summary>
        private IDictionary<string, TableIndexEntry> GetIndexEntryDictionaryYo(IdtdConnection connection)
        {
            if (_IndexEntryDictionary == null)
            {
                EnsureHasIndexedValues();

                lock (_SyncRoot)
                {
                    if (_IndexEntryDictionary == null)
                    {
                        _IndexEntryDictionary = GetIndexEntryDictionary(GetStream(), connection);
                    }
                }
            }

            return _IndexEntryDictionary;
        }

        private bool IsOpen
        {
            get { return _IndexFileStream != null; }
        }

        private int TypesHashCode
        {
            get { return GetTypesHashCode(IndexedPropertyTypes); }
        }

        private readonly Object _SyncRoot = new object();

        public TableIndex(ITable table, DirectoryInfo tableRoot)
        {
            _Table = table;
            // For a root directory named Orders the index file is Orders.DTI inside that
            // directory.
            _Path = Path.Combine(tableRoot.FullName, tableRoot.Name + INDEX_FILE_EXTENSION);

            if (HasIndexedValues)
            {
                // Evaluating HasIndexedValues here loads and caches IndexedProperties.
                ModifiedDateIndexed = IndexedProperties.Any(x => String.Equals(x.Name, MODIFIED_DATE, StringComparison.CurrentCultureIgnoreCase));
            }
        }

        public void Add(IRecord key, IdtdConnection connection, IReadOnlyDictionary<string, object> value)
        {
            EnsureHasIndexedValues();

            // Checked before taking the lock; keys compare case-insensitively, so "ab" and "AB"
            // count as duplicates.
            if (ContainsKey(key, connection))
            {
                throw new InvalidOperationException(string.Format("Index already contains \"{0}\"", key.PrimaryKeyValue));
            }

            lock (_SyncRoot)
            {
                AddImpl(GetStream(), GetIndexEntryDictionaryYo(connection), key, connection, value, ref _LastModified);
            }
        }

        public bool Remove(IRecord key, IdtdConnection connection)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            EnsureHasIndexedValues();

            bool removed;

            lock (_SyncRoot)
            {
                // Returns false when the key has no entry.
                removed = RemoveImpl(GetStream(), GetIndexEntryDictionaryYo(connection), key, ref _LastModified);
            }

            return removed;
        }

        public bool ContainsKey(IRecord key, IdtdConnection connection)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            EnsureHasIndexedValues();

            // The key is PrimaryKeyValue.ToString() under the dictionary's case-insensitive
            // current-culture comparer.
            return GetIndexEntryDictionaryYo(connection).ContainsKey(key.PrimaryKeyValue.ToString());
        }

        public IReadOnlyDictionary<string, object> GetOrAdd(IRecord key, IdtdConnection connection, Func<IRecord, IdtdConnection, IReadOnlyDictionary<string, object>> createValueDelegate)
        {
            IReadOnlyDictionary<string, object> value;

            TableIndexEntry entry;

            // The value is looked up, and on a miss created, under the lock so that creating it
            // and appending it happen as one step for other index users.
            lock (_SyncRoot)
            {
                if (TryGetValue(key, connection, out entry))
                {
                    value = ReadIndexedValues(GetStream(), connection, entry);
                }
                else
                {
                    // Called only on a miss, while the lock is still held.
                    value = createValueDelegate(key, connection);

                    AddImpl(GetStream(), GetIndexEntryDictionaryYo(connection), key, connection, value, ref _LastModified);
                }
            }

            return value;
        }

        public IReadOnlyDictionary<string, object> GetOrAdd(IRecord key, IdtdConnection connection, IReadOnlyDictionary<string, object> value)
        {
            // The captured value is returned for whatever key is passed.
            return GetOrAdd(key, connection, (x, c) => value);
        }

        public bool TryRemove(IRecord key, IdtdConnection connection, out IReadOnlyDictionary<string, object> result)
        {
            // The result is always null; only the removal outcome is reported.
            result = null;
            return Remove(key, connection);
        }

        public bool TryGetValue(IRecord key, IdtdConnection connection, out IReadOnlyDictionary<string, object> result)
        {
            EnsureHasIndexedValues();

            var successful = true;

            TableIndexEntry entry;

            // The lookup runs outside the lock, while the read is inside it because the stream
            // position is shared.
            if (TryGetValue(key, connection, out entry))
            {
                lock (_SyncRoot)
                {
                    result = ReadIndexedValues(GetStream(), connection, entry);
                }
            }
            else
            {
                result = null;
                successful = false;
            }

            return successful;
        }

        public void Add(IRecord key, IdtdConnection connection, IDatabaseObject value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The indexed property values are pulled from the object before delegating to the
            // dictionary overload.
            Add(key, connection, GetIndexedValues(value));
        }

        // Type Members

        private bool TryGetValue(IRecord record, IdtdConnection connection, out TableIndexEntry result)
        {
            return GetIndexEntryDictionaryYo(connection).TryGetValue(record.PrimaryKeyValue.ToString(), out result);
        }

        /// <summary>
        /// Reads the whole record through the connection just to extract its indexed values; the
        /// reconciliation uses this when a table record has no entry.
        /// </summary>
        private void AddImpl(Stream stream, IDictionary<string, TableIndexEntry> indexEntries, IRecord record, IdtdConnection connection, ref DateTime lastModified)
        {
            IReadOnlyDictionary<string, object> value = ReadIndexedValues(record, connection);

            AddImpl(stream, indexEntries, record, connection, value, ref lastModified);
        }

        private void AddImpl(Stream stream, IDictionary<string, TableIndexEntry> indexEntries, IRecord record, IdtdConnection connection, IReadOnlyDictionary<string, object> value, ref DateTime lastModified)
        {
            string key = record.PrimaryKeyValue.ToString();

            // Appended right after the last entry in dictionary order. The first entry goes at 30;
            // after an entry at 30 of size 59, the next one goes at 89.
            var entry = new TableIndexEntry(key, GetNextEntryOffset(indexEntries));

            // Writing the first entry rewrites the whole header, resetting the hash and the date.
            // This also rebuilds a file that was truncated after a failed read.
            if (entry.Offset == FIRST_ENTRY_OFFSET)
            {
                lastModified = DateTime.MinValue;

                WriteFileHeader(stream, TypesHashCode, lastModified);
            }

            // Write records the encrypted length, so GetSize is only correct after this call; that
            // must happen before the entry joins the dictionary and feeds GetNextEntryOffset.
            entry.Write(stream, key, Encrypt(value, connection));

            if (ModifiedDateIndexed)
            {
                // The value must hold a DateTime under this key, or the cast throws. The date only
                // moves forward here.
                var modifiedDate = (DateTime)value[MODIFIED_DATE];

                if (modifiedDate > lastModified)
                {
                    lastModified = modifiedDate;

                    WriteFileHeader(stream, lastModified);
                }
            }

            // The entry joins the dictionary only after its bytes are written; Add throws on an
            // existing key.
            indexEntries.Add(key, entry);

            stream.Flush();
        }

        private bool RemoveImpl(Stream stream, IDictionary<string, TableIndexEntry> indexEntries, IRecord record, ref DateTime lastModified)
        {
            var removed = false;

            TableIndexEntry entry;

            string key = record.PrimaryKeyValue.ToString();

            // The entry is fetched before removal because its offset and size are needed to zero
            // its bytes.
            if (indexEntries.TryGetValue(key, out entry) && indexEntries.Remove(key))
            {
                removed = true;
                _ItemsRemoved = true;

                // The bytes are zeroed, not cut out; the file keeps its length until Close shrinks
                // it.
                entry.Delete(stream);

                // The date resets only when no entries remain. Otherwise it keeps the old maximum,
                // even if the removed record held it.
                if (indexEntries.Count == 0)
                {
                    lastModified = DateTime.MinValue;

                    WriteFileHeader(stream, lastModified);
                }
            }

            stream.Flush();

            return removed;
        }

        /// <summary>
        /// Loads the saved entries, then syncs them with the table. Example: the file holds A and B
        /// and the table holds A and C, so C is read and appended and B is zeroed.
        /// </summary>
        private IDictionary<string, TableIndexEntry> GetIndexEntryDictionary(Stream stream, IdtdConnection connection)
        {
            _LastModified = DateTime.MinValue;

            IDictionary<string, TableIndexEntry> dictionary;

            // A failed read has already truncated the file to zero, so a fresh dictionary starts
            // and the first AddImpl rewrites the header.
            if (!TryReadIndexEntries(stream, IndexedPropertyTypes, out _LastModified, out dictionary))
            {
                dictionary = new OrderPreservingDictionary<string, TableIndexEntry>(StringComparer.CurrentCultureIgnoreCase);
                _LastModified = DateTime.MinValue;
            }

            // Keys are snapshotted before the adds, so newly appended entries are never candidates
            // for removal.
            var oldKeys = dictionary.Keys.ToList();
            var newKeys = new List<string>();

            foreach (IRecord record in _Table)
            {
                var key = record.PrimaryKeyValue.ToString();

                newKeys.Add(key);

                TableIndexEntry existing;

                if (!dictionary.TryGetValue(key, out existing))
                {
                    AddImpl(stream, dictionary, record, connection, ref _LastModified);
                }
            }

            // Uses the same case-insensitive comparer as the dictionary, so a key that differs
            // only in case is kept.
            foreach (var key in oldKeys.Except(newKeys, StringComparer.CurrentCultureIgnoreCase))
            {
                // The record only supplies its primary key to RemoveImpl.
                RemoveImpl(stream, dictionary, _Table.GetOrCreateRecord(key), ref _LastModified);
            }

            return dictionary;
        }

        /// <summary>
        /// FileShare.None blocks any other handle while the file is open. Each call restarts the
        /// timer, so the file stays open while it is in use.
        /// </summary>
        private Stream GetStream()
        {
            if (!IsOpen)
            {
                _IndexFileStream = File.Open(_Path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                DebugX.WriteLine(_Path + ".Open");
            }

            if (_CloseTimer == null)
            {
                // A single-shot timer, since its period is Infinite.
                _CloseTimer = new SafeTimer(OnCloseTimerAlert, null, _DefaultOpenDuration, SafeTimer.Infinite);
            }
            else
            {
                _CloseTimer.StartSingle(_DefaultOpenDuration);
            }

            return _IndexFileStream;
        }

        private void OnCloseTimerAlert(object state)
        {
            // The timer disposes itself while holding the lock. GetStream then creates a new timer
            // the next time the file is opened.
            lock (_SyncRoot)
            {
                if (_CloseTimer != null)
                {
                    _CloseTimer.Dispose();
                    _CloseTimer = null;
                }

                // Closing can shrink or delete the file and null the dictionary; the next
                // GetStream reopens the file and the next lookup rebuilds the index.
                if (IsOpen)
                {
                    Close(_IndexFileStream);

                    _IndexFileStream = null;
                }
            }
        }

        public IReadOnlyDictionary<string, object> GetIndexedValues(IDatabaseObject value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            EnsureHasIndexedValues();

            return new IndexedValues(IndexedProperties, LocalIndexAttributeHelper.GetIndexedValues(value));
        }

        private void EnsureHasIndexedValues()
        {
            if (!HasIndexedValues)
            {
                throw new InvalidOperationException("Table does not have indexed values");
            }
        }

        /// <summary>
        /// Values are taken in enumeration order and paired by position with IndexedPropertyTypes,
        /// so that order must match IndexedProperties. The encryption uses the connection's user
        /// name and password, so reading an entry needs the same credentials that wrote it.
        /// </summary>
        private byte[] Encrypt(IEnumerable<KeyValuePair<string, object>> values, IdtdConnection connection)
        {
            var index = 0;
            var valuesArray = new object[values.Count()];

            foreach (KeyValuePair<string, object> kvp in values)
            {
                valuesArray[index++] = kvp.Value;
            }

            byte[] bytes;

            using (var ms = new MemoryStream())
            {
                digiBinaryFormatter.Serialize(ms, IndexedPropertyTypes, valuesArray);

                bytes = ms.ToArray();
            }

            return AesHelper.Encrypt(connection.UserName, connection.Password, bytes);
        }

        /// <summary>
        /// Reverses Encrypt: decrypts with the connection's credentials, deserializes by the
        /// indexed types and pairs the values back with IndexedProperties.
        /// </summary>
        private IReadOnlyDictionary<string, object> Decrypt(byte[] encryptedBytes, IdtdConnection connection)
        {
            byte[] decryptedBytes = AesHelper.Decrypt(connection.UserName, connection.Password, encryptedBytes);

            object[] valuesArray;

            using (var ms = new MemoryStream(decryptedBytes))
            {
                valuesArray = digiBinaryFormatter.Deserialize(ms, IndexedPropertyTypes);
            }

            return new IndexedValues(IndexedProperties, valuesArray);
        }

        private IReadOnlyDictionary<string, object> ReadIndexedValues(Stream stream, IdtdConnection connection, TableIndexEntry entry)
        {
            byte[] encryptedValues = entry.ReadEncryptedValues(stream);

            return Decrypt(encryptedValues, connection);
        }

        private IReadOnlyDictionary<string, object> ReadIndexedValues(IRecord record, IdtdConnection connection)
        {
            IDatabaseObject value = record.Read(connection);

            return GetIndexedValues(value);
        }

        private void Close(Stream stream)
        {
            DebugX.WriteLine(_Path + ".Close");

            // The stream is disposed once shrinking ends, which releases the exclusive handle
            // before the File.Delete below.
            using (stream)
            {
                if (_ItemsRemoved)
                {
                    if (_IndexEntryDictionary.Count > 0)
                    {
                        try
                        {
                            ShrinkIndexEntries(stream, _IndexEntryDictionary);
                        }
                        catch (Exception e) // swallow errors while shrinking index
                        {
                            ExceptionHandler.Handle(new InvalidOperationException("Could not shrink index", e));

                            // Clearing leaves the count at zero, so the file is deleted below and
                            // rebuilt from the table on the next access.
                            _IndexEntryDictionary.Clear();
                        }
                    }

                    _ItemsRemoved = false;
                }
            }

            // An empty index leaves no file behind, and the dictionary is dropped so it can be
            // rebuilt.
            if (_IndexEntryDictionary.Count == 0)
            {
                File.Delete(_Path);
                _IndexEntryDictionary = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is stopped before the stream is closed; this path does not take the
                // lock.
                if (_CloseTimer != null)
                {
                    _CloseTimer.Dispose();
                    _CloseTimer = null;
                }

                if (IsOpen)
                {
                    Close(_IndexFileStream);
                }
            }
        }

        public override string ToString()
        {
            return string.Format("[Index] {0}", _Path);
        }

        // Static Methods

        private static long GetNextEntryOffset(IDictionary<string, TableIndexEntry> indexEntries)
        {
            // Last() follows insertion order, so the next offset depends on the dictionary order
            // matching the file order.
            TableIndexEntry entry = indexEntries.Count > 0 ? indexEntries.Last().Value : null;

            return entry != null
                ? entry.Offset + entry.GetSize()
                : FIRST_ENTRY_OFFSET;
        }

        private static void WriteFileHeader(Stream stream, int typesHashCode, DateTime lastModified)
        {
            stream.EnsureCanSeek(0);

            stream.WriteSerialized(typesHashCode);
            stream.WriteSerialized(lastModified);

            // The reserved area is written as zeros.
            stream.Write(new byte[RESERVED_SIZE]);
        }

        /// <summary>
        /// Rewrites only the date and leaves the type hash in place.
        /// </summary>
        private static void WriteFileHeader(Stream stream, DateTime lastModified)
        {
            stream.EnsureCanSeek(LAST_MODIFIED_OFFSET);
            stream.WriteSerialized(lastModified);
        }

        /// <summary>
        /// An empty file returns false without truncation. A hash mismatch, meaning the indexed
        /// property types changed, throws into the catch. Any failure truncates the file to zero
        /// and returns false.
        /// </summary>
        private static bool TryReadIndexEntries(Stream stream, IEnumerable<Type> indexedPropertyTypes, out DateTime lastModified, out IDictionary<string, TableIndexEntry> result)
        {
            result = null;
            lastModified = DateTime.MinValue;

            if (stream.Length > 0)
            {
                try
                {
                    int typesHashCode = GetTypesHashCode(indexedPropertyTypes);
                    int existingTypesHashCode = stream.ReadSerializedAt<int>(TYPES_HASH_CODE_OFFSET);

                    if (typesHashCode != existingTypesHashCode)
                    {
                        throw new InvalidOperationException("Index hash code is incorrect");
                    }

                    lastModified = stream.ReadSerializedAt<DateTime>(LAST_MODIFIED_OFFSET);

                    result = new OrderPreservingDictionary<string, TableIndexEntry>(StringComparer.CurrentCultureIgnoreCase);
                    stream.EnsureCanSeek(FIRST_ENTRY_OFFSET);

                    string key;
                    TableIndexEntry entry;

                    // Entries are added in file order, which the order-preserving dictionary keeps
                    // for appends and shrinking.
                    while (TableIndexEntry.TryRead(stream, out key, out entry))
                    {
                        result.Add(key, entry);
                    }
                }
                catch (Exception e)
                {
                    ExceptionHandler.Handle(e);

                    stream.SetLength(0);
                    result = null;
                }
            }

            return result != null;
        }

        /// <summary>
        /// Compacts the file by moving each entry down to sit right after the previous one, then
        /// truncates. Example: entries of size 20 at 30 and 70 with a gap at 50; the second moves
        /// to 50, and the length is set to 70.
        /// </summary>
        private static void ShrinkIndexEntries(Stream stream, IEnumerable<KeyValuePair<string, TableIndexEntry>> indexEntries)
        {
            long offset = FIRST_ENTRY_OFFSET;

            foreach (KeyValuePair<string, TableIndexEntry> kvp in indexEntries)
            {
                string key = kvp.Key;
                TableIndexEntry entry = kvp.Value;

                int entrySize = entry.GetSize();

                // Dictionary order must be ascending file order; an offset below the running
                // position means overlap, so it throws, and Close handles the error.
                if (entry.Offset < offset)
                {
                    throw new InvalidOperationException(String.Format("Entry offset for \"{0}\" is out of sync", key));
                }

                if (entry.Offset != offset)
                {
                    // This holds the length of the gap before the entry; subtracting it moves the
                    // entry down to the running offset.
                    long newEntryOffset = entry.Offset - offset;
                    byte[] entryBytes = stream.ReadBytesAt(entrySize, entry.Offset);

                    // The old bytes are cleared before the copy is written lower. Overlapping
                    // ranges still end correct because the copy is held in memory.
                    stream.WriteAt(new byte[entrySize], entry.Offset);
                    entry.Offset -= newEntryOffset;

                    stream.WriteAt(entryBytes, entry.Offset);
                }

                offset += entrySize;
            }

            if (offset != stream.Length)
            {
                stream.SetLength(offset);
            }
        }

        /// <summary>
        /// An order-sensitive fold over type names only. For types X and Y the result is
        /// hash(X.Name)*397 XOR hash(Y.Name), and an empty list gives 0. Types with equal names in
        /// different namespaces give the same hash.
        /// </summary>
        private static int GetTypesHashCode(IEnumerable<Type> types)
        {
            if (types == null)
            {
                throw new ArgumentNullException("types");
            }

            int result = 0;

            foreach (Type t in types)
            {
                result = (result * 397) ^ t.Name.GetHashCode();
            }

            return result;
        }

        // Type TableIndexEntry

        internal class TableIndexEntry
        {
            /// <summary>
            /// Position of the entry's start byte; it is public so that shrinking can move it.
            /// </summary>
            public long Offset;

            private int _KeySize;
            /// <summary>
            /// Stays 0 until Write or TryRead sets it, and GetSize counts it as 0 until then.
            /// </summary>
            private int _ValueSize;

            public TableIndexEntry(string key, long offset)
                : this(digiTICKETEncoding.Default.GetBytes(key).Length, offset)
            {
            }

            public TableIndexEntry(int keySize, long offset)
            {
                _KeySize = keySize;
                Offset = offset;
            }

            public int GetSize()
            {
                // Example: a 2-byte key and 48 encrypted bytes take 1 + 6 + 52 = 59 bytes.
                return (sizeof(byte)) // START_OF_ENTRY_BYTE
                    + (VALUE_SIZE_LENGTH + _KeySize) // 4 + (key bytes length)
                    + (VALUE_SIZE_LENGTH + _ValueSize); // 4 + (encrypted bytes length)
            }

            public byte[] ReadEncryptedValues(Stream stream)
            {
                int readByte;

                stream.EnsureCanSeek(Offset);

                if ((readByte = stream.ReadByte()) != START_OF_ENTRY_BYTE)
                {
                    throw new InvalidOperationException("Invalid offset");
                }

                // Skips the start byte, the key length prefix, the key bytes and the value length
                // prefix. An entry at 30 with a 2-byte key reads its values from 41.
                stream.EnsureCanSeek(Offset + sizeof(byte) + VALUE_SIZE_LENGTH + _KeySize + VALUE_SIZE_LENGTH);

                return stream.ReadBytes(_ValueSize);
            }

            public void Delete(Stream stream)
            {
                int readByte;

                stream.EnsureCanSeek(Offset);

                // The start byte is checked before zeroing, so a wrong offset throws instead of
                // wiping other data.
                if ((readByte = stream.ReadByte()) != START_OF_ENTRY_BYTE)
                {
                    throw new InvalidOperationException("Invalid offset");
                }

                stream.EnsureCanSeek(Offset);

                stream.Write(new byte[GetSize()]);
            }

            public void Write(Stream stream, string key, byte[] encryptedValues)
            {
                byte[] keyBytes = digiTICKETEncoding.Default.GetBytes(key);

                // The key size is fixed at construction, because the offsets of later entries
                // depend on it.
                if (keyBytes.Length != _KeySize)
                {
                    throw new InvalidOperationException("Invalid key size");
                }

                stream.EnsureCanSeek(Offset);

                stream.WriteByte(START_OF_ENTRY_BYTE);
                stream.WriteSerialized(keyBytes);
                stream.WriteSerialized(encryptedValues);

                // The encrypted length is recorded only after writing; GetSize relies on it.
                _ValueSize = encryptedValues.Length;
            }

            public static TableIndexEntry AddNew(Stream stream, string key, byte[] encryptedValues)
            {
                stream.EnsureCanSeek(stream.Length);

                var entry = new TableIndexEntry(key, stream.Position);

                entry.Write(stream, key, encryptedValues);

                return entry;
            }

            public static bool TryRead(Stream stream, out string key, out TableIndexEntry result)
            {
                result = null;
                key = null;

                // Skips every byte that is not a start byte, which passes over the zeroed deleted
                // entries. It returns false at the end of the stream.
                while (stream.Position < stream.Length && stream.ReadByte() != START_OF_ENTRY_BYTE)
                { }

                if (stream.Position < stream.Length)
                {
                    // The marker byte was already consumed, so the entry begins one byte back.
                    long offset = stream.Position - sizeof(byte);

                    byte[] keyBytes = stream.ReadSerialized<byte[]>();

                    key = digiTICKETEncoding.Default.GetString(keyBytes);

                    result = new TableIndexEntry(keyBytes.Length, offset)
                    {
                        _ValueSize = stream.ReadSerialized<int>()
                    };

                    // Jumps over the value bytes so the next scan starts after this entry; values
                    // are read only on demand.
                    stream.Seek(result._ValueSize, SeekOrigin.Current);
                }

                return result != null;
            }
        }
    }
}
