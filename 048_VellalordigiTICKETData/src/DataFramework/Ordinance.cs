/*
 * Holds one chargeable violation keyed by a string id, with text fields, five fine amounts, flags,
 * a court type, optional activation and expiration dates, and ten optional category keys. Each
 * setter reports a change only when the value differs. WriteXml and WritePrintXml emit every field
 * in declaration order before the base items, and SetValueFromXml reads them back by element name,
 * handing unknown names to the base. The court type and categories are resolved on demand through
 * ParameterCache.Default, and Categories and Fines gather the numbered fields into fixed-order
 * lists. SetActiveDateRangeFilter narrows what the select filter asks for, and Equals compares
 * ordinances by id without regard to case.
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
using Vellalor.digiTICKET.Utilities.Localization;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// A violation that can be charged: its text, fines, court type and up to ten categories.
    /// </summary>
    public class Ordinance : DataFrameworkObject, IOrdinance
    {
        /// <summary>
        /// Only the key constant is internal, so code elsewhere in the assembly can name the key
        /// column. Each constant serves as the XML element name, the change-notification name and
        /// the Where column name.
        /// </summary>
        internal const string ORDINANCE_ID = "OrdinanceId";
        private const string NAME = "Name";
        private const string DESCRIPTION = "Description";
        private const string OTHER = "Other";
        private const string OTHER_DESCRIPTION = "OtherDescription";
        private const string NOTATIONS = "Notations";
        private const string DPSCODE = "DPSCode";
        private const string CAN_ADD_MULTIPLE = "CanAddMultiple";
        private const string COMMON_LIST_VALUE = "CommonListValue";
        /// <summary>
        /// Five fine columns, stored and serialized separately but gathered by Fines into one list
        /// in this order.
        /// </summary>
        private const string FINE1 = "Fine1";
        private const string FINE2 = "Fine2";
        private const string FINE3 = "Fine3";
        private const string FINE4 = "Fine4";
        private const string FINE5 = "Fine5";
        private const string IS_PARKING = "IsParking";
        private const string IS_SPEEDING = "IsSpeeding";
        private const string IS_TICKET_UPDATEABLE = "IsTicketUpdateable";
        private const string IS_TRAFFIC = "IsTraffic";
        private const string COURT_TYPE_PARAMETER_ID = "CourtTypeParameterId";
        private const string ACTIVATION_DATE = "ActivationDate";
        private const string EXPIRATION_DATE = "ExpirationDate";
        private const string EXTERNAL_ID = "ExternalId";
        /// <summary>
        /// Ten category columns, each an optional parameter key whose object comes from the
        /// matching CategoryN property.
        /// </summary>
        private const string CATEGORY1_PARAMETER_ID = "Category1ParameterId";
        private const string CATEGORY2_PARAMETER_ID = "Category2ParameterId";
        private const string CATEGORY3_PARAMETER_ID = "Category3ParameterId";
        private const string CATEGORY4_PARAMETER_ID = "Category4ParameterId";
        private const string CATEGORY5_PARAMETER_ID = "Category5ParameterId";
        private const string CATEGORY6_PARAMETER_ID = "Category6ParameterId";
        private const string CATEGORY7_PARAMETER_ID = "Category7ParameterId";
        private const string CATEGORY8_PARAMETER_ID = "Category8ParameterId";
        private const string CATEGORY9_PARAMETER_ID = "Category9ParameterId";
        private const string CATEGORY10_PARAMETER_ID = "Category10ParameterId";

        /// <summary>
        /// The key is a string, so there is no 0 marker; PKeyValue passes a null id through as the
        /// empty key.
        /// </summary>
        private string _OrdinanceId;
        private string _Name;
        private string _Description;
        private string _Other;
        private string _OtherDescription;
        private string _Notations;
        private string _DPSCode;
        /// <summary>
        /// Nullable fields stay null until set or read, so a missing flag or amount stays distinct
        /// from false or zero.
        /// </summary>
        private bool? _CanAddMultiple;
        private int? _CommonListValue;
        private decimal? _Fine1;
        private decimal? _Fine2;
        private decimal? _Fine3;
        private decimal? _Fine4;
        private decimal? _Fine5;
        private bool? _IsParking;
        private bool? _IsSpeeding;
        private bool? _IsTicketUpdateable;
        private bool? _IsTraffic;
        /// <summary>
        /// The only non-nullable parameter key, so a new ordinance starts with court type 0.
        /// </summary>
        private int _CourtTypeParameterId;
        /// <summary>
        /// A null date means an open end: SetActiveDateRangeFilter treats a null activation as
        /// active from the start and a null expiration as never ending.
        /// </summary>
        private DateTime? _ActivationDate;
        private DateTime? _ExpirationDate;
        private string _ExternalId;
        private int? _Category1ParameterId;
        private int? _Category2ParameterId;
        private int? _Category3ParameterId;
        private int? _Category4ParameterId;
        private int? _Category5ParameterId;
        private int? _Category6ParameterId;
        private int? _Category7ParameterId;
        private int? _Category8ParameterId;
        private int? _Category9ParameterId;
        private int? _Category10ParameterId;

        [PrimaryKeyColumn]
        public string OrdinanceId
        {
            get { return _OrdinanceId; }
            // String inequality is case-sensitive, so changing "abc" to "ABC" reports a change
            // even though Equals below treats the two ids as the same.
            set { if (_OrdinanceId != value) { _OrdinanceId = value; OnPropertyChanged<Ordinance>(ORDINANCE_ID); } }
        }

        [Column]
        public string Name
        {
            get { return _Name; }
            set { if (_Name != value) { _Name = value; OnPropertyChanged<Ordinance>(NAME); } }
        }

        [Column]
        public string Description
        {
            get { return _Description; }
            set { if (_Description != value) { _Description = value; OnPropertyChanged<Ordinance>(DESCRIPTION); } }
        }

        [Column]
        public string Other
        {
            get { return _Other; }
            set { if (_Other != value) { _Other = value; OnPropertyChanged<Ordinance>(OTHER); } }
        }

        [Column]
        public string OtherDescription
        {
            get { return _OtherDescription; }
            set { if (_OtherDescription != value) { _OtherDescription = value; OnPropertyChanged<Ordinance>(OTHER_DESCRIPTION); } }
        }

        [Column]
        public string Notations
        {
            get { return _Notations; }
            set { if (_Notations != value) { _Notations = value; OnPropertyChanged<Ordinance>(NOTATIONS); } }
        }

        [Column]
        public string DPSCode
        {
            get { return _DPSCode; }
            set { if (_DPSCode != value) { _DPSCode = value; OnPropertyChanged<Ordinance>(DPSCODE); } }
        }

        [Column]
        public bool? CanAddMultiple
        {
            get { return _CanAddMultiple; }
            // Lifted comparison on bool? treats null and false as different, so clearing a false
            // flag to null reports a change.
            set { if (_CanAddMultiple != value) { _CanAddMultiple = value; OnPropertyChanged<Ordinance>(CAN_ADD_MULTIPLE); } }
        }

        [Column]
        public int? CommonListValue
        {
            get { return _CommonListValue; }
            set { if (_CommonListValue != value) { _CommonListValue = value; OnPropertyChanged<Ordinance>(COMMON_LIST_VALUE); } }
        }

        [Column]
        public decimal? Fine1
        {
            get { return _Fine1; }
            // Lifted decimal comparison treats null and 0 as different, so moving a fine between 0
            // and null reports a change. 12.5 and 12.50 compare equal and report nothing.
            set { if (_Fine1 != value) { _Fine1 = value; OnPropertyChanged<Ordinance>(FINE1); } }
        }

        [Column]
        public decimal? Fine2
        {
            get { return _Fine2; }
            set { if (_Fine2 != value) { _Fine2 = value; OnPropertyChanged<Ordinance>(FINE2); } }
        }

        [Column]
        public decimal? Fine3
        {
            get { return _Fine3; }
            set { if (_Fine3 != value) { _Fine3 = value; OnPropertyChanged<Ordinance>(FINE3); } }
        }

        [Column]
        public decimal? Fine4
        {
            get { return _Fine4; }
            set { if (_Fine4 != value) { _Fine4 = value; OnPropertyChanged<Ordinance>(FINE4); } }
        }

        [Column]
        public decimal? Fine5
        {
            get { return _Fine5; }
            set { if (_Fine5 != value) { _Fine5 = value; OnPropertyChanged<Ordinance>(FINE5); } }
        }

        [Column]
        public bool? IsParking
        {
            get { return _IsParking; }
            set { if (_IsParking != value) { _IsParking = value; OnPropertyChanged<Ordinance>(IS_PARKING); } }
        }

        [Column]
        public bool? IsSpeeding
        {
            get { return _IsSpeeding; }
            set { if (_IsSpeeding != value) { _IsSpeeding = value; OnPropertyChanged<Ordinance>(IS_SPEEDING); } }
        }

        [Column]
        public bool? IsTicketUpdateable
        {
            get { return _IsTicketUpdateable; }
            set { if (_IsTicketUpdateable != value) { _IsTicketUpdateable = value; OnPropertyChanged<Ordinance>(IS_TICKET_UPDATEABLE); } }
        }

        [Column]
        public bool? IsTraffic
        {
            get { return _IsTraffic; }
            set { if (_IsTraffic != value) { _IsTraffic = value; OnPropertyChanged<Ordinance>(IS_TRAFFIC); } }
        }

        /// <summary>
        /// Links to Parameter by ParameterId under the object name CourtType, which matches the
        /// CourtType property below.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "CourtTypeParameterId", ObjectName = "CourtType")]
        public int CourtTypeParameterId
        {
            get { return _CourtTypeParameterId; }
            set { if (_CourtTypeParameterId != value) { _CourtTypeParameterId = value; OnPropertyChanged<Ordinance>(COURT_TYPE_PARAMETER_ID); } }
        }

        [Column]
        public DateTime? ActivationDate
        {
            get { return _ActivationDate; }
            // DateTime comparison looks only at ticks and ignores Kind, so changing only the Kind
            // of an equal value reports no change.
            set { if (_ActivationDate != value) { _ActivationDate = value; OnPropertyChanged<Ordinance>(ACTIVATION_DATE); } }
        }

        [Column]
        public DateTime? ExpirationDate
        {
            get { return _ExpirationDate; }
            set { if (_ExpirationDate != value) { _ExpirationDate = value; OnPropertyChanged<Ordinance>(EXPIRATION_DATE); } }
        }

        [Column]
        public string ExternalId
        {
            get { return _ExternalId; }
            set { if (_ExternalId != value) { _ExternalId = value; OnPropertyChanged<Ordinance>(EXTERNAL_ID); } }
        }

        /// <summary>
        /// Each category column links to Parameter under the object name CategoryN, matching the
        /// read-only CategoryN property further down.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "Category1ParameterId", ObjectName = "Category1")]
        public int? Category1ParameterId
        {
            get { return _Category1ParameterId; }
            set { if (_Category1ParameterId != value) { _Category1ParameterId = value; OnPropertyChanged<Ordinance>(CATEGORY1_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "Category2ParameterId", ObjectName = "Category2")]
        public int? Category2ParameterId
        {
            get { return _Category2ParameterId; }
            set { if (_Category2ParameterId != value) { _Category2ParameterId = value; OnPropertyChanged<Ordinance>(CATEGORY2_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "Category3ParameterId", ObjectName = "Category3")]
        public int? Category3ParameterId
        {
            get { return _Category3ParameterId; }
            set { if (_Category3ParameterId != value) { _Category3ParameterId = value; OnPropertyChanged<Ordinance>(CATEGORY3_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "Category4ParameterId", ObjectName = "Category4")]
        public int? Category4ParameterId
        {
            get { return _Category4ParameterId; }
            set { if (_Category4ParameterId != value) { _Category4ParameterId = value; OnPropertyChanged<Ordinance>(CATEGORY4_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "Category5ParameterId", ObjectName = "Category5")]
        public int? Category5ParameterId
        {
            get { return _Category5ParameterId; }
            set { if (_Category5ParameterId != value) { _Category5ParameterId = value; OnPropertyChanged<Ordinance>(CATEGORY5_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "Category6ParameterId", ObjectName = "Category6")]
        public int? Category6ParameterId
        {
            get { return _Category6ParameterId; }
            set { if (_Category6ParameterId != value) { _Category6ParameterId = value; OnPropertyChanged<Ordinance>(CATEGORY6_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "Category7ParameterId", ObjectName = "Category7")]
        public int? Category7ParameterId
        {
            get { return _Category7ParameterId; }
            set { if (_Category7ParameterId != value) { _Category7ParameterId = value; OnPropertyChanged<Ordinance>(CATEGORY7_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "Category8ParameterId", ObjectName = "Category8")]
        public int? Category8ParameterId
        {
            get { return _Category8ParameterId; }
            set { if (_Category8ParameterId != value) { _Category8ParameterId = value; OnPropertyChanged<Ordinance>(CATEGORY8_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "Category9ParameterId", ObjectName = "Category9")]
        public int? Category9ParameterId
        {
            get { return _Category9ParameterId; }
            set { if (_Category9ParameterId != value) { _Category9ParameterId = value; OnPropertyChanged<Ordinance>(CATEGORY9_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "Category10ParameterId", ObjectName = "Category10")]
        public int? Category10ParameterId
        {
            get { return _Category10ParameterId; }
            set { if (_Category10ParameterId != value) { _Category10ParameterId = value; OnPropertyChanged<Ordinance>(CATEGORY10_PARAMETER_ID); } }
        }

        public Ordinance()
            : this(TemplateParts.None)
        {
        }

        public Ordinance(TemplateParts templateParts)
        {
        }

        protected override object PKeyValue
        {
            // The string key is returned as it is, null included, with no conversion.
            get { return _OrdinanceId; }
            // The cast needs a string or null, and any other boxed type throws
            // InvalidCastException. Going through the setter reports the change.
            set { OrdinanceId = (string)value; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(ORDINANCE_ID, _OrdinanceId);
            writer.AddItem(NAME, _Name);
            writer.AddItem(DESCRIPTION, _Description);
            writer.AddItem(OTHER, _Other);
            writer.AddItem(OTHER_DESCRIPTION, _OtherDescription);
            writer.AddItem(NOTATIONS, _Notations);
            writer.AddItem(DPSCODE, _DPSCode);
            writer.AddItem(CAN_ADD_MULTIPLE, _CanAddMultiple);
            writer.AddItem(COMMON_LIST_VALUE, _CommonListValue);
            writer.AddItem(FINE1, _Fine1);
            writer.AddItem(FINE2, _Fine2);
            writer.AddItem(FINE3, _Fine3);
            writer.AddItem(FINE4, _Fine4);
            writer.AddItem(FINE5, _Fine5);
            writer.AddItem(IS_PARKING, _IsParking);
            writer.AddItem(IS_SPEEDING, _IsSpeeding);
            writer.AddItem(IS_TICKET_UPDATEABLE, _IsTicketUpdateable);
            writer.AddItem(IS_TRAFFIC, _IsTraffic);
            writer.AddItem(COURT_TYPE_PARAMETER_ID, _CourtTypeParameterId);
            writer.AddItem(ACTIVATION_DATE, _ActivationDate);
            writer.AddItem(EXPIRATION_DATE, _ExpirationDate);
            // A single string column, separate from the ExternalIds collection further down, which
            // is not written to XML here.
            writer.AddItem(EXTERNAL_ID, _ExternalId);
            writer.AddItem(CATEGORY1_PARAMETER_ID, _Category1ParameterId);
            writer.AddItem(CATEGORY2_PARAMETER_ID, _Category2ParameterId);
            writer.AddItem(CATEGORY3_PARAMETER_ID, _Category3ParameterId);
            writer.AddItem(CATEGORY4_PARAMETER_ID, _Category4ParameterId);
            writer.AddItem(CATEGORY5_PARAMETER_ID, _Category5ParameterId);
            writer.AddItem(CATEGORY6_PARAMETER_ID, _Category6ParameterId);
            writer.AddItem(CATEGORY7_PARAMETER_ID, _Category7ParameterId);
            writer.AddItem(CATEGORY8_PARAMETER_ID, _Category8ParameterId);
            writer.AddItem(CATEGORY9_PARAMETER_ID, _Category9ParameterId);
            writer.AddItem(CATEGORY10_PARAMETER_ID, _Category10ParameterId);
            // The base's items follow all of the ordinance's own items.
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Each matched case reads its whole element and moves the reader past it. Names the
            // base writes, and any others not matched, fall through to the base.
            switch (reader.Name)
            {
                case ORDINANCE_ID:
                    _OrdinanceId = reader.ReadElementContentAsString();
                    break;
                case NAME:
                    _Name = reader.ReadElementContentAsString();
                    break;
                case DESCRIPTION:
                    _Description = reader.ReadElementContentAsString();
                    break;
                case OTHER:
                    _Other = reader.ReadElementContentAsString();
                    break;
                case OTHER_DESCRIPTION:
                    _OtherDescription = reader.ReadElementContentAsString();
                    break;
                case NOTATIONS:
                    _Notations = reader.ReadElementContentAsString();
                    break;
                case DPSCODE:
                    _DPSCode = reader.ReadElementContentAsString();
                    break;
                case CAN_ADD_MULTIPLE:
                    // XmlReader accepts true, false, 1 and 0 for booleans and throws on any other
                    // text, so one malformed flag stops the read.
                    _CanAddMultiple = reader.ReadElementContentAsBoolean();
                    break;
                case COMMON_LIST_VALUE:
                    _CommonListValue = reader.ReadElementContentAsInt();
                    break;
                case FINE1:
                    // Parsed as xs:decimal with invariant rules, so "12.50" reads the same on
                    // every device culture.
                    _Fine1 = reader.ReadElementContentAsDecimal();
                    break;
                case FINE2:
                    _Fine2 = reader.ReadElementContentAsDecimal();
                    break;
                case FINE3:
                    _Fine3 = reader.ReadElementContentAsDecimal();
                    break;
                case FINE4:
                    _Fine4 = reader.ReadElementContentAsDecimal();
                    break;
                case FINE5:
                    _Fine5 = reader.ReadElementContentAsDecimal();
                    break;
                case IS_PARKING:
                    _IsParking = reader.ReadElementContentAsBoolean();
                    break;
                case IS_SPEEDING:
                    _IsSpeeding = reader.ReadElementContentAsBoolean();
                    break;
                case IS_TICKET_UPDATEABLE:
                    _IsTicketUpdateable = reader.ReadElementContentAsBoolean();
                    break;
                case IS_TRAFFIC:
                    _IsTraffic = reader.ReadElementContentAsBoolean();
                    break;
                case COURT_TYPE_PARAMETER_ID:
                    // An absent court type element leaves the field at 0.
                    _CourtTypeParameterId = reader.ReadElementContentAsInt();
                    break;
                case ACTIVATION_DATE:
                    // Parsed as xs:dateTime text. An empty element throws rather than giving null,
                    // so only an absent element leaves a date null.
                    _ActivationDate = reader.ReadElementContentAsDateTime();
                    break;
                case EXPIRATION_DATE:
                    _ExpirationDate = reader.ReadElementContentAsDateTime();
                    break;
                case EXTERNAL_ID:
                    _ExternalId = reader.ReadElementContentAsString();
                    break;
                case CATEGORY1_PARAMETER_ID:
                    // A present category element always sets a key. An absent one leaves the key
                    // null, and Category1 then returns null.
                    _Category1ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY2_PARAMETER_ID:
                    _Category2ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY3_PARAMETER_ID:
                    _Category3ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY4_PARAMETER_ID:
                    _Category4ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY5_PARAMETER_ID:
                    _Category5ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY6_PARAMETER_ID:
                    _Category6ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY7_PARAMETER_ID:
                    _Category7ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY8_PARAMETER_ID:
                    _Category8ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY9_PARAMETER_ID:
                    _Category9ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY10_PARAMETER_ID:
                    _Category10ParameterId = reader.ReadElementContentAsInt();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WritePrintXml(XmlWriter writer)
        {
            // The print form repeats the same fields in the same order; only the final call
            // differs, going to the base's print writer.
            writer.AddItem(ORDINANCE_ID, _OrdinanceId);
            writer.AddItem(NAME, _Name);
            writer.AddItem(DESCRIPTION, _Description);
            writer.AddItem(OTHER, _Other);
            writer.AddItem(OTHER_DESCRIPTION, _OtherDescription);
            writer.AddItem(NOTATIONS, _Notations);
            writer.AddItem(DPSCODE, _DPSCode);
            writer.AddItem(CAN_ADD_MULTIPLE, _CanAddMultiple);
            writer.AddItem(COMMON_LIST_VALUE, _CommonListValue);
            writer.AddItem(FINE1, _Fine1);
            writer.AddItem(FINE2, _Fine2);
            writer.AddItem(FINE3, _Fine3);
            writer.AddItem(FINE4, _Fine4);
            writer.AddItem(FINE5, _Fine5);
            writer.AddItem(IS_PARKING, _IsParking);
            writer.AddItem(IS_SPEEDING, _IsSpeeding);
            writer.AddItem(IS_TICKET_UPDATEABLE, _IsTicketUpdateable);
            writer.AddItem(IS_TRAFFIC, _IsTraffic);
            writer.AddItem(COURT_TYPE_PARAMETER_ID, _CourtTypeParameterId);
            writer.AddItem(ACTIVATION_DATE, _ActivationDate);
            writer.AddItem(EXPIRATION_DATE, _ExpirationDate);
            writer.AddItem(EXTERNAL_ID, _ExternalId);
            writer.AddItem(CATEGORY1_PARAMETER_ID, _Category1ParameterId);
            writer.AddItem(CATEGORY2_PARAMETER_ID, _Category2ParameterId);
            writer.AddItem(CATEGORY3_PARAMETER_ID, _Category3ParameterId);
            writer.AddItem(CATEGORY4_PARAMETER_ID, _Category4ParameterId);
            writer.AddItem(CATEGORY5_PARAMETER_ID, _Category5ParameterId);
            writer.AddItem(CATEGORY6_PARAMETER_ID, _Category6ParameterId);
            writer.AddItem(CATEGORY7_PARAMETER_ID, _Category7ParameterId);
            writer.AddItem(CATEGORY8_PARAMETER_ID, _Category8ParameterId);
            writer.AddItem(CATEGORY9_PARAMETER_ID, _Category9ParameterId);
            writer.AddItem(CATEGORY10_PARAMETER_ID, _Category10ParameterId);
            base.WritePrintXml(writer);
        }

        /// <summary>
        /// Each call returns a fresh ordinance, so templates are never shared.
        /// </summary>
        public static Ordinance GetTemplate()
        {
            return new Ordinance(TemplateParts.None);
        }

        public static Ordinance GetTemplate(TemplateParts templateParts)
        {
            return new Ordinance(templateParts);
        }

        [ParameterCategory("OrdinanceCategories1")]
        public IParameter Category1
        {
            // Read-only: a category is changed through its id property. A null id returns null
            // without a lookup, and each read asks the cache again.
            get { return _Category1ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category1ParameterId.Value) : null; }
        }

        [ParameterCategory("OrdinanceCategories2")]
        public IParameter Category2
        {
            get { return _Category2ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category2ParameterId.Value) : null; }
        }

        [ParameterCategory("OrdinanceCategories3")]
        public IParameter Category3
        {
            get { return _Category3ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category3ParameterId.Value) : null; }
        }

        [ParameterCategory("OrdinanceCategories4")]
        public IParameter Category4
        {
            get { return _Category4ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category4ParameterId.Value) : null; }
        }

        [ParameterCategory("OrdinanceCategories5")]
        public IParameter Category5
        {
            get { return _Category5ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category5ParameterId.Value) : null; }
        }

        [ParameterCategory("OrdinanceCategories6")]
        public IParameter Category6
        {
            get { return _Category6ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category6ParameterId.Value) : null; }
        }

        [ParameterCategory("OrdinanceCategories7")]
        public IParameter Category7
        {
            get { return _Category7ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category7ParameterId.Value) : null; }
        }

        [ParameterCategory("OrdinanceCategories8")]
        public IParameter Category8
        {
            get { return _Category8ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category8ParameterId.Value) : null; }
        }

        [ParameterCategory("OrdinanceCategories9")]
        public IParameter Category9
        {
            get { return _Category9ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category9ParameterId.Value) : null; }
        }

        [ParameterCategory("OrdinanceCategories10")]
        public IParameter Category10
        {
            get { return _Category10ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category10ParameterId.Value) : null; }
        }

        /// <summary>
        /// Unlike Officer.Division there is no setter, so the court type changes only through
        /// CourtTypeParameterId.
        /// </summary>
        [ParameterCategory("CourtTypes")]
        public IParameter CourtType
        {
            // The id is not nullable, so the lookup runs on every read, 0 included, and what comes
            // back for 0 is up to the cache.
            get { return ParameterCache.Default.Lookup(_CourtTypeParameterId); }
        }

        public IReadOnlyList<IParameter> Categories
        {
            // Builds a new ten-slot array on each read, with one cache lookup per set category.
            // Slot i holds category i+1, and unset categories stay null in their slots, so
            // positions never shift.
            get { return new[] { Category1, Category2, Category3, Category4, Category5, Category6, Category7, Category8, Category9, Category10 }; }
        }

        public IReadOnlyList<decimal?> Fines
        {
            // Five slots from Fine1 to Fine5, nulls kept in place, in a new array on each read.
            get { return new[] { _Fine1, _Fine2, _Fine3, _Fine4, _Fine5 }; }
        }

        /// <summary>
        /// Each localized property wraps the raw field in a fresh object on every read, so each
        /// caller gets its own wrapper.
        /// </summary>
        public ILocalized<string> LocalizedName { get { return AsLocalized(_Name); } }

        public ILocalized<string> LocalizedDescription { get { return AsLocalized(_Description); } }

        public ILocalized<string> LocalizedOther { get { return AsLocalized(_Other); } }

        public ILocalized<string> LocalizedOtherDescription { get { return AsLocalized(_OtherDescription); } }

        private static ILocalized<string> AsLocalized(string value)
        {
            // Only Value is filled in, and the wrapper takes nothing else from the ordinance.
            ILocalized<string> result = new Localized<string>();
            result.Value = value;
            return result;
        }

        /// <summary>
        /// Asks the server only for ordinances in force at some time between the dates.
        /// </summary>
        public void SetActiveDateRangeFilter(DateTime from, DateTime to)
        {
            // Keeps an ordinance whose activation is unset or falls on or before the range end.
            // For a range from day 10 to day 20, activation on day 15 passes and activation on day
            // 21 fails.
            SelectFilter.And(new ConditionCollection(LogicalOperator.Or, Where.ActivationDate.IsNull(), Where.ActivationDate.ComparedTo(to, BinaryConditionType.LessThanEqual)));
            // Keeps an ordinance whose expiration is unset or falls on or after the range start.
            // Together with the line above this keeps any ordinance whose active span touches the
            // range, with both ends inclusive, so one expiring on day 10 still passes.
            SelectFilter.And(new ConditionCollection(LogicalOperator.Or, Where.ExpirationDate.IsNull(), Where.ExpirationDate.ComparedTo(from, BinaryConditionType.GreaterThanEqual)));
        }

        /// <summary>
        /// Null until first asked for, then kept for the ordinance's lifetime.
        /// </summary>
        private ExternalIdCollection _ExternalIds;

        public ExternalIdCollection ExternalIds
        {
            // The ?? builds the collection only on first access, passing this ordinance to it;
            // later reads return the same instance.
            get { return _ExternalIds ?? (_ExternalIds = new ExternalIdCollection(this)); }
        }

        public bool Equals(IOrdinance other)
        {
            // Ignores case with ordinal rules, so "abc" equals "ABC". A null other gives false,
            // while two ordinances that both have a null id compare equal, since string.Equals
            // treats two nulls as equal.
            return other != null && string.Equals(other.OrdinanceId, _OrdinanceId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Query fields by column name, one per stored column plus the literal ModifiedBy,
        /// ModifiedDate and Active. SetActiveDateRangeFilter takes ActivationDate and
        /// ExpirationDate from here.
        /// </summary>
        public class Where
        {
            public static Field OrdinanceId { get { return Table<Ordinance>.Field(ORDINANCE_ID); } }
            public static Field Name { get { return Table<Ordinance>.Field(NAME); } }
            public static Field Description { get { return Table<Ordinance>.Field(DESCRIPTION); } }
            public static Field Other { get { return Table<Ordinance>.Field(OTHER); } }
            public static Field OtherDescription { get { return Table<Ordinance>.Field(OTHER_DESCRIPTION); } }
            public static Field Notations { get { return Table<Ordinance>.Field(NOTATIONS); } }
            public static Field DPSCode { get { return Table<Ordinance>.Field(DPSCODE); } }
            public static Field CanAddMultiple { get { return Table<Ordinance>.Field(CAN_ADD_MULTIPLE); } }
            public static Field CommonListValue { get { return Table<Ordinance>.Field(COMMON_LIST_VALUE); } }
            public static Field Fine1 { get { return Table<Ordinance>.Field(FINE1); } }
            public static Field Fine2 { get { return Table<Ordinance>.Field(FINE2); } }
            public static Field Fine3 { get { return Table<Ordinance>.Field(FINE3); } }
            public static Field Fine4 { get { return Table<Ordinance>.Field(FINE4); } }
            public static Field Fine5 { get { return Table<Ordinance>.Field(FINE5); } }
            public static Field IsParking { get { return Table<Ordinance>.Field(IS_PARKING); } }
            public static Field IsSpeeding { get { return Table<Ordinance>.Field(IS_SPEEDING); } }
            public static Field IsTicketUpdateable { get { return Table<Ordinance>.Field(IS_TICKET_UPDATEABLE); } }
            public static Field IsTraffic { get { return Table<Ordinance>.Field(IS_TRAFFIC); } }
            public static Field CourtTypeParameterId { get { return Table<Ordinance>.Field(COURT_TYPE_PARAMETER_ID); } }
            public static Field ActivationDate { get { return Table<Ordinance>.Field(ACTIVATION_DATE); } }
            public static Field ExpirationDate { get { return Table<Ordinance>.Field(EXPIRATION_DATE); } }
            public static Field ExternalId { get { return Table<Ordinance>.Field(EXTERNAL_ID); } }
            public static Field Category1ParameterId { get { return Table<Ordinance>.Field(CATEGORY1_PARAMETER_ID); } }
            public static Field Category2ParameterId { get { return Table<Ordinance>.Field(CATEGORY2_PARAMETER_ID); } }
            public static Field Category3ParameterId { get { return Table<Ordinance>.Field(CATEGORY3_PARAMETER_ID); } }
            public static Field Category4ParameterId { get { return Table<Ordinance>.Field(CATEGORY4_PARAMETER_ID); } }
            public static Field Category5ParameterId { get { return Table<Ordinance>.Field(CATEGORY5_PARAMETER_ID); } }
            public static Field Category6ParameterId { get { return Table<Ordinance>.Field(CATEGORY6_PARAMETER_ID); } }
            public static Field Category7ParameterId { get { return Table<Ordinance>.Field(CATEGORY7_PARAMETER_ID); } }
            public static Field Category8ParameterId { get { return Table<Ordinance>.Field(CATEGORY8_PARAMETER_ID); } }
            public static Field Category9ParameterId { get { return Table<Ordinance>.Field(CATEGORY9_PARAMETER_ID); } }
            public static Field Category10ParameterId { get { return Table<Ordinance>.Field(CATEGORY10_PARAMETER_ID); } }
            /// <summary>
            /// No constants exist here for these three columns, so their names are spelled out as
            /// literals.
            /// </summary>
            public static Field ModifiedBy { get { return Table<Ordinance>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<Ordinance>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<Ordinance>.Field("Active"); } }
        }
    }
}
