using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using Microsoft.Practices.ObjectBuilder2;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Transformers.Xsl;
using Vellalor.digiTICKET.Data;
using System.Globalization;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    /// <summary>
    /// Represents a section to be printed that relies on Xsl transforms to render its
    /// content from a retrieved data object.
    /// </summary>
    public class Section : SectionBase
    {
        #region · Constants ·

        /// <summary>
        /// The name of the section.
        /// </summary>
        private const string NAME = "Name";

        #endregion · Constants ·

        #region · Instance variables ·

        /// <summary>
        /// The name of the section.
        /// </summary>
        private string _Name;

        /// <summary>
        /// The pre-created style sheet for this section.
        /// </summary>
        private XslCompiledTransform _StyleSheet;

        #endregion · Instance variables ·

        #region · Instance properties ·

        /// <summary>
        /// Gets the (unique) name of the section.
        /// </summary>
        public override string Name
        {
            get { return _Name; }
        }

        #endregion · Instance properties ·

        #region · Public constructors ·

        /// <summary>
        /// Initializes a new instance of the <see cref="Section"/> class.
        /// </summary>
        /// <param name="name">The (unique) name of the section.</param>
        public Section(string name)
        {
            // Null and empty names are rejected, so Name is never null or empty after
            // construction.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (name == string.Empty)
            {
                throw new ArgumentEmptyException("name");
            }

            _Name = name;
        }

        #endregion · Public constructors ·

        #region · Instance methods ·

        /// <summary>
        /// Adjusts the svg content, to fit the specified bounds.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="bounds">The bounds.</param>
        protected override void AdjustSvg(ISvgPage value, RectangleF bounds)
        {
            DebugX.WriteLine("{0}.AdjustSvg - {1}", typeof(Section).Name, bounds);

            base.AdjustSvg(value, bounds);
        }

        /// <summary>
        /// Changes the (unique) name of the section.
        /// </summary>
        /// <param name="value">The new name of the section.</param>
        public void ChangeName(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value == string.Empty)
            {
                throw new ArgumentEmptyException("value");
            }

            _Name = value;
        }

        /// <summary>
        /// Create a clone of this section.
        /// </summary>
        /// <returns>A clone of this section.</returns>
        public override PrintObjectBase Clone()
        {
            // The clone takes the current name, including one set through ChangeName, and
            // CopyToClone supplies the base members.
            var result = new Section(Name);

            CopyToClone(result);

            return result;
        }

        /// <summary>
        /// Creates the svg.
        /// </summary>
        /// <param name="dataObjectStream">The data object stream.</param>
        /// <param name="bounds">The bounds.</param>
        internal override ISvgPage CreateSvg(Stream dataObjectStream, RectangleF bounds)
        {
            // A style sheet set through SetStyleSheet is used for one render only and then
            // cleared, so later renders build a fresh one from the module and section name.
            var xslt = _StyleSheet ?? XsltHelper.CreateStyleSheet(ApplicationCredentialsProvider.Anonymous, PrintJob.Module, Name);
            _StyleSheet = null;

            var printJob = PrintJob;

            // Only an opening tag is formed here, holding the data object type name; the data and
            // the parameters stream are inserted after it.
            var root = string.Format(CultureInfo.InvariantCulture, "<{0}>", printJob.DataObjectTypeName);

            ISvgPage result;

            // The transform output is collected in a temporary stream so it can be rewound and
            // deserialized; leaveOpen keeps that stream usable after the writer is disposed.
            using (var temp = new TemporaryStreamProvider().GetItem())
            using (TextWriter tempTextWriter = new SafeStreamWriter(temp, digiTICKETEncoding.Default, leaveOpen: true))
            {
                using (var parameters = GetParametersStream())
                using (var parametersInsertingStream = new ParameterInsertingStream(dataObjectStream, parameters, digiTICKETEncoding.Default.GetBytes(root)))
                {
                    new XslTransformer().Transform(parametersInsertingStream, xslt, tempTextWriter);
                }

                // Rewind the transformed data stream.
                temp.Seek(0, SeekOrigin.Begin);

                // The transform output must deserialize to an ISvgPage, otherwise this cast
                // throws.
                result = (ISvgPage)SvgSerializer.Deserialize(temp);
            }

            // Bounds are applied only after the temporary stream is closed, so the returned page
            // holds no open stream.
            AdjustSvg(result, bounds);

            return result;
        }

        /// <summary>
        /// Gets an enumeration of <see cref="PrintObjectBase"/> values representing the
        /// descendants of the item.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Collections.Generic.IEnumerable{T}"/> of <see cref="PrintObjectBase"/> values representing the
        /// descendants of the item.
        /// </returns>
        public override IEnumerable<PrintObjectBase> GetDescendants()
        {
            return Enumerable.Empty<PrintObjectBase>();
        }

        /// <summary>
        /// Sets the style sheet for the section.
        /// </summary>
        internal void SetStyleSheet(XslCompiledTransform styleSheet)
        {
            _StyleSheet = styleSheet;
        }

        /// <summary>
        /// Sets the members of the object based the values in the XML stream.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // A Name element is read into _Name; any other element is passed to the base class.
            switch (reader.Name)
            {
            case NAME:
                _Name = reader.ReadElementContentAsString();
                break;
            default:
                base.SetValueFromXml(reader);
                break;
            }
        }

        /// <summary>
        /// Writes the object to the XML stream.
        /// </summary>
        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(NAME, _Name);

            base.WriteXml(writer);
        }

        #endregion · Instance methods ·
    }
}
