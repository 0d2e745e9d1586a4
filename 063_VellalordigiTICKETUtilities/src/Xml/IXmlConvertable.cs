using System.Xml;

namespace Vellalor.digiTICKET.Utilities.Xml
{
    /// <summary>
    /// Provides the ability to be served up in Xml format.
    /// </summary>
    public interface IXmlConvertable
    {
        /// <summary>
        /// Write to an <see cref="XmlWriter"/> that produces the <see cref="XmlDocument"/> for storage or network routing.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> that produces the <see cref="XmlDocument"/>.</param>
        void WriteXml(XmlWriter writer);

        /// <summary>
        /// Reads the <see cref="XmlReader"/> and populates data.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> that produces the <see cref="XmlDocument"/>.</param>
        void ReadXml(XmlReader reader);
    }
}
