using System;
using Vellalor.digiTICKET.Utilities.Xml;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// Represents a collection of XSQL conditions that are comprised of Xsql/Xplr conditions
    /// </summary>
    public class SelectFilter : ConditionCollection
    {
        #region Constants

        /// <summary>
        /// Is Required
        /// </summary>
        private const string IS_REQUIRED = "IsRequired";

        /// <summary>
        /// Order By
        /// </summary>
        private const string ORDER_BY = "OrderBy";

        #endregion
        #region Accessors

        /// <summary>
        /// Gets a value indicating whether this instance has value.
        /// </summary>
        /// <value><c>true</c> if this instance has value; otherwise, <c>false</c>.</value>
        public bool HasValue
        {
            // A filter counts as set if any one part is set: a required flag even if false, a sort
            // order, or at least one condition.
            get { return this.IsRequired != null || this.OrderBy.Count > 0 || this.Count > 0; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is required criteria.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is required criteria; otherwise, <c>false</c>.
        /// </value>
        public bool? IsRequired { get; set; }

        /// <summary>
        /// Gets the order bys.
        /// </summary>
        /// <value>The order bys.</value>
        public OrderBy OrderBy { get; private set; }

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectFilter"/> class.
        /// </summary>
        public SelectFilter()
        {
            // OrderBy starts empty and non-null, so HasValue can read its Count without a null
            // check.
            this.OrderBy = new OrderBy();
        }

        #endregion
        #region Helpers

        /// <summary>
        /// Sets the value from XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void SetValueFromXml([NotNull]XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            switch (reader.Name)
            {
                case IS_REQUIRED:
                    this.IsRequired = reader.ReadElementContentAsBool();
                    break;

                case ORDER_BY:
                    // The OrderBy list is replaced wholesale from the XML, not merged with the
                    // existing one.
                    this.OrderBy = new OrderBy(reader.ReadElementContentAsEnumerable<OrderByItem>());
                    break;

                // Names not handled here, LogicalOperator and Items, fall through to the base,
                // which throws for anything it also does not know.
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
        protected override void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // The base writes the operator and conditions first; the extra elements follow, and
            // because reading matches by name their order is not fixed.
            base.WriteXml(writer);
            writer.AddItem(IS_REQUIRED, this.IsRequired);
            writer.AddItem(ORDER_BY, (System.Collections.Generic.IEnumerable<OrderByItem>)this.OrderBy);
        }

        #endregion
    }
}
