// Stand-in for the MSXML2 COM component (Windows only), with just the members that
// XslTransformer (065) calls. Loading and transforming are handed on to System.Xml and
// System.Xml.Xsl, so the transform is real.
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace MSXML2
{
    public interface DOMDocument
    {
        bool async { get; set; }

        bool load(object xmlSource);

        string transformNode(DOMDocument stylesheet);
    }

    public class DOMDocumentClass : DOMDocument
    {
        private readonly XmlDocument _Document = new XmlDocument();

        public bool async { get; set; }

        public bool load(object xmlSource)
        {
            try
            {
                _Document.Load(xmlSource.ToString());
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public string transformNode(DOMDocument stylesheet)
        {
            var transform = new XslCompiledTransform();
            transform.Load(((DOMDocumentClass)stylesheet)._Document);
            var settings = transform.OutputSettings.Clone();
            settings.OmitXmlDeclaration = true;
            using (var writer = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(writer, settings))
                {
                    transform.Transform(_Document, xmlWriter);
                }
                return writer.ToString();
            }
        }
    }
}
