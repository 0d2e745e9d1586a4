/*
 * Validation rule that passes when any of its child rules accepts the value. Its error message
 * gives the base text followed by each child's message on its own indented line. Child rules are
 * written to XML under a Rules element and read back from it, replacing the current list, and any
 * other element name throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml;
using System.Linq.Expressions;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    [AttributeUsage(AttributeTargets.Property)]
    public class OrRule : StaticFormatValidationRule
    {

        #region Constants

        /// <summary>
        /// A line break plus three spaces, which indents each child message under the header.
        /// </summary>
        private const string CR_LF_SPACE = "\r\n   ";

        #endregion

        #region Parsing Constants

        private const string RULES = "Rules";

        #endregion

        #region Properties

        private ICollection<IValidationRule> rules;

        public ICollection<IValidationRule> Rules
        {
            get { return rules; }
            private set { rules = value; }
        }

        #endregion

        #region Constructors

        public OrRule()
            : base("One of the following conditions must be met:")
        {
            this.Rules = new List<IValidationRule>();
        }

        #endregion

        #region ValidationRule Overrides

        public override string FormatErrorMessage(string name)
        {
            var rules = (from x in Rules select x.FormatErrorMessage(name)).ToArray<string>();

            // Example: with two children whose messages are A and B, the result is the header
            // text, then A, then B, each preceded by a CRLF and three spaces. With no children,
            // the header is followed by the separator alone.
            return base.FormatErrorMessage(name) + CR_LF_SPACE + string.Join(CR_LF_SPACE, rules);
        }

        #endregion

        #region StaticFormatValidationRule Overrides

        protected override bool GetIsValid(object value)
        {
            // An empty Rules list makes every value invalid, because Any finds nothing.
            return
                (from x in this.Rules where x.IsValid(value) select x).Any();
        }

        #endregion

        #region XmlWritable Overrides

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(RULES, this.Rules);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case RULES:
                    {
                        this.Rules =
                            (from x in reader.ReadElementContentAsEnumerable(typeof(IValidationRule), Type.EmptyTypes).Cast<IValidationRule>()
                             select x).ToList<IValidationRule>();
                        break;
                    }
                default:
                    {
                        throw reader.CreateUnexpectedElementException();
                    }
            }
        }

        #endregion
    }
}
