/*
 * Manages a table of records stored as ".DTR" files in one directory, with each file name derived
 * from a record's primary key through the key column's TypeConverter. The row type comes from a
 * constructor argument, or from the directory name, or is adopted from the first predicate passed
 * to Select. Primary-key lookups build a Record for the key's file path. Select walks the
 * directory, narrowing the scan when the predicate is a primary-key predicate, and yields each
 * Record that passes the predicate. Indexed column values are held in a TableIndex that the table
 * owns and disposes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.Client.DataStores.FileDataStore
{
	/// <summary>
	/// Table backed by one directory; each record is a ".DTR" file in it whose name is the
	/// invariant-string form of the local primary key (DatabaseObjectExtends.GetLocalPrimaryKeyColumnProperty).
	/// </summary>
	internal class Table : Disposable, ITable, INamed
	{
		/// <summary>
		/// Owned by this table: created in the constructor and disposed and cleared in Dispose.
		/// </summary>
		private TableIndex _Index;
		/// <summary>
		/// Cached after the first lookup by EnsureColumnProperty.
		/// </summary>
		private IColumnProperty _ColumnProperty;

		internal Type[] KnownTypes { get; private set; }
		internal Type ObjectType { get; private set; }
		internal TypeConverter PrimaryKeyConverter { get { return ColumnProperty.TypeConverter; } }
		/// <summary>
		/// Resolved from ObjectType on first access, so ObjectType must be set by then; for a table
		/// opened from its directory alone, that can happen in Select.
		/// </summary>
		private IColumnProperty ColumnProperty
		{
			get
			{
				EnsureColumnProperty();

				return _ColumnProperty;
			}
		}
		private IEnumerable<String> FileNames
		{
			get
			{
                // The directory is queried again on every read of this property, and only the top
                // level is searched.
                return System.Native.Win32.FindFiles(Path.Combine(TablePath, "*.DTR"), SearchOption.TopDirectoryOnly).Select(x => x.cFileName);
            }
		}
		private IEnumerable<String> FileFullNames
		{
			get
			{
				return FileNames.Select(x => Path.Combine(TablePath, x));
			}
		}
		private IEnumerable<String> RecordNames
		{
			get
			{
				return FileNames.Select(Path.GetFileNameWithoutExtension);
			}
		}
        internal String TablePath { get; private set; }
		public Boolean HasIndex
		{
			get { return _Index.HasIndexedProperties; }
		}

		#region Constructors
        /// <summary>
        /// Creates the directory if it is missing; the table's Name is the directory's own name,
        /// not its full path.
        /// </summary>
        public Table([NotNull] DirectoryInfo tableRoot, [NotNull] Type objectType, [CanBeNull] Type[] knownTypes)
		{
			if (tableRoot == null) { throw new ArgumentNullException("tableRoot"); }
			if (objectType == null) { throw new ArgumentNullException("objectType"); }

			tableRoot.EnsureExists();

			Name = tableRoot.Name;
			TablePath = tableRoot.FullName;
			ObjectType = objectType;
			KnownTypes = knownTypes;

			_Index = new TableIndex(this);
		}
        /// <summary>
        /// Recovers the row type from the directory name, e.g. "List(Ticket)" is looked up as
        /// "List&lt;Ticket&gt;". The typeof(object) fallback only satisfies the chained
        /// constructor's null check.
        /// </summary>
        public Table([NotNull] DirectoryInfo tableRoot) :
			this(tableRoot, GetTypeFromName(tableRoot.Name) ?? typeof(object), null)
		{
			// Restores the unresolved state, so the first call to Select adopts the predicate's
			// ObjectType and KnownTypes.
			if (ObjectType == typeof(object)) { ObjectType = null; }
        }
        /// <summary>
        /// The directory name comes from GetTableName, so GetTypeFromName can map it back when the
        /// table is reopened by directory.
        /// </summary>
        public Table(FileDataStore dataStore, Type objectType, Type[] knownTypes) :
        this(dataStore.DataStoreRoot.GetDirectory(GetTableName(objectType)), objectType, knownTypes)
        {
        }
		#endregion

		public String Name { get; private set; }

		IRecord ITable.GetOrCreateRecord(IClientDataStoreConnection connection, Object primaryKeyValue)
		{
			if (primaryKeyValue == null) { throw new ArgumentNullException("primaryKeyValue"); }

			return GetOrCreateRecord(connection, GetFullFileName(primaryKeyValue));
		}
		IEnumerable<IRecord> ITable.Select(IClientDataStoreConnection connection, IRecordPredicateWithDescription predicate)
		{
			if (connection == null) { throw new ArgumentNullException("connection"); }
			if (predicate == null) { throw new ArgumentNullException("predicate"); }

			return Select(connection, predicate).Cast<IRecord>();
		}

		private void EnsureColumnProperty()
		{
			if (_ColumnProperty == null)
			{
				_ColumnProperty = DatabaseObjectExtends.GetLocalPrimaryKeyColumnProperty(ObjectType);
			}
		}
		/// <summary>
		/// Only primary-key predicates narrow the set of files; any other predicate is tested
		/// against every file.
		/// </summary>
		private IEnumerable<String> GetFileFullNames(IRecordPredicateWithDescription predicate)
		{
            var primaryKeyPredicate = predicate as PrimaryKeyRecordPredicateWithDescription;

            return primaryKeyPredicate == null ? FileFullNames : GetFileFullNames(primaryKeyPredicate);
		}
		/// <exception cref="ArgumentNullException"><paramref name="primaryKeyPredicate"/> is null</exception>
		[SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
		private IEnumerable<String> GetFileFullNames_OLD(PrimaryKeyRecordPredicateWithDescription primaryKeyPredicate)
		{
			return 
				FileNames.Intersect(GetFileNamesFrom(primaryKeyPredicate),StringComparer.OrdinalIgnoreCase)
				.Select(x => Path.Combine(TablePath, x));
		}
		/// <exception cref="ArgumentNullException"><paramref name="primaryKeyPredicate"/> is null</exception>
		[SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
		private IEnumerable<String> GetFileFullNamesTest(PrimaryKeyRecordPredicateWithDescription primaryKeyPredicate)
		{
			var oldWatch = new Stopwatch();
			oldWatch.Start();
			var oldCount = GetFileFullNames_OLD(primaryKeyPredicate).Count();
			oldWatch.Stop();
			var newWatch = new Stopwatch();
			newWatch.Start();
			var newCount = GetFileFullNames(primaryKeyPredicate).Count();
			newWatch.Stop();

			return null;
		}
		/// <exception cref="ArgumentNullException"><paramref name="primaryKeyPredicate"/> is null</exception>
		private IEnumerable<String> GetFileFullNames(PrimaryKeyRecordPredicateWithDescription primaryKeyPredicate)
		{
			// Converting the keys into a case-insensitive set removes duplicates, so two keys that
			// produce the same file name yield that file once.
			var fileNames = new HashSet<String>(GetFileNamesFrom(primaryKeyPredicate), StringComparer.OrdinalIgnoreCase);

			if (fileNames.Count > 0)
			{
				foreach (string fileName in FileNames)
				{
					// Remove returns false for a file that was not requested or was already
					// yielded, so each match is produced at most once.
					if (!fileNames.Remove(fileName)) { continue; }

					yield return Path.Combine(TablePath, fileName);

					// Stops scanning the directory once every requested file has been found. Keys
					// with no file on disk produce nothing and raise no error.
					if (fileNames.Count == 0) { break; }
				}
			}
		}
		/// <exception cref="ArgumentNullException"><paramref name="primaryKeyPredicate"/> is null</exception>
		private IEnumerable<String> GetFileNamesFrom(PrimaryKeyRecordPredicateWithDescription primaryKeyPredicate)
		{
            // Uses the same invariant-string form as GetRecordName, but without its empty-name
            // check.
            return primaryKeyPredicate.PrimaryKeyValues
                .GetSelect(primaryKeyValue => PrimaryKeyConverter.ConvertToInvariantString(primaryKeyValue) + ".DTR");
		}
        public Boolean TryGetIndexedValues(Record record, out IReadOnlyDictionary<String, Object> result)
        {
            return _Index.TryGetValue(record, out result);
        }
        public Boolean ContainsIndexedValues(Record record)
        {
            return _Index.ContainsKey(record);
        }
        public void AddToIndex(Record record, IDatabaseObject value)
        {
            _Index.Add(record, value);
        }
        public Boolean RemoveFromIndex(Record record)
        {
            return _Index.Remove(record);
        }

		private IRecord GetOrCreateRecord(IClientDataStoreConnection connection, String name)
		{
			return new Record(connection, this, name);
		}
		private String GetFullFileName(Object primaryKeyValue)
		{
			return Path.Combine(TablePath, GetRecordName(primaryKeyValue) + ".DTR");
		}
		private String GetFileName(Object primaryKeyValue)
		{
			return GetRecordName(primaryKeyValue) + ".DTR";
		}
		/// <summary>
		/// Throws when the converter returns null or an empty string, so no record can map to a
		/// bare ".DTR" file.
		/// </summary>
		private String GetRecordName(Object primaryKeyValue)
		{
			var name = PrimaryKeyConverter.ConvertToInvariantString(primaryKeyValue);

			if (String.IsNullOrEmpty(name)) { throw new ArgumentException("primaryKeyValue"); }

			return name;
		}

		/// <exception cref="ArgumentNullException"><paramref name="connection"/> is null; <paramref name="predicate"/> is null</exception>
		[SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
		internal IEnumerable<Record> Select(IClientDataStoreConnection connection, IRecordPredicateWithDescription predicate)
		{
			// A table opened from its directory alone takes its type from the first predicate;
			// this must happen before PrimaryKeyConverter is used in GetFileFullNames.
			if (ObjectType == null)
			{
				ObjectType = predicate.ObjectType;
				KnownTypes = predicate.KnownTypes;
			}

			foreach (var fileFullName in GetFileFullNames(predicate))
			{
				// Because the using statement wraps the yield, each record is disposed when the
				// caller moves to the next item or stops. Callers must finish with a record before
				// advancing.
				using (var record = new Record(connection, this, fileFullName, true))
				{
		            if (predicate.Predicate(record)) { yield return record; }
				}
			}
		}

        public override String ToString()
        {
            return Name;
        }

        protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				if (_Index != null)
				{
					_Index.Dispose();
					_Index = null;
				}
			}

			base.Dispose(disposing);
		}

        internal static String GetTableName([NotNull] Type type)
        {
            if (type == null) { throw new ArgumentNullException("type"); }

            return GetTableName(type.GetTypeName());
        }
        private static String GetTableName([NotNull] String typeName)
        {
            if (typeName == null) { throw new ArgumentNullException("typeName"); }

            // Swaps angle brackets for parentheses because Windows paths cannot contain '<' or
            // '>', e.g. "Foo<Bar>" becomes "Foo(Bar)". GetTypeFromName reverses this.
            return typeName.Replace('<', '(').Replace('>', ')');
        }
        private static Type GetTypeFromName([NotNull] String tableName)
        {
            var typeName = tableName.Replace('(', '<').Replace(')', '>');
            Type result;
            // Returns null when no IDatabaseObject type matches the name.
            return typeName.TryGetType<IDatabaseObject>(new Type[0], out result) ? result : null;
        }
    }
}
