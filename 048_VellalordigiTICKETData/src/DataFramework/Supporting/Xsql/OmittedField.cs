/*
 * Describes a column of an owning table together with a chain of steps, each naming a table type,
 * its primary-key column and a value column. The steps are kept in a private list and exposed both
 * as an array and as comma-separated "TypeName.PrimaryKey.Value" text. That text is what the XML
 * persistence reads and writes, alongside Field's own elements. In SQL the field renders exactly
 * like a plain field reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    public class OmittedField : Field
    {
        #region Public Constructors

        public OmittedField()
        {
        }

        /// <summary>Creates a new instance of a value.</summary>
        /// <param name="ownerType">Type of the owning table.</param>
        /// <param name="foreignKeyName">Foreign key to omit.</param>
        /// <exception cref="ArgumentNullException">If the ownerType is null.</exception>
        public OmittedField([NotNull] Type ownerType, string foreignKeyName) : base(ownerType, foreignKeyName)
        {
        }

        #endregion
        #region Public Properties

        public Step[] Steps
        {
            // Returns a copy, so changing the returned array does not alter the stored steps.
            get { return _Steps.ToArray(); }
            set
            {
                // The array is copied into a new list; a null value makes ToList throw
                // ArgumentNullException.
                _Steps = value.ToList();
            }
        }

        public string ValueSteps
        {
            // Two steps print as e.g. "Order.OrderId.CustomerId,Customer.CustomerId.Name", each
            // entry coming from Step.ToString.
            get { return string.Join(",", _Steps.Select(x => x.ToString()).ToArray()); }
            set
            {
                if (value == null) throw new ArgumentNullException("value");

                // Each comma part must split by '.' into at least three pieces; fewer throws on
                // the missing index. An empty string yields no steps.
                _Steps = value.Length == 0
                    ? new List<Step>()
                    : value.Split(',').Select(x => new Step(x.Split('.'))).ToList();
            }
        }
        /// <summary>
        /// One hop of the chain: a table type, its primary-key column name and a value column name.
        /// </summary>
        public class Step
        {
            #region Public Constructors

            /// <summary>
            /// Leaves every property null, so ToString, and with it ValueSteps, throws until
            /// TableType is set.
            /// </summary>
            public Step()
            {    
            }
            /// <exception cref="ArgumentNullException">If the type or name are null.</exception>
            public Step([NotNull] Type type, [NotNull] string name)
            {
                if (type == null) throw new ArgumentNullException("type");
                if (name == null) throw new ArgumentNullException("name");

                TableType = type;
                // The key name is looked up from the type, so callers supply only the value
                // column.
                PrimaryKeyName = Table.GetPrimaryKeyName(type, Platform.Parent);
                ValueName = name;
            }
            /// <exception cref="ArgumentNullException">If the parts are null.</exception>
            public Step([NotNull] string[] parts)
            {
                if (parts == null) throw new ArgumentNullException("parts");
                // Expects at least three parts, and any beyond the third are ignored; the first
                // part is turned into a type through GetType<IXmlConvertible>.
                TableType = parts[0].GetType<IXmlConvertible>();
                PrimaryKeyName = parts[1];
                ValueName = parts[2];
            }
            #endregion
            #region Public Properties

            public string PrimaryKeyName { get; set; }
            public Type TableType { get; set; }
            public string ValueName { get; set; }
            #endregion
            #region Overrides of Object

            public override string ToString()
            {
                // Writes TableType.Name, the short type name, so parsing the text back relies on
                // the string constructor resolving that short name.
                return string.Format("{0}.{1}.{2}", TableType.Name, PrimaryKeyName, ValueName);
            }

            #endregion
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Holds a list after construction and after every successful set, since both setters
        /// assign a new list and throw on null before assigning.
        /// </summary>
        private List<Step> _Steps = new List<Step>();

        #endregion
        #region Protected Properties

        #region Overridable Properties

        protected override string ValueWithAlias
        {
            get { return string.Format(VALUE_ALIAS_FORMAT, Table.Reference, Name, Alias); }
        }

        protected override string ValueWithoutAlias
        {
            // Renders the same way as Field; the steps take no part in the SQL text.
            get { return string.Format(VALUE_FORMAT, Table.Reference, Name); }
        }

        #endregion

        #endregion

        #region Protected Methods

        #region Overridable Methods

        protected override void SetValueFromXml(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            // Only the ValueSteps element is handled here; Name, Table and any other element go to
            // Field.
            switch (reader.Name)
            {
                case VALUE_STEPS:
                    ValueSteps = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            if (writer == null) throw new ArgumentNullException("writer");

            // Steps are written before Field's elements; when reading, elements are picked by name
            // rather than by position.
            writer.AddItem(VALUE_STEPS, ValueSteps);

            base.WriteXml(writer);
        }

        #endregion

        #endregion

        #region Private Fields

        private const string VALUE_ALIAS_FORMAT = "{0}.[{1}] AS {2}";
        private const string VALUE_FORMAT = "{0}.[{1}]";
        private const string VALUE_STEPS = "ValueSteps";
        #endregion

    }
}
