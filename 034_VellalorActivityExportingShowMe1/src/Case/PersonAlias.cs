/*
 * Holds one alternate name for a person and writes it as a PersonAlternateName element; Person's
 * writer calls it once for each non-null alias.
 */
using System.Xml;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
    public class PersonAlias
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }

        internal virtual void WriteAlternateNameXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
        {
            // All three name parts are always written in given, middle, surname order, and a null
            // part becomes an empty element rather than being left out.
            writer.WriteStartElement("PersonAlternateName", "http://www.courts.mo.gov/exchanges/MoCriminalDataExchangeExtensions/1.0");
            //<PersonGivenName>
            writer.WriteElementString("PersonGivenName", "http://niem.gov/niem/niem-core/2.0", FirstName ?? "");
            //<PersonMiddleName>
            writer.WriteElementString("PersonMiddleName", "http://niem.gov/niem/niem-core/2.0", MiddleName ?? "");
            //<PersonSurName>
            writer.WriteElementString("PersonSurName", "http://niem.gov/niem/niem-core/2.0", LastName ?? "");
            writer.WriteEndElement();
        }
    }
}
