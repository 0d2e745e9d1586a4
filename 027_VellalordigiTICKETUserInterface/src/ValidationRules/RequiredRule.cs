/*
 * A rule that fails on null or empty values with a fixed message format. It has no XML settings:
 * writing produces nothing, and reading any element throws.
 */
using System;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules {
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class RequiredRule : StaticFormatValidationRule {
        public RequiredRule()
            : this("The '{0}' field is required") {
            // Do nothing
        }

        /// <summary>
        /// This constructor lets subclasses such as AllRequiredRule supply their own message
        /// format.
        /// </summary>
        protected RequiredRule(String errorMessage)
            : base(errorMessage) {
            // ValidateEmpty is switched on for this rule and for every subclass that goes through
            // this constructor.
            ValidateEmpty = true;
        }

        protected override bool GetIsValid(object value) {
            return !GetIsNullOrEmpty(value);
        }

        #region XML Serialization

        protected override void WriteXml(XmlWriter writer) {
            // Do nothing
        }

        protected override void SetValueFromXml(XmlReader reader) {
            throw reader.CreateUnexpectedElementException();
        }

        #endregion
    }
}
