/*
 * Combines text-length rules with a logical And or Or and is itself a text-length rule, so
 * collections can nest. A value is checked through the length of its invariant-culture text. The
 * error message is built from the children's joined evaluation texts. In XML the operator comes
 * first, followed by the child rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Globalization;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    [AttributeUsage(AttributeTargets.Class)]
    [XmlAlias("TextLengths")]
    public class TextLengthRuleCollection : DynamicFormatValidationRule, ICollection<ITextLengthRule>, ITextLengthRule
    {
        const string OPERATOR = "Operator";

        /// <summary>
        /// Keeps child rules in insertion order and allows duplicates, and that order is also the
        /// order of the evaluation text.
        /// </summary>
        List<ITextLengthRule> _InternalCollection;

        public LogicalOperator Operator { get; set; }

        public TextLengthRuleCollection()
        {
            _InternalCollection = new List<ITextLengthRule>();
        }

        #region IEnumerable<ITextLengthRule> Members

        public IEnumerator<ITextLengthRule> GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection<ITextLengthRule> Members

        public void Add(ITextLengthRule item)
        {
            _InternalCollection.Add(item);
        }

        public void Clear()
        {
            _InternalCollection.Clear();
        }

        public bool Contains(ITextLengthRule item)
        {
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(ITextLengthRule[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(ITextLengthRule item)
        {
            return _InternalCollection.Remove(item);
        }

        public int Count
        {
            get { return _InternalCollection.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #region ITextLengthRule Members

        public string EvaluationText
        {
            get { return GetEvaluationText(this.Operator, this._InternalCollection); }
        }

        /// <summary>
        /// With no child rules, And accepts every length and Or rejects every length, following All
        /// and Any on an empty sequence.
        /// </summary>
        public bool IsValid(int length)
        {
            switch (Operator)
            {
                case LogicalOperator.And:
                    return this.All(x => x.IsValid(length));
                case LogicalOperator.Or:
                    return this.Any(x => x.IsValid(length));
                default:
                    // Any operator other than And or Or fails here rather than being treated as
                    // one of them.
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Overrides

        protected override string GetErrorMessage(object value)
        {
            // The {0} placeholder stays in the text for the field name, so Or over children with
            // texts A and B gives "The field '{0}' must have a length A or B".
            return "The field '{0}' must have a length " + EvaluationText;
        }

        /// <summary>
        /// A null value formats as an empty string, giving length 0, and the number 12.5 becomes
        /// "12.5", giving length 4.
        /// </summary>
        protected override bool GetIsValid(object value)
        {
            // string length to handle when the value is a string
            return IsValid(String.Format(CultureInfo.InvariantCulture, "{0}", value).Length);
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(OPERATOR, Operator);
            writer.AddItem<ITextLengthRule>((string) null, this);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case OPERATOR:
                    Operator = reader.ReadElementContentAsEnum<LogicalOperator>();
                    break;
                default:
                    // Every element other than Operator is read as a child rule, so rules are
                    // appended in document order.
                    Add(reader.ReadElementContentAs<ITextLengthRule>());
                    break;
            }
        }

        #endregion

        static string GetEvaluationText(LogicalOperator logicalOperator, IEnumerable<ITextLengthRule> rules)
        {
            var evaluationTexts = new List<string>();
            foreach (ITextLengthRule rule in rules)
            {
                string evaluationText = rule.EvaluationText;
                // A child that is itself a collection is wrapped in parentheses, so Or over a rule
                // A and a nested And of B and C reads "A or (B and C)".
                if (rule is IEnumerable<ITextLengthRule>)
                {
                    evaluationText = String.Format(CultureInfo.InvariantCulture, "({0})", evaluationText);
                }
                evaluationTexts.Add(evaluationText);
            }
            string logicalOperatorText;
            switch (logicalOperator)
            {
                case LogicalOperator.And:
                    logicalOperatorText = " and ";
                    break;
                case LogicalOperator.Or:
                    logicalOperatorText = " or ";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("logicalOperator");
            }
            // No child rules yield an empty string.
            return String.Join(logicalOperatorText, evaluationTexts.ToArray());
        }
    }
}
