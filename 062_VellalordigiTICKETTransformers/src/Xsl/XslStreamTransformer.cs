/*
 * Compiles the style sheet from xslReader on every call, applies it once to the XML stream and
 * returns the number of characters written.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.Transformers.Xsl
{
    [global::System.Obsolete("Use XslTransformer", error: true)]
    public class XslStreamTransformer : ITransformer<Stream, TextReader, TextWriter, long>
    {
        public long Transform(
            Stream value,
            TextReader xslReader,
            TextWriter writer)
        {
            var transformer = new XslStreamMultiTransformer(xslReader);
            return transformer.Transform(value, writer);
        }
    }
}
