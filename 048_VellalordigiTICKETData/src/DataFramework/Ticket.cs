/*
 * Maps one ticket row to an object. Each column has a backing field and a property whose setter
 * raises a change notice only when the value differs. Each column also has entries in the XML
 * writer, the print writer and the XML reader, and all of them use the same name constants. Nested
 * data comes through the ExportItems child list and an optional ApprovedBy user, both created in
 * the constructor according to the template flags. Id-based properties such as Court, Ordinance
 * and the parameter lookups resolve their ids through shared caches on each read, and Where
 * supplies field handles for building queries on the table.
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
    /// One violation written on an incident: its citation number, ordinance, court and fine, and the
    /// exports made of it.
    /// </summary>
    public class Ticket : DataFrameworkObject, IChildOf<Incident>
    {
        /// <summary>
        /// A ticket counts as old once this long has passed since its incident (configuration
        /// hours, read on each access).
        /// </summary>
        public static TimeSpan TicketOldAfterDuration
        {
            // A setting of 48 gives a TimeSpan of two days.
            get { return TimeSpan.FromHours(Vellalor.digiTICKET.Configuration.Configuration.Current.Laptop.Ticket.PreviousTickets.TicketOldAfterHrs); }
        }

        /// <summary>
        /// Each constant serves as the change-notice name, the XML element name and, in Where, the
        /// column name. Renaming one changes all three at once and stops XML written under the old
        /// name from being read into that field. TICKET_ID alone is internal, so other code in the
        /// assembly can refer to it.
        /// </summary>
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
        private const string CATEGORY1_PARAMETER_ID = "Category1ParameterId";
        private const string CATEGORY2_PARAMETER_ID = "Category2ParameterId";
        private const string SPEED_DETERMINATION_PARAMETER_ID = "SpeedDeterminationParameterId";
        private const string ACTUAL_SPEED = "ActualSpeed";
        private const string CHARGED_SPEED = "ChargedSpeed";
        private const string POSTED_SPEED = "PostedSpeed";
        private const string SAFE_SPEED = "SafeSpeed";
        private const string RADAR_NUMBER = "RadarNumber";
        private const string BOND_AMOUNT = "BondAmount";
        private const string OTHER_VIOLATION_INFO1 = "OtherViolationInfo1";
        private const string IS_COUNTY = "IsCounty";
        private const string IS_CONSTRUCTION = "IsConstruction";
        private const string IS_SCHOOL_ZONE = "IsSchoolZone";
        private const string IS_WORKER_PRESENT = "IsWorkerPresent";
        private const string IS_SAFETY_CORRIDOR = "IsSafetyCorridor";
        private const string IS_AIDING = "IsAiding";
        private const string IS_ATTEMPT = "IsAttempt";
        private const string IS_DOMESTIC_VIOLENCE = "IsDomesticViolence";
        private const string DUPLICATE_STATUS = "DuplicateStatus";
        private const string APPROVED_BY_ID = "ApprovedById";
        private const string APPROVED_BY = "ApprovedBy";

        /// <summary>
        /// Backing fields, used by the property setters, the XML reader and both XML writers; the
        /// reader assigns them directly without going through the setters.
        /// </summary>
        private int _TicketId;
        private int _IncidentId;
        private string _CitationNumber;
        /// <summary>
        /// In the nullable columns, lifted comparison in the setters treats null to null as no
        /// change and null to any value as a change.
        /// </summary>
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
        private int? _Category1ParameterId;
        private int? _Category2ParameterId;
        private int? _SpeedDeterminationParameterId;
        private int? _ActualSpeed;
        private int? _ChargedSpeed;
        private int? _PostedSpeed;
        private int? _SafeSpeed;
        private string _RadarNumber;
        private string _BondAmount;
        private string _OtherViolationInfo1;
        private bool? _IsCounty;
        private bool? _IsConstruction;
        private bool? _IsSchoolZone;
        private bool? _IsWorkerPresent;
        private bool? _IsSafetyCorridor;
        private bool? _IsAiding;
        private bool? _IsAttempt;
        private bool? _IsDomesticViolence;
        private DuplicateStatuses? _DuplicateStatus;
        private int? _ApprovedById;
        private User _ApprovedBy;

        /// <summary>
        /// Primary key; PKeyValue maps its 0 to null.
        /// </summary>
        [PrimaryKeyColumn]
        public int TicketId
        {
            get { return _TicketId; }
            // Every column setter follows this pattern: it assigns and notifies only when the new
            // value differs, so setting 5 twice raises one notice.
            set { if (_TicketId != value) { _TicketId = value; OnPropertyChanged<Ticket>(TICKET_ID); } }
        }

        /// <summary>
        /// Key of the owning incident, which SetParent copies from the parent; the attribute marks
        /// the link to Incident as a circular reference.
        /// </summary>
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
            // Strings compare by value, and null differs from empty, so changing null to "" raises
            // a notice.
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
            // Ordinance keys are strings, unlike the integer court and parameter keys; Ordinance
            // and OrdinanceSafe treat null and empty alike as no ordinance.
            set { if (_OrdinanceId != value) { _OrdinanceId = value; OnPropertyChanged<Ticket>(ORDINANCE_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Court), PrimaryKeyName = "CourtId", ForeignKeyName = "CourtId", ObjectName = "Court")]
        public int? CourtId
        {
            get { return _CourtId; }
            // The Court property resolves this id through CourtCache.
            set { if (_CourtId != value) { _CourtId = value; OnPropertyChanged<Ticket>(COURT_ID); } }
        }

        [Column]
        public DateTime? CourtDate
        {
            get { return _CourtDate; }
            // DateTime equality compares ticks only and ignores Kind, so replacing a local time
            // with a UTC time of the same ticks raises no notice and keeps the old Kind.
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
            // Decimal equality ignores scale, so changing 5.0 to 5.00 raises no notice and keeps
            // the old scale.
            set { if (_Fine != value) { _Fine = value; OnPropertyChanged<Ticket>(FINE); } }
        }

        [Column]
        public bool? IsWarning
        {
            get { return _IsWarning; }
            // null, false and true are three distinct values here, so changing false to null
            // raises a notice.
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
            // A flags value; Where exposes this column as a BitmaskField typed by the flags enum
            // instead of a plain Field.
            set { if (_TicketStatusBitmask != value) { _TicketStatusBitmask = value; OnPropertyChanged<Ticket>(TICKET_STATUS_BITMASK); } }
        }

        [Column]
        public string Comments
        {
            get { return _Comments; }
            set { if (_Comments != value) { _Comments = value; OnPropertyChanged<Ticket>(COMMENTS); } }
        }

        /// <summary>
        /// Several columns point at the Parameter table by its ParameterId, and ObjectName tells
        /// them apart; each has an IParameter property below that resolves the id through
        /// ParameterCache.
        /// </summary>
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

        /// <summary>
        /// Uses the name constant for ForeignKeyName, which is the same text as the literal form
        /// used on the columns above.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY1_PARAMETER_ID, ObjectName = "Category1")]
        public int? Category1ParameterId
        {
            get { return _Category1ParameterId; }
            set { if (_Category1ParameterId != value) { _Category1ParameterId = value; OnPropertyChanged<Ticket>(CATEGORY1_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY2_PARAMETER_ID, ObjectName = "Category2")]
        public int? Category2ParameterId
        {
            get { return _Category2ParameterId; }
            set { if (_Category2ParameterId != value) { _Category2ParameterId = value; OnPropertyChanged<Ticket>(CATEGORY2_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = SPEED_DETERMINATION_PARAMETER_ID, ObjectName = "SpeedDetermination")]
        public int? SpeedDeterminationParameterId
        {
            get { return _SpeedDeterminationParameterId; }
            set { if (_SpeedDeterminationParameterId != value) { _SpeedDeterminationParameterId = value; OnPropertyChanged<Ticket>(SPEED_DETERMINATION_PARAMETER_ID); } }
        }

        [Column]
        public int? ActualSpeed
        {
            get { return _ActualSpeed; }
            set { if (_ActualSpeed != value) { _ActualSpeed = value; OnPropertyChanged<Ticket>(ACTUAL_SPEED); } }
        }

        [Column]
        public int? ChargedSpeed
        {
            get { return _ChargedSpeed; }
            set { if (_ChargedSpeed != value) { _ChargedSpeed = value; OnPropertyChanged<Ticket>(CHARGED_SPEED); } }
        }

        [Column]
        public int? PostedSpeed
        {
            get { return _PostedSpeed; }
            set { if (_PostedSpeed != value) { _PostedSpeed = value; OnPropertyChanged<Ticket>(POSTED_SPEED); } }
        }

        [Column]
        public int? SafeSpeed
        {
            get { return _SafeSpeed; }
            set { if (_SafeSpeed != value) { _SafeSpeed = value; OnPropertyChanged<Ticket>(SAFE_SPEED); } }
        }

        [Column]
        public string RadarNumber
        {
            get { return _RadarNumber; }
            set { if (_RadarNumber != value) { _RadarNumber = value; OnPropertyChanged<Ticket>(RADAR_NUMBER); } }
        }

        [Column]
        public string BondAmount
        {
            get { return _BondAmount; }
            set { if (_BondAmount != value) { _BondAmount = value; OnPropertyChanged<Ticket>(BOND_AMOUNT); } }
        }

        [Column]
        public string OtherViolationInfo1
        {
            get { return _OtherViolationInfo1; }
            set { if (_OtherViolationInfo1 != value) { _OtherViolationInfo1 = value; OnPropertyChanged<Ticket>(OTHER_VIOLATION_INFO1); } }
        }

        [Column]
        public bool? IsCounty
        {
            get { return _IsCounty; }
            set { if (_IsCounty != value) { _IsCounty = value; OnPropertyChanged<Ticket>(IS_COUNTY); } }
        }

        [Column]
        public bool? IsConstruction
        {
            get { return _IsConstruction; }
            set { if (_IsConstruction != value) { _IsConstruction = value; OnPropertyChanged<Ticket>(IS_CONSTRUCTION); } }
        }

        [Column]
        public bool? IsSchoolZone
        {
            get { return _IsSchoolZone; }
            set { if (_IsSchoolZone != value) { _IsSchoolZone = value; OnPropertyChanged<Ticket>(IS_SCHOOL_ZONE); } }
        }

        [Column]
        public bool? IsWorkerPresent
        {
            get { return _IsWorkerPresent; }
            set { if (_IsWorkerPresent != value) { _IsWorkerPresent = value; OnPropertyChanged<Ticket>(IS_WORKER_PRESENT); } }
        }

        [Column]
        public bool? IsSafetyCorridor
        {
            get { return _IsSafetyCorridor; }
            set { if (_IsSafetyCorridor != value) { _IsSafetyCorridor = value; OnPropertyChanged<Ticket>(IS_SAFETY_CORRIDOR); } }
        }

        [Column]
        public bool? IsAiding
        {
            get { return _IsAiding; }
            set { if (_IsAiding != value) { _IsAiding = value; OnPropertyChanged<Ticket>(IS_AIDING); } }
        }

        [Column]
        public bool? IsAttempt
        {
            get { return _IsAttempt; }
            set { if (_IsAttempt != value) { _IsAttempt = value; OnPropertyChanged<Ticket>(IS_ATTEMPT); } }
        }

        [Column]
        public bool? IsDomesticViolence
        {
            get { return _IsDomesticViolence; }
            set { if (_IsDomesticViolence != value) { _IsDomesticViolence = value; OnPropertyChanged<Ticket>(IS_DOMESTIC_VIOLENCE); } }
        }

        [Column]
        public DuplicateStatuses? DuplicateStatus
        {
            get { return _DuplicateStatus; }
            // This is the stored column; IsDuplicate below is derived from it on each read.
            set { if (_DuplicateStatus != value) { _DuplicateStatus = value; OnPropertyChanged<Ticket>(DUPLICATE_STATUS); } }
        }

        /// <summary>
        /// Marked as a duplicate of another ticket and not yet resolved.
        /// </summary>
        public bool IsDuplicate
        {
            // A null status, or any value other than IsDuplicate, gives false.
            get { return _DuplicateStatus == DuplicateStatuses.IsDuplicate; }
        }

        [Column]
        public int? ApprovedById
        {
            get { return _ApprovedById; }
            // Key of the approving user, while ApprovedBy holds the loaded user object; setting
            // one leaves the other as it was.
            set { if (_ApprovedById != value) { _ApprovedById = value; OnPropertyChanged<Ticket>(APPROVED_BY_ID); } }
        }

        [RelatedColumn(PrimaryKeyDeclaringType = typeof(User), PrimaryKeyName = "UserId", ForeignKeyDeclaringType = typeof(Ticket), ForeignKeyName = APPROVED_BY_ID)]
        public User ApprovedBy
        {
            // Read from the server only (TemplateParts.TicketApprovedBy is a server-only part).
            get { return _ApprovedBy; }
            // object.Equals handles null on either side and otherwise uses the User's own Equals,
            // so assigning a different but equal user raises no notice.
            set { if (!object.Equals(_ApprovedBy, value)) { _ApprovedBy = value; OnPropertyChanged<Ticket>(APPROVED_BY); } }
        }

        /// <summary>
        /// Assigned once in the constructor and never replaced; XML reading clears and refills this
        /// same list, so references held to it stay valid.
        /// </summary>
        [RelatedColumn(PrimaryKeyDeclaringType = typeof(Ticket), PrimaryKeyName = TICKET_ID, ForeignKeyDeclaringType = typeof(ExportItem), ForeignKeyName = TICKET_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
        public IList<ExportItem> ExportItems { get; private set; }

        public Ticket()
            : this(TemplateParts.None)
        {
        }

        /// <summary>
        /// A flag counts only when all of its bits are set in templateParts. With TicketExportItems
        /// and TicketApprovedBy both set, the ticket gets one placeholder ExportItem and a User,
        /// each built from the same flags so that their own nested parts follow the same request.
        /// With None, it gets an empty list and no user.
        /// </summary>
        public Ticket(TemplateParts templateParts)
        {
            // The child collection receives this ticket as its owner before any item is added.
            ExportItems = new ChildCollection<Ticket, ExportItem>(this);
            if ((templateParts & TemplateParts.TicketExportItems) == TemplateParts.TicketExportItems)
                ExportItems.Add(new ExportItem(templateParts));
            if ((templateParts & TemplateParts.TicketApprovedBy) == TemplateParts.TicketApprovedBy)
                _ApprovedBy = new User(templateParts);
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _TicketId == 0 ? null : (object)_TicketId; }
            // A null key becomes 0 through the TicketId setter, which raises a notice if the id
            // changes; a boxed value other than an int throws InvalidCastException at the cast.
            set { TicketId = (int?)value ?? 0; }
        }

        /// <summary>
        /// Writes every column, the export items and the approved-by user, then the base's items.
        /// Each name here has a matching case in SetValueFromXml, so a new column needs a line
        /// here, in WritePrintXml and in the reader before it can round-trip.
        /// </summary>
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
            // The whole list goes under one element name, and the reader replaces the list from
            // that element.
            writer.AddItem(EXPORT_ITEMS, ExportItems);
            writer.AddItem(CATEGORY1_PARAMETER_ID, _Category1ParameterId);
            writer.AddItem(CATEGORY2_PARAMETER_ID, _Category2ParameterId);
            writer.AddItem(SPEED_DETERMINATION_PARAMETER_ID, _SpeedDeterminationParameterId);
            writer.AddItem(ACTUAL_SPEED, _ActualSpeed);
            writer.AddItem(CHARGED_SPEED, _ChargedSpeed);
            writer.AddItem(POSTED_SPEED, _PostedSpeed);
            writer.AddItem(SAFE_SPEED, _SafeSpeed);
            writer.AddItem(RADAR_NUMBER, _RadarNumber);
            writer.AddItem(BOND_AMOUNT, _BondAmount);
            writer.AddItem(OTHER_VIOLATION_INFO1, _OtherViolationInfo1);
            writer.AddItem(IS_COUNTY, _IsCounty);
            writer.AddItem(IS_CONSTRUCTION, _IsConstruction);
            writer.AddItem(IS_SCHOOL_ZONE, _IsSchoolZone);
            writer.AddItem(IS_WORKER_PRESENT, _IsWorkerPresent);
            writer.AddItem(IS_SAFETY_CORRIDOR, _IsSafetyCorridor);
            writer.AddItem(IS_AIDING, _IsAiding);
            writer.AddItem(IS_ATTEMPT, _IsAttempt);
            writer.AddItem(IS_DOMESTIC_VIOLENCE, _IsDomesticViolence);
            writer.AddItem(DUPLICATE_STATUS, _DuplicateStatus);
            writer.AddItem(APPROVED_BY_ID, _ApprovedById);
            // The user object is written next to its id; it is null unless a user was loaded or
            // created from the template flags.
            writer.AddItem(APPROVED_BY, _ApprovedBy);
            base.WriteXml(writer);
        }

        /// <summary>
        /// Receives the reader positioned on one element, and the element's name picks the field.
        /// Fields are assigned directly, so reading raises no change notices, and an element absent
        /// from the XML leaves its field as it was. Names not listed here go to the base.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case TICKET_ID:
                    // An element that is present must hold valid content for its type, or the
                    // reader throws; a nullable field is left null only when its element is
                    // absent.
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
                    // Cleared first, so reading into a ticket that already has items replaces them
                    // instead of adding to them.
                    ExportItems.Clear();
                    ExportItems.AddRange(reader.ReadElementContentAsEnumerable<ExportItem>());
                    break;
                case CATEGORY1_PARAMETER_ID:
                    _Category1ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY2_PARAMETER_ID:
                    _Category2ParameterId = reader.ReadElementContentAsInt();
                    break;
                case SPEED_DETERMINATION_PARAMETER_ID:
                    _SpeedDeterminationParameterId = reader.ReadElementContentAsInt();
                    break;
                case ACTUAL_SPEED:
                    _ActualSpeed = reader.ReadElementContentAsInt();
                    break;
                case CHARGED_SPEED:
                    _ChargedSpeed = reader.ReadElementContentAsInt();
                    break;
                case POSTED_SPEED:
                    _PostedSpeed = reader.ReadElementContentAsInt();
                    break;
                case SAFE_SPEED:
                    _SafeSpeed = reader.ReadElementContentAsInt();
                    break;
                case RADAR_NUMBER:
                    _RadarNumber = reader.ReadElementContentAsString();
                    break;
                case BOND_AMOUNT:
                    _BondAmount = reader.ReadElementContentAsString();
                    break;
                case OTHER_VIOLATION_INFO1:
                    _OtherViolationInfo1 = reader.ReadElementContentAsString();
                    break;
                case IS_COUNTY:
                    _IsCounty = reader.ReadElementContentAsBoolean();
                    break;
                case IS_CONSTRUCTION:
                    _IsConstruction = reader.ReadElementContentAsBoolean();
                    break;
                case IS_SCHOOL_ZONE:
                    _IsSchoolZone = reader.ReadElementContentAsBoolean();
                    break;
                case IS_WORKER_PRESENT:
                    _IsWorkerPresent = reader.ReadElementContentAsBoolean();
                    break;
                case IS_SAFETY_CORRIDOR:
                    _IsSafetyCorridor = reader.ReadElementContentAsBoolean();
                    break;
                case IS_AIDING:
                    _IsAiding = reader.ReadElementContentAsBoolean();
                    break;
                case IS_ATTEMPT:
                    _IsAttempt = reader.ReadElementContentAsBoolean();
                    break;
                case IS_DOMESTIC_VIOLENCE:
                    _IsDomesticViolence = reader.ReadElementContentAsBoolean();
                    break;
                case DUPLICATE_STATUS:
                    _DuplicateStatus = reader.ReadElementContentAsEnum<DuplicateStatuses>();
                    break;
                case APPROVED_BY_ID:
                    _ApprovedById = reader.ReadElementContentAsInt();
                    break;
                case APPROVED_BY:
                    // The approving user is read back as a whole object, not as a single value
                    // like the other fields.
                    _ApprovedBy = reader.ReadContentAs<User>();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Writes the same values in the same order as WriteXml, except that the two nested objects
        /// go through AddPrintItem so they write their print form.
        /// </summary>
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
            writer.AddItem(CATEGORY1_PARAMETER_ID, _Category1ParameterId);
            writer.AddItem(CATEGORY2_PARAMETER_ID, _Category2ParameterId);
            writer.AddItem(SPEED_DETERMINATION_PARAMETER_ID, _SpeedDeterminationParameterId);
            writer.AddItem(ACTUAL_SPEED, _ActualSpeed);
            writer.AddItem(CHARGED_SPEED, _ChargedSpeed);
            writer.AddItem(POSTED_SPEED, _PostedSpeed);
            writer.AddItem(SAFE_SPEED, _SafeSpeed);
            writer.AddItem(RADAR_NUMBER, _RadarNumber);
            writer.AddItem(BOND_AMOUNT, _BondAmount);
            writer.AddItem(OTHER_VIOLATION_INFO1, _OtherViolationInfo1);
            writer.AddItem(IS_COUNTY, _IsCounty);
            writer.AddItem(IS_CONSTRUCTION, _IsConstruction);
            writer.AddItem(IS_SCHOOL_ZONE, _IsSchoolZone);
            writer.AddItem(IS_WORKER_PRESENT, _IsWorkerPresent);
            writer.AddItem(IS_SAFETY_CORRIDOR, _IsSafetyCorridor);
            writer.AddItem(IS_AIDING, _IsAiding);
            writer.AddItem(IS_ATTEMPT, _IsAttempt);
            writer.AddItem(IS_DOMESTIC_VIOLENCE, _IsDomesticViolence);
            writer.AddItem(DUPLICATE_STATUS, _DuplicateStatus);
            writer.AddItem(APPROVED_BY_ID, _ApprovedById);
            writer.AddPrintItem(APPROVED_BY, _ApprovedBy);
            base.WritePrintXml(writer);
        }

        public static Ticket GetTemplate()
        {
            // Same result as the parameterless constructor: an empty export list and no approving
            // user.
            return new Ticket(TemplateParts.None);
        }

        public static Ticket GetTemplate(TemplateParts templateParts)
        {
            return new Ticket(templateParts);
        }

        [ParameterCategory("CourtTypes")]
        public IParameter CourtType
        {
            // Looked up in ParameterCache on every read, so no parameter object is stored; a null
            // id gives null.
            get { return _CourtTypeParameterId.HasValue ? ParameterCache.Default.Lookup(_CourtTypeParameterId.Value) : null; }
            // Only the ParameterId is kept, through the id property's setter, so the notice raised
            // is CourtTypeParameterId's; assigning null clears the id.
            set { CourtTypeParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("TicketTypes")]
        public IParameter TicketType
        {
            // Same id-only storage and per-read lookup as CourtType.
            get { return _TicketTypeParameterId.HasValue ? ParameterCache.Default.Lookup(_TicketTypeParameterId.Value) : null; }
            set { TicketTypeParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("ProcessStatuses")]
        public IParameter ProcessStatus
        {
            // Same pattern as CourtType, over the ProcessStatusParameterId column.
            get { return _ProcessStatusParameterId.HasValue ? ParameterCache.Default.Lookup(_ProcessStatusParameterId.Value) : null; }
            set { ProcessStatusParameterId = value == null ? (int?)null : value.ParameterId; }
        }


        void IChildOf<Incident>.SetParent(Incident parent)
        {
            // The parent incident is held only to reach it from the child; the key is copied.
            _Incident = parent;
            // A null parent clears the held reference but leaves IncidentId as it was; a non-null
            // parent sets the key through the setter, which raises a notice only when the key
            // changes.
            if (parent != null) IncidentId = parent.IncidentId;
        }

        /// <summary>
        /// This is neither a column nor written to XML, so a ticket read from XML has no Incident
        /// until SetParent is called.
        /// </summary>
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
            // Null and empty ids both give null without a cache lookup; for a set id, the result
            // is whatever OrdinanceCache.Lookup returns.
            get { return string.IsNullOrEmpty(_OrdinanceId) ? null : OrdinanceCache.Default.Lookup(_OrdinanceId); }
            // Stores only the ordinance's id, in the same way as the parameter properties.
            set { OrdinanceId = value == null ? null : value.OrdinanceId; }
        }

        [ParameterCategory("TicketCategories1")]
        public IParameter Category1
        {
            get { return _Category1ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category1ParameterId.Value) : null; }
            // Category1, Category2 and SpeedDetermination follow the CourtType pattern: the id is
            // looked up on each read, and only the id is stored on write.
            set { Category1ParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("TicketCategories2")]
        public IParameter Category2
        {
            get { return _Category2ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category2ParameterId.Value) : null; }
            set { Category2ParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("SpeedDeterminations")]
        public IParameter SpeedDetermination
        {
            get { return _SpeedDeterminationParameterId.HasValue ? ParameterCache.Default.Lookup(_SpeedDeterminationParameterId.Value) : null; }
            set { SpeedDeterminationParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        /// <summary>
        /// The ordinance, or null where its id is not (or no longer) in the ordinance cache.
        /// </summary>
        public IOrdinance OrdinanceSafe
        {
            get
            {
                IOrdinance result;
                // TryGetValue is used in place of Lookup, so an id the cache lacks gives null
                // here.
                return !string.IsNullOrEmpty(_OrdinanceId) && OrdinanceCache.Default.TryGetValue(_OrdinanceId, out result) ? result : null;
            }
        }

        public ICourt Court
        {
            // A null id gives null; otherwise CourtCache is asked on each read.
            get { return _CourtId.HasValue ? CourtCache.Default.Lookup(_CourtId.Value) : null; }
            set { CourtId = value == null ? (int?)null : value.CourtId; }
        }

        /// <summary>
        /// Static field handles for building Xsql conditions on the Ticket table. Each is obtained
        /// from Table&lt;Ticket&gt; on every access and is named by the same constants that the
        /// properties use.
        /// </summary>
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
            /// <summary>
            /// Returns a BitmaskField typed by the flags enum instead of a plain Field.
            /// </summary>
            public static BitmaskField<TicketStatusBitmaskFlags> TicketStatusBitmask { get { return Table<Ticket>.BitmaskField<TicketStatusBitmaskFlags>(TICKET_STATUS_BITMASK); } }
            public static Field Comments { get { return Table<Ticket>.Field(COMMENTS); } }
            public static Field CourtTypeParameterId { get { return Table<Ticket>.Field(COURT_TYPE_PARAMETER_ID); } }
            public static Field TicketTypeParameterId { get { return Table<Ticket>.Field(TICKET_TYPE_PARAMETER_ID); } }
            public static Field ProcessStatusParameterId { get { return Table<Ticket>.Field(PROCESS_STATUS_PARAMETER_ID); } }
            /// <summary>
            /// These three have no property or constant in this class and are named by literal
            /// text.
            /// </summary>
            public static Field ModifiedBy { get { return Table<Ticket>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<Ticket>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<Ticket>.Field("Active"); } }
        }
    }
}
