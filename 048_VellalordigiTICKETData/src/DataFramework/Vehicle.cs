/*
 * Holds one vehicle row of an incident and moves it between three forms. The first is typed
 * properties that raise a change notification only when a value really changes. The second is XML
 * written by WriteXml or WritePrintXml and read back one element at a time by SetValueFromXml. The
 * third is the query fields of the nested Where class. One set of string constants names most
 * values in all three forms, so an XML element, its notification and its column lookup share one
 * name. The four parameter ids become IParameter objects through ParameterCache.Default on every
 * read, and IChildOf<Incident>.SetParent attaches the owning incident and copies its key.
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
    /// The vehicle of an incident: plate, VIN, description, weights and the commercial flags.
    /// </summary>
    public class Vehicle : DataFrameworkObject, IChildOf<Incident>
    {
        /// <summary>
        /// Each constant is the single name a value carries as XML element, notification name and,
        /// in Where, column name. Renaming one changes all of these at once, and XML written under
        /// the old name no longer matches any case in SetValueFromXml, so it falls to the base
        /// class. VEHICLE_ID alone is internal, so other types in this assembly can use it.
        /// </summary>
        internal const string VEHICLE_ID = "VehicleId";
        private const string INCIDENT_ID = "IncidentId";
        private const string TAG_DATA = "TagData";
        private const string TAG_MONTH = "TagMonth";
        private const string TAG_YEAR = "TagYear";
        private const string REGISTERED_OWNER = "RegisteredOwner";
        private const string VIN = "Vin";
        private const string MODEL = "Model";
        private const string MODEL_YEAR = "ModelYear";
        private const string DECAL_NUMBER = "DecalNumber";
        private const string UNIT_NUMBER = "UnitNumber";
        private const string IS_INVOLVED = "IsInvolved";
        private const string IS_COMMERCIAL = "IsCommercial";
        private const string IS_HAZ_MAT_PLACARD = "IsHazMatPlacard";
        private const string IS_SIXTEEN_PLUS_PERSONS = "IsSixteenPlusPersons";
        private const string AXLES = "Axles";
        private const string WEIGHT = "Weight";
        private const string LEGAL_WEIGHT = "LegalWeight";
        private const string CHARGED_WEIGHT = "ChargedWeight";
        private const string GROSS_WEIGHT = "GrossWeight";
        private const string TAG_STATE_PARAMETER_ID = "TagStateParameterId";
        private const string MAKE_PARAMETER_ID = "MakeParameterId";
        private const string COLOR_PARAMETER_ID = "ColorParameterId";
        private const string STYLE_PARAMETER_ID = "StyleParameterId";

        /// <summary>
        /// Backing fields. Nullable types leave a value that was never recorded as null.
        /// SetValueFromXml assigns these fields directly, bypassing the setters, so loading from
        /// XML raises no change notifications.
        /// </summary>
        private int _VehicleId;
        private int _IncidentId;
        private string _TagData;
        private int? _TagMonth;
        private int? _TagYear;
        /// <summary>
        /// Created in every constructor, so a new vehicle has a Person here until the setter or an
        /// XML read replaces it.
        /// </summary>
        private Person _RegisteredOwner;
        private string _Vin;
        private string _Model;
        private int? _ModelYear;
        private string _DecalNumber;
        private string _UnitNumber;
        private bool? _IsInvolved;
        private bool? _IsCommercial;
        private bool? _IsHazMatPlacard;
        private bool? _IsSixteenPlusPersons;
        private int? _Axles;
        private int? _Weight;
        private int? _LegalWeight;
        private int? _ChargedWeight;
        private int? _GrossWeight;
        private int? _TagStateParameterId;
        private int? _MakeParameterId;
        private int? _ColorParameterId;
        private int? _StyleParameterId;

        /// <summary>
        /// Every setter follows this pattern. It compares with the stored value and, only if the
        /// two differ, stores the new one and calls OnPropertyChanged with the matching constant.
        /// Assigning the same value twice therefore notifies once.
        /// </summary>
        [PrimaryKeyColumn]
        public int VehicleId
        {
            get { return _VehicleId; }
            set { if (_VehicleId != value) { _VehicleId = value; OnPropertyChanged<Vehicle>(VEHICLE_ID); } }
        }

        /// <summary>
        /// Normally filled by SetParent rather than by hand. The attribute marks it as the key into
        /// Incident, flagged as circular, because this row also keeps a back reference to its
        /// parent through the Incident property.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = "IncidentId", ForeignKeyName = "IncidentId", ObjectName = "Incident", IsCircularReference = true)]
        public int IncidentId
        {
            get { return _IncidentId; }
            set { if (_IncidentId != value) { _IncidentId = value; OnPropertyChanged<Vehicle>(INCIDENT_ID); } }
        }

        [Column]
        public string TagData
        {
            get { return _TagData; }
            set { if (_TagData != value) { _TagData = value; OnPropertyChanged<Vehicle>(TAG_DATA); } }
        }

        [Column]
        public string Vin
        {
            get { return _Vin; }
            set { if (_Vin != value) { _Vin = value; OnPropertyChanged<Vehicle>(VIN); } }
        }

        [Column]
        public string Model
        {
            get { return _Model; }
            set { if (_Model != value) { _Model = value; OnPropertyChanged<Vehicle>(MODEL); } }
        }

        [Column]
        public int? ModelYear
        {
            get { return _ModelYear; }
            set { if (_ModelYear != value) { _ModelYear = value; OnPropertyChanged<Vehicle>(MODEL_YEAR); } }
        }

        [Column]
        public string DecalNumber
        {
            get { return _DecalNumber; }
            set { if (_DecalNumber != value) { _DecalNumber = value; OnPropertyChanged<Vehicle>(DECAL_NUMBER); } }
        }

        [Column]
        public string UnitNumber
        {
            get { return _UnitNumber; }
            set { if (_UnitNumber != value) { _UnitNumber = value; OnPropertyChanged<Vehicle>(UNIT_NUMBER); } }
        }

        [Column]
        public bool? IsInvolved
        {
            get { return _IsInvolved; }
            set { if (_IsInvolved != value) { _IsInvolved = value; OnPropertyChanged<Vehicle>(IS_INVOLVED); } }
        }

        [Column]
        public bool? IsCommercial
        {
            get { return _IsCommercial; }
            set { if (_IsCommercial != value) { _IsCommercial = value; OnPropertyChanged<Vehicle>(IS_COMMERCIAL); } }
        }

        [Column]
        public bool? IsHazMatPlacard
        {
            get { return _IsHazMatPlacard; }
            set { if (_IsHazMatPlacard != value) { _IsHazMatPlacard = value; OnPropertyChanged<Vehicle>(IS_HAZ_MAT_PLACARD); } }
        }

        [Column]
        public bool? IsSixteenPlusPersons
        {
            get { return _IsSixteenPlusPersons; }
            set { if (_IsSixteenPlusPersons != value) { _IsSixteenPlusPersons = value; OnPropertyChanged<Vehicle>(IS_SIXTEEN_PLUS_PERSONS); } }
        }

        [Column]
        public int? Axles
        {
            get { return _Axles; }
            set { if (_Axles != value) { _Axles = value; OnPropertyChanged<Vehicle>(AXLES); } }
        }

        /// <summary>
        /// The four weight values are independent integers; no relation between them and no range
        /// is enforced here.
        /// </summary>
        [Column]
        public int? Weight
        {
            get { return _Weight; }
            set { if (_Weight != value) { _Weight = value; OnPropertyChanged<Vehicle>(WEIGHT); } }
        }

        [Column]
        public int? LegalWeight
        {
            get { return _LegalWeight; }
            set { if (_LegalWeight != value) { _LegalWeight = value; OnPropertyChanged<Vehicle>(LEGAL_WEIGHT); } }
        }

        [Column]
        public int? ChargedWeight
        {
            get { return _ChargedWeight; }
            set { if (_ChargedWeight != value) { _ChargedWeight = value; OnPropertyChanged<Vehicle>(CHARGED_WEIGHT); } }
        }

        [Column]
        public int? GrossWeight
        {
            get { return _GrossWeight; }
            set { if (_GrossWeight != value) { _GrossWeight = value; OnPropertyChanged<Vehicle>(GROSS_WEIGHT); } }
        }

        /// <summary>
        /// The four ParameterId columns store only the key. The IParameter properties further down
        /// convert to and from parameter objects, and ObjectName names that property.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "TagStateParameterId", ObjectName = "TagState")]
        public int? TagStateParameterId
        {
            get { return _TagStateParameterId; }
            set { if (_TagStateParameterId != value) { _TagStateParameterId = value; OnPropertyChanged<Vehicle>(TAG_STATE_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "MakeParameterId", ObjectName = "Make")]
        public int? MakeParameterId
        {
            get { return _MakeParameterId; }
            set { if (_MakeParameterId != value) { _MakeParameterId = value; OnPropertyChanged<Vehicle>(MAKE_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "ColorParameterId", ObjectName = "Color")]
        public int? ColorParameterId
        {
            get { return _ColorParameterId; }
            set { if (_ColorParameterId != value) { _ColorParameterId = value; OnPropertyChanged<Vehicle>(COLOR_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "StyleParameterId", ObjectName = "Style")]
        public int? StyleParameterId
        {
            get { return _StyleParameterId; }
            set { if (_StyleParameterId != value) { _StyleParameterId = value; OnPropertyChanged<Vehicle>(STYLE_PARAMETER_ID); } }
        }

        /// <summary>
        /// Same as passing TemplateParts.None, so a plain new Vehicle still gets a RegisteredOwner
        /// object.
        /// </summary>
        public Vehicle()
            : this(TemplateParts.None)
        {
        }

        /// <summary>
        /// templateParts is passed unchanged to the Person constructor; this class uses it for
        /// nothing else.
        /// </summary>
        public Vehicle(TemplateParts templateParts)
        {
            _RegisteredOwner = new Person(templateParts);
        }

        /// <summary>
        /// Declared after the constructors, but in the XML it sits between TagData and
        /// RegisteredOwner. No range check is made, so any int, including 0 or 13, is stored as
        /// given.
        /// </summary>
        [Column]
        public int? TagMonth
        {
            get { return _TagMonth; }
            set { if (_TagMonth != value) { _TagMonth = value; OnPropertyChanged<Vehicle>(TAG_MONTH); } }
        }

        [Column]
        public int? TagYear
        {
            get { return _TagYear; }
            set { if (_TagYear != value) { _TagYear = value; OnPropertyChanged<Vehicle>(TAG_YEAR); } }
        }

        /// <summary>
        /// The owner the vehicle is registered to, where that is not the defendant.
        /// </summary>
        public Person RegisteredOwner
        {
            get { return _RegisteredOwner; }
            // object.Equals copes with null on either side, so clearing the owner or setting one
            // after null both work and notify under REGISTERED_OWNER. Unlike the other values, the
            // owner has no column accessor in Where.
            set { if (!object.Equals(_RegisteredOwner, value)) { _RegisteredOwner = value; OnPropertyChanged<Vehicle>(REGISTERED_OWNER); } }
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _VehicleId == 0 ? null : (object)_VehicleId; }
            // Null maps back to 0, so setting null and then reading gives null again, while
            // setting 17 makes VehicleId 17 and reading gives 17. The value must be null or a
            // boxed int, because the cast to int? does not convert other numeric types. Going
            // through VehicleId raises a notification when the id changes.
            set { VehicleId = (int?)value ?? 0; }
        }

        /// <summary>
        /// Writes each value as a named item and then lets the base class add its own. The names
        /// match the cases in SetValueFromXml, so a new value must be added here, there and in
        /// WritePrintXml.
        /// </summary>
        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(VEHICLE_ID, _VehicleId);
            writer.AddItem(INCIDENT_ID, _IncidentId);
            writer.AddItem(TAG_DATA, _TagData);
            writer.AddItem(TAG_MONTH, _TagMonth);
            writer.AddItem(TAG_YEAR, _TagYear);
            // The owner is written as a nested item, not a scalar.
            writer.AddItem(REGISTERED_OWNER, _RegisteredOwner);
            writer.AddItem(VIN, _Vin);
            writer.AddItem(MODEL, _Model);
            writer.AddItem(MODEL_YEAR, _ModelYear);
            writer.AddItem(DECAL_NUMBER, _DecalNumber);
            writer.AddItem(UNIT_NUMBER, _UnitNumber);
            writer.AddItem(IS_INVOLVED, _IsInvolved);
            writer.AddItem(IS_COMMERCIAL, _IsCommercial);
            writer.AddItem(IS_HAZ_MAT_PLACARD, _IsHazMatPlacard);
            writer.AddItem(IS_SIXTEEN_PLUS_PERSONS, _IsSixteenPlusPersons);
            writer.AddItem(AXLES, _Axles);
            writer.AddItem(WEIGHT, _Weight);
            writer.AddItem(LEGAL_WEIGHT, _LegalWeight);
            writer.AddItem(CHARGED_WEIGHT, _ChargedWeight);
            writer.AddItem(GROSS_WEIGHT, _GrossWeight);
            writer.AddItem(TAG_STATE_PARAMETER_ID, _TagStateParameterId);
            writer.AddItem(MAKE_PARAMETER_ID, _MakeParameterId);
            writer.AddItem(COLOR_PARAMETER_ID, _ColorParameterId);
            writer.AddItem(STYLE_PARAMETER_ID, _StyleParameterId);
            // Base items come after this class's items; SetValueFromXml hands any name it does not
            // know to the base reader.
            base.WriteXml(writer);
        }

        /// <summary>
        /// Called with the reader on one element. The switch picks a field by element name, and
        /// anything not listed goes to base.SetValueFromXml, which must handle the items
        /// base.WriteXml added.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case VEHICLE_ID:
                    // ReadElementContentAsInt and its siblings read the element's text and move
                    // the reader past the element, ready for the next call.
                    _VehicleId = reader.ReadElementContentAsInt();
                    break;
                case INCIDENT_ID:
                    _IncidentId = reader.ReadElementContentAsInt();
                    break;
                case TAG_DATA:
                    _TagData = reader.ReadElementContentAsString();
                    break;
                case TAG_MONTH:
                    // The typed reads always yield a value, so a nullable field stays null only
                    // when its element does not appear in the XML at all.
                    _TagMonth = reader.ReadElementContentAsInt();
                    break;
                case TAG_YEAR:
                    _TagYear = reader.ReadElementContentAsInt();
                    break;
                case REGISTERED_OWNER:
                    // Replaces the Person that the constructor created with the one read from the
                    // XML.
                    _RegisteredOwner = reader.ReadContentAs<Person>();
                    break;
                case VIN:
                    _Vin = reader.ReadElementContentAsString();
                    break;
                case MODEL:
                    _Model = reader.ReadElementContentAsString();
                    break;
                case MODEL_YEAR:
                    _ModelYear = reader.ReadElementContentAsInt();
                    break;
                case DECAL_NUMBER:
                    _DecalNumber = reader.ReadElementContentAsString();
                    break;
                case UNIT_NUMBER:
                    _UnitNumber = reader.ReadElementContentAsString();
                    break;
                case IS_INVOLVED:
                    _IsInvolved = reader.ReadElementContentAsBoolean();
                    break;
                case IS_COMMERCIAL:
                    _IsCommercial = reader.ReadElementContentAsBoolean();
                    break;
                case IS_HAZ_MAT_PLACARD:
                    _IsHazMatPlacard = reader.ReadElementContentAsBoolean();
                    break;
                case IS_SIXTEEN_PLUS_PERSONS:
                    _IsSixteenPlusPersons = reader.ReadElementContentAsBoolean();
                    break;
                case AXLES:
                    _Axles = reader.ReadElementContentAsInt();
                    break;
                case WEIGHT:
                    _Weight = reader.ReadElementContentAsInt();
                    break;
                case LEGAL_WEIGHT:
                    _LegalWeight = reader.ReadElementContentAsInt();
                    break;
                case CHARGED_WEIGHT:
                    _ChargedWeight = reader.ReadElementContentAsInt();
                    break;
                case GROSS_WEIGHT:
                    _GrossWeight = reader.ReadElementContentAsInt();
                    break;
                case TAG_STATE_PARAMETER_ID:
                    _TagStateParameterId = reader.ReadElementContentAsInt();
                    break;
                case MAKE_PARAMETER_ID:
                    _MakeParameterId = reader.ReadElementContentAsInt();
                    break;
                case COLOR_PARAMETER_ID:
                    _ColorParameterId = reader.ReadElementContentAsInt();
                    break;
                case STYLE_PARAMETER_ID:
                    _StyleParameterId = reader.ReadElementContentAsInt();
                    break;
                default:
                    // Unknown names, including the base class's own items, are delegated rather
                    // than skipped.
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Writes the same items in the same order as WriteXml. Only the owner differs: it uses
        /// AddPrintItem instead of AddItem. The base print items follow at the end.
        /// </summary>
        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(VEHICLE_ID, _VehicleId);
            writer.AddItem(INCIDENT_ID, _IncidentId);
            writer.AddItem(TAG_DATA, _TagData);
            writer.AddItem(TAG_MONTH, _TagMonth);
            writer.AddItem(TAG_YEAR, _TagYear);
            writer.AddPrintItem(REGISTERED_OWNER, _RegisteredOwner);
            writer.AddItem(VIN, _Vin);
            writer.AddItem(MODEL, _Model);
            writer.AddItem(MODEL_YEAR, _ModelYear);
            writer.AddItem(DECAL_NUMBER, _DecalNumber);
            writer.AddItem(UNIT_NUMBER, _UnitNumber);
            writer.AddItem(IS_INVOLVED, _IsInvolved);
            writer.AddItem(IS_COMMERCIAL, _IsCommercial);
            writer.AddItem(IS_HAZ_MAT_PLACARD, _IsHazMatPlacard);
            writer.AddItem(IS_SIXTEEN_PLUS_PERSONS, _IsSixteenPlusPersons);
            writer.AddItem(AXLES, _Axles);
            writer.AddItem(WEIGHT, _Weight);
            writer.AddItem(LEGAL_WEIGHT, _LegalWeight);
            writer.AddItem(CHARGED_WEIGHT, _ChargedWeight);
            writer.AddItem(GROSS_WEIGHT, _GrossWeight);
            writer.AddItem(TAG_STATE_PARAMETER_ID, _TagStateParameterId);
            writer.AddItem(MAKE_PARAMETER_ID, _MakeParameterId);
            writer.AddItem(COLOR_PARAMETER_ID, _ColorParameterId);
            writer.AddItem(STYLE_PARAMETER_ID, _StyleParameterId);
            base.WritePrintXml(writer);
        }

        /// <summary>
        /// Factory forms of the two constructors, with no further setup.
        /// </summary>
        public static Vehicle GetTemplate()
        {
            return new Vehicle(TemplateParts.None);
        }

        public static Vehicle GetTemplate(TemplateParts templateParts)
        {
            return new Vehicle(templateParts);
        }

        /// <summary>
        /// The attribute names the parameter category this value is drawn from.
        /// </summary>
        [ParameterCategory("States")]
        public IParameter TagState
        {
            // Looked up in ParameterCache.Default on every read, not kept here, so a change in the
            // cache shows on the next read. With no id the result is null.
            get { return _TagStateParameterId.HasValue ? ParameterCache.Default.Lookup(_TagStateParameterId.Value) : null; }
            // Setting goes through TagStateParameterId, so the notification carries that id's
            // name, not TagState, and null clears the id. For example, a parameter whose
            // ParameterId is 5 stores 5, and the next read of TagState looks up 5.
            set { TagStateParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        /// <summary>
        /// Make, Color and Style follow the TagState pattern, each with its own id column and
        /// category.
        /// </summary>
        [ParameterCategory("VehicleMakes")]
        public IParameter Make
        {
            get { return _MakeParameterId.HasValue ? ParameterCache.Default.Lookup(_MakeParameterId.Value) : null; }
            set { MakeParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("VehicleColors")]
        public IParameter Color
        {
            get { return _ColorParameterId.HasValue ? ParameterCache.Default.Lookup(_ColorParameterId.Value) : null; }
            set { ColorParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("VehicleStyles")]
        public IParameter Style
        {
            get { return _StyleParameterId.HasValue ? ParameterCache.Default.Lookup(_StyleParameterId.Value) : null; }
            set { StyleParameterId = value == null ? (int?)null : value.ParameterId; }
        }


        /// <summary>
        /// An explicit implementation, so it can be called only through an IChildOf&lt;Incident&gt;
        /// reference. For example, a parent whose IncidentId is 42 sets IncidentId to 42, and
        /// notifies only if the key was different.
        /// </summary>
        void IChildOf<Incident>.SetParent(Incident parent)
        {
            // The parent incident is held only to reach it from the child; the key is copied.
            _Incident = parent;
            // A null parent clears the back reference but leaves IncidentId as it was.
            if (parent != null) IncidentId = parent.IncidentId;
        }

        /// <summary>
        /// Not a column and never written to XML, so a vehicle read back from XML has no Incident
        /// until SetParent is called again.
        /// </summary>
        private Incident _Incident;

        /// <summary>
        /// The incident this row belongs to, once it has been added to one.
        /// </summary>
        public Incident Incident
        {
            get { return _Incident; }
        }

        /// <summary>
        /// Static accessors for building queries on this table. Each call asks
        /// Table&lt;Vehicle&gt;.Field for a column by the same constant used for XML and
        /// notifications, so renaming a constant changes the column looked up.
        /// </summary>
        public class Where
        {
            public static Field VehicleId { get { return Table<Vehicle>.Field(VEHICLE_ID); } }
            public static Field IncidentId { get { return Table<Vehicle>.Field(INCIDENT_ID); } }
            public static Field TagData { get { return Table<Vehicle>.Field(TAG_DATA); } }
            public static Field Vin { get { return Table<Vehicle>.Field(VIN); } }
            public static Field Model { get { return Table<Vehicle>.Field(MODEL); } }
            public static Field ModelYear { get { return Table<Vehicle>.Field(MODEL_YEAR); } }
            public static Field DecalNumber { get { return Table<Vehicle>.Field(DECAL_NUMBER); } }
            public static Field UnitNumber { get { return Table<Vehicle>.Field(UNIT_NUMBER); } }
            public static Field IsInvolved { get { return Table<Vehicle>.Field(IS_INVOLVED); } }
            public static Field IsCommercial { get { return Table<Vehicle>.Field(IS_COMMERCIAL); } }
            public static Field IsHazMatPlacard { get { return Table<Vehicle>.Field(IS_HAZ_MAT_PLACARD); } }
            public static Field IsSixteenPlusPersons { get { return Table<Vehicle>.Field(IS_SIXTEEN_PLUS_PERSONS); } }
            public static Field Axles { get { return Table<Vehicle>.Field(AXLES); } }
            public static Field Weight { get { return Table<Vehicle>.Field(WEIGHT); } }
            public static Field LegalWeight { get { return Table<Vehicle>.Field(LEGAL_WEIGHT); } }
            public static Field ChargedWeight { get { return Table<Vehicle>.Field(CHARGED_WEIGHT); } }
            public static Field GrossWeight { get { return Table<Vehicle>.Field(GROSS_WEIGHT); } }
            public static Field TagStateParameterId { get { return Table<Vehicle>.Field(TAG_STATE_PARAMETER_ID); } }
            public static Field MakeParameterId { get { return Table<Vehicle>.Field(MAKE_PARAMETER_ID); } }
            public static Field ColorParameterId { get { return Table<Vehicle>.Field(COLOR_PARAMETER_ID); } }
            public static Field StyleParameterId { get { return Table<Vehicle>.Field(STYLE_PARAMETER_ID); } }
            /// <summary>
            /// These three use literal names rather than constants of this class, and this class
            /// declares no properties for them.
            /// </summary>
            public static Field ModifiedBy { get { return Table<Vehicle>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<Vehicle>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<Vehicle>.Field("Active"); } }
        }
    }
}
