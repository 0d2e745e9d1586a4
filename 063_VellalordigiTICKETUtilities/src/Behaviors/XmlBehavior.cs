/*
 * Base class for behaviors that load and save themselves as XML. The explicit IXmlConvertible
 * methods forward to protected virtuals. ReadXml passes SetValueFromXml to reader.ReadXml as the
 * callback, so a subclass that reads must override SetValueFromXml, which otherwise throws
 * NotSupportedException. Every subclass must supply WriteXml.
 */
using System;
using System.ServiceModel;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Utilities.Behaviors
{
  public abstract class XmlBehavior<T> : Behavior<T>, IXmlExtension<T> where T : IExtensibleObject<T>
  {
    void IXmlConvertible.ReadXml(XmlReader reader)
    {
      ReadXml(reader);
    }

    void IXmlConvertible.WriteXml(XmlWriter writer)
    {
      WriteXml(writer);
    }

    protected virtual void ReadXml(XmlReader reader)
    {
      reader.ReadXml(SetValueFromXml);
    }

    protected virtual void SetValueFromXml(XmlReader reader)
    {
      throw new NotSupportedException();
    }

    protected abstract void WriteXml(XmlWriter writer);
  }
}
