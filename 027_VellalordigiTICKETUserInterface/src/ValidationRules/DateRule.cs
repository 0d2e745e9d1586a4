/*
 * Property validation rule, built on YearRule, that accepts a value when it is a DateTime or its
 * text parses as a date. The TryParseDate overloads do the work. The object overload passes
 * DateTime values through and converts anything else with ToString. The string overload uses an
 * exact parse when DateFormat is set and a general parse otherwise. Only DateFormat takes part in
 * this rule's XML.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Drawing.Design;
using System.Globalization;

using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Parsing;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DateRule : YearRule
    {
        #region Fields

        private const string DATE_FORMAT = "DateFormat";

        /// <summary>
        /// When null or empty, any text the general parser accepts is valid; otherwise the input
        /// must match this format exactly.
        /// </summary>
        private string _DateFormat;

        #endregion Fields

        #region Properties

        protected string DateFormat
        {
            get
            {
                return _DateFormat;
            }
            set
            {
                _DateFormat = value;
            }
        }

        #endregion Properties

        #region Constructors

        public DateRule() : this("Invalid date format")
        { }

        public DateRule(string defaultErrorFormat) : base(defaultErrorFormat)
        { }

        #endregion Constructors

        #region Methods

        protected override bool GetIsValid(object value)
        {
            DateTime date;
            // Only parse success matters here; the parsed date is discarded.
            return TryParseDate(value, DateFormat, out date);
        }

        #region Xml Serialization

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case DATE_FORMAT:
                    DateFormat = reader.ReadElementContentAsString();
                    break;
                default:
                    // Any element other than DateFormat throws, so this rule's XML holds nothing
                    // else.
                    throw reader.CreateUnexpectedElementException();
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // Only DateFormat is written; the base class is not asked to write its own elements.
            writer.AddItem(DATE_FORMAT, DateFormat);
        }

        #endregion Xml Serialization

        internal static bool TryParseDate(object value, string dateFormat, out DateTime result)
        {
            var success = false;
            result = default(DateTime);
            // Null is invalid. A DateTime is valid as it is, even when DateFormat is set, because
            // the format applies only to text.
            if (value != null)
            {
                if (value is DateTime)
                {
                    result = (DateTime)value;
                    success = true;
                }
                else
                {
                    // Passing a string selects the string overload below rather than this one, so
                    // there is no recursion. For example, an int 5 becomes "5" and is parsed as
                    // text.
                    success = TryParseDate(value.ToString(), dateFormat, out result);
                }
            }
            return success;
        }

        internal static bool TryParseDate(string value, string dateFormat, out DateTime result)
        {
            result = default(DateTime);
            // Empty text fails at once. With no format the general parser decides; otherwise the
            // text must match dateFormat exactly under DateTimeStyles.None.
            return !String.IsNullOrEmpty(value) && (String.IsNullOrEmpty(dateFormat) ? TryParseDate(value, out result) : Parse.TryParseExact(value, dateFormat, null, DateTimeStyles.None, out result)
);
        }

        internal static bool TryParseDate(string value, out DateTime result)
        {
            result = default(DateTime);
            // result is reset first, so it holds default(DateTime) whenever parsing is skipped.
            return !String.IsNullOrEmpty(value) && Parse.TryParse(value, out result);
        }

        #endregion Methods
    }
}
