/*
 * Combines validation rules read from a "Rules" XML element. The value is valid only when every
 * rule accepts it. The error message is the message of the first rule that fails, in collection
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules {
    [AttributeUsage(AttributeTargets.Property)]
    public class AndRule : DynamicFormatValidationRule {
        #region XML Tags

        private const string RULES = "Rules";

        #endregion

        public ICollection<IValidationRule> Rules { get; private set; }

        protected override string GetErrorMessage(object value) {
            // The rules are evaluated again here, separately from GetIsValid; when every rule
            // passes, the message is null.
            IValidationRule rule = Rules.FirstOrDefault(x => !x.IsValid(value));

            return (rule != null ? rule.ErrorMessage : null);
        }

        protected override bool GetIsValid(object value) {
            // All stops at the first failing rule, and an empty collection counts as valid.
            return Rules.All(x => x.IsValid(value));
        }

        protected override void WriteXml(XmlWriter writer) {
            writer.AddItem(RULES, Rules);
        }

        protected override void SetValueFromXml(XmlReader reader) {
            switch (reader.Name) {
                case RULES:
                    // The rules read from XML are copied into a List, which fixes their order for
                    // the message lookup.
                    Rules = reader.ReadElementContentAsEnumerable(typeof(IValidationRule)).Cast<IValidationRule>().ToList();
                    return;
            }

            throw reader.CreateUnexpectedElementException();
        }
    }
}
