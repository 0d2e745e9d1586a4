using System.Windows.Data;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Utilities.Binding
{
	/// <summary>
	/// A value converter that is written to and read from XML.
	/// </summary>
	public interface IXmlValueConverter : IValueConverter, IXmlConvertible
	{
	}
}
