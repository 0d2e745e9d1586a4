/*
 * Builds the SQL text of a sub-select from a table, a field list, join clauses and AND-ed
 * conditions. The builder methods add to the join list or the condition collection and return the
 * same instance, so calls can be chained. The text is assembled only when ValueWithoutAlias is
 * read, in the order fields, table, joins, then WHERE, so the order of Join and Where calls does
 * not matter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// A sub-select: "SELECT fields FROM table [JOIN ...] [WHERE ...]", used as the operand of IN
    /// and IS [NOT] NULL. Only the SQL text is sent; it is not written as XML items.
    /// </summary>
    public class Select : XsqlValue, IStatement
    {
        /// <summary>
        /// Join clauses are stored as finished SQL strings and rendered after FROM in the order
        /// they were added, separated by spaces.
        /// </summary>
        private readonly List<string> _Joins = new List<string>();

        internal Select([NotNull] Table table, [NotNull] IEnumerable<Field> fields)
        {
            if (table == null) throw new ArgumentNullException("table");
            if (fields == null) throw new ArgumentNullException("fields");

            From = new FromClause(table);
            // ToList takes a snapshot, so later changes to the caller's sequence do not reach the
            // select.
            Fields = fields.ToList();
            Conditions = new ConditionCollection();
            IsXmlSelect = true;
        }

        public FromClause From { get; private set; }

        public IList<Field> Fields { get; private set; }

        public ConditionCollection Conditions { get; private set; }

        /// <summary>
        /// False when the select is an operand of another condition rather than a query of its own.
        /// </summary>
        public bool IsXmlSelect { get; set; }

        protected override string ValueWithAlias
        {
            // For example, text "SELECT a FROM t" with alias x renders as "(SELECT a FROM t) AS
            // x".
            get { return string.Format(CultureInfo.InvariantCulture, "({0}) AS {1}", ValueWithoutAlias, Alias); }
        }

        protected override string ValueWithoutAlias
        {
            get
            {
                var text = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1}", string.Join(", ", Fields.Select(x => x.Value).ToArray()), From.Table.Value);
                if (_Joins.Count > 0) text += " " + string.Join(" ", _Joins.ToArray());
                var where = Conditions.Value;
                // When there are no conditions, the WHERE keyword is left out rather than emitted
                // with nothing after it.
                return string.IsNullOrEmpty(where) ? text : text + " WHERE " + where;
            }
        }

        /// <summary>
        /// Inner-joins the table of T on T.foreignKeyName = this table's primaryKeyName.
        /// </summary>
        public Select Join<T>([NotNull] string primaryKeyName, [NotNull] string foreignKeyName) where T : IDataFramework
        {
            var other = Table.Create(typeof(T), Platform.Parent);
            // The primary key is always taken from the FROM table, even after other joins, giving
            // "INNER JOIN other ON other.fk = from.pk".
            _Joins.Add(string.Format(CultureInfo.InvariantCulture, "INNER JOIN {0} ON {1} = {2}", other.Value, new Field(other, foreignKeyName).Value, new Field(From.Table, primaryKeyName).Value));
            return this;
        }

        public Select Where([NotNull] string fieldName, BinaryConditionType conditionType, [CanBeNull] object value)
        {
            // Each call adds its condition with AND; earlier conditions are never replaced.
            Conditions.And(new Field(From.Table, fieldName).ComparedTo(value, conditionType));
            return this;
        }

        public Select Where<T>([NotNull] string fieldName, UnaryConditionType conditionType) where T : IDataFramework
        {
            // The field belongs to T's table, not to the FROM table.
            Conditions.And(new Field(Table.Create(typeof(T), Platform.Parent), fieldName).ComparedTo(conditionType));
            return this;
        }

        public Select And([NotNull] string fieldName, BinaryConditionType conditionType, [CanBeNull] object value)
        {
            return Where(fieldName, conditionType, value);
        }

        public class FromClause
        {
            internal FromClause(Table table)
            {
                Table = table;
            }

            public Table Table { get; private set; }
        }
    }
}
