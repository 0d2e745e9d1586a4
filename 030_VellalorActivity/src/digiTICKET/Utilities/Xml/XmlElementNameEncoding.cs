using System.Text;
using Vellalor.Activity.digiTICKET.Utilities.Converters;

namespace Vellalor.Activity.digiTICKET.Utilities.Xml
{
    /// <summary>
    /// Encoding for a value that is supposed to represent the name part of a XML element
    /// </summary>
    public class XmlElementNameEncoding : EscapedEncoding
    {
        public static XmlElementNameEncoding ElementNameEncoding { get { return _ElementNameEncoding; } }
        private static XmlElementNameEncoding _ElementNameEncoding = new XmlElementNameEncoding();

        protected override bool IsCharValid(char value, int index)
        {
            // Position 0 uses the stricter name-start rule, so a character valid later in a name,
            // such as a digit, is still escaped when it comes first.
            return index == 0 ? value.IsValidXmlNameStart() : value.IsValidXmlNameNonStart();
        }

        protected override char EscapeEndChar { get { return '_'; } }

        /// <summary>
        /// Start and end markers are the same character, so each escape is wrapped in underscores.
        /// </summary>
        protected override char EscapeStartChar { get { return '_'; } }
    }
}
