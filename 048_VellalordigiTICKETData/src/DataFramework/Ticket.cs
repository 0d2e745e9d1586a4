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
    /// One violation written on an incident: its citation number, ordinance, court and fine, and the
    /// exports made of it.
    /// </summary>
    public class Ticket : DataFrameworkObject, IChildOf<Incident>
    {
        internal const string TICKET_ID = "TicketId";
        private const string INCIDENT_ID = "IncidentId";
        private const string CITATION_NUMBER = "CitationNumber";
        private const string RAW_CITATION_NUMBER = "RawCitationNumber";
        private const string ORDINANCE_ID = "OrdinanceId";
        private const string COURT_ID = "CourtId";
        private const string COURT_DATE = "CourtDate";
        private const string TICKET_DATE = "TicketDate";
        private const string FINE = "Fine";
        private const string IS_WARNING = "IsWarning";
        private const string IS_PARKING = "IsParking";
        private const string TICKET_STATUS_BITMASK = "TicketStatusBitmask";
        private const string COMMENTS = "Comments";
        private const string COURT_TYPE_PARAMETER_ID = "CourtTypeParameterId";
        private const string TICKET_TYPE_PARAMETER_ID = "TicketTypeParameterId";
        private const string PROCESS_STATUS_PARAMETER_ID = "ProcessStatusParameterId";
        private const string EXPORT_ITEMS = "ExportItems";

        private int _TicketId;
        private int _IncidentId;
        private string _CitationNumber;
        private int? _RawCitationNumber;
        private string _OrdinanceId;
        private int? _CourtId;
        private DateTime? _CourtDate;
        private DateTime? _TicketDate;
        private decimal? _Fine;
        private bool? _IsWarning;
        private bool? _IsParking;
        private TicketStatusBitmaskFlags? _TicketStatusBitmask;
        private string _Comments;
        private int? _CourtTypeParameterId;
        private int? _TicketTypeParameterId;
        private int? _ProcessStatusParameterId;

        [PrimaryKeyColumn]
        public int TicketId
        {
            get { return _TicketId; }
            set { if (_TicketId != value) { _TicketId = value; OnPropertyChanged<Ticket>(TICKET_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = "IncidentId", ForeignKeyName = "IncidentId", ObjectName = "Incident", IsCircularReference = true)]
        public int IncidentId
        {
            get { return _IncidentId; }
            set { if (_IncidentId != value) { _IncidentId = value; OnPropertyChanged<Ticket>(INCIDENT_ID); } }
        }

        [Column]
        public string CitationNumber
        {
            get { return _CitationNumber; }
            set { if (_CitationNumber != value) { _CitationNumber = value; OnPropertyChanged<Ticket>(CITATION_NUMBER); } }
        }

        [Column]
        public int? RawCitationNumber
        {
            get { return _RawCitationNumber; }
            set { if (_RawCitationNumber != value) { _RawCitationNumber = value; OnPropertyChanged<Ticket>(RAW_CITATION_NUMBER); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Ordinance), PrimaryKeyName = "OrdinanceId", ForeignKeyName = "OrdinanceId", ObjectName = "Ordinance")]
        public string OrdinanceId
        {
            get { return _OrdinanceId; }
            set { if (_OrdinanceId != value) { _OrdinanceId = value; OnPropertyChanged<Ticket>(ORDINANCE_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Court), PrimaryKeyName = "CourtId", ForeignKeyName = "CourtId", ObjectName = "Court")]
        public int? CourtId
        {
            get { return _CourtId; }
            set { if (_CourtId != value) { _CourtId = value; OnPropertyChanged<Ticket>(COURT_ID); } }
        }

        [Column]
        public DateTime? CourtDate
        {
            get { return _CourtDate; }
            set { if (_CourtDate != value) { _CourtDate = value; OnPropertyChanged<Ticket>(COURT_DATE); } }
        }

        [Column]
        public DateTime? TicketDate
        {
            get { return _TicketDate; }
            set { if (_TicketDate != value) { _TicketDate = value; OnPropertyChanged<Ticket>(TICKET_DATE); } }
        }

        [Column]
        public decimal? Fine
        {
            get { return _Fine; }
            set { if (_Fine != value) { _Fine = value; OnPropertyChanged<Ticket>(FINE); } }
        }

        [Column]
        public bool? IsWarning
        {
            get { return _IsWarning; }
            set { if (_IsWarning != value) { _IsWarning = value; OnPropertyChanged<Ticket>(IS_WARNING); } }
        }

        [Column]
        public bool? IsParking
        {
            get { return _IsParking; }
            set { if (_IsParking != value) { _IsParking = value; OnPropertyChanged<Ticket>(IS_PARKING); } }
        }

        [Column]
        public TicketStatusBitmaskFlags? TicketStatusBitmask
        {
            get { return _TicketStatusBitmask; }
            set { if (_TicketStatusBitmask != value) { _TicketStatusBitmask = value; OnPropertyChanged<Ticket>(TICKET_STATUS_BITMASK); } }
        }

        [Column]
        public string Comments
        {
            get { return _Comments; }
            set { if (_Comments != value) { _Comments = value; OnPropertyChanged<Ticket>(COMMENTS); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "CourtTypeParameterId", ObjectName = "CourtType")]
        public int? CourtTypeParameterId
        {
            get { return _CourtTypeParameterId; }
            set { if (_CourtTypeParameterId != value) { _CourtTypeParameterId = value; OnPropertyChanged<Ticket>(COURT_TYPE_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "TicketTypeParameterId", ObjectName = "TicketType")]
        public int? TicketTypeParameterId
        {
            get { return _TicketTypeParameterId; }
            set { if (_TicketTypeParameterId != value) { _TicketTypeParameterId = value; OnPropertyChanged<Ticket>(TICKET_TYPE_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "ProcessStatusParameterId", ObjectName = "ProcessStatus")]
        public int? ProcessStatusParameterId
        {
            get { return _ProcessStatusParameterId; }
            set { if (_ProcessStatusParameterId != value) { _ProcessStatusParameterId = value; OnPropertyChanged<Ticket>(PROCESS_STATUS_PARAMETER_ID); } }
        }

        [RelatedColumn(PrimaryKeyDeclaringType = typeof(Ticket), PrimaryKeyName = TICKET_ID, ForeignKeyDeclaringType = typeof(ExportItem), ForeignKeyName = TICKET_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
        public IList<ExportItem> ExportItems { get; private set; }

        public Ticket()
            : this(TemplateParts.None)
        {
        }

        public Ticket(TemplateParts templateParts)
        {
            ExportItems = new ChildCollection<Ticket, ExportItem>(this);
            if ((templateParts & TemplateParts.TicketExportItems) == TemplateParts.TicketExportItems)
                ExportItems.Add(new ExportItem(templateParts));
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _TicketId == 0 ? null : (object)_TicketId; }
            set { TicketId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(TICKET_ID, _TicketId);
            writer.AddItem(INCIDENT_ID, _IncidentId);
            writer.AddItem(CITATION_NUMBER, _CitationNumber);
            writer.AddItem(RAW_CITATION_NUMBER, _RawCitationNumber);
            writer.AddItem(ORDINANCE_ID, _OrdinanceId);
            writer.AddItem(COURT_ID, _CourtId);
            writer.AddItem(COURT_DATE, _CourtDate);
            writer.AddItem(TICKET_DATE, _TicketDate);
            writer.AddItem(FINE, _Fine);
            writer.AddItem(IS_WARNING, _IsWarning);
            writer.AddItem(IS_PARKING, _IsParking);
            writer.AddItem(TICKET_STATUS_BITMASK, _TicketStatusBitmask);
            writer.AddItem(COMMENTS, _Comments);
            writer.AddItem(COURT_TYPE_PARAMETER_ID, _CourtTypeParameterId);
            writer.AddItem(TICKET_TYPE_PARAMETER_ID, _TicketTypeParameterId);
            writer.AddItem(PROCESS_STATUS_PARAMETER_ID, _ProcessStatusParameterId);
            writer.AddItem(EXPORT_ITEMS, ExportItems);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case TICKET_ID:
                    _TicketId = reader.ReadElementContentAsInt();
                    break;
                case INCIDENT_ID:
                    _IncidentId = reader.ReadElementContentAsInt();
                    break;
                case CITATION_NUMBER:
                    _CitationNumber = reader.ReadElementContentAsString();
                    break;
                case RAW_CITATION_NUMBER:
                    _RawCitationNumber = reader.ReadElementContentAsInt();
                    break;
                case ORDINANCE_ID:
                    _OrdinanceId = reader.ReadElementContentAsString();
                    break;
                case COURT_ID:
                    _CourtId = reader.ReadElementContentAsInt();
                    break;
                case COURT_DATE:
                    _CourtDate = reader.ReadElementContentAsDateTime();
                    break;
                case TICKET_DATE:
                    _TicketDate = reader.ReadElementContentAsDateTime();
                    break;
                case FINE:
                    _Fine = reader.ReadElementContentAsDecimal();
                    break;
                case IS_WARNING:
                    _IsWarning = reader.ReadElementContentAsBoolean();
                    break;
                case IS_PARKING:
                    _IsParking = reader.ReadElementContentAsBoolean();
                    break;
                case TICKET_STATUS_BITMASK:
                    _TicketStatusBitmask = reader.ReadElementContentAsEnum<TicketStatusBitmaskFlags>();
                    break;
                case COMMENTS:
                    _Comments = reader.ReadElementContentAsString();
                    break;
                case COURT_TYPE_PARAMETER_ID:
                    _CourtTypeParameterId = reader.ReadElementContentAsInt();
                    break;
                case TICKET_TYPE_PARAMETER_ID:
                    _TicketTypeParameterId = reader.ReadElementContentAsInt();
                    break;
                case PROCESS_STATUS_PARAMETER_ID:
                    _ProcessStatusParameterId = reader.ReadElementContentAsInt();
                    break;
                case EXPORT_ITEMS:
                    ExportItems.Clear();
                    ExportItems.AddRange(reader.ReadElementContentAsEnumerable<ExportItem>());
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(TICKET_ID, _TicketId);
            writer.AddItem(INCIDENT_ID, _IncidentId);
            writer.AddItem(CITATION_NUMBER, _CitationNumber);
            writer.AddItem(RAW_CITATION_NUMBER, _RawCitationNumber);
            writer.AddItem(ORDINANCE_ID, _OrdinanceId);
            writer.AddItem(COURT_ID, _CourtId);
            writer.AddItem(COURT_DATE, _CourtDate);
            writer.AddItem(TICKET_DATE, _TicketDate);
            writer.AddItem(FINE, _Fine);
            writer.AddItem(IS_WARNING, _IsWarning);
            writer.AddItem(IS_PARKING, _IsParking);
            writer.AddItem(TICKET_STATUS_BITMASK, _TicketStatusBitmask);
            writer.AddItem(COMMENTS, _Comments);
            writer.AddItem(COURT_TYPE_PARAMETER_ID, _CourtTypeParameterId);
            writer.AddItem(TICKET_TYPE_PARAMETER_ID, _TicketTypeParameterId);
            writer.AddItem(PROCESS_STATUS_PARAMETER_ID, _ProcessStatusParameterId);
            writer.AddPrintItem(EXPORT_ITEMS, ExportItems);
            base.WritePrintXml(writer);
        }

        public static Ticket GetTemplate()
        {
            return new Ticket(TemplateParts.None);
        }

        public static Ticket GetTemplate(TemplateParts templateParts)
        {
            return new Ticket(templateParts);
        }

        [ParameterCategory("CourtTypes")]
        public IParameter CourtType
        {
            get { return _CourtTypeParameterId.HasValue ? ParameterCache.Default.Lookup(_CourtTypeParameterId.Value) : null; }
            set { CourtTypeParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("TicketTypes")]
        public IParameter TicketType
        {
            get { return _TicketTypeParameterId.HasValue ? ParameterCache.Default.Lookup(_TicketTypeParameterId.Value) : null; }
            set { TicketTypeParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("ProcessStatuses")]
        public IParameter ProcessStatus
        {
            get { return _ProcessStatusParameterId.HasValue ? ParameterCache.Default.Lookup(_ProcessStatusParameterId.Value) : null; }
            set { ProcessStatusParameterId = value == null ? (int?)null : value.ParameterId; }
        }


        void IChildOf<Incident>.SetParent(Incident parent)
        {
            // The parent incident is held only to reach it from the child; the key is copied.
            _Incident = parent;
            if (parent != null) IncidentId = parent.IncidentId;
        }

        private Incident _Incident;

        /// <summary>
        /// The incident this row belongs to, once it has been added to one.
        /// </summary>
        public Incident Incident
        {
            get { return _Incident; }
        }

        public IOrdinance Ordinance
        {
            get { return string.IsNullOrEmpty(_OrdinanceId) ? null : OrdinanceCache.Default.Lookup(_OrdinanceId); }
            set { OrdinanceId = value == null ? null : value.OrdinanceId; }
        }

        public ICourt Court
        {
            get { return _CourtId.HasValue ? CourtCache.Default.Lookup(_CourtId.Value) : null; }
            set { CourtId = value == null ? (int?)null : value.CourtId; }
        }

        public class Where
        {
            public static Field TicketId { get { return Table<Ticket>.Field(TICKET_ID); } }
            public static Field IncidentId { get { return Table<Ticket>.Field(INCIDENT_ID); } }
            public static Field CitationNumber { get { return Table<Ticket>.Field(CITATION_NUMBER); } }
            public static Field RawCitationNumber { get { return Table<Ticket>.Field(RAW_CITATION_NUMBER); } }
            public static Field OrdinanceId { get { return Table<Ticket>.Field(ORDINANCE_ID); } }
            public static Field CourtId { get { return Table<Ticket>.Field(COURT_ID); } }
            public static Field CourtDate { get { return Table<Ticket>.Field(COURT_DATE); } }
            public static Field TicketDate { get { return Table<Ticket>.Field(TICKET_DATE); } }
            public static Field Fine { get { return Table<Ticket>.Field(FINE); } }
            public static Field IsWarning { get { return Table<Ticket>.Field(IS_WARNING); } }
            public static Field IsParking { get { return Table<Ticket>.Field(IS_PARKING); } }
            public static BitmaskField<TicketStatusBitmaskFlags> TicketStatusBitmask { get { return Table<Ticket>.BitmaskField<TicketStatusBitmaskFlags>(TICKET_STATUS_BITMASK); } }
            public static Field Comments { get { return Table<Ticket>.Field(COMMENTS); } }
            public static Field CourtTypeParameterId { get { return Table<Ticket>.Field(COURT_TYPE_PARAMETER_ID); } }
            public static Field TicketTypeParameterId { get { return Table<Ticket>.Field(TICKET_TYPE_PARAMETER_ID); } }
            public static Field ProcessStatusParameterId { get { return Table<Ticket>.Field(PROCESS_STATUS_PARAMETER_ID); } }
            public static Field ModifiedBy { get { return Table<Ticket>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<Ticket>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<Ticket>.Field("Active"); } }
        }
    }
}
