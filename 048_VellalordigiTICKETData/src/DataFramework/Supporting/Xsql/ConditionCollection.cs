using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// Represents a collection of conditions that are combined with a single logical operator
    /// </summary>
    public class ConditionCollection : ObservableCollection<ICondition>, ICondition, IXmlConvertible
    {
        #region Constants

        /// <summary>
        /// Group Format
        /// </summary>
        private const string GROUP_OPERATOR_FORMAT = "({0})";

        /// <summary>
        /// Item Format
        /// </summary>
        private const string ITEM_OPERATOR_FORMAT = "{0}";

        /// <summary>
        /// Items
        /// </summary>
        private const string ITEMS = "Items";

        /// <summary>
        /// Logical Operator
        /// </summary>
        private const string LOGICAL_OPERATOR = "LogicalOperator";

        /// <summary>
        /// Operator Format
        /// </summary>
        private const string LOGICAL_OPERATOR_FORMAT = " {0} ";

        #endregion
        #region Accessors

        /// <summary>
        /// Gets the logical operator.
        /// </summary>
        /// <value>The logical operator.</value>
        public LogicalOperator LogicalOperator { get; private set; }

        /// <summary>
        /// Gets the xsql.
        /// </summary>
        /// <value>The xsql.</value>
        public string Value
        {
            // Recomputed on every read from the current items, so it always reflects later
            // additions.
            get { return GetValue(); }
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>The values.</value>
        IXsqlValue[] ICondition.Values
        {
            get { return new IXsqlValue[0]; }
        }

        /// <summary>
        /// Gets the reverse condition.
        /// </summary>
        public ICondition Reverse
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionCollection"/> class.
        /// </summary>
        public ConditionCollection()
            : this(Enumerable.Empty<ICondition>(), LogicalOperator.And)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionCollection"/> class.
        /// </summary>
        public ConditionCollection(LogicalOperator logicalOperator)
            : this(Enumerable.Empty<ICondition>(), logicalOperator)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionCollection"/> class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public ConditionCollection([NotNull]ICondition condition)
            : this(condition.AsEnumerable(), LogicalOperator.And)
        {
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionCollection"/> class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="logicalOperator">The logical operator.</param>
        public ConditionCollection([NotNull]ICondition condition, LogicalOperator logicalOperator)
            : this(condition.AsEnumerable(), logicalOperator)
        {
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionCollection"/> class.
        /// </summary>
        /// <param name="conditions">The conditions.</param>
        public ConditionCollection([NotNull]IEnumerable<ICondition> conditions)
            : this(conditions, LogicalOperator.And)
        {
            if (conditions == null)
            {
                throw new ArgumentNullException("conditions");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionCollection"/> class.
        /// </summary>
        /// <param name="conditions">The conditions.</param>
        /// <param name="logicalOperator">The logical operator.</param>
        public ConditionCollection([NotNull]IEnumerable<ICondition> conditions, LogicalOperator logicalOperator)
        {
            if (conditions == null)
            {
                throw new ArgumentNullException("conditions");
            }
            this.LogicalOperator = logicalOperator;
            // The operator is set before the items are added so the collection is consistent as
            // soon as observers see the first item.
            this.AddRange(conditions);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionCollection"/> class.
        /// </summary>
        /// <param name="logicalOperator">The logical operator</param>
        /// <param name="conditions">The conditions.</param>
        public ConditionCollection(LogicalOperator logicalOperator, params ICondition[] conditions)
        {
            this.LogicalOperator = logicalOperator;
            // A null or empty params array gives an empty collection instead of an exception.
            if (conditions != null && conditions.Length > 0)
            {
                foreach (ICondition item in conditions)
                {
                    base.Add(item);
                }
            }
        }

        #endregion

        #region IXmlConvertible Interface Implementations

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            // delegate the reading
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the specified condition.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="logicalOperator">The logical operator.</param>
        public void Add([NotNull]ICondition condition, LogicalOperator logicalOperator)
        {
            // check the parameter specified
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }

            // if the logical operators are the same, just add the condition directly
            if (this.LogicalOperator == logicalOperator)
            {
                base.Add(condition);
                return;
            }

            // get the last condition, if it's a condition collection and it matches the logical operator
            // to be added, just add the condition to the collection
            ConditionCollection last = this.LastOrDefault() as ConditionCollection;
            // Reusing the trailing group keeps alternating calls flat, e.g. And[x, Or[y]] plus Or
            // z gives And[x, Or[y, z]].
            if (last != null && last.LogicalOperator == logicalOperator)
            {
                last.Add(condition);
                return;
            }

            // create a backup of the current item collection
            ConditionCollection backup = new ConditionCollection((IEnumerable<ICondition>)this, this.LogicalOperator);
            // clear the items
            base.Clear();
            // set the new condition operator type
            this.LogicalOperator = logicalOperator;
            // guard, so we don't add a backup that contains no condition items
            if (backup.Count > 0)
            {
                // add the backup
                base.Add(backup);
            }
            // finally add the current item
            base.Add(condition);
        }

        internal void AddAliasToTable([NotNull]Table table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            // iterate all the fields with the same table name but different aliases
            foreach (Field field in this.GetDescendantAndSelfValues().OfType<Field>().Where(x => x.Table.Name.Equals(table.Name, StringComparison.OrdinalIgnoreCase)))
            {
                field.ReassignTable(table);
            }
        }

        /// <summary>
        /// Ands the specified condition.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public void And([NotNull]ICondition condition)
        {
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }

            Add(condition, LogicalOperator.And);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns></returns>
        private string GetValue()
        {
            string output = string.Empty;

            if (this.Count > 0)
            {
                List<string> xsqls = new List<string>();

                foreach (ICondition item in this)
                {
                    string value = item.Value;
                    // Items that render to nothing are skipped, so no stray operator appears
                    // between the remaining parts.
                    if (string.IsNullOrEmpty(value) == false)
                    {
                        bool isGroup = false;
                        IEnumerable<ICondition> collection = item as IEnumerable<ICondition>;
                        if (collection != null)
                        {
                            ConditionCollection group = item as ConditionCollection;
                            if (group != null)
                            {
                                // A nested collection with the same operator needs no brackets,
                                // since AND inside AND keeps the same meaning; only a differing
                                // operator can need them.
                                if (this.LogicalOperator != group.LogicalOperator)
                                {
                                    // Brackets are added only when GetCanTake(2) is true for the
                                    // group, e.g. And[a=1, Or[b=2, c=3]] gives "a=1 AND (b=2 OR
                                    // c=3)".
                                    isGroup = collection.GetCanTake(2);
                                }
                            }
                            else
                            {
                                isGroup = collection.GetCanTake(2);
                            }
                        }
                        xsqls.Add(string.Format(CultureInfo.InvariantCulture, isGroup ? GROUP_OPERATOR_FORMAT : ITEM_OPERATOR_FORMAT, value));
                    }
                }

                if (xsqls.Count > 0)
                {
                    // The operator name is upper-cased and padded with spaces, so two parts joined
                    // by Or read "x OR y"; with no parts the result stays empty.
                    output = string.Join(string.Format(CultureInfo.InvariantCulture, LOGICAL_OPERATOR_FORMAT, this.LogicalOperator.ToString().ToUpperInvariant()), xsqls.ToArray());
                }
            }

            return output;
        }

        /// <summary>
        /// Ors the specified condition.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public void Or([NotNull]ICondition condition)
        {
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }
            Add(condition, LogicalOperator.Or);
        }

        /// <summary>
        /// Sets the value from XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected virtual void SetValueFromXml([NotNull]XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            switch (reader.Name)
            {
                case LOGICAL_OPERATOR:
                    this.LogicalOperator = reader.ReadElementContentAsEnum<LogicalOperator>();
                    break;

                case ITEMS:
                    // The Items element replaces any existing conditions rather than appending to
                    // them.
                    this.Clear();
                    this.AddRange(reader.ReadElementContentAsEnumerable<ICondition>());
                    break;

                default:
                    // throw an exception in the case of an unexpected element
                    throw reader.CreateUnexpectedElementException();
            }
        }

        #endregion
        #region Overriden Methods

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return GetValue();
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
        protected virtual void WriteXml([NotNull]XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }


            // The element names written here must match the cases in SetValueFromXml; reading
            // matches by name, so order is free.
            writer.AddItem(LOGICAL_OPERATOR, this.LogicalOperator);
            writer.AddItem(ITEMS, (IEnumerable<ICondition>)this);
        }

        #endregion
    }
}
