using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Utilities.Extensibility
{
	/// <summary>
	/// An extension that is written to and read from XML with its owner.
	/// </summary>
	public interface IXmlExtension<T> : IExtension<T>, IXmlConvertible where T : IExtensibleObject<T>
	{
	}
}
