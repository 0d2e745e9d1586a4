/*
 * Validates a value by the length of its invariant-culture string form, comparing that length to a
 * limit with one of six operators. The operator and limit come from properties or from XML. The
 * Type and Value elements are handled here, after the base class handles its own elements, and
 * WriteXml writes them back. EvaluationText turns the operator and limit into an English phrase
 * that ToString and the error message both reuse.
 */
namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    using System;
    using System.Globalization;
    using System.Xml;

    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>
    /// Defines a ValidationAttribute for String properties/fields that contain requirements for a length. Several comparison types are provided to allow conditions suitable for an end user.
    /// </summary>
    [XmlAlias("TextLength")]
    [AttributeUsage(AttributeTargets.Property)]
    public class TextLengthRule : DynamicFormatValidationRule, ITextLengthRule, IXmlConvertible
    {
        #region Fields
        /// <summary>
        /// Defines the default TextLengthEvaluationType ({0}) used in TextLengthValidationRule if no type specified in constructor.
        /// </summary>
        public const TextLengthEvaluationType DEFAULT_TYPE = TextLengthEvaluationType.LessEqual;

        /// <summary>
        /// These element names are shared by WriteXml and SetValueFromXml, so reading and writing
        /// stay in step.
        /// </summary>
        private const string TYPE = "Type";

        private const string VALUE = "Value";
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the ValidationTextLengthType used in the validation.
        /// </summary>
        /// <value>
        /// The ValidationTextLengthType.
        /// </value>
        public TextLengthEvaluationType Type { get; set; }

        /// <summary>
        /// Gets or sets Value used in the comparison.
        /// </summary>
        /// <value>
        /// The Value.
        /// </value>
        public int Value { get; set; }

        /// <summary>
        /// Gets the evaluation text.
        /// </summary>
        public string EvaluationText
        {
            get
            {
                // Example: Type GreaterEqual with Value 3 gives "greater than or equal to 3".
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", GetTextLengthEvaluationTypeText(this.Type), this.Value);
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// With Value left at 0, an unconfigured rule fails any non-empty text. Empty values still
        /// pass unless ValidateEmpty is set in the base.
        /// </summary>
        public TextLengthRule()
        {
            this.Type = TextLengthEvaluationType.LessEqual;
        }

        /// <summary>
        /// Settings are read after the defaults are set, so elements missing from the XML keep
        /// LessEqual and 0.
        /// </summary>
        public TextLengthRule(XmlReader reader)
            : this()
        {
            ReadXml(reader);
        }
        #endregion

        #region Methods

        public bool IsValid(int length)
        {
            return GetIsValid(length, this.Type, this.Value);
        }

        protected override bool GetIsValid(object value)
        {
            // Formats the value with "{0}" under the invariant culture, so a non-string is
            // measured by its text. For example, 12345 becomes "12345" with length 5, which fails
            // LessEqual 4. A null value reaches here only when ValidateEmpty is set, and formats
            // to length 0.
            return this.IsValid(string.Format(CultureInfo.InvariantCulture, "{0}", value).Length);
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(TYPE, this.Type, TextLengthEvaluationType.LessEqual);
            writer.AddItem(VALUE, this.Value);
        }

        public override string ToString()
        {
            return this.EvaluationText;
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // The base reader calls this for each element it does not handle itself. Any name
            // other than Type or Value throws.
            switch (reader.Name)
            {
                case TYPE:
                    this.Type = reader.ReadElementContentAsEnum<TextLengthEvaluationType>();
                    break;
                case VALUE:
                    this.Value = reader.ReadElementContentAsInt();
                    break;
                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }
        #endregion

        #region Resources

        /// <summary>
        /// Returns a format string that leaves {0} in place for the property name; the value
        /// argument is not used. Example: Less with 10 gives "The field '{0}' must have a length
        /// less than 10".
        /// </summary>
        protected override string GetErrorMessage(object value)
        {
            return "The field \'{0}\' must have a length " + this.EvaluationText;
        }

        /// <summary>
        /// Example: a length of 8 against limit 8 passes GreaterEqual but fails Greater. An enum
        /// value outside the six named members throws.
        /// </summary>
        private static bool GetIsValid(int value, TextLengthEvaluationType type, int limit)
        {
            switch (type)
            {
                case TextLengthEvaluationType.Equal:
                    return value == limit;
                case TextLengthEvaluationType.NotEqual:
                    return value != limit;
                case TextLengthEvaluationType.Greater:
                    return value > limit;
                case TextLengthEvaluationType.GreaterEqual:
                    return value >= limit;
                case TextLengthEvaluationType.Less:
                    return value < limit;
                case TextLengthEvaluationType.LessEqual:
                    return value <= limit;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static string GetTextLengthEvaluationTypeText(TextLengthEvaluationType type)
        {
            switch (type)
            {
                case TextLengthEvaluationType.Equal:
                    return "equal to";
                case TextLengthEvaluationType.NotEqual:
                    return "not equal to";
                case TextLengthEvaluationType.Greater:
                    return "greater than";
                case TextLengthEvaluationType.GreaterEqual:
                    return "greater than or equal to";
                case TextLengthEvaluationType.Less:
                    return "less than";
                case TextLengthEvaluationType.LessEqual:
                    return "less than or equal to";
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        #endregion
    }
}
