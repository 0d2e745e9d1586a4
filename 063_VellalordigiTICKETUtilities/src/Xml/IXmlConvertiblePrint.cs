/*
 * Adds WritePrintXml, a second XML output beside WriteXml, taking a non-null writer.
 */
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Xml
{
  public interface IXmlConvertiblePrint : IXmlConvertible
  {
    void WritePrintXml([NotNull] XmlWriter writer);
  }
}
