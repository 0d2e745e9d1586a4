/*
 * Represents one row of a file-backed table as a single encrypted file, whose name without its
 * extension is the primary key text. Values are loaded lazily: the first access to Value decrypts
 * and deserializes the file with the connection's decryptor, and Exists, IndexedValues and
 * PrimaryKeyValue are likewise computed once and cached. Writing serializes through the
 * connection's encryptor into a temporary file and copies it over the record file. It keeps the
 * owning table's index in step by removing the old entry before the write and adding the new one
 * after it. Disposing drops the connection, after which the data members throw
 * ObjectDisposedException.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores.FileDataStore
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography;
    using Utilities;
    using Utilities.Annotations;
    using Utilities.Xml;
    
    internal sealed class Record
        : IRecord
    {
        public const string RECORD_EXTENSION = ".DTR";

        /// <summary>
        /// Cached until the value is written or the record is deleted; null means it must be
        /// fetched from the table again.
        /// </summary>
        private IReadOnlyDictionary<string, object> _IndexedValues;
        private Table _Table;
        private IDatabaseObject _Value;
        private string _FullName;
        /// <summary>
        /// Tells whether _Exists holds a checked answer; without it, a false _Exists could not be
        /// told apart from one that was never checked.
        /// </summary>
        private bool _ExistsKnown;
        private bool _Exists;
        private object _PrimaryKeyValue;

        /// <summary>
        /// Set by the constructor and cleared by Dispose; a null connection is what marks the
        /// record as disposed.
        /// </summary>
        internal IClientDataStoreConnection Connection
        {
            get;
            private set;
        }

        /// <summary>
        /// Rejects null arguments. Name is the file name without directory or extension, so a full
        /// name of C:\data\42.DTR gives the name 42.
        /// </summary>
        internal Record([NotNull] IClientDataStoreConnection connection, [NotNull] Table table, [NotNull] string fullName)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if(table == null)
            {
                throw new ArgumentNullException("table");
            }
            if(fullName == null)
            {
                throw new ArgumentNullException("fullName");
            }

            this.Connection = connection;
            _Table = table;
            _FullName = fullName;
            this.Name = Path.GetFileNameWithoutExtension(fullName);
        }

        /// <summary>
        /// Presets the existence flag so that Exists never touches the disk, for callers that
        /// already know whether the file is there.
        /// </summary>
        internal Record([NotNull] IClientDataStoreConnection connection, [NotNull] Table table, [NotNull] string fullName, bool exists)
            : this(connection, table, fullName)
        {
            _Exists = exists;
            _ExistsKnown = true;
        }

        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Checked on disk only the first time and then cached, so a file added or removed by other
        /// means later is not noticed; Write and Delete do update the cache.
        /// </summary>
        public bool Exists
        {
            get
            {
                EnsureNotDisposed();
                EnsureExists();
                return _Exists;
            }
        }

        IReadOnlyDictionary<string, object> IRecord.IndexedValues
        {
            get
            {
                EnsureNotDisposed();
                EnsureIndexedValues();
                return _IndexedValues;
            }
        }

        object IRecord.PrimaryKeyValue
        {
            get
            {
                EnsureNotDisposed();
                EnsurePrimaryKeyValue();
                return _PrimaryKeyValue;
            }
        }

        IDatabaseObject IRecord.Value
        {
            get
            {
                EnsureNotDisposed();
                EnsureValue();
                return _Value;
            }
            // Write runs before the cache is replaced, so a failed write throws and keeps the old
            // cached value. A write also happens whenever nothing is cached yet, even if the new
            // value equals the stored one. Indexed values are cleared so that the next read asks
            // the table again.
            set
            {
                EnsureNotDisposed();
                if (_Value == null || !Equals(_Value, value))
                {
                    Write(value);
                    _Value = value;

                    _IndexedValues = null;
                }
            }
        }

        /// <summary>
        /// Throws if the file is absent. The index entry is removed first and then the file.
        /// _ExistsKnown stays true, so Exists now reports false without checking the disk.
        /// </summary>
        public void Delete()
        {
            EnsureNotDisposed();
            
            if (!Exists)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,"File does not exist '{0}'", _FullName));
            }
            
            if(_Table.HasIndex)
            {
                _Table.RemoveFromIndex(this);
            }
            
            File.Delete(_FullName);
            _Exists = false;
            _IndexedValues = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Parses Name with the table's primary key converter; with a converter for integers, a
        /// record named 42 yields 42. A null result is not cached and is computed again on the next
        /// access.
        /// </summary>
        private void EnsurePrimaryKeyValue()
        {
            if (_PrimaryKeyValue == null)
            {
                _PrimaryKeyValue = _Table.PrimaryKeyConverter.ConvertFromInvariantString(Name);
            }
        }

        private void EnsureExists()
        {
            if (!_ExistsKnown)
            {
                _Exists = File.Exists(_FullName);
                _ExistsKnown = true;
            }
        }

        /// <summary>
        /// Asks the table for this record's indexed values and throws if the table cannot supply
        /// them.
        /// </summary>
        private void EnsureIndexedValues()
        {
            if (_IndexedValues == null)
            {
                EnsureNotDisposed();
                if (!_Table.TryGetIndexedValues(this, out _IndexedValues))
                {
                    throw new InvalidOperationException("Unable to get indexed values");
                }
            }
        }

        /// <summary>
        /// Loads and caches the stored object on first access only.
        /// </summary>
        private void EnsureValue()
        {
            if (_Value == null)
            {
                EnsureNotDisposed();
                _Value = this.Read();
            }
        }

        /// <summary>
        /// Throws IOException when the file is missing. The file is opened read-only with shared
        /// reads. A zero-length file is never decrypted, so value stays null and the debug
        /// assertion fires.
        /// </summary>
        private IDatabaseObject Read()
        {
            if (!Exists)
            {
                throw new IOException(string.Format(CultureInfo.InvariantCulture, "File does not exist '{0}'", _FullName));
            }

            IDatabaseObject value = null;

            using (var fileStream = new FileStream(_FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (fileStream.Length > 0)
                {
                    using (ICryptoTransform decryptor = Connection.CreateDecryptor())
                    {
                        using (var cryptoStream = new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read))
                        {
                            value = (IDatabaseObject)Serialization.Deserialize(_Table.ObjectType, cryptoStream, _Table.KnownTypes);
                        }
                    }
                }
            }

            Debug.Assert(value != null, "Read returned null");
            return value;
        }

        /// <summary>
        /// Rejects null. If the table is indexed and already holds an entry for this record, that
        /// entry is removed before anything is written.
        /// </summary>
        internal void Write(IDatabaseObject value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (_Table.HasIndex)
            {
                if (_Table.ContainsIndexedValues(this))
                {
                    _Table.RemoveFromIndex(this);
                }
            }

            // Serializes into a fresh temporary file first, so a failure during encryption or
            // serialization cannot leave the record file partly written. The finished file is then
            // copied over the target, replacing any existing file.
            string tempPath = Path.GetTempFileName();

            try
            {
                using (var fileStream = new FileStream(tempPath, FileMode.Open, FileAccess.Write, FileShare.None, 4096))
                {
                    using (ICryptoTransform encryptor = Connection.CreateEncryptor())
                    {
                        using (var cryptoStream = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write))
                        {
                            Serialization.Serialize(value, cryptoStream);
                        }
                    }
                }
                File.Copy(tempPath, _FullName, true);
                _Exists = true;
                _ExistsKnown = true;
            }
            catch (Exception ex)
            {
                // The exception handler is notified and the original exception is rethrown. The
                // finally block removes the temporary file on both success and failure.
                ExceptionHandler.Handle(ex);
                throw;
            }
            finally
            {
                File.Delete(tempPath);
            }

            // Reached only after a successful write, so the index gains the new value only once
            // the file holds it. On failure, the old index entry has already been removed.
            if (_Table.HasIndex)
            {
                _Table.AddToIndex(this, value);
            }
        }

        /// <summary>
        /// The finalizer clears the same references as Dispose.
        /// </summary>
        ~Record()
        {
            Dispose(false);
        }

        /// <summary>
        /// Exists, IndexedValues, PrimaryKeyValue, Value and Delete call this first.
        /// </summary>
        private void EnsureNotDisposed()
        {
            if (Connection == null)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        /// <summary>
        /// Ignores the disposing flag and only drops references. No stream outlives Read or Write,
        /// so there is nothing else to release, and calling this again does no harm.
        /// </summary>
        private void Dispose(bool disposing)
        {
            this.Connection = null;
            _IndexedValues = null;
            _Table = null;
            this.Name = null;
            _FullName = null;
            _Value = null;
        }
    }
}
