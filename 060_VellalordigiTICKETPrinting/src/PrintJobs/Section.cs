/*
 * Renders a named section as an SVG page. CreateSvg feeds the print job's data object stream,
 * together with the section's parameter stream, through an XSLT stylesheet into a temporary
 * stream. It then deserializes that output as an SVG page and passes it to AdjustSvg for layout.
 * The name must be non-null and non-empty on construction and in ChangeName, and it is read from
 * and written to XML ahead of the base-class settings.
 */
namespace Vellalor.digiTICKET.Printing.PrintJobs;

using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using Vellalor.digiTICKET.Transformers.Xsl;

public class Section : SectionBase
{

    #region Constants

    private const string NAME = "Name";

    #endregion

    #region Fields

    private string _Name;
    private XslCompiledTransform _StyleSheet;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates the section with the name that CreateSvg also uses to build its stylesheet; null
    /// throws ArgumentNullException and an empty string throws ArgumentEmptyException.
    /// </summary>
    public Section(string name)
    {
        if (name == null)
        {
            throw new ArgumentNullException(nameof(name));
        }

        if (name == string.Empty)
        {
            throw new ArgumentEmptyException(nameof(name));
        }

        _Name = name;
    }

    #endregion

    #region Properties

    public override string Name
    {
        get
        {
            return _Name;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Logs the target bounds, then runs the base layout pipeline unchanged.
    /// </summary>
    protected override void AdjustSvg(ISvgPage value, RectangleF bounds)
    {
        DebugX.WriteLine("{0}.AdjustSvg - {1}", typeof(Section).Name, bounds);
        base.AdjustSvg(value, bounds);
    }

    /// <summary>
    /// Renames the section under the same null and empty rules as the constructor; later CreateSvg
    /// calls build their stylesheet from the new name.
    /// </summary>
    public void ChangeName(string value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        if (value == string.Empty)
        {
            throw new ArgumentEmptyException(nameof(value));
        }

        _Name = value;
    }

    /// <summary>
    /// Builds the copy from the current name, then lets CopyToClone carry over the layout settings
    /// the base class copies.
    /// </summary>
    public override object Clone()
    {
        var clone = new Section(Name);
        CopyToClone(clone);
        return clone;
    }

    public override ISvgPage CreateSvg(Stream dataObjectStream, RectangleF bounds)
    {
        // A stylesheet supplied through SetStyleSheet is used for this call only, because the
        // field is cleared on the next line. Later calls build a stylesheet from the job's module
        // and the section name.
        var xslt = _StyleSheet ?? XsltHelper.CreateStyleSheet(ApplicationCredentialsProvider.Anonymous, PrintJob.Module, Name);
        _StyleSheet = null;
        var printJob = PrintJob;
        // The data object's serialized type name, wrapped in angle brackets as an opening-tag
        // text, is handed as bytes to the parameter-inserting stream below.
        var dataObjectName = $"<{Serialization.GetTypeName(printJob.DataObject)}>";
        using (var tmpStream = new TemporaryStreamProvider().GetItem())
        {
            // The temporary stream must remain readable after this writer is disposed, since it is
            // rewound and deserialized after the using block ends.
            using (var writer = new SafeStreamWriter(tmpStream, digiTICKETEncoding.Default, true))
            {
                using (var parametersStream = GetParametersStream())
                {
                    using (var parameterInsertingStream =
                        new ParameterInsertingStream(dataObjectStream,
                        parametersStream, digiTICKETEncoding.Default.GetBytes(dataObjectName)))
                    {
                        new XslTransformer().Transform(parameterInsertingStream, xslt, writer);
                    }
                }
            }

            // Rewinds the stream so the deserializer reads the transform output from its start
            // rather than from the end left by the writer.
            tmpStream.Seek(0, SeekOrigin.Begin);
            var result = (ISvgPage)global::SvgSerializer.Deserialize(tmpStream);
            AdjustSvg(result, bounds);
            return result;
        }
    }

    #region Helpers

    /// <summary>
    /// Injects a precompiled stylesheet that the next CreateSvg call consumes once in place of
    /// building its own.
    /// </summary>
    internal void SetStyleSheet(XslCompiledTransform styleSheet)
    {
        _StyleSheet = styleSheet;
    }

    protected override void SetValueFromXml(XmlReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(nameof(reader));
        }

        // Only the Name element is handled here; every other element falls through to the base
        // class.
        switch (reader.Name)
        {
            case NAME:
                _Name = reader.ReadElementContentAsString();
                return;
        }

        base.SetValueFromXml(reader);
    }

    protected override void WriteXml(XmlWriter writer)
    {
        // Writes the name first and then the base layout settings, so Name precedes them in the
        // XML.
        writer.AddItem(NAME, _Name);
        base.WriteXml(writer);
    }

    #endregion

    #endregion
}
