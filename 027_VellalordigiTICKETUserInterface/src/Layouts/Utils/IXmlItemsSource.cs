using System.Collections;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Utils
{
    /// <summary>
    /// A list of items that a layout reads from its XML.
    /// </summary>
    public interface IXmlItemsSource : IEnumerable, IXmlConvertible
    {
    }
}
