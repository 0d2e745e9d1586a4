/*
 * Applies an XSLT style sheet to an XML document and returns how many characters were written to
 * the output writer. The document can be a stream, text reader or XML reader, and the style sheet
 * can be any of those or already compiled. The overloads form a chain: each one that takes a raw
 * style sheet compiles it with CreateStyleSheet and calls the compiled-style-sheet overload for
 * the same input kind. The Stream and TextReader versions of that overload wrap the input in an
 * XmlReader and call the XmlReader version, which alone runs the transformation. The class has no
 * fields, so one instance can serve every call.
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
    public class XslTransformer

        : ITransformer<Stream, Stream, TextWriter, long>,
          ITransformer<Stream, TextReader, TextWriter, long>,
          ITransformer<Stream, XmlReader, TextWriter, long>,
          ITransformer<Stream, XslCompiledTransform, TextWriter, long>,
          ITransformer<TextReader, Stream, TextWriter, long>,
          ITransformer<TextReader, TextReader, TextWriter, long>,
          ITransformer<TextReader, XmlReader, TextWriter, long>,
          ITransformer<TextReader, XslCompiledTransform, TextWriter, long>,
          ITransformer<XmlReader, Stream, TextWriter, long>,
          ITransformer<XmlReader, TextReader, TextWriter, long>,
          ITransformer<XmlReader, XmlReader, TextWriter, long>,
          ITransformer<XmlReader, XslCompiledTransform, TextWriter, long>
    {
        #region Methods

        #region Transform

        #region Input: Stream

        /// <summary>
        /// Compiles the style sheet on each call; a caller applying the same sheet many times can
        /// call CreateStyleSheet once and pass the XslCompiledTransform to the matching overload.
        /// </summary>
        public long Transform(
            [NotNull] Stream input,
            [NotNull] Stream xslValue,
            [NotNull] TextWriter writer)
        {
            // Each overload checks its own arguments before any compiling, so a null argument
            // fails with the parameter name of the overload the caller actually used.
            if (input == null)
                throw new ArgumentNullException("input");

            if (xslValue == null)
                throw new ArgumentNullException("xslValue");

            if (writer == null)
                throw new ArgumentNullException("writer");

            var styleSheet = CreateStyleSheet(xslValue);
            return Transform(input, styleSheet, writer);
        }

        public long Transform(
            [NotNull] Stream input,
            [NotNull] TextReader xslReader,
            [NotNull] TextWriter writer)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            if (xslReader == null)
                throw new ArgumentNullException("xslReader");

            if (writer == null)
                throw new ArgumentNullException("writer");

            var styleSheet = CreateStyleSheet(xslReader);
            return Transform(input, styleSheet, writer);
        }

        /// <summary>
        /// An XmlReader style sheet is loaded as it stands, so the settings that reader was created
        /// with govern how the sheet is parsed.
        /// </summary>
        public long Transform(
            [NotNull] Stream input,
            [NotNull] XmlReader xslReader,
            [NotNull] TextWriter writer)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            if (xslReader == null)
                throw new ArgumentNullException("xslReader");

            if (writer == null)
                throw new ArgumentNullException("writer");

            var styleSheet = CreateStyleSheet(xslReader);
            return Transform(input, styleSheet, writer);
        }

        public long Transform(
            [NotNull] Stream input,
            [NotNull] XslCompiledTransform styleSheet,
            [NotNull] TextWriter writer)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            if (styleSheet == null)
                throw new ArgumentNullException("styleSheet");

            if (writer == null)
                throw new ArgumentNullException("writer");

            // CloseInput = false leaves the input stream open for the caller after the XmlReader
            // is disposed at the end of the using block.
            using (var reader = XmlReader.Create(input, new XmlReaderSettings
                {
                    CloseInput = false
                }))
            {
                return Transform(reader, styleSheet, writer);
            }
        }

        #endregion

        #region Input: TextReader

        /// <summary>
        /// Same chain as the stream overloads: compile the style sheet, then hand off to the
        /// TextReader overload that takes a compiled sheet.
        /// </summary>
        public long Transform(
            [NotNull] TextReader inputReader,
            [NotNull] Stream xslValue,
            [NotNull] TextWriter writer)
        {
            if (inputReader == null)
                throw new ArgumentNullException("inputReader");

            if (xslValue == null)
                throw new ArgumentNullException("xslValue");

            if (writer == null)
                throw new ArgumentNullException("writer");

            var styleSheet = CreateStyleSheet(xslValue);
            return Transform(inputReader, styleSheet, writer);
        }

        public long Transform(
            [NotNull] TextReader inputReader,
            [NotNull] TextReader xslReader,
            [NotNull] TextWriter writer)
        {
            if (inputReader == null)
                throw new ArgumentNullException("inputReader");

            if (xslReader == null)
                throw new ArgumentNullException("xslReader");

            if (writer == null)
                throw new ArgumentNullException("writer");

            var styleSheet = CreateStyleSheet(xslReader);
            return Transform(inputReader, styleSheet, writer);
        }

        public long Transform(
            [NotNull] TextReader inputReader,
            [NotNull] XmlReader xslReader,
            [NotNull] TextWriter writer)
        {
            if (inputReader == null)
                throw new ArgumentNullException("inputReader");

            if (xslReader == null)
                throw new ArgumentNullException("xslReader");

            if (writer == null)
                throw new ArgumentNullException("writer");

            var styleSheet = CreateStyleSheet(xslReader);
            return Transform(inputReader, styleSheet, writer);
        }

        public long Transform(
            [NotNull] TextReader inputReader,
            [NotNull] XslCompiledTransform styleSheet,
            [NotNull] TextWriter writer)
        {
            if (inputReader == null)
                throw new ArgumentNullException("inputReader");

            if (styleSheet == null)
                throw new ArgumentNullException("styleSheet");

            if (writer == null)
                throw new ArgumentNullException("writer");

            // The TextReader is wrapped without closing it on disposal, so inputReader stays
            // usable by the caller afterwards.
            using (var reader = XmlReader.Create(inputReader, new XmlReaderSettings
                {
                    CloseInput = false
                }))
            {
                return Transform(reader, styleSheet, writer);
            }
        }

        #endregion

        #region Input: XmlReader

        /// <summary>
        /// An XmlReader input is used directly and not wrapped again, so the settings it was
        /// created with govern how the document is parsed.
        /// </summary>
        public long Transform(
            [NotNull] XmlReader inputReader,
            [NotNull] Stream xslValue,
            [NotNull] TextWriter writer)
        {
            if (inputReader == null)
                throw new ArgumentNullException("inputReader");

            if (xslValue == null)
                throw new ArgumentNullException("xslValue");

            if (writer == null)
                throw new ArgumentNullException("writer");

            var styleSheet = CreateStyleSheet(xslValue);
            return Transform(inputReader, styleSheet, writer);
        }

        public long Transform(
            [NotNull] XmlReader inputReader,
            [NotNull] TextReader xslReader,
            [NotNull] TextWriter writer)
        {
            if (inputReader == null)
                throw new ArgumentNullException("inputReader");

            if (xslReader == null)
                throw new ArgumentNullException("xslReader");

            if (writer == null)
                throw new ArgumentNullException("writer");

            var styleSheet = CreateStyleSheet(xslReader);
            return Transform(inputReader, styleSheet, writer);
        }

        public long Transform(
            [NotNull] XmlReader inputReader,
            [NotNull] XmlReader xslReader,
            [NotNull] TextWriter writer)
        {
            if (inputReader == null)
                throw new ArgumentNullException("inputReader");

            if (xslReader == null)
                throw new ArgumentNullException("xslReader");

            if (writer == null)
                throw new ArgumentNullException("writer");

            var styleSheet = CreateStyleSheet(xslReader);
            return Transform(inputReader, styleSheet, writer);
        }

        public long Transform(
            [NotNull] XmlReader inputReader,
            [NotNull] XslCompiledTransform styleSheet,
            [NotNull] TextWriter writer)
        {
            if (inputReader == null)
                throw new ArgumentNullException("inputReader");

            if (styleSheet == null)
                throw new ArgumentNullException("styleSheet");

            if (writer == null)
                throw new ArgumentNullException("writer");

            // The wrapper counts each character before forwarding it. Disposing it leaves the
            // caller's writer open, and the count is read inside the block after the transform has
            // finished writing.
            using (var w = new CharacterTrackingTextWriter(writer))
            {
                // Passing null as the argument list runs the style sheet with no XSLT parameters
                // or extension objects.
                styleSheet.Transform(inputReader, null, w);
                return w.CharactersWritten;
            }
        }

        #endregion

        #endregion

        #region Creation

        /// <summary>
        /// Loads through an XmlReader with default settings; compilation happens inside Load, so a
        /// malformed or invalid style sheet throws here rather than during Transform.
        /// </summary>
        public static XslCompiledTransform CreateStyleSheet(TextReader xslReader)
        {
            var transform = new XslCompiledTransform();
            transform.Load(XmlReader.Create(xslReader));

            return transform;
        }

        /// <summary>
        /// Reads the XSL stream as text with digiTICKETEncoding.Default through a SafeStreamReader,
        /// which is disposed once Load has finished with it.
        /// </summary>
        public static XslCompiledTransform CreateStyleSheet(Stream xslData)
        {
            XslCompiledTransform transform;

            using (var reader = new SafeStreamReader(xslData, digiTICKETEncoding.Default, true))
            {
                transform = CreateStyleSheet(reader);
            }

            return transform;
        }

        /// <summary>
        /// Loads directly from the given reader, so its settings, such as DTD handling, apply when
        /// the style sheet is read.
        /// </summary>
        public static XslCompiledTransform CreateStyleSheet(XmlReader xslReader)
        {
            var transform = new XslCompiledTransform();
            transform.Load(xslReader);

            return transform;
        }
        #endregion

        #endregion

        #region Nested type: CharacterTrackingTextWriter

        /// <summary>
        /// Same counter as in XslTextReaderMultiTransformer. The base TextWriter sends string and
        /// array writes through Write(char), so the total counts characters, not encoded bytes;
        /// writing "ab" and then a newline character gives 3.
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
            /// Encoding, FormatProvider and NewLine are forwarded, so the wrapper reports the same
            /// settings as the writer it feeds.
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

            /// <summary>
            /// Flush is forwarded, so a flush during or after the transform pushes the text on to
            /// the underlying writer.
            /// </summary>
            public override void Flush()
            {
                _UnderlyingWriter.Flush();
            }

            public override void Write(char value)
            {
                CharactersWritten++;
                // The count goes up before forwarding, so a character is counted even if the
                // underlying Write then throws.
                _UnderlyingWriter.Write(value);
            }
        }
        #endregion
    }
}
