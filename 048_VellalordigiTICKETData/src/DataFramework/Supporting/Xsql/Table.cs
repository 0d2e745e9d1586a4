/*
 * Represents an entity's table inside an Xsql expression and renders it in bracketed form, with or
 * without its alias. Static helpers resolve table names and primary-key metadata for a type. The
 * name comes from a TableInfoAttribute on the type or an ancestor, else from a fallback attribute
 * built from the type name. Key lookups go through ColumnPropertyProvider's cached columns. XML
 * holds only the name, the platform and what the base class writes, so a table read back from XML
 * has ObjectType unset.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Reflection;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// A table in an Xsql expression: the table of an entity type (named by its TableInfo, else
    /// its type name), optionally aliased. The static members give the key metadata of a type.
    /// </summary>
    public class Table : XsqlValue
    {
        private const string NAME = "Name";
        private const string PLATFORM = "Platform";

        /// <summary>
        /// Backing value for Name, set either from the object type or from a Name element read from
        /// XML.
        /// </summary>
        private string _Name;

        /// <summary>
        /// Leaves every property unset; a table built this way gets its name and platform only from
        /// SetValueFromXml.
        /// </summary>
        public Table()
        {
        }

        protected Table(Platform platform, [CanBeNull] string alias)
            : base(alias)
        {
            Platform = platform;
        }

        private Table([NotNull] Type objectType, Platform platform, [CanBeNull] string alias)
            : this(platform, alias)
        {
            ObjectType = objectType;
            _Name = GetTableName(objectType);
        }

        public Type ObjectType { get; private set; }

        public Platform Platform { get; private set; }

        public virtual string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// How fields refer to this table: by alias when it has one.
        /// </summary>
        public virtual string Reference
        {
            // For example, table Person with alias p renders as [p], and without an alias as
            // [Person].
            get { return string.Format(CultureInfo.InvariantCulture, "[{0}]", string.IsNullOrEmpty(Alias) ? Name : Alias); }
        }

        protected override string ValueWithAlias
        {
            // For example, table Person with alias p renders as [Person] [p].
            get { return string.Format(CultureInfo.InvariantCulture, "[{0}] [{1}]", Name, Alias); }
        }

        protected override string ValueWithoutAlias
        {
            get { return string.Format(CultureInfo.InvariantCulture, "[{0}]", Name); }
        }

        public static Table Create([NotNull] Type objectType, Platform platform)
        {
            return Create(objectType, platform, null);
        }

        public static Table Create([NotNull] Type objectType, Platform platform, [CanBeNull] string alias)
        {
            if (objectType == null) throw new ArgumentNullException("objectType");

            return new Table(objectType, platform, alias);
        }

        public static Select Select<T>([NotNull] params string[] fieldNames) where T : IDataFramework
        {
            // Builds a select from T's table on the Parent platform, with every named field bound
            // to that one table instance.
            var table = Create(typeof(T), Platform.Parent);
            return new Select(table, fieldNames.Select(x => new Field(table, x)));
        }

        public static TableInfoAttribute GetTableInfo([NotNull] Type objectType)
        {
            if (objectType == null) throw new ArgumentNullException("objectType");

            // Inherited attributes count and the first one found wins. A type with none gets a new
            // attribute named after the type, so the result is never null.
            return objectType.GetCustomAttributes(typeof(TableInfoAttribute), true).Cast<TableInfoAttribute>().FirstOrDefault()
                ?? new TableInfoAttribute(objectType, objectType.GetTypeName());
        }

        public static string GetTableName([NotNull] Type objectType)
        {
            return GetTableInfo(objectType).Name;
        }

        public static IColumnProperty GetPrimaryKeyColumnProperty([NotNull] Type objectType)
        {
            if (objectType == null) throw new ArgumentNullException("objectType");

            IColumnProperty result;
            // Takes the first column whose kind is PrimaryKey; a type with no such column throws
            // InvalidOperationException naming the type.
            if (!ColumnPropertyProvider.Default.GetItem(objectType).TryGetFirst(x => x.ColumnPropertyType == ColumnPropertyType.PrimaryKey, out result))
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Type '{0}' has no primary key column", objectType.Name));

            return result;
        }

        public static IColumnProperty GetPrimaryKeyColumnProperty([NotNull] Type objectType, Platform platform)
        {
            return GetPrimaryKeyColumnProperty(objectType);
        }

        public static string GetPrimaryKeyName([NotNull] Type objectType)
        {
            return GetPrimaryKeyColumnProperty(objectType).Name;
        }

        public static string GetPrimaryKeyName([NotNull] Type objectType, Platform platform)
        {
            return GetPrimaryKeyName(objectType);
        }

        public static IEqualityComparer GetPrimaryKeyComparer([NotNull] Type objectType, Platform platform)
        {
            return GetPrimaryKeyColumnProperty(objectType).Comparer;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Table;
            // Compares name and alias ignoring case; ObjectType and Platform play no part, so two
            // types mapped to the same table name compare equal.
            return other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase) && string.Equals(Alias, other.Alias, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // The hash ignores Alias. This stays consistent with Equals, because equal tables
            // always share a name up to case.
            return Name == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            // Handles the Name and Platform elements here and passes any other element to the base
            // class.
            switch (reader.Name)
            {
                case NAME:
                    _Name = reader.ReadElementContentAsString();
                    break;
                case PLATFORM:
                    Platform = reader.ReadElementContentAsEnum<Platform>();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // Writes name and platform before the base class's elements; ObjectType is not
            // written.
            writer.AddItem(NAME, _Name);
            writer.AddItem(PLATFORM, Platform);
            base.WriteXml(writer);
        }
    }
}
