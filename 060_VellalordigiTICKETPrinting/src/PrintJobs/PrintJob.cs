/*
 * Models a print job as an ordered list of page collections, plus a module name and a data object
 * that the pages render from. The constructor seeds Parameters with platform, environment, date
 * and customer values. CreateSvg serializes the data object into one XML stream and has every page
 * render from that stream. PrepareSections builds one style sheet per distinct Section name from
 * Module, so Module should be set before it runs. DataObject has no public setter: it is filled
 * through SetParent or from XML, and CreateSvg and DataObjectTypeName throw until it is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;
using IXmlConvertible = Vellalor.digiTICKET.Utilities.Xml.IXmlConvertible;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
  /// <summary>
  /// Provides a custom print job.
  /// </summary>
  public class PrintJob :
    PrintObjectCollectionBase<IPrintJob, IPageCollection>,
    IPrintJob,
    IChildOf<IXmlConvertiblePrint>
  {
    #region Private Fields

    /// <summary>
    /// The first group are parameter keys seeded by the constructor; MODULE and DATA_OBJECT are the
    /// XML element names matched in SetValueFromXml and written by WriteXml.
    /// </summary>
    private const string
      CURRENT_SYSTEM_DATE_KEY = "CurrentSystemDate",
      CUSTOMER_CITY_KEY = "CustomerCity",
      CUSTOMER_COUNTY_KEY = "CustomerCounty",
      CUSTOMER_DEPARTMENT_KEY = "CustomerDepartment",
      CUSTOMER_NAME_KEY = "CustomerName",
      CUSTOMER_STATE_KEY = "CustomerState",
      DATA_OBJECT = "DataObject",
      ENVIRONMENT_KEY = "Environment",
      MODULE = "Module",
      PLATFORM_KEY = "Platform";

    private IXmlConvertiblePrint _DataObject;
    private string _Module;

    #endregion Private Fields


    #region Constructors

    /// <summary>
    /// Initializes a new <see cref="PrintJob"/>.
    /// </summary>
    public PrintJob() {
      // The indexer overwrites any existing entry, so later code can replace these defaults by
      // assigning the same key. The date uses DateTime.Now.ToString(), so it is the construction
      // time in the current culture's format, not the print time.
      Parameters[PLATFORM_KEY] = Platform.Laptop.ToString();
      Parameters[ENVIRONMENT_KEY] = AppConfig.Environment;
      Parameters[CURRENT_SYSTEM_DATE_KEY] = DateTime.Now.ToString();
      Parameters[CUSTOMER_NAME_KEY] = AppConfig.CustomerName;
      Parameters[CUSTOMER_DEPARTMENT_KEY] = Configuration.Current.Customer.Department;
      Parameters[CUSTOMER_CITY_KEY] = Configuration.Current.Customer.City;
      Parameters[CUSTOMER_STATE_KEY] = Configuration.Current.Customer.State;
      Parameters[CUSTOMER_COUNTY_KEY] = Configuration.Current.Customer.DefaultCounty;
    }


    /// <summary>
    /// Initializes a new <see cref="PrintJob"/>.
    /// </summary>
    public PrintJob(string module)
      : this() {
      // this() runs first, so Module is assigned after all default parameters are in place.
      Module = module;
    }

    #endregion Constructors

    #region IChildOf<IXmlConvertiblePrint> Members

    /// <summary>
    /// Forwards to the protected virtual SetParent so derived types can change how the parent is
    /// stored.
    /// </summary>
    void IChildOf<IXmlConvertiblePrint>.SetParent(IXmlConvertiblePrint parent) {
      SetParent(parent);
    }

    #endregion IChildOf<IXmlConvertiblePrint> Members


    public override object Clone() {
      // The parameterless constructor sets the defaults first; CopyToClone copies the children and
      // base state. Module and DataObject are copied here.
      var result = new PrintJob();
      CopyToClone(result);
      result.Module = Module;
      // The clone receives the same data object reference rather than a serialized copy.
      result.DataObject = DataObject;

      return result;
    }


    public IXmlConvertiblePrint DataObject {
      get { return _DataObject; }
      private set { _DataObject = value; }
    }


    public string Module {
      get { return _Module; }
      set { _Module = value; }
    }


    /// <summary>
    /// A single page is wrapped in its own PageCollection so it fits the child type, so Add(p1)
    /// then Add(p2) gives two collections and GetPageCount returns 2.
    /// </summary>
    public void Add(IPage item) {
      base.Add(new PageCollection(item.AsEnumerable()));
    }


    /// <summary>
    /// Creates the custom print job using the cached data object.
    /// </summary>
    /// <param name="pageBounds">The boundary of the current page.</param>
    /// <returns>The results of the custom print job.</returns>
    /// <exception cref="InvalidOperationException">Data Object not set.</exception>
    public virtual IEnumerable<ISvgPage> CreateSvg(RectangleF pageBounds) {
      if (DataObject == null)
        throw new InvalidOperationException("Data object not set");

      // The result is a fully built List, so no page reads the stream after this using block
      // disposes it.
      using (var dataObjectStream = CreateDataObjectStream(DataObject))
        return CreateSvg(dataObjectStream, pageBounds);
    }


    public void Insert(int index,
                       IPage item) {
      base.Insert(index, new PageCollection(item.AsEnumerable()));
    }


    public override IEnumerable<ISvgPage> CreateSvg(Stream dataObjectStream, RectangleF pageBounds) {
      var result = new List<ISvgPage>();

      // Flattens in order, so collections [p1,p2] and [p3] yield three SVG pages in the order p1,
      // p2, p3.
      foreach (var pages in this)
        foreach (var page in pages)
          result.Add(page.CreateSvg(dataObjectStream, pageBounds));

      return result;
    }


    /// <summary>
    /// Counts pages across all collections, not the number of collections.
    /// </summary>
    internal virtual int GetPageCount() {
      return this.SelectMany(x => x)
                 .Count();
    }


    internal virtual IPage[] GetPages() {
      return this.SelectMany(x => x)
                 .ToArray();
    }


    /// <summary>
    /// Prepares the sections for printing.
    /// </summary>
    internal virtual void PrepareSections() {
      // Group the sections by name for performance reasons
      var sectionGroups = this.GetDescendants()
                              .OfType<Section>()
                              .GroupBy(x => x.Name);
      // Five sections named "Header" share one style sheet built from Module and the name
      // "Header", instead of five separate builds.
      foreach (var sectionGroup in sectionGroups) {
        // Create a single style sheet for the section group
        var stylesheet = XsltHelper.CreateStyleSheet(ApplicationCredentialsProvider.Anonymous, Module, sectionGroup.Key);
        // Assign the style sheet to all sections
        foreach (var section in sectionGroup)
          section.SetStyleSheet(stylesheet);
      }
    }

    #region IPrintObject Members

    #region IXmlConvertible Members

    /// <summary>
    /// The parent object itself becomes the data object the pages are rendered from.
    /// </summary>
    protected virtual void SetParent(IXmlConvertiblePrint parent) {
      DataObject = parent;
    }


    /// <summary>
    /// Implements IXmlConvertible for inheriting types.
    /// </summary>
    /// <param name="reader">The reader.</param>
    protected override void SetValueFromXml(XmlReader reader) {
      if (reader == null)
        throw new ArgumentNullException("reader");

      // Dispatches on the current element name; names not handled here go to the base reader.
      switch (reader.Name) {
        case MODULE:
          Module = reader.ReadElementContentAsString();
          break;

        case DATA_OBJECT:
          // The element content is deserialized as a print-convertible object, replacing any
          // existing data object.
          DataObject = reader.ReadElementContentAs<IXmlConvertiblePrint>();
          break;

        default:
          base.SetValueFromXml(reader);
          break;
      }
    }


    protected override void WriteXml(XmlWriter writer) {
      // Module and DataObject are written before the base content; reading matches elements by
      // name.
      writer.AddItem(MODULE, Module);
      writer.AddItem(DATA_OBJECT, DataObject);
      base.WriteXml(writer);
    }

    #endregion IXmlConvertible Members

    #endregion IPrintObject Members

    #region Private Members

    /// <summary>
    /// Gives the same type name that CreateDataObjectStream uses as the root element name.
    /// </summary>
    internal string DataObjectTypeName {
      get {
        if (DataObject == null)
          throw new InvalidOperationException("Data object not set");

        return Serialization.GetTypeName(DataObject);
      }
    }

    #endregion Private Members

    #region Static Methods

    /// <summary>
    /// Returns a stream positioned at its start that the caller owns and must dispose; on any
    /// failure the stream is disposed here and the error is rewrapped with the type name.
    /// </summary>
    protected static Stream CreateDataObjectStream(IXmlConvertiblePrint dataObject) {
      if (dataObject == null)
        throw new ArgumentNullException("dataObject");

      // Determine the document element name
      var name = Serialization.GetTypeName(dataObject);
      // Create a temporary stream to serialize the data object
      var result = new TemporaryStreamProvider().GetItem();
      try {
        // This cannot be under a using statement as it closes the result stream
        var writerSettings = new XmlWriterSettings {
          CloseOutput = false,
          Encoding = digiTICKETEncoding.Default,
          OmitXmlDeclaration = true
        };
        // CloseOutput is false, so disposing the writer flushes the XML but leaves result open for
        // the caller.
        using (var writer = XmlWriter.Create(result, writerSettings)) {
          writer.WriteStartElement(name);
          dataObject.WritePrintXml(writer);
          writer.WriteEndElement();
        }

        // Rewinds so page rendering reads the XML from its first byte.
        result.Seek(0, SeekOrigin.Begin);
      }
      catch (Exception exception) {
        // Disposes the temporary stream before rethrowing, because the caller never receives it.
        result.Dispose();

        throw new InvalidOperationException(
          string.Format(CultureInfo.InvariantCulture, "Serialize({0})", name), exception);
      }

      return result;
    }

    #endregion Static Methods
  }
}
