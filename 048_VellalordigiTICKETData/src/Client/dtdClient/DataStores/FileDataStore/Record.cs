/*
 * Stores one object per file: the object is serialized, AES-encrypted with the connection's user
 * name and password, and written under the table's folder, then decrypted and deserialized on
 * read. Read, Write, Delete and GetIndexedValues each take this instance's own lock before
 * touching the file, and Read, Write and Delete hand the work to private *Locked helpers. Write
 * and Delete also update the table's index inside the lock, and tell the table about the change
 * only after the lock is released. Indexed values are cached by the table index and built on
 * demand by reading the file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using Vellalor.digiTICKET.Data.Client.dtdClient.Connections;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Cryptography;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore
{
   internal class Record : IRecord
   {
      /// <summary>
      /// Key under which the index stores the modified date; TryGetModifiedDate looks it up here.
      /// </summary>
      private const string MODIFIED_DATE = "ModifiedDate";
      public const string RECORD_EXTENSION = ".DTR";
      /// <summary>
      /// Used both as the FileStream buffer size and as the CopyTo chunk size.
      /// </summary>
      private const int BUFFER_SIZE = 4096;

      private readonly Table _Table;
      /// <summary>
      /// Each Record instance has its own lock, so it orders only the calls made through this
      /// object.
      /// </summary>
      private readonly Object _SyncRoot = new Object();

      private String FullName
      {
         get
         {
            // For example, table path C:\T and key 42 give C:\T\42.DTR.
            return Path.Combine(_Table.TablePath , PrimaryKeyValue + RECORD_EXTENSION);
         }
      }

      public Record(Table table, FileInfo file)
      {
         if (table == null)
         {
            throw new ArgumentNullException("table");
         }
         if (file == null)
         {
            throw new ArgumentNullException("file");
         }
         _Table = table;
         // The key is taken from the file's name, and FullName appends RECORD_EXTENSION to it
         // again.
         PrimaryKeyValue = file.GetFileNameWithoutExtension();
      }

      #region IRecord Members

      public ITable Table
      {
         get
         {
            return _Table;
         }
      }

      public Object PrimaryKeyValue
      {
         get;
         private set;
      }

      public bool Exists
      {
         get
         {
            return File.Exists(FullName);
         }
      }

      public IDatabaseObject Read(IdtdConnection connection)
      {
         if (connection == null)
         {
            throw new ArgumentNullException("connection");
         }
         // A missing file fails here before the lock is taken, as an IOException; Delete reports
         // the same case as an InvalidOperationException.
         if (!Exists)
         {
            throw new IOException(String.Format("File does not exist \"{0}\"", FullName));
         }
         IDatabaseObject result;
         lock (_SyncRoot)
         {
            result = ReadLocked(connection);
         }
         Debug.Assert(result != null, "Read returned null");
         return result;
      }

      public void Write(IdtdConnection connection, IDatabaseObject value)
      {
         if (connection == null)
         {
            throw new ArgumentNullException("connection");
         }
         if (value == null)
         {
            throw new ArgumentNullException("value");
         }
         NotifyCollectionChangedAction action;
         lock (_SyncRoot)
         {
            action = WriteLocked(connection, value);
         }
         // Listeners are notified outside the lock, with the Add or Replace decided inside it.
         _Table.OnRecordChanged(this, action);
      }

      public void Delete(IdtdConnection connection)
      {
         if (connection == null)
         {
            throw new ArgumentNullException("connection");
         }
         if (!Exists)
         {
            throw new InvalidOperationException(String.Format("File does not exist \"{0}\"", FullName));
         }
         DebugX.WriteLine(String.Format("Deleting record {0}", this));
         NotifyCollectionChangedAction action;
         lock (_SyncRoot)
         {
            action = DeleteLocked(connection);
         }
         _Table.OnRecordChanged(this, action);
      }

      public IReadOnlyDictionary<string, Object> GetIndexedValues(IdtdConnection connection)
      {
         if (connection == null)
         {
            throw new ArgumentNullException("connection");
         }
         if (!_Table.Index.HasIndexedValues)
         {
            throw new InvalidOperationException("Record does not contain indexed values");
         }
         // The record lock is taken before the index lock, in the same order as Write and
         // Delete, so the record file is not read while another thread writes it.
         lock (_SyncRoot)
         {
            return _Table.Index.GetOrAdd(this, connection, GetIndexedValuesImpl);
         }
      }

      public bool TryGetModifiedDate(IdtdConnection connection, out DateTime result)
      {
         if (connection == null)
         {
            throw new ArgumentNullException("connection");
         }
         result = DateTime.MinValue;
         // Both flags must be set, and the stored value must be a DateTime for the cast to
         // succeed.
         if (_Table.Index.HasIndexedValues && _Table.Index.ModifiedDateIndexed)
         {
            result = (DateTime)GetIndexedValues(connection)[MODIFIED_DATE];
         }
         // DateTime.MinValue serves as "no date", so a stored MinValue also returns false.
         return result != DateTime.MinValue;
      }

      #endregion

      /// <summary>
      /// Factory that GetOrAdd calls on a cache miss; it reads and decrypts the whole file and
      /// extracts the values from the resulting object.
      /// </summary>
      private IReadOnlyDictionary<string, Object> GetIndexedValuesImpl(IRecord record, IdtdConnection connection)
      {
         return _Table.Index.GetIndexedValues(ReadLocked(connection));
      }

      private NotifyCollectionChangedAction DeleteLocked(IdtdConnection connection)
      {
         // The index entry is dropped before the file itself is removed.
         if (_Table.Index.HasIndexedValues)
         {
            _Table.Index.Remove(this, connection);
         }
         File.Delete(FullName);
         return NotifyCollectionChangedAction.Remove;
      }

      private IDatabaseObject ReadLocked(IdtdConnection connection)
      {
         return ReadInternal(this, connection);
      }

      private NotifyCollectionChangedAction WriteLocked(IdtdConnection connection, IDatabaseObject value)
      {
         // Captured before writing, because FileMode.Create makes the file exist afterwards; this
         // decides Replace versus Add.
         Boolean exists = Exists;
         Stream encrypted;
         // The plain serialized stream is disposed once the encrypted copy exists; the encrypted
         // stream is disposed after it is copied to disk.
         using (Stream s = Serialization.Serialize(value))
         {
            encrypted = AesHelper.Encrypt(connection.UserName, connection.Password, s);
         }
         using (Stream t = encrypted)
         using (FileStream u = new FileStream(FullName, FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE))
         {
            t.CopyTo(u, BUFFER_SIZE);
         }
         if (_Table.Index.HasIndexedValues)
         {
            // The old entry is removed and a new one added, so the index reflects the object just
            // written.
            _Table.Index.Remove(this, connection);
            _Table.Index.Add(this, connection, value);
         }
         return exists ? NotifyCollectionChangedAction.Replace : NotifyCollectionChangedAction.Add;
      }

      public override string ToString()
      {
         return String.Format("{0}.{1}", Table.Name, PrimaryKeyValue);
      }

      private static IDatabaseObject ReadInternal(Record record, IdtdConnection connection)
      {
         Stream stream;
         // The file is opened exclusively, and the decrypted stream is obtained before the file
         // handle closes.
         using (FileStream fs = new FileStream(record.FullName, FileMode.Open, FileAccess.Read,  FileShare.None, BUFFER_SIZE))
         {
            stream = AesHelper.Decrypt(connection.UserName, connection.Password , fs);
         }
         using (StreamReader s = new StreamReader(stream, digiTICKETEncoding.Default))
         {
            // The as cast yields null for an object that is not an IDatabaseObject; Read asserts
            // against that.
            return (Serialization.Deserialize(record.Table.ObjectType, s, record.Table.KnownTypes) as IDatabaseObject);
         }
      }
   }
}
