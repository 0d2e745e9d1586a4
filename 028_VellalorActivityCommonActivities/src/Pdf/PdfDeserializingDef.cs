/*
 * Holds the settings of an activity definition that reads four strings from XML elements of
 * matching names: export file path, element name, attribute name and PDF node. Any other element
 * is passed to the base class. It names the input data repository as its only source and adds the
 * output data repository to the targets the base class reports. AttributeWithName starts as an
 * empty string, while the other three stay null until an element sets them.
 */
using System.Linq;
using System.Xml;
using Vellalor.Activity.ActivityFlows;

namespace Vellalor.Activity.Common.Activities.Pdf
{
    public class PdfDeserializingDef : ActivityDef
    {
        internal const string EXPORTFILEPATH = "ExportFilePath";
        internal const string ELEMENTS_WITH_NAME = "ElementsWithName";
        internal const string ATTRIBUTE_WITH_NAME = "AttributeWithName";
        internal const string NODE_WITH_PDF = "NodeWithPdf";

        private string _attributeWithName;
        public string AttributeWithName
        {
            get { return _attributeWithName; }
            set { _attributeWithName = value; }
        }

        private string _elementsWithName;
        public string ElementsWithName
        {
            get { return _elementsWithName; }
            set { _elementsWithName = value; }
        }

        private string _exportFilePath;
        public string ExportFilePath
        {
            get { return _exportFilePath; }
            set { _exportFilePath = value; }
        }

        private string _nodeWithPdf;
        public string NodeWithPdf
        {
            get { return _nodeWithPdf; }
            set { _nodeWithPdf = value; }
        }

        protected override string[] RepositorySourceNames
        {
            get
            {
                // This replaces the base sources rather than extending them, so InputData is the
                // only source.
                return new string[] { RepositoryNames.InputData };
            }
        }

        protected override string[] RepositoryTargetNames
        {
            get
            {
                // Appending keeps the targets the base class declares; for example, base targets
                // {A} become {A, OutputData}.
                return base.RepositoryTargetNames.Concat(new[] { RepositoryNames.OutputData }).ToArray();
            }
        }

        public PdfDeserializingDef()
        {
            this.AttributeWithName = "";
        }

        /// <summary>
        /// Each matched case reads the element's content, which moves the reader past that element.
        /// Unmatched names are left for the base class to read.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case EXPORTFILEPATH:
                    this.ExportFilePath = reader.ReadElementContentAsString();
                    break;
                case ATTRIBUTE_WITH_NAME:
                    this.AttributeWithName = reader.ReadElementContentAsString();
                    break;
                case ELEMENTS_WITH_NAME:
                    this.ElementsWithName = reader.ReadElementContentAsString();
                    break;
                case NODE_WITH_PDF:
                    this.NodeWithPdf = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

    }
}
