/*
 * Describes one query column by name and an optional aggregate, and converts it to and from XML
 * through IXmlConvertible. WriteXml writes the name under element "N" and the aggregate under "A";
 * ReadXml passes each child element to SetValueFromXml, which sets the property matching the
 * element name.
 */
using System;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.Client.DataStores
{
	public sealed class QueryColumn : IXmlConvertible
	{
		#region Const

		private const string COLUMN_AGGREGATE = "A";
		private const string NAME = "N";

		#endregion Const

		#region Members

		/// <summary>
		/// Gets the type of Aggregate that should be performed.
		/// </summary>
		public ColumnAggregate ColumnAggregate { get; private set; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name { get; private set; }

		#endregion Members

		#region Constructors

		/// <summary>
		/// Leaves Name null and ColumnAggregate at its enum default, so ReadXml can fill both
		/// afterwards.
		/// </summary>
		public QueryColumn()
		{

		}

		public QueryColumn([NotNull] string name)
		{
			if (name == null) throw new ArgumentNullException("name");
			if (name == string.Empty) throw new ArgumentEmptyException("Name");

			Name = name;
		}

		public QueryColumn(string name, ColumnAggregate columnAggregate)
			: this(name)
		{
			ColumnAggregate = columnAggregate;
		}

		#endregion Constructors

		#region IXmlConvertible members

		# region Methods

		void IXmlConvertible.ReadXml(XmlReader reader)
		{
			reader.ReadXml(SetValueFromXml);
		}

        void IXmlConvertible.WriteXml(XmlWriter writer)
		{
			writer.AddItem(NAME, Name);
			writer.AddItem(COLUMN_AGGREGATE, ColumnAggregate);
        }


		#endregion Methods

		# region Helpers

		void SetValueFromXml(XmlReader reader)
		{
            var elementName = reader.Name;
			switch (elementName)
			{
				case NAME:
					Name = reader.ReadElementContentAsString();
					break;
				case COLUMN_AGGREGATE:
					ColumnAggregate = reader.ReadElementContentAsEnum<ColumnAggregate>();
					break;
				default:
					// Any element other than "N" or "A" stops reading with an exception.
					throw reader.CreateUnexpectedElementException();
			}
		}

		#endregion Helpers

		#endregion IXmlConvertible members
	}
}
