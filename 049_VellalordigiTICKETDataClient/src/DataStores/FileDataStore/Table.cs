/*
 * Stores the records of one object type as .DTR files in one directory, where each file name is
 * the primary key converted to an invariant string. Constructors derive the directory from the
 * type name or, given only a directory, try to recover the type from its name, leaving ObjectType
 * null until a Select supplies it. Selects enumerate the whole directory, or only the files named
 * by a primary key predicate, wrap each file in a Record and yield those the predicate accepts. A
 * TableIndex owned by the table keeps per-record indexed values and is disposed with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Native;
using Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.Client.DataStores.FileDataStore
{
	internal class Table : Disposable, ITable, INamed
	{
		private TableIndex _Index;
		private IColumnProperty _ColumnProperty;

		internal Type[] KnownTypes { get; private set; }
		internal Type ObjectType { get; private set; }
		/// <summary>
		/// Comes from the primary key column property, which is resolved on first access from the
		/// ObjectType current at that time and then cached.
		/// </summary>
		internal TypeConverter PrimaryKeyConverter { get { return ColumnProperty.TypeConverter; } }

		private IColumnProperty ColumnProperty
		{
			get
			{
				EnsureColumnProperty();
				return _ColumnProperty;
			}
		}

		/// <summary>
		/// Lists bare file names without the directory, read afresh from disk on each enumeration.
		/// </summary>
		private IEnumerable<string> FileNames { get { return Win32.FindFiles(Path.Combine(TablePath, "*.DTR"), SearchOption.TopDirectoryOnly).Select(x => x.FileName); } }
		private IEnumerable<string> FileFullNames { get { return FileNames.Select(x => Path.Combine(TablePath, x)); } }
		private IEnumerable<string> RecordNames { get { return FileNames.Select(Path.GetFileNameWithoutExtension); } }
		internal string TablePath { get; private set; }

		public bool HasIndex { get { return _Index.HasIndexedProperties; } }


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
		/// Unresolvable names fall back to object so the chained constructor gets a non-null type;
		/// that placeholder is then cleared back to null.
		/// </summary>
		public Table([NotNull] DirectoryInfo tableRoot) : this(tableRoot, GetTypeFromName(tableRoot.Name) ?? typeof(object), null)
		{
			if (ObjectType == typeof(object)) { ObjectType = null; }
		}

		/// <summary>
		/// Places the table in a subdirectory of the store root named after the type.
		/// </summary>
		public Table(FileDataStore dataStore, Type objectType, Type[] knownTypes) : this(dataStore.DataStoreRoot.GetDirectory(GetTableName(objectType)), objectType, knownTypes) { }


		public string Name { get; private set; }

		IRecord ITable.GetOrCreateRecord(IClientDataStoreConnection connection, object primaryKeyValue)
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
				_ColumnProperty = DataFramework.Supporting.Xsql.Table.GetPrimaryKeyColumnProperty(ObjectType, AppConfig.CurrentPlatform);
			}
		}

		private IEnumerable<string> GetFileFullNames(IRecordPredicateWithDescription predicate)
		{
			var primaryKeyPredicate = predicate as PrimaryKeyRecordPredicateWithDescription;

			return (primaryKeyPredicate != null) ? GetFileFullNames(primaryKeyPredicate) : FileFullNames;
		}

		/// <summary>
		/// Builds a case-insensitive set of the expected file names, walks the directory once and
		/// yields each match, stopping when every key has been found; keys without a file are
		/// skipped. For keys 5 and 7 with files 5.DTR, 6.DTR and 7.DTR, it yields 5.DTR and 7.DTR
		/// and then stops.
		/// </summary>
		private IEnumerable<string> GetFileFullNames(PrimaryKeyRecordPredicateWithDescription primaryKeyPredicate)
		{
			var values = new HashSet<string>(GetFileNamesFrom(primaryKeyPredicate), StringComparer.OrdinalIgnoreCase);
			if (values.Count > 0)
			{
				foreach (var file in FileNames)
				{
					if (values.Remove(file))
					{
						yield return Path.Combine(TablePath, file);
						if (values.Count == 0) { break; }
					}
				}
			}
		}

		private IEnumerable<string> GetFileNamesFrom(PrimaryKeyRecordPredicateWithDescription primaryKeyPredicate)
		{
			return primaryKeyPredicate.PrimaryKeyValues.GetSelect(primaryKeyValue => PrimaryKeyConverter.ConvertToInvariantString(primaryKeyValue) + ".DTR");
		}

		public bool TryGetIndexedValues(Record record, out IReadOnlyDictionary<string, object> result)
		{
			return _Index.TryGetValue(record, out result);
		}

		public bool ContainsIndexedValues(Record record)
		{
			return _Index.ContainsKey(record);
		}

		public void AddToIndex(Record record, IDatabaseObject value)
		{
			_Index.Add(record, value);
		}

		public bool RemoveFromIndex(Record record)
		{
			return _Index.Remove(record);
		}

		private IRecord GetOrCreateRecord(IClientDataStoreConnection connection, string name)
		{
			return new Record(connection, this, name);
		}

		private string GetFullFileName(object primaryKeyValue)
		{
			return Path.Combine(TablePath, GetRecordName(primaryKeyValue) + ".DTR");
		}
		private string GetFileName(object primaryKeyValue)
		{
			return GetRecordName(primaryKeyValue) + ".DTR";
		}

		/// <summary>
		/// A key that converts to null or empty text throws, since it could not name a file.
		/// </summary>
		private string GetRecordName(object primaryKeyValue)
		{
			var name = PrimaryKeyConverter.ConvertToInvariantString(primaryKeyValue);
			if (string.IsNullOrEmpty(name)) { throw new ArgumentException("primaryKeyValue"); }

			return name;
		}

		internal IEnumerable<Record> Select(IClientDataStoreConnection connection, IRecordPredicateWithDescription predicate)
		{
			// A table opened from a directory alone adopts the predicate's types on its first
			// select.
			if (ObjectType == null)
			{
				ObjectType = predicate.ObjectType;
				KnownTypes = predicate.KnownTypes;
			}

			foreach (var fileFullName in GetFileFullNames(predicate))
			{
				// Each yielded record is disposed once enumeration moves past it, so callers must
				// finish with it before advancing.
				using (var record = new Record(connection, this, fileFullName, true))
				{
					if (predicate.Predicate(record)) { yield return record; }
				}
			}
		}

		public override string ToString()
		{
			return Name;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The null check and reset make a second dispose skip the index.
				if (_Index != null)
				{
					_Index.Dispose();
					_Index = null;
				}
			}
			base.Dispose(disposing);
		}

		internal static string GetTableName([NotNull] Type type)
		{
			if (type == null) { throw new ArgumentNullException("type"); }

			return GetTableName(type.GetTypeName());
		}

		private static string GetTableName([NotNull] string typeName)
		{
			if (typeName == null) { throw new ArgumentNullException("typeName"); }

			// Angle brackets become parentheses so generic type names can serve as directory
			// names, for example Foo<Bar> becomes Foo(Bar); GetTypeFromName reverses this.
			return typeName.Replace('<', '(').Replace('>', ')');
		}

		private static Type GetTypeFromName([NotNull] string tableName)
		{
			var typeName = tableName.Replace('(', '<').Replace(')', '>');

			Type type;
			// Resolution is limited to IDatabaseObject types; on failure the result is null.
			if (!Utilities.Xml.Serialization.TryGetType<IDatabaseObject>(typeName, new Type[0], out type)) { type = null; }
			return type;
		}
	}
}
