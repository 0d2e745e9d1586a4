using System;
using System.Globalization;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// Column reference used in generated SQL, rendered as "table.[name]" or "table.[name] AS
    /// alias"; equality compares name and owning table, not the alias.
    /// </summary>
    public class Field : XsqlValue, IEquatable<Field>
    {
        #region Public Constructors

        /// <summary>
        /// Parameterless form leaves Name and Table null; they are filled in from XML by
        /// SetValueFromXml.
        /// </summary>
        public Field()
        {    
        }

        /// <summary>Creates a new instance of a field.</summary>
        /// <param name="ownerType">Type of the table that contains the field.</param>
        /// <param name="name">The name of the field.</param>
        /// <exception cref="ArgumentNullException">If the ownerType or name are null.</exception>
        public Field([NotNull] Type ownerType, [NotNull] string name) : this(Table.Create(ownerType, Platform.Parent), name)
        {
        }

        /// <summary>Creates a new instance of a field.</summary>
        /// <param name="ownerType">Type of the table that contains the field.</param>
        /// <param name="name">Name of the field.</param>
        /// <param name="alias">Alias of the field.</param>
        /// <exception cref="ArgumentNullException">If the ownerType or name are null.</exception>
        public Field([NotNull] Type ownerType, [NotNull] string name, [CanBeNull] string alias) : this(Table.Create(ownerType, Platform.Parent), name, alias)
        {
        }

        /// <summary>Creates a new instance of a field.</summary>
        /// <param name="ownerType">Type of the table that contains the field.</param>
        /// <param name="name">Name of the field.</param>
        /// <param name="isReadOnly">If the field is read-only.</param>
        /// <exception cref="ArgumentNullException">If the ownerType or name are null.</exception>
        public Field([NotNull] Type ownerType, [NotNull] string name, bool isReadOnly) : this(Table.Create(ownerType, Platform.Parent), name)
        {
            // Set after the chained constructor runs, so a read-only field is still built normally
            // and only later reassignment is refused.
            IsReadonly = isReadOnly;
        }

        /// <summary>Creates a new instance of a field.</summary>
        /// <param name="ownerType">Type of the table that contains the field.</param>
        /// <param name="tableAlias">The alias of the table.</param>
        /// <param name="name">Name of the field.</param>
        /// <param name="alias">Alias of the field.</param>
        public Field([NotNull] Type ownerType, [CanBeNull] string tableAlias, [NotNull] string name, [CanBeNull] string alias) : this(Table.Create(ownerType, Platform.Parent, tableAlias), name, alias)
        {
        }

        /// <summary>Creates a new instance of a field.</summary>
        /// <param name="table">Table object that contains the field.</param>
        /// <param name="name">Name of the field.</param>
        /// <exception cref="ArgumentNullException">If the table or name are null.</exception>
        public Field([NotNull] Table table, [NotNull] string name) : this(table, name, null)
        {    
        }

        /// <summary>Creates a new instance of a field.</summary>
        /// <param name="table">Table object that contains the field.</param>
        /// <param name="name">Name of the field.</param>
        /// <param name="alias">Alias of the field.</param>
        /// <exception cref="ArgumentNullException">If the table or name are null.</exception>
        public Field([NotNull] Table table, [NotNull] string name, [CanBeNull] string alias) : base(alias)
        {
            // Both checks run after the base constructor has already taken the alias, so a failure
            // here discards a partly built object.
            if (table == null) throw new ArgumentNullException("table");
            if (name == null) throw new ArgumentNullException("name");

            Table = table;
            Name = name;
        }

        #endregion

        #region Public Properties

        internal bool IsReadonly { get; private set; }

        /// <summary>The name of the field.</summary>
        public string Name { get; private set; }
        
        /// <summary>Reference to the table that contains this field.</summary>
        public Table Table { get; private set; }
        
        #endregion

        #region Protected Properties

        #region Overridable Properties

        protected override string ValueWithAlias
        {
            // Example: table reference "t", name "Id", alias "Key" give "t.[Id] AS Key"; the alias
            // is not bracketed.
            get { return string.Format(CultureInfo.InvariantCulture, FIELD_ALIAS_FORMAT, Table.Reference, Name, Alias); }
        }

        protected override string ValueWithoutAlias
        {
            get { return string.Format(CultureInfo.InvariantCulture, FIELD_FORMAT, Table.Reference, Name); }
        }

        #endregion

        #endregion

        #region Public Methods
        

        public bool Equals(Field other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Alias is ignored, so the same column selected under two aliases compares equal.
            return Equals(other.Name, Name) && Equals(other.Table, Table);
        }

        #endregion

        #region Private Methods

        private void EnsureNotReadonly()
        {
            if (IsReadonly) throw new NotSupportedException("Field is read-only");
        }

        #endregion

        #region Overrides of ValueBase
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match, so a subclass instance is never equal to a plain Field through
            // this override.
            if (obj.GetType() != typeof (Field)) return false;
            return Equals((Field) obj);
        }
        
        public override int GetHashCode()
        {
            // Tolerates null Name and Table because the parameterless constructor leaves both
            // unset until XML is read.
            return ((Name != null ? Name.GetHashCode() : 0)*397) ^ (Table != null ? Table.GetHashCode() : 0);
        }

        #endregion

        #region Overridable Methods

        internal virtual void ReassignTable([NotNull] Table table)
        {
            if (table == null) throw new ArgumentNullException("table");

            // Read-only is checked before the name comparison, so a read-only field throws
            // NotSupportedException even for a matching table.
            EnsureNotReadonly();

            // Only a table with the same name, ignoring case, may replace the current one, for
            // example to swap in an aliased instance.
            if (!string.Equals(table.Name, Table.Name, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentOutOfRangeException("table", "Cannot assign to different table");
            }

            Table = table;
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            // Called once per child element; unknown elements fall through to the base so alias
            // and other base data still load.
            switch (reader.Name)
            {
                case NAME:
                    Name = reader.ReadElementContentAsString();
                    break;
                case TABLE:
                    Table = reader.ReadElementContentAs<Table>();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            if (writer == null) throw new ArgumentNullException("writer");

            // Table is written only when set, so a field read back from such XML keeps a null
            // Table.
            if (Table != null)
            {
                writer.WriteStartElement(TABLE);
                writer.AddItem(Table);
                writer.WriteEndElement();
            }

            writer.AddItem(NAME, Name);

            base.WriteXml(writer);
        }
        #endregion

        #region Private Methods

        private static string GetAlias([NotNull] Field value)
        {
            if (value == null) throw new ArgumentNullException("value");

            return value.Alias;
        }

        private static string GetName([NotNull] Field value)
        {
            if (value == null) throw new ArgumentNullException("value");

            return value.Name;
        }

        private static Table GetTable([NotNull] Field value)
        {
            if (value == null) throw new ArgumentNullException("value");

            return value.Table;
        }

        #endregion

        #region Protected Fields

        protected const string FIELD_ALIAS_FORMAT = "{0}.[{1}] AS {2}";
        protected const string FIELD_FORMAT = "{0}.[{1}]";

        #endregion

        #region Private Fields

        private const string NAME = "Name";
        private const string TABLE = "Table";

        #endregion

        #region Public Operators

        public static bool operator ==(Field left, Field right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Field left, Field right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
