/*
 * Maps one defendant row to and from the database and XML. It adds licence, physical description
 * and parent or guardian data to the inherited person fields. Each column has a string constant
 * that serves as the change-notification name, the XML element name and the query field name, so
 * renaming one constant changes all three. WriteXml and WritePrintXml write this class's values
 * first and then hand on to the base class. SetValueFromXml fills backing fields straight from the
 * reader and passes unknown elements to the base. Coded values such as licence state and race are
 * stored as parameter ids and resolved through the shared parameter cache, and the owning incident
 * is attached through SetParent.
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
    /// The person an incident's tickets are written to: a person plus licence and description.
    /// </summary>
    public class Defendant : Person, IChildOf<Incident>
    {
        /// <summary>
        /// Internal rather than private, so other classes in the assembly can name this key column
        /// with the same string used here for change notification, XML and queries.
        /// </summary>
        internal const string DEFENDANT_ID = "DefendantId";
        private const string INCIDENT_ID = "IncidentId";
        private const string DLNUMBER = "DLNumber";
        private const string ID_NUMBER = "IdNumber";
        private const string IS_CDL = "IsCDL";
        private const string IS_JUVENILE = "IsJuvenile";
        private const string HEIGHT_FEET = "HeightFeet";
        private const string HEIGHT_INCHES = "HeightInches";
        private const string WEIGHT = "Weight";
        private const string DLSTATE_PARAMETER_ID = "DLStateParameterId";
        private const string RACE_PARAMETER_ID = "RaceParameterId";
        private const string HAIR_COLOR_PARAMETER_ID = "HairColorParameterId";
        private const string EYE_COLOR_PARAMETER_ID = "EyeColorParameterId";
        private const string PARENT = "Parent";
        private const string PARENT_ADDITIONAL_INFO = "ParentAdditionalInfo";

        /// <summary>
        /// Backing fields; SetValueFromXml assigns them directly, so values read from XML raise no
        /// property-change events.
        /// </summary>
        private int _DefendantId;
        private int _IncidentId;
        private string _DLNumber;
        private string _IdNumber;
        /// <summary>
        /// Nullable flags and measurements keep "not recorded" apart from false or zero.
        /// </summary>
        private bool? _IsCDL;
        private bool? _IsJuvenile;
        private int? _HeightFeet;
        private int? _HeightInches;
        private int? _Weight;
        private int? _DLStateParameterId;
        private int? _RaceParameterId;
        private int? _HairColorParameterId;
        private int? _EyeColorParameterId;
        private Person _Parent;
        private string _ParentAdditionalInfo;

        [PrimaryKeyColumn]
        public int DefendantId
        {
            get { return _DefendantId; }
            // Each setter in this class raises the change event only when the value actually
            // differs, so assigning the same value twice notifies once.
            set { if (_DefendantId != value) { _DefendantId = value; OnPropertyChanged<Defendant>(DEFENDANT_ID); } }
        }

        /// <summary>
        /// Points at Incident's IncidentId and is flagged as a circular reference; SetParent below
        /// copies this key from the incident object it is given.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = "IncidentId", ForeignKeyName = "IncidentId", ObjectName = "Incident", IsCircularReference = true)]
        public int IncidentId
        {
            get { return _IncidentId; }
            set { if (_IncidentId != value) { _IncidentId = value; OnPropertyChanged<Defendant>(INCIDENT_ID); } }
        }

        [Column]
        public string DLNumber
        {
            get { return _DLNumber; }
            set { if (_DLNumber != value) { _DLNumber = value; OnPropertyChanged<Defendant>(DLNUMBER); } }
        }

        [Column]
        public string IdNumber
        {
            get { return _IdNumber; }
            set { if (_IdNumber != value) { _IdNumber = value; OnPropertyChanged<Defendant>(ID_NUMBER); } }
        }

        [Column]
        public bool? IsCDL
        {
            get { return _IsCDL; }
            set { if (_IsCDL != value) { _IsCDL = value; OnPropertyChanged<Defendant>(IS_CDL); } }
        }

        [Column]
        public bool? IsJuvenile
        {
            get { return _IsJuvenile; }
            set { if (_IsJuvenile != value) { _IsJuvenile = value; OnPropertyChanged<Defendant>(IS_JUVENILE); } }
        }

        [Column]
        public int? HeightFeet
        {
            get { return _HeightFeet; }
            // A height of 5 ft 11 in is kept as HeightFeet 5 and HeightInches 11; these setters
            // apply no range check to either part.
            set { if (_HeightFeet != value) { _HeightFeet = value; OnPropertyChanged<Defendant>(HEIGHT_FEET); } }
        }

        [Column]
        public int? HeightInches
        {
            get { return _HeightInches; }
            set { if (_HeightInches != value) { _HeightInches = value; OnPropertyChanged<Defendant>(HEIGHT_INCHES); } }
        }

        [Column]
        public int? Weight
        {
            get { return _Weight; }
            set { if (_Weight != value) { _Weight = value; OnPropertyChanged<Defendant>(WEIGHT); } }
        }

        /// <summary>
        /// The four parameter-id columns hold keys into Parameter; the typed DLState, Race,
        /// HairColor and EyeColor properties below read and write them.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "DLStateParameterId", ObjectName = "DLState")]
        public int? DLStateParameterId
        {
            get { return _DLStateParameterId; }
            set { if (_DLStateParameterId != value) { _DLStateParameterId = value; OnPropertyChanged<Defendant>(DLSTATE_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "RaceParameterId", ObjectName = "Race")]
        public int? RaceParameterId
        {
            get { return _RaceParameterId; }
            set { if (_RaceParameterId != value) { _RaceParameterId = value; OnPropertyChanged<Defendant>(RACE_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "HairColorParameterId", ObjectName = "HairColor")]
        public int? HairColorParameterId
        {
            get { return _HairColorParameterId; }
            set { if (_HairColorParameterId != value) { _HairColorParameterId = value; OnPropertyChanged<Defendant>(HAIR_COLOR_PARAMETER_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "EyeColorParameterId", ObjectName = "EyeColor")]
        public int? EyeColorParameterId
        {
            get { return _EyeColorParameterId; }
            set { if (_EyeColorParameterId != value) { _EyeColorParameterId = value; OnPropertyChanged<Defendant>(EYE_COLOR_PARAMETER_ID); } }
        }

        /// <summary>
        /// Builds the same object as GetTemplate() with no template parts.
        /// </summary>
        public Defendant()
            : this(TemplateParts.None)
        {
        }

        public Defendant(TemplateParts templateParts)
            : base(templateParts)
        {
            // Parent is created at construction with the same template parts, so a new defendant
            // starts with a Parent object rather than null.
            _Parent = new Person(templateParts);
        }

        /// <summary>
        /// The parent or guardian named on a juvenile's ticket.
        /// </summary>
        public Person Parent
        {
            get { return _Parent; }
            // Compared with object.Equals, so assigning a parent that Person considers equal
            // raises no event. Parent has no Column attribute and travels in the XML as a nested
            // item.
            set { if (!object.Equals(_Parent, value)) { _Parent = value; OnPropertyChanged<Defendant>(PARENT); } }
        }

        /// <summary>
        /// The parent or guardian's further data points (race, height, eyes, licence), pipe-separated.
        /// </summary>
        [Column]
        public string ParentAdditionalInfo
        {
            get { return _ParentAdditionalInfo; }
            // Kept as one string; this class neither splits nor checks the pipe-separated parts.
            set { if (_ParentAdditionalInfo != value) { _ParentAdditionalInfo = value; OnPropertyChanged<Defendant>(PARENT_ADDITIONAL_INFO); } }
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _DefendantId == 0 ? null : (object)_DefendantId; }
            // Null maps back to 0, the unsaved marker, so setting the key to null and reading it
            // back still gives null.
            set { DefendantId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // This class's elements are written before the inherited person elements that
            // base.WriteXml adds.
            writer.AddItem(DEFENDANT_ID, _DefendantId);
            writer.AddItem(INCIDENT_ID, _IncidentId);
            writer.AddItem(DLNUMBER, _DLNumber);
            writer.AddItem(ID_NUMBER, _IdNumber);
            writer.AddItem(IS_CDL, _IsCDL);
            writer.AddItem(IS_JUVENILE, _IsJuvenile);
            writer.AddItem(HEIGHT_FEET, _HeightFeet);
            writer.AddItem(HEIGHT_INCHES, _HeightInches);
            writer.AddItem(WEIGHT, _Weight);
            writer.AddItem(DLSTATE_PARAMETER_ID, _DLStateParameterId);
            writer.AddItem(RACE_PARAMETER_ID, _RaceParameterId);
            writer.AddItem(HAIR_COLOR_PARAMETER_ID, _HairColorParameterId);
            writer.AddItem(EYE_COLOR_PARAMETER_ID, _EyeColorParameterId);
            // Parent goes in as a nested item through AddItem, while the print form uses
            // AddPrintItem for it.
            writer.AddItem(PARENT, _Parent);
            writer.AddItem(PARENT_ADDITIONAL_INFO, _ParentAdditionalInfo);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Each case consumes the current element with a ReadElementContentAs call, which moves
            // the reader past it. Names not listed go to Person, so elements for inherited fields
            // are still read.
            switch (reader.Name)
            {
                case DEFENDANT_ID:
                    _DefendantId = reader.ReadElementContentAsInt();
                    break;
                case INCIDENT_ID:
                    _IncidentId = reader.ReadElementContentAsInt();
                    break;
                case DLNUMBER:
                    _DLNumber = reader.ReadElementContentAsString();
                    break;
                case ID_NUMBER:
                    _IdNumber = reader.ReadElementContentAsString();
                    break;
                case IS_CDL:
                    // An element that is present always gives a value, so reading never resets a
                    // nullable field to null; an absent element leaves the field as it was.
                    _IsCDL = reader.ReadElementContentAsBoolean();
                    break;
                case IS_JUVENILE:
                    _IsJuvenile = reader.ReadElementContentAsBoolean();
                    break;
                case HEIGHT_FEET:
                    _HeightFeet = reader.ReadElementContentAsInt();
                    break;
                case HEIGHT_INCHES:
                    _HeightInches = reader.ReadElementContentAsInt();
                    break;
                case WEIGHT:
                    _Weight = reader.ReadElementContentAsInt();
                    break;
                case DLSTATE_PARAMETER_ID:
                    _DLStateParameterId = reader.ReadElementContentAsInt();
                    break;
                case RACE_PARAMETER_ID:
                    _RaceParameterId = reader.ReadElementContentAsInt();
                    break;
                case HAIR_COLOR_PARAMETER_ID:
                    _HairColorParameterId = reader.ReadElementContentAsInt();
                    break;
                case EYE_COLOR_PARAMETER_ID:
                    _EyeColorParameterId = reader.ReadElementContentAsInt();
                    break;
                case PARENT:
                    _Parent = reader.ReadContentAs<Person>();
                    break;
                case PARENT_ADDITIONAL_INFO:
                    _ParentAdditionalInfo = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Same elements and order as WriteXml except Parent, which is written in its print form.
        /// </summary>
        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(DEFENDANT_ID, _DefendantId);
            writer.AddItem(INCIDENT_ID, _IncidentId);
            writer.AddItem(DLNUMBER, _DLNumber);
            writer.AddItem(ID_NUMBER, _IdNumber);
            writer.AddItem(IS_CDL, _IsCDL);
            writer.AddItem(IS_JUVENILE, _IsJuvenile);
            writer.AddItem(HEIGHT_FEET, _HeightFeet);
            writer.AddItem(HEIGHT_INCHES, _HeightInches);
            writer.AddItem(WEIGHT, _Weight);
            writer.AddItem(DLSTATE_PARAMETER_ID, _DLStateParameterId);
            writer.AddItem(RACE_PARAMETER_ID, _RaceParameterId);
            writer.AddItem(HAIR_COLOR_PARAMETER_ID, _HairColorParameterId);
            writer.AddItem(EYE_COLOR_PARAMETER_ID, _EyeColorParameterId);
            writer.AddPrintItem(PARENT, _Parent);
            writer.AddItem(PARENT_ADDITIONAL_INFO, _ParentAdditionalInfo);
            base.WritePrintXml(writer);
        }

        public static Defendant GetTemplate()
        {
            // Static factories giving a blank defendant, the same as the matching constructors.
            return new Defendant(TemplateParts.None);
        }

        public static Defendant GetTemplate(TemplateParts templateParts)
        {
            return new Defendant(templateParts);
        }

        [ParameterCategory("States")]
        public IParameter DLState
        {
            // Resolves the stored id through the shared ParameterCache on every read, and no field
            // here holds the result. For example, DLStateParameterId 12 gives Lookup(12), and no
            // id gives null.
            get { return _DLStateParameterId.HasValue ? ParameterCache.Default.Lookup(_DLStateParameterId.Value) : null; }
            // Assigns through DLStateParameterId, so the change event names that id property, not
            // DLState; null clears the id.
            set { DLStateParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("Races")]
        public IParameter Race
        {
            get { return _RaceParameterId.HasValue ? ParameterCache.Default.Lookup(_RaceParameterId.Value) : null; }
            set { RaceParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("HairColors")]
        public IParameter HairColor
        {
            get { return _HairColorParameterId.HasValue ? ParameterCache.Default.Lookup(_HairColorParameterId.Value) : null; }
            set { HairColorParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ParameterCategory("EyeColors")]
        public IParameter EyeColor
        {
            get { return _EyeColorParameterId.HasValue ? ParameterCache.Default.Lookup(_EyeColorParameterId.Value) : null; }
            set { EyeColorParameterId = value == null ? (int?)null : value.ParameterId; }
        }


        void IChildOf<Incident>.SetParent(Incident parent)
        {
            // The parent incident is held only to reach it from the child; the key is copied.
            _Incident = parent;
            // A null parent clears the held reference but leaves IncidentId at its previous value.
            if (parent != null) IncidentId = parent.IncidentId;
        }

        /// <summary>
        /// Not serialized or stored as a column; only SetParent assigns it.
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
        /// Declared new to hide an inherited Where, giving query fields bound to the Defendant
        /// table through the same constants.
        /// </summary>
        public new class Where
        {
            public static Field DefendantId { get { return Table<Defendant>.Field(DEFENDANT_ID); } }
            public static Field IncidentId { get { return Table<Defendant>.Field(INCIDENT_ID); } }
            public static Field DLNumber { get { return Table<Defendant>.Field(DLNUMBER); } }
            public static Field IdNumber { get { return Table<Defendant>.Field(ID_NUMBER); } }
            public static Field IsCDL { get { return Table<Defendant>.Field(IS_CDL); } }
            public static Field IsJuvenile { get { return Table<Defendant>.Field(IS_JUVENILE); } }
            public static Field HeightFeet { get { return Table<Defendant>.Field(HEIGHT_FEET); } }
            public static Field HeightInches { get { return Table<Defendant>.Field(HEIGHT_INCHES); } }
            public static Field Weight { get { return Table<Defendant>.Field(WEIGHT); } }
            public static Field DLStateParameterId { get { return Table<Defendant>.Field(DLSTATE_PARAMETER_ID); } }
            public static Field RaceParameterId { get { return Table<Defendant>.Field(RACE_PARAMETER_ID); } }
            public static Field HairColorParameterId { get { return Table<Defendant>.Field(HAIR_COLOR_PARAMETER_ID); } }
            public static Field EyeColorParameterId { get { return Table<Defendant>.Field(EYE_COLOR_PARAMETER_ID); } }
        }
    }
}
