/*
 * Holds a named list of data objects that is persisted as one record keyed by its Name, with
 * LastCheckDate as an indexed column. XML conversion writes the name, the check date and then the
 * items as one sequence. Reading dispatches each element to SetValueFromXml, which appends items
 * to whatever the list already holds and rejects any unrecognised element.
 */
using System.Collections.Generic;
using System;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using System.Xml;

namespace Vellalor.digiTICKET.Data
{
    public sealed class LookupGroup : ListBase<IDataFramework>, IDatabaseObject, IXmlConvertible
    {
        const string ITEMS = "Items";
        const string LAST_CHECK_DATE = "LastCheckDate";
        const string NAME = "Name";

        [LocalIndex]
        [Column]
        public DateTime? LastCheckDate
        {
            get;
            set;
        }

        [PrimaryKeyColumn]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Name is the key exposed through IDatabaseObject; the setter throws
        /// NotSupportedException, so the key can only change by assigning Name.
        /// </summary>
        object IDatabaseObject.PrimaryKeyValue
        {
            get
            {
                return Name;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            // The ReadXml extension hands each child element to SetValueFromXml in turn.
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.AddItem(NAME, Name);
            writer.AddItem(LAST_CHECK_DATE, LastCheckDate);
            // The cast passes the group's own contents to AddItem as an
            // IEnumerable<IDataFramework>.
            writer.AddItem(ITEMS, (IEnumerable<IDataFramework>)this);
        }

        private void SetValueFromXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // There is no base fallback here, so any element other than the three known names
            // throws the exception built by the reader.
            switch (reader.Name)
            {
                case NAME:
                    Name = reader.ReadElementContentAsString();
                    break;
                case LAST_CHECK_DATE:
                    LastCheckDate = reader.ReadElementContentAsDateTime();
                    break;
                case ITEMS:
                    // AddRange appends without clearing: reading an Items element with 2 entries
                    // into a group that already has 3 leaves 5 items.
                    this.AddRange(reader.ReadElementContentAsEnumerable<IDataFramework>());
                    break;
                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }
    }
}
