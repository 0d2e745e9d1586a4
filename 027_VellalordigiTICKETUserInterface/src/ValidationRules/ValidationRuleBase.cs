/*
 * Base for validation attributes that can also be stored as XML. IsValid records the value being
 * checked and skips empty values unless ValidateEmpty is set, passing the real checks to
 * GetIsValid. When reading XML, it handles the ValidateEmpty and ErrorFormat elements itself and
 * passes any other element to the subclass. When writing, it emits those two first and then the
 * subclass's items.
 */
namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Xml;

    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Xml;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public abstract class ValidationRuleBase : ValidationAttribute, IValidationRule, IXmlConvertible
    {
        private const string ERROR_FORMAT = "ErrorFormat";
        private const string VALIDATE_EMPTY = "ValidateEmpty";

        internal object CurrentValue { get; private set; }
        protected bool ValidateEmpty { get; set; }

        protected ValidationRuleBase()
        {
        }

        protected ValidationRuleBase(string errorFormat)
            : base(errorFormat)
        {
        }

        protected ValidationRuleBase(Func<string> errorMessageAccessor)
            : base(errorMessageAccessor)
        {
        }

        public override bool IsValid(object value)
        {
            // Stored before the check so that an error-message callback can read the value just
            // validated.
            this.CurrentValue = value;

            // Example: with ValidateEmpty false, null, "" or an empty sequence return true without
            // calling GetIsValid, while "abc" is passed on.
            if (this.ValidateEmpty || !this.GetIsNullOrEmpty(value))
            {
                return this.GetIsValid(value);
            }
            return true;
        }
        protected abstract bool GetIsValid(object value);


        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            this.ReadXml(reader);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            writer.AddItem(VALIDATE_EMPTY, this.ValidateEmpty);
            writer.AddItem(ERROR_FORMAT, this.ErrorMessage);
            this.WriteXml(writer);
        }
        protected abstract void WriteXml(XmlWriter writer);
        protected virtual bool GetIsNullOrEmpty(object value)
        {
            return IsNullOrEmpty(value);
        }

        protected void ReadXml(XmlReader reader)
        {
            // The reader extension hands each child element to SetValueFromXmlInternal.
            reader.ReadXml(this.SetValueFromXmlInternal);
        }

        private void SetValueFromXmlInternal(XmlReader reader)
        {
            switch (reader.Name)
            {
                case VALIDATE_EMPTY:
                    this.ValidateEmpty = reader.ReadElementContentAsBoolean();
                    break;
                case ERROR_FORMAT:
                    this.ErrorMessage = reader.ReadElementContentAsString();
                    break;
                default:
                    this.SetValueFromXml(reader);
                    break;
            }
        }
        protected abstract void SetValueFromXml(XmlReader reader);

        /// <summary>
        /// Null and "" count as empty, as does any IEnumerable for which GetAny reports false.
        /// Other values, including a whitespace string or the number zero, are not empty.
        /// </summary>
        protected static bool IsNullOrEmpty(object value)
        {
            var result = false;
            if (value == null)
            {
                result = true;
            }
            else if (value is string)
            {
                result = (string)value == string.Empty;
            }
            else if (value is System.Collections.IEnumerable)
            {
                result = !((System.Collections.IEnumerable)value).GetAny();
            }
            return result;
        }

        string IValidationRule.ErrorMessage
        {
            get { return this.ErrorMessage; }
            set { this.ErrorMessage = value; }
        }

        /// <summary>
        /// ValidationAttribute.Validate calls IsValid and throws a ValidationException on failure,
        /// using name as the display name in the message.
        /// </summary>
        void IValidationRule.Validate(object value, string name)
        {
            this.Validate(value, name);
        }
    }
}
