/*
 * Converts between an XML stream and a single SVG command. Reading gathers every command into a
 * collection and collapses it; writing serializes one command into a fresh temporary stream that
 * the caller owns.
 */
using System.IO;
using System.Xml;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;

public static class SvgSerializer
{
    /// <summary>
    /// Whitespace is ignored and invalid characters are not rejected; a new settings object is
    /// built on every access.
    /// </summary>
    private static XmlReaderSettings ReaderSettings
    {
        get { return new XmlReaderSettings
        {
            IgnoreWhitespace = true,
            CheckCharacters = false,
            CloseInput = false
        }; }
    }

    private static XmlWriterSettings WriterSettings
    {
        get { return new XmlWriterSettings
        {
            OmitXmlDeclaration = true,
            Indent = false,
            NewLineHandling = NewLineHandling.None,
            CheckCharacters = false
        }; }
    }

    public static ISvgCommand Deserialize(Stream value)
    {
        using(TextReader textReader = new StreamReader(value))
        using(var reader = XmlReader.Create(textReader, ReaderSettings))
        {
            var collection = new SvgCommandCollection();
            collection.Read(reader);
            // No commands gives null, one gives that command itself, and more give the whole
            // collection.
            switch(collection.Count)
            {
                case 0: return null;
                case 1: return collection[0];
                default: return collection;
            }
        }
    }

    public static Stream Serialize(ISvgCommand value)
    {
        var stream = new TemporaryStreamProvider().GetItem();
        try
        {
            using(TextWriter textWriter = new SafeStreamWriter(stream, Vellalor.digiTICKET.Utilities.digiTICKETEncoding.Default, true))
            using(var writer = XmlWriter.Create(textWriter, WriterSettings))
            {
                value.Write(writer);
            }
        }
        catch
        {
            // If writing fails, the temporary stream is disposed before the exception is rethrown,
            // so only a successful call hands a stream back.
            stream.Dispose();
            throw;
        }
        return stream;
    }
}
