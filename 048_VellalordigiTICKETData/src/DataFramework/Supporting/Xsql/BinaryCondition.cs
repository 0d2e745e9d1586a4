/*
 * Builds a two-sided SQL condition such as "a = b", "a LIKE '%x%'" or "a IN (…)". The base class
 * holds the left value (Source) and the right value in Values[1]. GetValue looks up a format
 * template for ConditionType and renders each side through GetConditionItemValue. ReverseCondition
 * yields the logical negation by switching ConditionType on a clone. XML serialization stores
 * ConditionType itself and passes all other elements to the base class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    public sealed class BinaryCondition : ConditionBase, IBinaryCondition
    {
        #region Constructors
        public BinaryCondition()
            : this(null, null, BinaryConditionType.Equal)
        {
        }

        internal BinaryCondition([CanBeNull] IXsqlValue source, [CanBeNull] IXsqlValue target, BinaryConditionType conditionType)
            : base(source, 2)
        {
            Target = target;
            ConditionType = conditionType;
        }
        #endregion

        #region Properties

        public BinaryConditionType ConditionType
        {
            get { return _ConditionType; }
            // Only the constructor, ReverseCondition and XML reading assign this.
            private set { _ConditionType = value; }
        }
        public IXsqlValue Target
        {
            get { return Values[1]; }
            set { Values[1] = value; }
        }
        #endregion

        #region Private Methods

        private static string GetConditionItemValue(IXsqlValue side, BinaryConditionType conditionType)
        {
            // A missing side renders as empty text rather than throwing.
            if (side == null)
                return string.Empty;

            switch (conditionType)
            {
                case BinaryConditionType.Like:
                case BinaryConditionType.NotLike:
                    Literal literalSource = side as Literal;
                    // A Like side that is not a Literal is rendered like an Equal side. A literal
                    // "'abc'" has its quotes stripped and is rewrapped as "'%abc%'", which matches
                    // "abc" anywhere.
                    return (literalSource == null)
                        ? GetConditionItemValue(side, BinaryConditionType.Equal)
                        : string.Format(CultureInfo.InvariantCulture, LIKE_PATTERN_FORMAT, StripSqlStringDelimiters(literalSource.Value));
                default:
                    // Subqueries and other statements are parenthesised, for example "a IN (SELECT
                    // …)" after the IN template adds its own brackets.
                    return (side is IStatement) ? string.Format(CultureInfo.InvariantCulture, "({0})", side.Value) : side.Value;
            }
        }

        private static string StripSqlStringDelimiters(string value)
        {
            // Stripping happens only when the text is at least 2 long and starts and ends with a
            // single quote. "'x'" becomes "x", "''" becomes "", and "abc" is returned unchanged.
            if (string.IsNullOrEmpty(value) || value.Length < 2 || value[0] != '\'' || value[value.Length - 1] != '\'')
                return value;
            return value.Substring(1, value.Length - 2);
        }
        #endregion

        #region ConditionBase Overrides

        protected override string GetValue()
        {
            // For example, GreaterThan with sides "Age" and "18" gives "Age > 18". A ConditionType
            // with no entry in the dictionary makes the indexer throw KeyNotFoundException.
            return string.Format(CultureInfo.InvariantCulture, _ConditionTypeFormat[ConditionType], GetConditionItemValue(Source, ConditionType), GetConditionItemValue(Target, ConditionType));
        }

        #endregion

        #region IBinaryCondition Members

        internal override ICondition ReverseCondition()
        {
            // The negated type is set on the object Clone returns rather than on this condition.
            BinaryCondition condition = this.Clone();
            switch (ConditionType)
            {
                case BinaryConditionType.Equal: condition.ConditionType = BinaryConditionType.NotEqual; break;
                case BinaryConditionType.NotEqual: condition.ConditionType = BinaryConditionType.Equal; break;
                case BinaryConditionType.Like: condition.ConditionType = BinaryConditionType.NotLike; break;
                case BinaryConditionType.NotLike: condition.ConditionType = BinaryConditionType.Like; break;
                // Each comparison is negated rather than having its operands swapped, so "a > b"
                // becomes "a <= b".
                case BinaryConditionType.GreaterThan: condition.ConditionType = BinaryConditionType.LessThanEqual; break;
                case BinaryConditionType.GreaterThanEqual: condition.ConditionType = BinaryConditionType.LessThan; break;
                case BinaryConditionType.LessThan: condition.ConditionType = BinaryConditionType.GreaterThanEqual; break;
                case BinaryConditionType.LessThanEqual: condition.ConditionType = BinaryConditionType.GreaterThan; break;
                case BinaryConditionType.In: condition.ConditionType = BinaryConditionType.NotIn; break;
                case BinaryConditionType.NotIn: condition.ConditionType = BinaryConditionType.In; break;
                default:
                    // Any ConditionType without a listed opposite cannot be reversed.
                    throw new ArgumentOutOfRangeException();
            }
            return condition;
        }
        #endregion

        #region IXmlSerializable Members

        protected override void SetValueFromXml(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            switch (reader.Name)
            {
                case CONDITION_TYPE:
                    {
                        ConditionType = reader.ReadElementContentAsEnum<BinaryConditionType>();
                    }
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        public override string ToString()
        {
            // The text is the rendered SQL fragment, not the type name.
            return Value;
        }

        protected override void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            // ConditionType is written ahead of the base content, and SetValueFromXml reads it
            // back by element name.
            writer.AddItem(CONDITION_TYPE, ConditionType);
            base.WriteXml(writer);
        }
        #endregion

        #region Constants

        private const string CONDITION_TYPE = "ConditionType";

        private const string EQUAL = "{0} = {1}";
        private const string NOT_EQUAL = "{0} <> {1}";
        private const string LIKE = "{0} LIKE {1}";
        private const string NOT_LIKE = "{0} NOT LIKE {1}";
        private const string GREATER_THAN = "{0} > {1}";
        private const string GREATER_THAN_OR_EQUAL = "{0} >= {1}";
        private const string LESS_THAN = "{0} < {1}";
        private const string LESS_THAN_OR_EQUAL = "{0} <= {1}";
        private const string IN = "{0} IN ({1})";
        private const string NOT_IN = "{0} NOT IN ({1})";
        /// <summary>
        /// Used only for Like and NotLike literal sides, and it supplies its own surrounding
        /// quotes.
        /// </summary>
        private const string LIKE_PATTERN_FORMAT = "'%{0}%'";

        /// <summary>
        /// Maps each condition type to a template whose {0} is the source and {1} is the target,
        /// used by GetValue.
        /// </summary>
        private static readonly Dictionary<BinaryConditionType, string> _ConditionTypeFormat = new Dictionary<BinaryConditionType, string> 
        { 
            { BinaryConditionType.Equal, EQUAL },
            { BinaryConditionType.NotEqual, NOT_EQUAL },
            { BinaryConditionType.Like, LIKE },
            { BinaryConditionType.NotLike, NOT_LIKE },
            { BinaryConditionType.GreaterThan, GREATER_THAN },
            { BinaryConditionType.GreaterThanEqual, GREATER_THAN_OR_EQUAL },
            { BinaryConditionType.LessThan, LESS_THAN },
            { BinaryConditionType.LessThanEqual, LESS_THAN_OR_EQUAL },
            { BinaryConditionType.In, IN },
            { BinaryConditionType.NotIn, NOT_IN }
        };

        private BinaryConditionType _ConditionType;

        #endregion
    }
}
