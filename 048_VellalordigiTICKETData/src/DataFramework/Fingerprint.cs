/*
 * Holds one fingerprint record belonging to a Person: an integer key, an optional finger number
 * and the print data as bytes. The data sits behind a lazy string/byte conversion, so XML reading
 * stores the raw element text on the string side while the Value property works on the byte side.
 * Setters raise change notifications only when the value differs. XML writing and reading cover
 * the key, finger and data before handing off to the base class, and the owning Person is attached
 * through IChildOf<Person> rather than through XML.
 */
using System;
using System.ComponentModel;
using System.Xml;

using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class Fingerprint : DataFrameworkObject, IChildOf<Person>, IDataFrameworkAmbientBinary
    {
        #region Private Constants

        /// <summary>
        /// These names serve as XML element names, change-notification property names and query
        /// column names, so renaming one changes all three uses.
        /// </summary>
        internal const String FINGERPRINT_ID = "FingerprintId";
        private const String PERSON = "Person";
        private const String FINGER = "Finger";
        private const String VALUE = "Value";

        #endregion

        #region Private Fields

        private Int32 _FingerprintId;
        private Person _Person;
        private Int32? _Finger;
        /// <summary>
        /// The field initializer runs per instance and CreateLazyConversion builds a new object
        /// each call, so no two fingerprints share a conversion.
        /// </summary>
        private ILazyConversion<String, Byte[]> _Value = CreateLazyConversion();

        #endregion

        #region Properties

        [PrimaryKeyColumn]
        public Int32 FingerprintId
        {
            get { return _FingerprintId; }

            set
            {
                if (!_FingerprintId.Equals(value))
                {
                    _FingerprintId = value;
                    OnPropertyChanged<Fingerprint>(FINGERPRINT_ID);
                }
            }
        }
        public Person Person
        {
            get { return _Person; }
            set
            {
                if (!Object.Equals(_Person, value))
                {
                    _Person = value;
                    OnPropertyChanged<Fingerprint>(PERSON);
                }
            }
        }

        [Column]
        public Int32? Finger
        {
            get { return _Finger; }
            set
            {
                if (!_Finger.Equals(value))
                {
                    _Finger = value;
                    OnPropertyChanged<Fingerprint>(FINGER);
                }
            }
        }

        /// <summary>
        /// The setter compares arrays by reference, so assigning a new array with the same contents
        /// still raises a change notification, while reassigning the same array does nothing.
        /// </summary>
        [AmbientValue(new Byte[] { 88 })]
        [Column]
        public Byte[] Value
        {
            get { return _Value.Value2; }
            set
            {
                if (_Value.Value2 != value)
                {
                    _Value.Value2 = value;
                    OnPropertyChanged<Fingerprint>(VALUE);
                }
            }
        }

        #endregion

        #region Constructors

        public Fingerprint() : this(TemplateParts.None)
        {
        }
        public Fingerprint(TemplateParts templateParts)
        {
        }

        #endregion

        #region Object Override Methods

        protected override Object PKeyValue
        {
            // A key of 0 means unassigned and is reported as null; writing null stores 0, so null
            // round-trips to 0 and back to null.
            get { return _FingerprintId != 0 ? (Object)_FingerprintId : null; }
            set { FingerprintId = value != null ? (int)value : 0; }
        }

        protected override void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.AddItem(FINGERPRINT_ID, _FingerprintId);

            writer.AddItem(FINGER, _Finger);

            writer.AddItem(VALUE, _Value);

            base.WriteXml(writer);
        }
        protected override void SetValueFromXml(System.Xml.XmlReader reader)
        {
            switch (reader.Name)
            {
                case FINGERPRINT_ID: _FingerprintId = reader.ReadElementContentAsInt(); break;

                case FINGER: _Finger = reader.ReadElementContentAsInt(); break;

                // The element text is stored unparsed on the string side of the conversion, the
                // same side HasBinaryData measures in characters.
                case VALUE: _Value.Value1 = reader.ReadElementContentAsRawString(); break;

                default: base.SetValueFromXml(reader); break;
            }
        }

        protected override void WritePrintXml(System.Xml.XmlWriter writer)
        {
            writer.AddItem(FINGERPRINT_ID, _FingerprintId);
            writer.AddItem(FINGER, _Finger);
            writer.AddItem(VALUE, _Value);

            base.WritePrintXml(writer);
        }

        #endregion

        #region IChildOf<Person> Members

        /// <summary>
        /// Going through the Person setter means a change notification fires only when the parent
        /// actually changes.
        /// </summary>
        void IChildOf<Person>.SetParent(Person value)
        {
            Person = value;
        }

        #endregion
        
        #region Binary Data Members

        public void IncludeBinaryData()
        {
            // Overwrites the string side with a fixed four-character literal, which is shorter
            // than the length HasBinaryData counts as data.
            _Value.Value1 = "WA==";
        }

        #endregion

        #region Binary Data Check

        public Boolean HasBinaryData
        {
            get
            {
                // && binds tighter than ||, so this is true when either side is set and longer
                // than 10 (characters for the string, bytes for the array); a 4-character string
                // with no bytes set gives false, while an 11-byte array gives true.
                return _Value.Value1Set && _Value.Value1.Length > 10 || _Value.Value2Set && _Value.Value2.Length > 10;
            }
        }

        #endregion

        #region Template

        public static Fingerprint GetTemplate()
        {
            return new Fingerprint(TemplateParts.None);
        }
        public static Fingerprint GetTemplate(TemplateParts templateParts)
        {
            return new Fingerprint(templateParts);
        }

        #endregion

        #region Mock

        private static ILazyConversion<String, Byte[]> CreateLazyConversion()
        {
            return new LazyBinaryValue();
        }

        #endregion

        #region Query

        /// <summary>
        /// Query field handles resolved by column name on the Fingerprint table; ModifiedBy,
        /// ModifiedDate and Active name columns not declared in this class.
        /// </summary>
        public class Where
        {
            public static Field FingerprintId
            {
                get { return Table<Fingerprint>.Field(FINGERPRINT_ID); }
            }
            public static Field Finger
            {
                get { return Table<Fingerprint>.Field(FINGER); }
            }
            public static Field Value
            {
                get { return Table<Fingerprint>.Field(VALUE); }
            }
            #region DataFramework Fields...

            public static Field ModifiedBy
            {
                get { return Table<Fingerprint>.Field("ModifiedBy"); }
            }
            public static Field ModifiedDate
            {
                get { return Table<Fingerprint>.Field("ModifiedDate"); }
            }
            public static Field Active
            {
                get { return Table<Fingerprint>.Field("Active"); }
            }

            #endregion
        }

        #endregion
    }
}
