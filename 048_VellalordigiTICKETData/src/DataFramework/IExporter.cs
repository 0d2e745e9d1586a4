/*
 * Exposes an exporter's configuration as get-only properties, so code holding an IExporter can
 * read these settings but not change them through this interface. The boolean flags fall into
 * families by name prefix: IsAddition, IsPdfAt, IsSerialization and IsTransformType. They sit
 * beside the nullable enum members PostTransformOptions through Type. IncludeLargeData is the only
 * method, next to the HasLargeData flag.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
    using System;
    using System.ComponentModel;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Represents the user-defined functionality for an exporter.</summary>
    public interface IExporter : IDataFrameworkServerLookup, IDataFrameworkBase, IXmlConvertiblePrint, IDatabaseObject, IXmlConvertible, IComparable<IExporter> {

        string Dependents { get; }

        bool ExporterFinalizationZip { get; }

        int ExporterId { get; }

        bool HasLargeData { get; }

        string InternalMask { get; }

        bool IsAdditionFingerprint { get; }

        bool IsAdditionPdf { get; }

        bool IsAdditionPhoto { get; }

        bool IsAdditionSignature { get; }

        bool IsAdditionSketch { get; }

        bool IsAdditionVoiceNote { get; }

        bool IsPdfAtIncidentLevel { get; }

        bool IsPdfAtTicketLevel { get; }

        bool IsSerializationIncludeAllTickets { get; }

        bool IsSerializationSingleIncident { get; }

        bool IsSerializationSingleTicket { get; }

        bool IsTransformTypePdf { get; }

        bool IsTransformTypeReport { get; }

        bool IsTransformTypeXml { get; }

        string Name { get; }

        string OutputMask { get; }

        /// <summary>
        /// The option, structure, transform-type and type members are nullable enums, so a null
        /// reading means no value is set and must be handled before switching on it.
        /// </summary>
        ExporterPostTransformOptions? PostTransformOptions { get; }

        ExporterPreTransformAdditions? PreTransformAdditions { get; }

        ExporterPreTransformStructures? PreTransformStructure { get; }

        int? SortOrder { get; }

        ExporterTransformTypes? TransformType { get; }

        ExporterType? Type { get; }

        [AmbientValue("X")]
        string Xsl { get; }

        void IncludeLargeData();

    }
    
}
