/*
 * Compiles an XSLT style sheet once and applies it to XML read from text readers, counting the
 * output characters. XslStreamMultiTransformer also uses the internal static CreateStyleSheet and
 * Transform helpers, so both classes share one compilation and output path. Output passes through
 * a private TextWriter wrapper that counts characters before forwarding them to the caller's
 * writer.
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
    public class XslTextReaderMultiTransformer : ITransformer<TextReader, TextWriter, long>
    {
        private readonly XslCompiledTransform _StyleSheet;

        public XslTextReaderMultiTransformer(
            [NotNull] TextReader xslReader)
			: this(CreateStyleSheet(xslReader))
        {
        }

        public XslTextReaderMultiTransformer(
            [NotNull] XmlReader xslReader)
            : this(CreateStyleSheet(xslReader))
        {
        }

        public XslTextReaderMultiTransformer(
            [NotNull] Stream xslData)
            : this(CreateStyleSheet(xslData))
        {
        }

        private XslTextReaderMultiTransformer(
            [NotNull] XslCompiledTransform styleSheet)
        {
            _StyleSheet = styleSheet;
        }

        public long Transform(
            [NotNull] TextReader dataReader,
            [NotNull] TextWriter writer)
        {
            // CloseInput = false leaves dataReader open for the caller after this XmlReader is
            // disposed.
            using (var reader = XmlReader.Create(dataReader, new XmlReaderSettings
                {
                    CloseInput = false
                }))
            {
                return Transform(_StyleSheet, reader, writer);
            }
        }

        internal static XslCompiledTransform CreateStyleSheet(TextReader xslReader)
        {
            var transform = new XslCompiledTransform();
            transform.Load(XmlReader.Create(xslReader));

            return transform;
        }

        internal static XslCompiledTransform CreateStyleSheet(Stream xslData)
        {
            XslCompiledTransform transform;

            // Reads the XSL stream as text with digiTICKETEncoding.Default; the reader is disposed
            // once Load has compiled the style sheet.
            using (var reader = new SafeStreamReader(xslData, digiTICKETEncoding.Default, true))
            {
                transform = CreateStyleSheet(reader);
            }

            return transform;
        }

        internal static XslCompiledTransform CreateStyleSheet(XmlReader xslReader)
        {
            var transform = new XslCompiledTransform();
            transform.Load(xslReader);

            return transform;
        }

        internal static long Transform(
            XslCompiledTransform transform,
            XmlReader reader,
            TextWriter writer)
        {
            // Disposing the wrapper does not dispose the caller's writer, because TextWriter's own
            // disposal is left unchanged; the count is read before the block ends.
            using (var w = new CharacterTrackingTextWriter(writer))
            {
                transform.Transform(reader, null, w);
                return w.CharactersWritten;
            }
        }

        /// <summary>
        /// Counts characters, not bytes, because the base TextWriter routes string and array writes
        /// down to Write(char). For example, the output "&lt;a&gt;é&lt;/a&gt;" gives 8, and a CR LF
        /// line break adds 2.
        /// </summary>
        private class CharacterTrackingTextWriter : TextWriter
        {
            private readonly TextWriter _UnderlyingWriter;

            public CharacterTrackingTextWriter(TextWriter underlyingWriter)
            {
                _UnderlyingWriter = underlyingWriter;
            }

            public long CharactersWritten { get; private set; }

            /// <summary>
            /// Encoding, FormatProvider and NewLine are forwarded, so code that writes through the
            /// wrapper sees the underlying writer's settings.
            /// </summary>
            public override System.Text.Encoding Encoding
            {
                get { return _UnderlyingWriter.Encoding; }
            }

            public override IFormatProvider FormatProvider
            {
                get { return _UnderlyingWriter.FormatProvider; }
            }

            public override string NewLine
            {
                get { return _UnderlyingWriter.NewLine; }
                set { _UnderlyingWriter.NewLine = value; }
            }

            public override void Flush()
            {
                _UnderlyingWriter.Flush();
            }

            public override void Write(char value)
            {
                CharactersWritten++;
                _UnderlyingWriter.Write(value);
            }
        }
    }
}
