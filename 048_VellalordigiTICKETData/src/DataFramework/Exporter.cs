/*
 * Holds one export configuration row: naming masks, sort order, the kind of export and its
 * transform, the flag sets that control what is added and how data is structured before
 * transforming, and the XSL text. The flag-set columns are stored as nullable enums, and the Is
 * properties test single bits in them, reading a null column as the enum's zero value. The XSL
 * column starts as the placeholder "X", which HasLargeData checks and IncludeLargeData clears.
 * CompareTo orders exporters by sort order and then by name. Serialization follows the same
 * write-then-base and read-by-element-name pattern as the other data objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// An export of tickets to another system: what it adds, how it transforms (XSL) and how it names
    /// its output. The XSL is loaded only when asked for (IncludeLargeData).
    /// </summary>
    public class Exporter : DataFrameworkObject, IExporter
    {
        /// <summary>
        /// Internal so other classes in the assembly can name the key column with the same string.
        /// </summary>
        internal const string EXPORTER_ID = "ExporterId";
        private const string NAME = "Name";
        private const string DEPENDENTS = "Dependents";
        private const string INTERNAL_MASK = "InternalMask";
        private const string OUTPUT_MASK = "OutputMask";
        private const string SORT_ORDER = "SortOrder";
        private const string TYPE = "Type";
        private const string TRANSFORM_TYPE = "TransformType";
        private const string POST_TRANSFORM_OPTIONS = "PostTransformOptions";
        private const string PRE_TRANSFORM_ADDITIONS = "PreTransformAdditions";
        private const string PRE_TRANSFORM_STRUCTURE = "PreTransformStructure";
        private const string EXPORTER_FINALIZATION_ZIP = "ExporterFinalizationZip";
        private const string XSL = "Xsl";

        private int _ExporterId;
        private string _Name;
        private string _Dependents;
        private string _InternalMask;
        private string _OutputMask;
        private int? _SortOrder;
        private ExporterType? _Type;
        private ExporterTransformTypes? _TransformType;
        private ExporterPostTransformOptions? _PostTransformOptions;
        private ExporterPreTransformAdditions? _PreTransformAdditions;
        private ExporterPreTransformStructures? _PreTransformStructure;
        /// <summary>
        /// A plain bool, so it defaults to false and always has a value to write, unlike the
        /// nullable columns beside it.
        /// </summary>
        private bool _ExporterFinalizationZip;
        private string _Xsl;

        [PrimaryKeyColumn]
        public int ExporterId
        {
            get { return _ExporterId; }
            set { if (_ExporterId != value) { _ExporterId = value; OnPropertyChanged<Exporter>(EXPORTER_ID); } }
        }

        [Column]
        public string Name
        {
            get { return _Name; }
            set { if (_Name != value) { _Name = value; OnPropertyChanged<Exporter>(NAME); } }
        }

        [Column]
        public string Dependents
        {
            get { return _Dependents; }
            set { if (_Dependents != value) { _Dependents = value; OnPropertyChanged<Exporter>(DEPENDENTS); } }
        }

        [Column]
        public string InternalMask
        {
            get { return _InternalMask; }
            set { if (_InternalMask != value) { _InternalMask = value; OnPropertyChanged<Exporter>(INTERNAL_MASK); } }
        }

        [Column]
        public string OutputMask
        {
            get { return _OutputMask; }
            set { if (_OutputMask != value) { _OutputMask = value; OnPropertyChanged<Exporter>(OUTPUT_MASK); } }
        }

        [Column]
        public int? SortOrder
        {
            get { return _SortOrder; }
            set { if (_SortOrder != value) { _SortOrder = value; OnPropertyChanged<Exporter>(SORT_ORDER); } }
        }

        [Column]
        public ExporterType? Type
        {
            get { return _Type; }
            set { if (_Type != value) { _Type = value; OnPropertyChanged<Exporter>(TYPE); } }
        }

        [Column]
        public ExporterTransformTypes? TransformType
        {
            get { return _TransformType; }
            set { if (_TransformType != value) { _TransformType = value; OnPropertyChanged<Exporter>(TRANSFORM_TYPE); } }
        }

        [Column]
        public ExporterPostTransformOptions? PostTransformOptions
        {
            get { return _PostTransformOptions; }
            set { if (_PostTransformOptions != value) { _PostTransformOptions = value; OnPropertyChanged<Exporter>(POST_TRANSFORM_OPTIONS); } }
        }

        [Column]
        public ExporterPreTransformAdditions? PreTransformAdditions
        {
            get { return _PreTransformAdditions; }
            set { if (_PreTransformAdditions != value) { _PreTransformAdditions = value; OnPropertyChanged<Exporter>(PRE_TRANSFORM_ADDITIONS); } }
        }

        [Column]
        public ExporterPreTransformStructures? PreTransformStructure
        {
            get { return _PreTransformStructure; }
            set { if (_PreTransformStructure != value) { _PreTransformStructure = value; OnPropertyChanged<Exporter>(PRE_TRANSFORM_STRUCTURE); } }
        }

        [Column]
        public bool ExporterFinalizationZip
        {
            get { return _ExporterFinalizationZip; }
            set { if (_ExporterFinalizationZip != value) { _ExporterFinalizationZip = value; OnPropertyChanged<Exporter>(EXPORTER_FINALIZATION_ZIP); } }
        }

        /// <summary>
        /// AmbientValue marks "X" as the placeholder that the constructor also sets.
        /// </summary>
        [Column]
        [System.ComponentModel.AmbientValue("X")]
        public string Xsl
        {
            get { return _Xsl; }
            set { if (_Xsl != value) { _Xsl = value; OnPropertyChanged<Exporter>(XSL); } }
        }

        public Exporter()
            : this(TemplateParts.None)
        {
        }

        public Exporter(TemplateParts templateParts)
        {
            // Every new exporter, template or not, starts with the placeholder, so HasLargeData is
            // false until Xsl is set or IncludeLargeData runs.
            _Xsl = "X";
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _ExporterId == 0 ? null : (object)_ExporterId; }
            // Null maps back to 0, the unsaved marker.
            set { ExporterId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(EXPORTER_ID, _ExporterId);
            writer.AddItem(NAME, _Name);
            writer.AddItem(DEPENDENTS, _Dependents);
            writer.AddItem(INTERNAL_MASK, _InternalMask);
            writer.AddItem(OUTPUT_MASK, _OutputMask);
            writer.AddItem(SORT_ORDER, _SortOrder);
            writer.AddItem(TYPE, _Type);
            writer.AddItem(TRANSFORM_TYPE, _TransformType);
            writer.AddItem(POST_TRANSFORM_OPTIONS, _PostTransformOptions);
            writer.AddItem(PRE_TRANSFORM_ADDITIONS, _PreTransformAdditions);
            writer.AddItem(PRE_TRANSFORM_STRUCTURE, _PreTransformStructure);
            writer.AddItem(EXPORTER_FINALIZATION_ZIP, _ExporterFinalizationZip);
            writer.AddItem(XSL, _Xsl);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case EXPORTER_ID:
                    _ExporterId = reader.ReadElementContentAsInt();
                    break;
                case NAME:
                    _Name = reader.ReadElementContentAsString();
                    break;
                case DEPENDENTS:
                    _Dependents = reader.ReadElementContentAsString();
                    break;
                case INTERNAL_MASK:
                    _InternalMask = reader.ReadElementContentAsString();
                    break;
                case OUTPUT_MASK:
                    _OutputMask = reader.ReadElementContentAsString();
                    break;
                case SORT_ORDER:
                    _SortOrder = reader.ReadElementContentAsInt();
                    break;
                case TYPE:
                    // The element text is parsed into the enum, so the nullable field holds a
                    // value even when that value has no bits set.
                    _Type = reader.ReadElementContentAsEnum<ExporterType>();
                    break;
                case TRANSFORM_TYPE:
                    _TransformType = reader.ReadElementContentAsEnum<ExporterTransformTypes>();
                    break;
                case POST_TRANSFORM_OPTIONS:
                    _PostTransformOptions = reader.ReadElementContentAsEnum<ExporterPostTransformOptions>();
                    break;
                case PRE_TRANSFORM_ADDITIONS:
                    _PreTransformAdditions = reader.ReadElementContentAsEnum<ExporterPreTransformAdditions>();
                    break;
                case PRE_TRANSFORM_STRUCTURE:
                    _PreTransformStructure = reader.ReadElementContentAsEnum<ExporterPreTransformStructures>();
                    break;
                case EXPORTER_FINALIZATION_ZIP:
                    _ExporterFinalizationZip = reader.ReadElementContentAsBoolean();
                    break;
                // Reading an Xsl element replaces the placeholder, so HasLargeData reports true
                // afterwards unless the text read is exactly "X".
                case XSL:
                    _Xsl = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Identical to WriteXml, including the full XSL text.
        /// </summary>
        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(EXPORTER_ID, _ExporterId);
            writer.AddItem(NAME, _Name);
            writer.AddItem(DEPENDENTS, _Dependents);
            writer.AddItem(INTERNAL_MASK, _InternalMask);
            writer.AddItem(OUTPUT_MASK, _OutputMask);
            writer.AddItem(SORT_ORDER, _SortOrder);
            writer.AddItem(TYPE, _Type);
            writer.AddItem(TRANSFORM_TYPE, _TransformType);
            writer.AddItem(POST_TRANSFORM_OPTIONS, _PostTransformOptions);
            writer.AddItem(PRE_TRANSFORM_ADDITIONS, _PreTransformAdditions);
            writer.AddItem(PRE_TRANSFORM_STRUCTURE, _PreTransformStructure);
            writer.AddItem(EXPORTER_FINALIZATION_ZIP, _ExporterFinalizationZip);
            writer.AddItem(XSL, _Xsl);
            base.WritePrintXml(writer);
        }

        public static Exporter GetTemplate()
        {
            return new Exporter(TemplateParts.None);
        }

        public static Exporter GetTemplate(TemplateParts templateParts)
        {
            return new Exporter(templateParts);
        }

        public bool IsAdditionFingerprint
        {
            // The null column is read as the enum's zero value before masking, and the test passes
            // only when every bit of Fingerprint is present.
            get { return (_PreTransformAdditions.GetValueOrDefault() & ExporterPreTransformAdditions.Fingerprint) == ExporterPreTransformAdditions.Fingerprint; }
        }

        public bool IsAdditionPdf
        {
            // True when either PDF bit is set. With only PdfTicket set, IsAdditionPdf and
            // IsPdfAtTicketLevel are true and IsPdfAtIncidentLevel is false.
            get { return ((_PreTransformAdditions.GetValueOrDefault() & (ExporterPreTransformAdditions.PdfIncident | ExporterPreTransformAdditions.PdfTicket)) != ExporterPreTransformAdditions.None) == true; }
        }

        public bool IsAdditionPhoto
        {
            get { return (_PreTransformAdditions.GetValueOrDefault() & ExporterPreTransformAdditions.Photo) == ExporterPreTransformAdditions.Photo; }
        }

        public bool IsAdditionSignature
        {
            get { return (_PreTransformAdditions.GetValueOrDefault() & ExporterPreTransformAdditions.Signature) == ExporterPreTransformAdditions.Signature; }
        }

        public bool IsAdditionSketch
        {
            get { return (_PreTransformAdditions.GetValueOrDefault() & ExporterPreTransformAdditions.Sketch) == ExporterPreTransformAdditions.Sketch; }
        }

        public bool IsAdditionVoiceNote
        {
            get { return (_PreTransformAdditions.GetValueOrDefault() & ExporterPreTransformAdditions.VoiceNote) == ExporterPreTransformAdditions.VoiceNote; }
        }

        public bool IsPdfAtIncidentLevel
        {
            get { return (_PreTransformAdditions.GetValueOrDefault() & ExporterPreTransformAdditions.PdfIncident) == ExporterPreTransformAdditions.PdfIncident; }
        }

        public bool IsPdfAtTicketLevel
        {
            get { return (_PreTransformAdditions.GetValueOrDefault() & ExporterPreTransformAdditions.PdfTicket) == ExporterPreTransformAdditions.PdfTicket; }
        }

        public bool IsSerializationIncludeAllTickets
        {
            // Each structure test checks its own bit in PreTransformStructure, independently of
            // the other two.
            get { return (_PreTransformStructure.GetValueOrDefault() & ExporterPreTransformStructures.IncludeAllTickets) == ExporterPreTransformStructures.IncludeAllTickets; }
        }

        public bool IsSerializationSingleIncident
        {
            get { return (_PreTransformStructure.GetValueOrDefault() & ExporterPreTransformStructures.IsSingleIncident) == ExporterPreTransformStructures.IsSingleIncident; }
        }

        public bool IsSerializationSingleTicket
        {
            get { return (_PreTransformStructure.GetValueOrDefault() & ExporterPreTransformStructures.IsSingleTicket) == ExporterPreTransformStructures.IsSingleTicket; }
        }

        public bool IsTransformTypePdf
        {
            // Transform type uses the same mask test, so a stored value holding several of these
            // bits makes each matching property true.
            get { return (_TransformType.GetValueOrDefault() & ExporterTransformTypes.Pdf) == ExporterTransformTypes.Pdf; }
        }

        public bool IsTransformTypeReport
        {
            get { return (_TransformType.GetValueOrDefault() & ExporterTransformTypes.Report) == ExporterTransformTypes.Report; }
        }

        public bool IsTransformTypeXml
        {
            get { return (_TransformType.GetValueOrDefault() & ExporterTransformTypes.Xml) == ExporterTransformTypes.Xml; }
        }

        /// <summary>
        /// Whether the large columns (the XSL) are loaded; a template asks for them by
        /// IncludeLargeData, which clears the ambient "X" placeholder.
        /// </summary>
        public bool HasLargeData
        {
            // Only the exact text "X" counts as not loaded; null, empty or any other text counts
            // as loaded.
            get { return _Xsl != "X"; }
        }

        public void IncludeLargeData()
        {
            // Setting Xsl to null goes through the property, so a change event is raised and
            // HasLargeData turns true. When the XSL is already present, nothing changes.
            if (!HasLargeData) Xsl = null;
        }

        public int CompareTo(IExporter other)
        {
            // A null other sorts before this exporter.
            if (other == null) return 1;
            // Nullable.Compare places a missing SortOrder before any value, so exporters without
            // one come first. For example, 2 against 5 gives a negative result, and two nulls fall
            // through to the name.
            var result = Nullable.Compare(_SortOrder, other.SortOrder);
            // Names compare ordinally and ignore case, so "abc" and "ABC" tie at 0.
            return result != 0 ? result : string.Compare(_Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public class Where
        {
            public static Field ExporterId { get { return Table<Exporter>.Field(EXPORTER_ID); } }
            public static Field Name { get { return Table<Exporter>.Field(NAME); } }
            public static Field Dependents { get { return Table<Exporter>.Field(DEPENDENTS); } }
            public static Field InternalMask { get { return Table<Exporter>.Field(INTERNAL_MASK); } }
            public static Field OutputMask { get { return Table<Exporter>.Field(OUTPUT_MASK); } }
            public static Field SortOrder { get { return Table<Exporter>.Field(SORT_ORDER); } }
            public static Field Type { get { return Table<Exporter>.Field(TYPE); } }
            public static Field TransformType { get { return Table<Exporter>.Field(TRANSFORM_TYPE); } }
            public static Field PostTransformOptions { get { return Table<Exporter>.Field(POST_TRANSFORM_OPTIONS); } }
            public static Field PreTransformAdditions { get { return Table<Exporter>.Field(PRE_TRANSFORM_ADDITIONS); } }
            public static Field PreTransformStructure { get { return Table<Exporter>.Field(PRE_TRANSFORM_STRUCTURE); } }
            public static Field ExporterFinalizationZip { get { return Table<Exporter>.Field(EXPORTER_FINALIZATION_ZIP); } }
            public static Field Xsl { get { return Table<Exporter>.Field(XSL); } }
            /// <summary>
            /// ModifiedBy, ModifiedDate and Active are literal strings with no matching constant in
            /// this class, so they must match those column names exactly.
            /// </summary>
            public static Field ModifiedBy { get { return Table<Exporter>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<Exporter>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<Exporter>.Field("Active"); } }
        }
    }
}
