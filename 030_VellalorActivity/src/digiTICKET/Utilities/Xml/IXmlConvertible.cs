/*
 * Lets an object read itself from an XmlReader and write itself to an XmlWriter.
 */
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using System.Xml;

namespace Vellalor.Activity.digiTICKET.Utilities.Xml
{
    public interface IXmlConvertible
    {
        void ReadXml([NotNull] XmlReader reader);
        void WriteXml([NotNull] XmlWriter writer);
    }
}
