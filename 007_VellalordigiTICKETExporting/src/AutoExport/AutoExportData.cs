using System;
using System.IO;
using System.Xml;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Exporting.AutoExport
{
  /// <summary>
  /// An automatic export's file (Name and Content) with the key of the tickets it holds (XmlKey),
  /// which UpdateAutoExportStatus takes back once the file is delivered. It owns its stream.
  /// </summary>
  public class AutoExportData : Disposable, IDataInfo
  {
    private const string CONTENT = "Content";
    private const string NAME = "Name";
    private const string XML_KEY = "XmlKey";

    private Stream _Stream;

    public AutoExportData()
    {
    }

    public AutoExportData(string name, Stream content, string xmlKey)
    {
      Name = name;
      _Stream = content;
      XmlKey = xmlKey;
    }

    public string Name { get; private set; }

    public string XmlKey { get; private set; }

    /// <summary>
    /// Copies the whole content from its start and leaves the stream where it was.
    /// </summary>
    public void ReadAll(Stream output)
    {
      if (output == null)
        throw new ArgumentNullException("output");
      EnsureNotDisposed();

      long position = _Stream.Position;
      _Stream.Seek(0, SeekOrigin.Begin);
      output.Write(_Stream);
      _Stream.Seek(position, SeekOrigin.Begin);
    }

    void IXmlConvertible.ReadXml(XmlReader reader)
    {
      reader.ReadXml(r =>
      {
        switch (r.Name)
        {
          case NAME:
            Name = r.ReadElementContentAsString();
            break;
          case XML_KEY:
            XmlKey = r.ReadElementContentAsString();
            break;
          case CONTENT:
            _Stream = new TemporaryStreamProvider().GetItem();
            r.ReadElementContentAsBase64(_Stream);
            break;
          default:
            throw r.CreateUnexpectedElementException();
        }
      });
    }

    void IXmlConvertible.WriteXml(XmlWriter writer)
    {
      writer.AddItem(NAME, Name);
      writer.AddItem(CONTENT, _Stream);
      writer.AddItem(XML_KEY, XmlKey);
    }

    protected override void Dispose(bool disposing)
    {
      if (_Stream != null)
        _Stream.Dispose();
      _Stream = null;
      base.Dispose(disposing);
    }
  }
}
