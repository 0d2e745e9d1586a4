/*
 * Writes itself to and reads itself from XML; both arguments are marked not null.
 */
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Xml
{
  public interface IXmlConvertible
  {
    void WriteXml([NotNull] XmlWriter writer);
    void ReadXml([NotNull] XmlReader reader);
  }
}
