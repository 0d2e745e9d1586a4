/*
 * Runs an XSL transformation by spooling the stylesheet and the input document into temporary
 * files and passing their paths to XslTransformer.Invoke, which writes to a TextWriter as UTF-8
 * without a byte order mark. Transform uses whatever stylesheet path the last Load stored. Each
 * Transform deletes its own input file when it finishes, while the stylesheet file stays until the
 * finalizer deletes it.
 */
using System.IO;
using System.Text;
using System.Tools.XslTransformer;

namespace System.Xml.Xsl
{
    public class XslCompiledTransform
    {
        private string _StyleSheet;

        /// <summary>
        /// Deletes the stylesheet file saved by the last Load when the object is finalized.
        /// </summary>
        ~XslCompiledTransform()
        {
            if (_StyleSheet != null && File.Exists(_StyleSheet))
            {
                File.Delete(_StyleSheet);
            }
        }

        public void Load(TextReader value)
        {
            // The save writes the temporary path straight into _StyleSheet; on failure it is null
            // and InvalidOperationException is thrown.
            if (!TrySave(value, out _StyleSheet))
            {
                throw new InvalidOperationException("Unable to save XSL data");
            }
        }

        public void Load(XmlReader xmlReader)
        {
            if (!TrySave(xmlReader, out _StyleSheet))
            {
                throw new InvalidOperationException("Unable to save XSL data");
            }
        }

        public void Transform(XmlReader input, XsltArgumentList args, TextWriter output)
        {
            string inputFilePath;
            if (!TrySave(input, out inputFilePath))
            {
                throw new InvalidOperationException("Unable to load XML data");
            }

            // The input file is deleted whether or not the transformation throws.
            try
            {
                XslTransformer.Invoke(_StyleSheet, inputFilePath, new UTF8Encoding(false), output);
            }
            finally
            {
                if (inputFilePath != null && File.Exists(inputFilePath))
                {
                    File.Delete(inputFilePath);
                }
            }
        }

        private static bool TrySave(TextReader reader, out string result)
        {
            // GetTempFileName creates an empty file, which is why it can then be opened with
            // FileMode.Open.
            result = Path.GetTempFileName();
            var buffer = new char[2048];

            try
            {
                using (var fs = new FileStream(result, FileMode.Open, FileAccess.Write, FileShare.None))
                using (var sw = new StreamWriter(fs, new UTF8Encoding(false), 2048))
                {
                    int read;
                    // Copies in 2048-character chunks until the reader returns 0.
                    while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        sw.Write(buffer, 0, read);
                    }
                }
            }
            catch
            {
                // Any failure removes the partial file and reports false through a null result.
                if (File.Exists(result))
                {
                    File.Delete(result);
                }
                result = null;
            }

            return result != null && File.Exists(result);
        }

        private static bool TrySave(XmlReader reader, out string result)
        {
            result = Path.GetTempFileName();

            try
            {
                // The writer omits its own declaration; a declaration node from the reader goes
                // through the processing-instruction case instead.
                var xwSettings = new XmlWriterSettings { OmitXmlDeclaration = true };

                using (var xw = XmlWriter.Create(result, xwSettings))
                {
                    // Replays each node the reader yields into the writer, so the file holds the
                    // re-serialised document; node types not listed are skipped.
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                xw.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                                // With defattr false, attributes defaulted from a DTD are not
                                // written.
                                xw.WriteAttributes(reader, false);
                                // An empty element produces no EndElement node, so it is closed
                                // here.
                                if (reader.IsEmptyElement)
                                {
                                    xw.WriteEndElement();
                                }
                                break;
                            case XmlNodeType.Text:
                                xw.WriteString(reader.Value);
                                break;
                            case XmlNodeType.Whitespace:
                            case XmlNodeType.SignificantWhitespace:
                                xw.WriteWhitespace(reader.Value);
                                break;
                            case XmlNodeType.CDATA:
                                xw.WriteCData(reader.Value);
                                break;
                            case XmlNodeType.EntityReference:
                                xw.WriteEntityRef(reader.Name);
                                break;
                            case XmlNodeType.ProcessingInstruction:
                            case XmlNodeType.XmlDeclaration:
                                xw.WriteProcessingInstruction(reader.Name, reader.Value);
                                break;
                            case XmlNodeType.DocumentType:
                                // The system id falls back to an empty string when absent.
                                xw.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM") ?? string.Empty, reader.Value);
                                break;
                            case XmlNodeType.Comment:
                                xw.WriteComment(reader.Value);
                                break;
                            case XmlNodeType.EndElement:
                                xw.WriteEndElement();
                                break;
                        }
                    }
                }
            }
            catch
            {
                if (File.Exists(result))
                {
                    File.Delete(result);
                }
                result = null;
            }

            return result != null && File.Exists(result);
        }
    }
}
