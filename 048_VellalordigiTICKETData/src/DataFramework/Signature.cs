/*
 * Maps a signature record, made of an integer key and a binary Value, to the data framework, and
 * raises a property-change notification when either public property changes. Value lives in a lazy
 * conversion object with a string side (Value1) and a byte-array side (Value2). Reading XML fills
 * the string side, the Value property reads and writes the byte side, and HasBinaryData checks
 * both. The three XML methods handle the two own elements and pass everything else to the base
 * class, while Where exposes column fields for building queries.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Xml;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Utilities;

using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;




namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class Signature : DataFrameworkObject, IDataFrameworkAmbientBinary
    {

        internal const string SIGNATURE_ID = "SignatureId";
        const string VALUE = "Value";
        private int _SignatureId;
        /// <summary>
        /// Each instance gets its own LazyBinaryValue from CreateLazyConversion.
        /// </summary>
        private ILazyConversion<string, Byte[]> _Value = CreateLazyConversion();


        [PrimaryKeyColumn]
        public int SignatureId
        {
            get { return _SignatureId; }
            set
            {
                if (_SignatureId != value)
                {
                    _SignatureId = value;
                    OnPropertyChanged<Signature>(SIGNATURE_ID);
                }
            }
        }

        [AmbientValue(new byte[] { 88 })]
        [Column]
        public Byte[] Value
        {
            get { return _Value.Value2; }
            set
            {
                // The comparison is by array reference, so assigning a new array with identical
                // bytes still raises a change notification.
                if (_Value.Value2 != value)
                {
                    _Value.Value2 = value;
                    OnPropertyChanged<Signature>(VALUE);
                }
            }
        }
        /// <summary>
        /// The parameterless constructor delegates with TemplateParts.None.
        /// </summary>
        public Signature() : this(TemplateParts.None) { }
        public Signature(TemplateParts templateParts)
        {
        }




        protected override object PKeyValue
        {
            // A key of 0 is reported as null, and setting null stores 0 through the setter, so
            // clearing a key of 5 raises a SignatureId change.
            get { return (_SignatureId != 0) ? _SignatureId : (object)null; }
            set { SignatureId = ((int?)value) ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(SIGNATURE_ID, _SignatureId);
            writer.AddItem(VALUE, _Value);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case SIGNATURE_ID:
                    // Fields are assigned directly here, so loading from XML raises no
                    // property-change notifications.
                    _SignatureId = reader.ReadElementContentAsInt();
                    break;
                case VALUE:
                    // The element's raw text goes into the string side, while the Value getter
                    // returns the byte side.
                    _Value.Value1 = reader.ReadElementContentAsRawString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(SIGNATURE_ID, _SignatureId);
            writer.AddItem(VALUE, _Value);
            base.WritePrintXml(writer);
        }

        /// <summary>
        /// Sets the string side to a fixed 4-character value, which alone is too short for
        /// HasBinaryData to report true.
        /// </summary>
        public void IncludeBinaryData()
        {
            _Value.Value1 = "WA==";
        }

        public Boolean HasBinaryData
        {
            // True only when a set side is longer than 10 characters for the string or 10 bytes
            // for the array, so a length of exactly 10 gives false.
            get { return (_Value.Value1Set && _Value.Value1.Length > 10) || (_Value.Value2Set && _Value.Value2.Length > 10); }
        }

        /// <summary>
        /// The new modifier hides the base static GetTemplate, and each call builds a fresh
        /// Signature.
        /// </summary>
        public static new Signature GetTemplate()
        {
            return new Signature( TemplateParts.None );
        }

        public static new Signature GetTemplate( TemplateParts templateParts )
        {
            return new Signature( templateParts );
        }

        private static ILazyConversion<string, byte[]> CreateLazyConversion()
        {
            return new LazyBinaryValue();
        }


        public class Where
        {
            /// <summary>
            /// Each access builds the field from Table&lt;Signature&gt; by column name, and the
            /// last three use literal names for columns not declared in this class.
            /// </summary>
            public static Supporting.Xsql.Field SignatureId { get { return Table<Signature>.Field(SIGNATURE_ID); } }
            public static Supporting.Xsql.Field Value { get { return Table<Signature>.Field(VALUE); } }
            public static Supporting.Xsql.Field ModifiedBy { get { return Table<Signature>.Field("ModifiedBy"); } }
            public static Supporting.Xsql.Field ModifiedDate { get { return Table<Signature>.Field("ModifiedDate"); } }
            public static Supporting.Xsql.Field Active { get { return Table<Signature>.Field("Active"); } }
        }

    }
}
