/*
 * Supplies the escaping rules for XML element names: a character is judged by its position, and
 * escapes are both opened and closed with '_'. A shared instance is available through
 * ElementNameEncoding.
 */
using Vellalor.digiTICKET.Utilities.Converters;
using System.Xml;

namespace Vellalor.digiTICKET.Utilities.Xml
{
    public class XmlElementNameEncoding:EscapedEncoding
    {
        #region Fields

        /// <summary>
        /// Created once when the type initializes and returned by ElementNameEncoding.
        /// </summary>
        static XmlElementNameEncoding _ElementNameEncoding = new XmlElementNameEncoding();

        #endregion

        #region Constructor

        public XmlElementNameEncoding()
        {
           
        }

        #endregion

        #region Implement
        protected override char EscapeEndChar
        {
            get { return '_'; }
        }

        protected override char EscapeStartChar
        {
            get { return '_'; }
        }

        protected override bool IsCharValid(char value, int index)
        {
            // Position matters, so the same character can be valid at index 0 and invalid later,
            // or the reverse.
            return index == 0 ? value.IsValidXmlNameStart() : value.IsValidXmlNameNonStart();
        }
        #endregion

        #region Static

        public static XmlElementNameEncoding ElementNameEncoding
        {
            get { return _ElementNameEncoding; }
        }
        #endregion
    }
}
