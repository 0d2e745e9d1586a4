/*
 * Adds a separate print-oriented XML writing method to the convertible contract.
 */
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Utilities.Xml
{
    public interface IXmlConvertablePrint : IXmlConvertable
    {
        void WritePrintXml(XmlWriter writer);
    }
}
