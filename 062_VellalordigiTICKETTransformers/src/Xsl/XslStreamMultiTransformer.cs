/*
 * Holds one compiled XSLT style sheet, built at construction from a text reader, XML reader or
 * stream by the helpers in XslTextReaderMultiTransformer, so it can be applied to many XML
 * streams. Each Transform call reads the stream through an XmlReader, runs the shared static
 * transform and returns the number of characters written. It is marked obsolete with error set, so
 * any use outside obsolete code fails to compile.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.IO;

namespace Vellalor.digiTICKET.Transformers.Xsl
{
    [global::System.Obsolete("Use XslTransformer", error: true)]
    public class XslStreamMultiTransformer : ITransformer<Stream, TextWriter, long>
    {
        private readonly XslCompiledTransform _StyleSheet;

        public XslStreamMultiTransformer(
            [NotNull] TextReader xslReader)
            : this(XslTextReaderMultiTransformer.CreateStyleSheet(xslReader))
        {
        }

        public XslStreamMultiTransformer(
            [NotNull] XmlReader xslReader)
            : this(XslTextReaderMultiTransformer.CreateStyleSheet(xslReader))
        {
        }

        public XslStreamMultiTransformer(
            [NotNull] Stream xslData)
            : this(XslTextReaderMultiTransformer.CreateStyleSheet(xslData))
        {
        }

        private XslStreamMultiTransformer(
            [NotNull] XslCompiledTransform styleSheet)
        {
            _StyleSheet = styleSheet;
        }

        public long Transform(
            [NotNull] Stream data,
            [NotNull] TextWriter writer)
        {
            // CloseInput = false keeps the caller's stream open after this XmlReader is disposed
            // at the end of the using block.
            using (var reader = XmlReader.Create(data, new XmlReaderSettings
                {
                    CloseInput = false
                }))
            {
                return XslTextReaderMultiTransformer.Transform(_StyleSheet, reader, writer);
            }
        }
    }
}
