/*
 * Names one property to return from a column-based Select, optionally with a minimum or maximum
 * aggregate. It round-trips through XML as element N for the name and element A for the aggregate.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores
{
    using System;
    using System.Xml;
    using Utilities.Exceptions;
    using Utilities.Annotations;
    using Utilities.Xml;

    /// <summary>
    /// Contains an object used in a Select to specify the properties
    /// </summary>
    public sealed class QueryColumn
        : IXmlConvertible
    {
        /// <summary>
        /// XML element names used by WriteXml and matched by SetValueFromXml.
        /// </summary>
        private const string COLUMN_AGGREGATE = "A";
        private const string NAME = "N";

        public ColumnAggregate ColumnAggregate
        {
            get;
            private set;
        }

        /// <summary>
        /// The name of the property
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Leaves Name null and ColumnAggregate at None; ReadXml then fills both from XML.
        /// </summary>
        public QueryColumn()
        {
        }

        /// <summary>
        /// Name must be neither null nor empty; the aggregate stays None.
        /// </summary>
        public QueryColumn([NotNull] string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (name == string.Empty)
            {
                throw new ArgumentEmptyException("Name");
            }

            this.Name = name;
        }

        /// <summary>
        /// Validates the name through the one-argument constructor before setting the aggregate.
        /// </summary>
        public QueryColumn(string name, ColumnAggregate columnAggregate)
            : this(name)
        {
            this.ColumnAggregate = columnAggregate;
        }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }
        /// <summary>
        /// Writes the name element before the aggregate element; SetValueFromXml accepts them in
        /// either order.
        /// </summary>
        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            writer.AddItem(NAME, Name);
            writer.AddItem(COLUMN_AGGREGATE, (Enum)ColumnAggregate);
        }

        /// <summary>
        /// Called for each child element. Any element other than N or A throws, so extra elements
        /// in the XML are rejected.
        /// </summary>
        private void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case NAME:
                    this.Name = reader.ReadElementContentAsString();
                    break;
                case COLUMN_AGGREGATE:
                    this.ColumnAggregate = reader.ReadElementContentAsEnum<ColumnAggregate>();
                    break;
                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }
    }
}
