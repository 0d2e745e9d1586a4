/*
 * Holds one ORDER BY entry made of a Field, a sort direction and a sort index, rendered by Value
 * as SQL text such as "Name DESC" and round-tripped through XML. Whenever either the parent Select
 * or the Field is set, the field's table is matched by name against the parent's FROM table. On a
 * match the field is repointed to that table object, so the two may be assigned in any order.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>A class that represents an element to be sorted in an sql query</summary>
    public class OrderByItem : IXmlConvertible, IChildOf<Select>
    {
        private const string DIRECTION = "Direction";
        private const string FIELD = "Field";
        private const string INDEX = "Index";
        /// <summary>
        /// Maps each ListSortDirection to its SQL keyword; a direction value outside the two
        /// members has no entry and makes Value throw KeyNotFoundException.
        /// </summary>
        private static readonly IDictionary<ListSortDirection, string> _DirectionAsSql = new Dictionary<ListSortDirection, string>(){{ListSortDirection.Ascending, "ASC"}, {ListSortDirection.Descending, "DESC"}};
        /// <summary>
        /// Sort index the two-argument constructor uses when the caller supplies none.
        /// </summary>
        private const int DEFAULT_SORT_INDEX = 255;
        public ListSortDirection Direction { get; set; }
        public int Index { get; set; }
        private Field _Field;
        private Select _Parent;
        public Field Field
        {
            get { return _Field; }
            set
            {
                // Reassignment is checked only when the new value differs by !=, so setting the
                // same field again does nothing.
                if (_Field != value)
                {
                    _Field = value;
                    OnFieldChanged();
                }
            }
        }
        public string Value
        {
            // Returns null without a field; otherwise, with Field.Value "Price" and Ascending,
            // yields "Price ASC" formatted under the invariant culture.
            get { return this.Field != null ? string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.Field.Value, _DirectionAsSql[this.Direction]) : null; }
        }
        public OrderByItem()
        {
        }
        public OrderByItem(ListSortDirection direction, int sortIndex, [NotNull] Field field)
            : this()
        {
            if (field == null) throw new ArgumentNullException("field");
            this.Direction = direction;
            this.Index = sortIndex;
            this.Field = field;
        }
        public OrderByItem(ListSortDirection direction, [NotNull] Field field)
            : this(direction, DEFAULT_SORT_INDEX, field)
        {
        }
        /// <summary>
        /// A null parent detaches the item, and the table check then does nothing.
        /// </summary>
        public void SetParent([CanBeNull] Select parent)
        {
            _Parent = parent;
            CheckReassignFieldTable();
        }
        #region IXmlConvertible
        void IXmlConvertible.ReadXml(System.Xml.XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }
        void IXmlConvertible.WriteXml(System.Xml.XmlWriter writer)
        {
            this.WriteXml(writer);
        }
        #endregion
        private void OnFieldChanged()
        {
            CheckReassignFieldTable();
        }
        private void CheckReassignFieldTable()
        {
            if (_Parent != null && _Field != null)
            {
                // Only a name match triggers reassignment, so a field from another table keeps its
                // own table object.
                if (this.Field.Table.Name == _Parent.From.Table.Name)
                {
                    this.Field.ReassignTable(_Parent.From.Table);
                }
            }
        }
        protected virtual void WriteXml([NotNull] System.Xml.XmlWriter writer)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            writer.AddItem(DIRECTION, this.Direction);
            writer.AddItem(INDEX, this.Index);
            // The Field element is omitted when there is no field, and reading such XML leaves
            // Field null.
            if (this.Field != null)
            {
                writer.WriteStartElement(FIELD);
                writer.AddItem(this.Field);
                writer.WriteEndElement();
            }
        }
        protected virtual void SetValueFromXml([NotNull] System.Xml.XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");
            switch (reader.Name)
            {
                case DIRECTION:
                    this.Direction = reader.ReadElementContentAsEnum<ListSortDirection>();
                    break;
                case INDEX:
                    this.Index = reader.ReadElementContentAsInt();
                    break;
                case FIELD:
                    // Assigning through the property runs the table check against any parent
                    // already set.
                    this.Field = reader.ReadElementContentAs<Field>();
                    break;
                default:
                    // Any element other than Direction, Index or Field aborts reading.
                    throw reader.CreateUnexpectedElementException();
            }
        }
    }
}
