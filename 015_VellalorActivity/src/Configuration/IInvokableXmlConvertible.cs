/*
 * An XML-convertible item that can also be run through Invoke.
 */
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.Configuration
{
  public interface IInvokableXmlConvertible : IXmlConvertible
  {
    void Invoke();
  }
}
