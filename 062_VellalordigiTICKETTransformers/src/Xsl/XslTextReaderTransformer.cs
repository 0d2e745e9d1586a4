/*
 * Compiles the style sheet from xslReader on every call, applies it to the XML read from
 * dataReader and returns the number of characters written to writer.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.Transformers.Xsl
{
    [global::System.Obsolete("Use XslTransformer", error: true)]
    public class XslTextReaderTransformer : ITransformer<TextReader, TextReader, TextWriter, long>
    {
        public long Transform(
            TextReader dataReader,
            TextReader xslReader,
            TextWriter writer)
        {
            var transformer = new XslTextReaderMultiTransformer(xslReader);
            return transformer.Transform(dataReader, writer);
        }
    }
}
