/*
 * Renders a SQL ROW_NUMBER() OVER (ORDER BY ...) value, with an optional alias, and saves its
 * OrderBy to XML and reads it back alongside the base value's fields.
 */
using System;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    public class RowNumber : XsqlValue
    {
        #region ' Constants '
        private const string ORDER_BY = "OrderBy";
        private const string VALUE_FORMAT = "ROW_NUMBER() OVER (ORDER BY {0})";
        private const string VALUE_ALIAS_FORMAT = "ROW_NUMBER() OVER (ORDER BY {0}) AS {1}";
        #endregion // Constants

        #region ' Properties '
        private OrderBy _OrderBy;

        protected override string ValueWithAlias
        {
            // If OrderBy.Value is "Name ASC" and Alias is "Rn", this gives ROW_NUMBER() OVER
            // (ORDER BY Name ASC) AS Rn. The parameterless constructor leaves OrderBy null, so it
            // must be set before either text is read.
            get { return String.Format(VALUE_ALIAS_FORMAT, OrderBy.Value, Alias); }
        }

        protected override string ValueWithoutAlias
        {
            get { return String.Format(VALUE_FORMAT, OrderBy.Value); }
        }

        public OrderBy OrderBy
        {
            get { return _OrderBy; }
            set { _OrderBy = value; }
        }
        #endregion // Properties

        #region ' Constructors '
        public RowNumber()
        {

        }

        public RowNumber(OrderBy orderBy)
            : this(orderBy, null)
        {

        }

        public RowNumber(OrderBy orderBy, string alias)
            : base(alias)
        {
            OrderBy = orderBy;
        }
        #endregion // Constructors

        #region ' XML Methods '
        protected override void WriteXml(XmlWriter writer)
        {
            // OrderBy is written as a sequence of OrderByItem entries under an OrderBy element,
            // before the base class writes its own fields.
            writer.AddItem(ORDER_BY, (System.Collections.Generic.IEnumerable<OrderByItem>)OrderBy);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case ORDER_BY:
                    // An OrderBy element rebuilds the ordering from its items; every other element
                    // is handed to the base class.
                    OrderBy = new OrderBy(reader.ReadElementContentAsEnumerable<OrderByItem>());
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }
        #endregion // XML Methods
    }
}
