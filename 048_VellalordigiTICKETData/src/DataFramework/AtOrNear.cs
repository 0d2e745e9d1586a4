/*
 * Maps one location row to a data-framework object. Each column has a name constant, a private
 * field and a property whose setter raises a property change, named by that constant, only when
 * the value differs. WriteXml and WritePrintXml write every field under its constant name, then
 * hand over to the base. SetValueFromXml reads one element back into the field chosen by the
 * element's name, and passes unknown elements to the base. The three parameter ids are foreign
 * keys, which Type, Category1 and County turn into parameters through ParameterCache.Default. The
 * nested Where class exposes the columns as query fields.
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
    /// Where an incident happened: a street address or an intersection (the X columns name the cross
    /// street).
    /// </summary>
    public class AtOrNear : DataFrameworkObject
    {
        /// <summary>
        /// Each constant serves at once as the column name, the XML element name, the
        /// change-notification name and the Where field name. Changing one renames it in all four
        /// places. This one is internal, so code outside the class can use it.
        /// </summary>
        internal const string AT_OR_NEAR_ID = "AtOrNearId";
        private const string NUMBER = "Number";
        private const string NUMBER_RANGE = "NumberRange";
        private const string PRE_DIRECTION = "PreDirection";
        private const string NAME = "Name";
        private const string SUFFIX = "Suffix";
        private const string POST_DIRECTION = "PostDirection";
        private const string XPRE_DIRECTION = "XPreDirection";
        private const string XNAME = "XName";
        private const string XSUFFIX = "XSuffix";
        private const string XPOST_DIRECTION = "XPostDirection";
        private const string TRAVEL_DIRECTION = "TravelDirection";
        private const string AREA = "Area";
        private const string OTHER = "Other";
        private const string TYPE_PARAMETER_ID = "TypeParameterId";
        private const string CATEGORY1_PARAMETER_ID = "Category1ParameterId";
        private const string COUNTY_PARAMETER_ID = "CountyParameterId";

        /// <summary>
        /// 0 stands for a row not saved yet; PKeyValue reports it as no key.
        /// </summary>
        private int _AtOrNearId;
        private string _Number;
        private string _NumberRange;
        private string _PreDirection;
        private string _Name;
        private string _Suffix;
        private string _PostDirection;
        private string _XPreDirection;
        private string _XName;
        private string _XSuffix;
        private string _XPostDirection;
        private string _TravelDirection;
        private string _Area;
        private string _Other;
        /// <summary>
        /// Null means no parameter is chosen, and the matching lookup property then returns null
        /// without touching the cache.
        /// </summary>
        private int? _TypeParameterId;
        private int? _Category1ParameterId;
        private int? _CountyParameterId;

        [PrimaryKeyColumn]
        public int AtOrNearId
        {
            get { return _AtOrNearId; }
            // Every setter raises the change only after the field is written. Handlers that read
            // the property see the new value.
            set { if (_AtOrNearId != value) { _AtOrNearId = value; OnPropertyChanged<AtOrNear>(AT_OR_NEAR_ID); } }
        }

        [Column]
        public string Number
        {
            get { return _Number; }
            // For strings, != compares values, not references. Assigning an equal string, or null
            // over null, raises nothing.
            set { if (_Number != value) { _Number = value; OnPropertyChanged<AtOrNear>(NUMBER); } }
        }

        [Column]
        public string NumberRange
        {
            get { return _NumberRange; }
            set { if (_NumberRange != value) { _NumberRange = value; OnPropertyChanged<AtOrNear>(NUMBER_RANGE); } }
        }

        [Column]
        public string PreDirection
        {
            get { return _PreDirection; }
            set { if (_PreDirection != value) { _PreDirection = value; OnPropertyChanged<AtOrNear>(PRE_DIRECTION); } }
        }

        [Column]
        public string Name
        {
            get { return _Name; }
            set { if (_Name != value) { _Name = value; OnPropertyChanged<AtOrNear>(NAME); } }
        }

        [Column]
        public string Suffix
        {
            get { return _Suffix; }
            set { if (_Suffix != value) { _Suffix = value; OnPropertyChanged<AtOrNear>(SUFFIX); } }
        }

        [Column]
        public string PostDirection
        {
            get { return _PostDirection; }
            set { if (_PostDirection != value) { _PostDirection = value; OnPropertyChanged<AtOrNear>(POST_DIRECTION); } }
        }

        [Column]
        public string XPreDirection
        {
            get { return _XPreDirection; }
            set { if (_XPreDirection != value) { _XPreDirection = value; OnPropertyChanged<AtOrNear>(XPRE_DIRECTION); } }
        }

        [Column]
        public string XName
        {
            get { return _XName; }
            set { if (_XName != value) { _XName = value; OnPropertyChanged<AtOrNear>(XNAME); } }
        }

        [Column]
        public string XSuffix
        {
            get { return _XSuffix; }
            set { if (_XSuffix != value) { _XSuffix = value; OnPropertyChanged<AtOrNear>(XSUFFIX); } }
        }

        [Column]
        public string XPostDirection
        {
            get { return _XPostDirection; }
            set { if (_XPostDirection != value) { _XPostDirection = value; OnPropertyChanged<AtOrNear>(XPOST_DIRECTION); } }
        }

        [Column]
        public string TravelDirection
        {
            get { return _TravelDirection; }
            set { if (_TravelDirection != value) { _TravelDirection = value; OnPropertyChanged<AtOrNear>(TRAVEL_DIRECTION); } }
        }

        [Column]
        public string Area
        {
            get { return _Area; }
            set { if (_Area != value) { _Area = value; OnPropertyChanged<AtOrNear>(AREA); } }
        }

        [Column]
        public string Other
        {
            get { return _Other; }
            set { if (_Other != value) { _Other = value; OnPropertyChanged<AtOrNear>(OTHER); } }
        }

        /// <summary>
        /// ForeignKeyName is a literal here and must stay equal to TYPE_PARAMETER_ID. The other two
        /// foreign keys use the constant directly.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "TypeParameterId", ObjectName = "Type")]
        public int? TypeParameterId
        {
            get { return _TypeParameterId; }
            set { if (_TypeParameterId != value) { _TypeParameterId = value; OnPropertyChanged<AtOrNear>(TYPE_PARAMETER_ID); } }
        }

        /// <summary>
        /// Chains to the TemplateParts constructor with TemplateParts.None. That gives the same
        /// object GetTemplate() returns.
        /// </summary>
        public AtOrNear()
            : this(TemplateParts.None)
        {
        }

        /// <summary>
        /// Every field starts at its default: the id is 0 (unsaved), and the strings and parameter
        /// ids are null.
        /// </summary>
        public AtOrNear(TemplateParts templateParts)
        {
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _AtOrNearId == 0 ? null : (object)_AtOrNearId; }
            // Null stores 0 through the AtOrNearId setter, which raises a change if the id was
            // non-zero. Example: null on id 7 gives 0 plus a notification. Any value that is not a
            // boxed int or null throws on the unboxing cast.
            set { AtOrNearId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // Writes the fields directly, not through the properties. Output order follows these
            // lines, while SetValueFromXml matches by name, so order does not matter on read. The
            // id is written even when it is 0.
            writer.AddItem(AT_OR_NEAR_ID, _AtOrNearId);
            writer.AddItem(NUMBER, _Number);
            writer.AddItem(NUMBER_RANGE, _NumberRange);
            writer.AddItem(PRE_DIRECTION, _PreDirection);
            writer.AddItem(NAME, _Name);
            writer.AddItem(SUFFIX, _Suffix);
            writer.AddItem(POST_DIRECTION, _PostDirection);
            writer.AddItem(XPRE_DIRECTION, _XPreDirection);
            writer.AddItem(XNAME, _XName);
            writer.AddItem(XSUFFIX, _XSuffix);
            writer.AddItem(XPOST_DIRECTION, _XPostDirection);
            writer.AddItem(TRAVEL_DIRECTION, _TravelDirection);
            writer.AddItem(AREA, _Area);
            writer.AddItem(OTHER, _Other);
            writer.AddItem(TYPE_PARAMETER_ID, _TypeParameterId);
            writer.AddItem(CATEGORY1_PARAMETER_ID, _Category1ParameterId);
            writer.AddItem(COUNTY_PARAMETER_ID, _CountyParameterId);
            // The base is called last, so its elements come after this class's columns.
            base.WriteXml(writer);
        }

        /// <summary>
        /// Writes fields directly instead of through the setters, so loading from XML raises no
        /// property changes.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            // Chooses the field by the current element's name. Each ReadElementContent call reads
            // the element's text and moves the reader past that element.
            switch (reader.Name)
            {
                case AT_OR_NEAR_ID:
                    // The content must parse as an int; an empty or non-numeric element throws
                    // here.
                    _AtOrNearId = reader.ReadElementContentAsInt();
                    break;
                case NUMBER:
                    _Number = reader.ReadElementContentAsString();
                    break;
                case NUMBER_RANGE:
                    _NumberRange = reader.ReadElementContentAsString();
                    break;
                case PRE_DIRECTION:
                    _PreDirection = reader.ReadElementContentAsString();
                    break;
                case NAME:
                    _Name = reader.ReadElementContentAsString();
                    break;
                case SUFFIX:
                    _Suffix = reader.ReadElementContentAsString();
                    break;
                case POST_DIRECTION:
                    _PostDirection = reader.ReadElementContentAsString();
                    break;
                case XPRE_DIRECTION:
                    _XPreDirection = reader.ReadElementContentAsString();
                    break;
                case XNAME:
                    _XName = reader.ReadElementContentAsString();
                    break;
                case XSUFFIX:
                    _XSuffix = reader.ReadElementContentAsString();
                    break;
                case XPOST_DIRECTION:
                    _XPostDirection = reader.ReadElementContentAsString();
                    break;
                case TRAVEL_DIRECTION:
                    _TravelDirection = reader.ReadElementContentAsString();
                    break;
                case AREA:
                    _Area = reader.ReadElementContentAsString();
                    break;
                case OTHER:
                    _Other = reader.ReadElementContentAsString();
                    break;
                case TYPE_PARAMETER_ID:
                    // A nullable id gets a value only when its element is present and numeric. An
                    // absent element leaves the field as it was, so only absence keeps it null.
                    _TypeParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY1_PARAMETER_ID:
                    _Category1ParameterId = reader.ReadElementContentAsInt();
                    break;
                case COUNTY_PARAMETER_ID:
                    _CountyParameterId = reader.ReadElementContentAsInt();
                    break;
                default:
                    // Elements whose names match none of the constants, such as columns of the
                    // base class, are handled by the base.
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Emits the same elements, in the same order, as WriteXml, but for print output, and ends
        /// with the base's print elements.
        /// </summary>
        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(AT_OR_NEAR_ID, _AtOrNearId);
            writer.AddItem(NUMBER, _Number);
            writer.AddItem(NUMBER_RANGE, _NumberRange);
            writer.AddItem(PRE_DIRECTION, _PreDirection);
            writer.AddItem(NAME, _Name);
            writer.AddItem(SUFFIX, _Suffix);
            writer.AddItem(POST_DIRECTION, _PostDirection);
            writer.AddItem(XPRE_DIRECTION, _XPreDirection);
            writer.AddItem(XNAME, _XName);
            writer.AddItem(XSUFFIX, _XSuffix);
            writer.AddItem(XPOST_DIRECTION, _XPostDirection);
            writer.AddItem(TRAVEL_DIRECTION, _TravelDirection);
            writer.AddItem(AREA, _Area);
            writer.AddItem(OTHER, _Other);
            writer.AddItem(TYPE_PARAMETER_ID, _TypeParameterId);
            writer.AddItem(CATEGORY1_PARAMETER_ID, _Category1ParameterId);
            writer.AddItem(COUNTY_PARAMETER_ID, _CountyParameterId);
            base.WritePrintXml(writer);
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY1_PARAMETER_ID, ObjectName = "Category1")]
        public int? Category1ParameterId
        {
            get { return _Category1ParameterId; }
            set { if (_Category1ParameterId != value) { _Category1ParameterId = value; OnPropertyChanged<AtOrNear>(CATEGORY1_PARAMETER_ID); } }
        }

        [ParameterCategory("AtOrNearCategories1")]
        public IParameter Category1
        {
            // Looks the parameter up on every read; nothing is cached in this object. With no id
            // the result is null.
            get { return _Category1ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category1ParameterId.Value) : null; }
            // Only the parameter's ParameterId is stored, and null clears it. The change is raised
            // under Category1ParameterId, not Category1.
            set { Category1ParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = COUNTY_PARAMETER_ID, ObjectName = "County")]
        public int? CountyParameterId
        {
            get { return _CountyParameterId; }
            set { if (_CountyParameterId != value) { _CountyParameterId = value; OnPropertyChanged<AtOrNear>(COUNTY_PARAMETER_ID); } }
        }

        [ParameterCategory("Counties")]
        public IParameter County
        {
            // Same pattern as Category1: the lookup happens only when an id is present.
            get { return _CountyParameterId.HasValue ? ParameterCache.Default.Lookup(_CountyParameterId.Value) : null; }
            // Assigning a parameter stores its id; null clears it. The notification names
            // CountyParameterId.
            set { CountyParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        /// <summary>
        /// Same result as new AtOrNear(); the overload below passes its argument on to the
        /// constructor.
        /// </summary>
        public static AtOrNear GetTemplate()
        {
            return new AtOrNear(TemplateParts.None);
        }

        public static AtOrNear GetTemplate(TemplateParts templateParts)
        {
            return new AtOrNear(templateParts);
        }

        [ParameterCategory("AtOrNearTypes")]
        public IParameter Type
        {
            get { return _TypeParameterId.HasValue ? ParameterCache.Default.Lookup(_TypeParameterId.Value) : null; }
            // The setter routes through TypeParameterId, so an equal id raises nothing.
            set { TypeParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        /// <summary>
        /// Each property builds a new Field from Table&lt;AtOrNear&gt; on every access, using the
        /// same column-name constants as the XML and notifications.
        /// </summary>
        public class Where
        {
            public static Field AtOrNearId { get { return Table<AtOrNear>.Field(AT_OR_NEAR_ID); } }
            public static Field Number { get { return Table<AtOrNear>.Field(NUMBER); } }
            public static Field NumberRange { get { return Table<AtOrNear>.Field(NUMBER_RANGE); } }
            public static Field PreDirection { get { return Table<AtOrNear>.Field(PRE_DIRECTION); } }
            public static Field Name { get { return Table<AtOrNear>.Field(NAME); } }
            public static Field Suffix { get { return Table<AtOrNear>.Field(SUFFIX); } }
            public static Field PostDirection { get { return Table<AtOrNear>.Field(POST_DIRECTION); } }
            public static Field XPreDirection { get { return Table<AtOrNear>.Field(XPRE_DIRECTION); } }
            public static Field XName { get { return Table<AtOrNear>.Field(XNAME); } }
            public static Field XSuffix { get { return Table<AtOrNear>.Field(XSUFFIX); } }
            public static Field XPostDirection { get { return Table<AtOrNear>.Field(XPOST_DIRECTION); } }
            public static Field TravelDirection { get { return Table<AtOrNear>.Field(TRAVEL_DIRECTION); } }
            public static Field Area { get { return Table<AtOrNear>.Field(AREA); } }
            public static Field Other { get { return Table<AtOrNear>.Field(OTHER); } }
            public static Field TypeParameterId { get { return Table<AtOrNear>.Field(TYPE_PARAMETER_ID); } }
            /// <summary>
            /// These three names are literals with no constant, field or property in this class.
            /// </summary>
            public static Field ModifiedBy { get { return Table<AtOrNear>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<AtOrNear>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<AtOrNear>.Field("Active"); } }
        }
    }
}
