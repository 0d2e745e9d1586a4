/*
 * Holds one binary value that belongs to a parent Incident, keeping it in a lazy conversion object
 * with a string side and a byte-array side. XML reading fills the string side from raw element
 * text, while the Value property reads and writes the byte side. Setters raise OnPropertyChanged
 * only when the stored value actually changes. The primary key maps 0 to null, and the nested
 * Where class exposes named fields for building queries against this table.
 */
using System.ComponentModel;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class Sketch: DataFrameworkObject, IChildOf<Incident>, IDataFrameworkAmbientBinary
    {
        /// <summary>
        /// The string side (Value1) receives raw XML text and the byte side (Value2) backs the
        /// Value property. Each Set flag records which side has been assigned.
        /// </summary>
        private ILazyConversion<string, byte[]> _Value = CreateLazyConversion();

        #region Constructors

        public Sketch()
            : this(TemplateParts.None)
        {
        }

        public Sketch(TemplateParts templateParts)
        { }

        #endregion

        #region Properties

        [PrimaryKeyColumn]
        public int SketchId
        {
            get { return _SketchId; }
            set
            {
                if (_SketchId != value)
                {
                    _SketchId = value;
                    OnPropertyChanged<Sketch>(SKETCH_ID);
                }
            }
        }

        public Incident Incident
        {
            get { return _Incident; }
            set
            {
                if (!Equals(_Incident, value))
                {
                    _Incident = value;
                    OnPropertyChanged<Sketch>(INCIDENT);
                }
            }
        }

        [Column]
        [AmbientValue(new byte[] { 88 })]
        public byte[] Value
        {
            get { return _Value.Value2; }
            set
            {
                // This compares array references, so assigning a different array with the same
                // bytes still counts as a change and raises the notification.
                if (_Value.Value2 != value)
                {
                    _Value.Value2 = value;
                    OnPropertyChanged<Sketch>(VALUE);
                }
            }
        }
        #endregion

        #region Protected Methods

        protected override object PKeyValue
        {
            get
            {
                // An id of 0 is reported as no key, for example 0 gives null and 42 gives 42.
                return _SketchId != 0 ? (object)_SketchId : null;
            }
            set
            {
                // The reverse mapping sends null back to 0, so a cleared key round-trips to the
                // unsaved state.
                SketchId = ((int?)value) ?? 0;
            }
        }
        #endregion

        #region IXmlSerializable Members

        protected override void WriteXml(XmlWriter writer)
        {
            // <SketchId xsi:type="xsd:int" />
            writer.AddItem(SKETCH_ID, _SketchId);
            // <Value xsi:type="xsd:base64Binary" />
            writer.AddItem(VALUE, _Value);
            
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case SKETCH_ID:
                    {
                        // <SketchId xsi:type="xsd:int" />
                        _SketchId = reader.ReadElementContentAsInt();
                    }
                    break;
                case VALUE:
                    {
                        // <Value xsi:type="xsd:base64Binary" />
                        _Value.Value1 = reader.ReadElementContentAsRawString();
                    }
                    break;
                default:
                    // Elements not named here are left to the base class.
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WritePrintXml(XmlWriter writer)
        {
            // <SketchId xsi:type="xsd:int" />
            writer.AddItem(SKETCH_ID, _SketchId);
            // <Value xsi:type="xsd:base64Binary" />
            writer.AddItem(VALUE, _Value);    
            
            base.WritePrintXml(writer);
        }
        #endregion

        #region IChildOf<Incident> Members

        void IChildOf<Incident>.SetParent(Incident value)
        {
            // Assigning through the property rather than the field makes attaching to a parent
            // raise the Incident change notification.
            Incident = value;
        }
        #endregion

        #region IDataFrameworkBinary Members

        public void IncludeBinaryData()
        {
            // This writes a fixed short string to the string side only and leaves the byte side to
            // the conversion object.
            _Value.Value1 = "WA==";
        }

        public bool HasBinaryData
        {
            get
            {
                // True only when a side that has been set is longer than 10, counted in characters
                // for the string and bytes for the array. The 4-character placeholder from
                // IncludeBinaryData does not pass on its own.
                return (_Value.Value1Set && _Value.Value1.Length > 10)
                    || (_Value.Value2Set && _Value.Value2.Length > 10);
            }
        }
        #endregion

        #region Public Static Methods

        public static Sketch GetTemplate()
        {
            return new Sketch(TemplateParts.None);
        }

        public static Sketch GetTemplate(TemplateParts templateParts)
        {
            return new Sketch(templateParts);
        }
        #endregion

        #region Private Static Methods

        private static ILazyConversion<string, byte[]> CreateLazyConversion()
        {
            return new LazyBinaryValue();
        }

        #endregion

        #region Constants
        internal const string SKETCH_ID = "SketchId";
        private const string INCIDENT = "Incident";
        private const string VALUE = "Value";
        #endregion

        #region Fields
        private int _SketchId;
        private Incident _Incident;
        #endregion

        #region Query Fields
        /// <summary>
        /// Three of these fields name columns that this class has no constant for.
        /// </summary>
        public class Where
        {
            public static Field SketchId { get { return Table<Sketch>.Field(SKETCH_ID); } }
            public static Field Value { get { return Table<Sketch>.Field(VALUE); } }
            public static Field ModifiedBy { get { return Table<Sketch>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<Sketch>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<Sketch>.Field("Active"); } }
        }
        #endregion
    }
}
