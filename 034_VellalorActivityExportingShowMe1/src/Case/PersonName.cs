/*
 * Holds a person's primary name and writes it as a NIEM PersonName element; Person's writer calls
 * it only when Name is set.
 */
using System.Xml;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
    public class PersonName
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Suffix { get; set; }

        internal virtual void WriteNameXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci) 
        {
            // Given, middle, surname and suffix are always emitted in that order, with null parts
            // as empty elements, so a name with no suffix still carries an empty
            // PersonNameSuffixText.
            writer.WriteStartElement("PersonName", "http://niem.gov/niem/niem-core/2.0");
            //<PersonGivenName>
            writer.WriteElementString("PersonGivenName", "http://niem.gov/niem/niem-core/2.0", FirstName ?? "");
            //<PersonMiddleName>
            writer.WriteElementString("PersonMiddleName", "http://niem.gov/niem/niem-core/2.0", MiddleName ?? "");
            //<PersonSurName>
            writer.WriteElementString("PersonSurName", "http://niem.gov/niem/niem-core/2.0", LastName ?? "");
            writer.WriteElementString("PersonNameSuffixText", "http://niem.gov/niem/niem-core/2.0", Suffix ?? "");
            writer.WriteEndElement();
        }
    }
}
