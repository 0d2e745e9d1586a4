/*
 * Validates that a value lies between Min and Max. Both are held as strings and handed to a
 * RangeAttribute built for the runtime type of the value, which converts them. Min and Max
 * round-trip through XML elements of the same names, and changing either through its property
 * drops the cached attribute. Error text comes from a constructor format, the attribute's message,
 * or a fixed fallback.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    [AttributeUsage(AttributeTargets.Property)]
    public class RangeRule : DynamicFormatValidationRule
    {
        #region Constant(s) ......................................................................

        private const string MAX = "Max";
        private const string MIN = "Min";

        #endregion
        #region Private Fields ...................................................................

        private string _Min;
        private string _Max;
        /// <summary>
        /// Cached attribute built in GetIsValid. The Min and Max setters clear it on a real change.
        /// </summary>
        private RangeAttribute _RangeAttribute;
        private string _ErrorMessageOverride;

        #endregion
        #region Public Properties ................................................................

        protected string Min
        {
            get { return _Min; }
            set
            {
                if (_Min != value)
                {
                    _Min = value;
                    _RangeAttribute = null;
                }
            }
        }

        protected string Max
        {
            get { return _Max; }
            set
            {
                if (_Max != value)
                {
                    _Max = value;
                    _RangeAttribute = null;                    
                }
            }
        }

        #endregion
        #region Constructor(s) ...................................................................

        protected RangeRule()
        {
        }

        /// <summary>
        /// The format given here takes precedence over every other error message. Null or empty
        /// leaves the others in charge.
        /// </summary>
        protected RangeRule(string defaultErrorFormat)
            : this()
        {
            _ErrorMessageOverride = defaultErrorFormat;
        }

        #endregion
        #region Private Methods ..................................................................

        /// <summary>
        /// Builds the attribute from the value's runtime type, so Min and Max must be text that
        /// type can be converted from, such as '1' and '10' for an int.
        /// </summary>
        protected override bool GetIsValid(object value)
        {            
            Type valueType = value.GetType();
            if (_RangeAttribute == null || _RangeAttribute.OperandType.IsAssignableFrom(valueType))
            {
                _RangeAttribute = new RangeAttribute(valueType, Min, Max);
            }            
            return _RangeAttribute.IsValid(value);
        }

        /// <summary>
        /// Writes Min and then Max as child elements named by the constants, matching what
        /// SetValueFromXml reads.
        /// </summary>
        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(MIN, Min);
            writer.AddItem(MAX, Max);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case MIN:
                    _Min = reader.ReadElementContentAsString();
                    break;
                case MAX:
                    _Max = reader.ReadElementContentAsString();
                    break;
                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }

        protected override string GetErrorMessage(object value)
        {
            string errorMessage;
            // Priority is the constructor's format, then the attribute's message, then a fixed
            // format with a name placeholder and the min and max filled in.
            if(!string.IsNullOrEmpty(_ErrorMessageOverride))
            {
                errorMessage = _ErrorMessageOverride;
            }
            else if(_RangeAttribute != null && !string.IsNullOrEmpty(_RangeAttribute.ErrorMessage))
            {
                errorMessage = _RangeAttribute.ErrorMessage;
            }
            else
            {
                // Doubled braces keep {0} as a placeholder. For example, Min '1' and Max '10' give
                // The field '{0}' must be between 1 and 10.
                errorMessage = string.Format("The field '{{0}}' must be between {0} and {1}", Min, Max);
            }
            return errorMessage;
        }

        #endregion
    }
}
