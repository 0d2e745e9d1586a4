/*
 * Validation rule that accepts only a four-digit year from 1800 to 2199 by regular expression and
 * stores no settings in XML.
 */
using System;
using System.Diagnostics.Contracts;
using System.Security.Policy;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    [AttributeUsage(AttributeTargets.Class)]
    public class YearRule : RegExRule
    {
        /// <summary>
        /// The first two digits must be 18, 19, 20 or 21, so 1799 and 2200 both fail.
        /// </summary>
        private const string YEAR_ONLY_PATTERN = @"^(?:18|19|20|21)\d\d$";

        public YearRule()
            : this("Invalid year format")
        {
        }

        public YearRule(string defaultErrorFormat)
            : base(defaultErrorFormat)
        {
            Pattern = YEAR_ONLY_PATTERN;
        }

        protected override void WriteXml(XmlWriter writer)
        {
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Any element met while reading is rejected, since this rule has no readable settings.
            throw XmlReaderExtends.CreateUnexpectedElementException(reader);
        }
    }
}
