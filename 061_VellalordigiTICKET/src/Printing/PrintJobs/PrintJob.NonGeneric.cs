/*
 * Builds SVG pages from a job's page collections by serializing its attached data object to a
 * temporary XML stream that each page then reads. The constructor fills the shared Parameters with
 * platform, environment, date and customer values. The data object is set through SetParent or
 * read from the DataObject XML element, and CreateSvg throws until one is present. PrepareSections
 * uses Module to fetch one style sheet per distinct section name. XML reading and writing handle
 * Module and DataObject here and pass every other element to the base class.
 */
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Utilities.Xml.Serialization;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    public class PrintJob : PrintObjectCollectionBase<PrintJob, PageCollection>, IChildOf<IXmlConvertiblePrint>,
        IEnumerable<PageCollection>
    {
        /// <summary>
        /// Keys under which the constructor stores values in the inherited Parameters.
        /// </summary>
        private const string CURRENT_SYSTEM_DATE_KEY = "CurrentSystemDate";
        private const string CUSTOMER_CITY_KEY = "CustomerCity";
        private const string CUSTOMER_COUNTY_KEY = "CustomerCounty";
        private const string CUSTOMER_DEPARTMENT_KEY = "CustomerDepartment";
        private const string CUSTOMER_NAME_KEY = "CustomerName";
        private const string CUSTOMER_STATE_KEY = "CustomerState";
        /// <summary>
        /// Element names shared by SetValueFromXml and WriteXml, so a written job can be read back.
        /// </summary>
        private const string DATA_OBJECT = "DataObject";
        private const string ENVIRONMENT_KEY = "Environment";
        private const string MODULE = "Module";
        private const string PLATFORM_KEY = "Platform";

        protected IXmlConvertiblePrint DataObject { get; private set; }

        internal string DataObjectTypeName
        {
            get
            {
                if (DataObject == null)
                {
                    throw new InvalidOperationException("Data object not set");
                }

                return Serialization.GetTypeName(DataObject);
            }
        }

        internal string Module { get; set; }

        /// <summary>
        /// Values are captured once, when the job is built. The date uses DateTime.Now formatted
        /// with the current culture.
        /// </summary>
        public PrintJob()
        {
            Parameters[PLATFORM_KEY] = AppConfig.CurrentPlatform.ToString();
            Parameters[ENVIRONMENT_KEY] = AppConfig.Environment;
            Parameters[CURRENT_SYSTEM_DATE_KEY] = DateTime.Now.ToString();
            Parameters[CUSTOMER_NAME_KEY] = AppConfig.CustomerName;
            Parameters[CUSTOMER_DEPARTMENT_KEY] = Configuration.Current.Customer.Department;
            Parameters[CUSTOMER_CITY_KEY] = Configuration.Current.Customer.City;
            Parameters[CUSTOMER_STATE_KEY] = Configuration.Current.Customer.State;
            Parameters[CUSTOMER_COUNTY_KEY] = Configuration.Current.Customer.DefaultCounty;
        }

        public PrintJob(string module)
            : this()
        {
            Module = module;
        }

        void IChildOf<IXmlConvertiblePrint>.SetParent(IXmlConvertiblePrint parent)
        {
            SetParent(parent);
        }

        /// <summary>
        /// Wraps the page in a new collection of one, so each call adds one collection rather than
        /// extending an existing one.
        /// </summary>
        public void Add(Page item)
        {
            Add(new PageCollection(item.AsEnumerable()));
        }

        public override PrintObjectBase Clone()
        {
            // Uses the parameterless constructor, so the clone's Parameters are first refilled
            // with fresh configuration values and the current date.
            PrintJob printJob = new PrintJob();

            CopyToClone(printJob);
            printJob.Module = Module;
            // Assigns the same data object reference, so both jobs share one data object.
            printJob.DataObject = DataObject;

            return printJob;
        }

        internal virtual IEnumerable<ISvgPage> CreateSvg(RectangleF pageBounds)
        {
            if (DataObject == null)
            {
                throw new InvalidOperationException("Data object not set");
            }

            // The stream can be disposed when the using block ends because this class's overload
            // builds its full list before returning.
            using (Stream stream = CreateDataObjectStream(DataObject))
            {
                return CreateSvg(stream, pageBounds);
            }
        }

        internal override IEnumerable<ISvgPage> CreateSvg(Stream dataObjectStream, RectangleF pageBounds)
        {
            // Pages are rendered in collection order, then in page order within each collection.
            // All of them get the same stream, and an empty job yields an empty list.
            IList<ISvgPage> svgPages = new List<ISvgPage>();

            foreach (PageCollection pageCollection in this)
            {
                foreach (Page page in pageCollection)
                {
                    svgPages.Add(page.CreateSvg(dataObjectStream, pageBounds));
                }
            }

            return svgPages;
        }

        internal int GetPageCount()
        {
            // Counts pages across all collections, not the collections themselves; a combined job's
            // descendants are those of its member jobs.
            return GetDescendants().OfType<Page>().Count();
        }

        internal Page[] GetPages()
        {
            // Returns pages in the order GetDescendants yields them.
            return GetDescendants().OfType<Page>().ToArray();
        }

        /// <summary>
        /// The index counts collections, not pages, because each page is wrapped in its own
        /// collection.
        /// </summary>
        public void Insert(int index, Page item)
        {
            Insert(index, new PageCollection(item.AsEnumerable()));
        }

        internal virtual void PrepareSections()
        {
            // Grouping by Name creates one style sheet per distinct name, shared by every section
            // with that name. For example, sections named A, A and B lead to two style sheets.
            foreach (var group in GetDescendants().OfType<Section>().GroupBy(x => x.Name))
            {
                var styleSheet = XsltHelper.CreateStyleSheet(ApplicationCredentialsProvider.Anonymous, Module, group.Key);

                foreach (Section section in group)
                {
                    section.SetStyleSheet(styleSheet);
                }
            }
        }

        protected virtual void SetParent(IXmlConvertiblePrint parent)
        {
            DataObject = parent;
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // Each handled case reads the whole element, which moves the reader past it.
            switch (reader.Name)
            {
                case MODULE:
                    Module = reader.ReadElementContentAsString();
                    break;

                case DATA_OBJECT:
                    DataObject = reader.ReadElementContentAs<IXmlConvertiblePrint>();
                    break;

                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(MODULE, Module);
            // The cast selects the AddItem overload that accepts an IXmlConvertible.
            writer.AddItem(DATA_OBJECT, (IXmlConvertible)DataObject);

            base.WriteXml(writer);
        }

        /// <summary>
        /// The caller owns the returned stream, which holds one root element named after the data
        /// object's type with the object's print XML inside it.
        /// </summary>
        protected static Stream CreateDataObjectStream(IXmlConvertiblePrint dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            string name = Serialization.GetTypeName(dataObject);
            Stream stream = new TemporaryStreamProvider().GetItem();

            try
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings
                {
                    CloseOutput = false,
                    Encoding = digiTICKETEncoding.Default,
                    OmitXmlDeclaration = true
                };

                using (XmlWriter writer = XmlWriter.Create(stream, xmlWriterSettings))
                {
                    writer.WriteStartElement(name);
                    dataObject.WritePrintXml(writer);
                    writer.WriteEndElement();
                }

                // Rewinds the stream so readers start at the root element.
                stream.Seek(0, SeekOrigin.Begin);
            }
            catch (Exception e)
            {
                // On failure the stream is disposed here, because the caller never receives it.
                // The error is then rethrown with the type name.
                stream.Dispose();

                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Serialize({0})", name), e);
            }

            return stream;
        }
    }
}
