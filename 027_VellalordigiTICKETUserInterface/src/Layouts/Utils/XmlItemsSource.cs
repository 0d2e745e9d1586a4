/*
 * Base for items sources loaded from XML. Subclasses fill their items in ReadXml and expose them
 * through Items for enumeration. Writing back to XML is not supported and throws.
 */
using System.Collections;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Utils {
    public abstract class XmlItemsSource : IXmlItemsSource {
        protected abstract IEnumerable Items { get; }

        public abstract void ReadXml(XmlReader reader);

        IEnumerator IEnumerable.GetEnumerator() {
            return Items.GetEnumerator();
        }

        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }
}
