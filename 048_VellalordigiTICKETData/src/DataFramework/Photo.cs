/*
 * Maps a photo row for an incident to and from XML, exposes its primary key as a nullable object,
 * and reports whether real binary data is loaded. Reading and writing go through the string and
 * byte sides of the shared _Value holder, and any element not handled here is passed to the base
 * class.
 */
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public partial class Photo : Vellalor.digiTICKET.Utilities.IChildOf<Incident>
    {
        public Photo() : this(TemplateParts.None) 
        {
        }

        public Photo(TemplateParts templateParts)
        {
        }

        #region Implementations
        protected override object PKeyValue
        {
            // Zero means no key yet, so null is returned instead of 0.
            get { return (_PhotoId != 0) ? (object)_PhotoId : null; }
            // A null key becomes 0; it goes through PhotoId so a property change is raised.
            set { this.PhotoId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(PHOTO_ID, _PhotoId);
            writer.AddItem(VALUE, _Value);

            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch(reader.Name)
            {
                case PHOTO_ID:
                    _PhotoId = reader.ReadElementContentAsInt();
                    break;
                case VALUE:
                    // Stores the raw element text on the string side of _Value; no byte conversion
                    // happens here.
                    _Value.Value1 = reader.ReadElementContentAsRawString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(PHOTO_ID, _PhotoId);
            writer.AddItem(VALUE, _Value);

            base.WritePrintXml(writer);
        }
       #endregion

        /// <summary>
        /// Sets the parent through the Incident property, which raises a change only when the value
        /// differs.
        /// </summary>
        void Vellalor.digiTICKET.Utilities.IChildOf<Incident>.SetParent(Incident value)
        {
            this.Incident = value;
        }
        public class Where
        {
            /// <summary>
            /// Builds query fields for this table.
            /// </summary>
            public static Field PhotoId { get { return Table<Photo>.Field(PHOTO_ID); } }
            public static Field Value { get { return Table<Photo>.Field(VALUE); } }
            public static Field ModifiedBy { get { return Table<Photo>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<Photo>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<Photo>.Field("Active"); } }
        } 

        #region Binary data
        public void IncludeBinaryData()
        {
            // Sets a fixed 4-character string, which is too short for HasBinaryData to report
            // true.
            _Value.Value1 = "WA==";
        }

        public bool HasBinaryData
        {
            get
            {
                // True only when the string form is longer than 10 characters or the byte form is
                // non-null and longer than 10 bytes.
                return (_Value.Value1Set && (_Value.Value1.Length > 10))
                    || (_Value.Value2Set && ((_Value.Value2 != null) && (_Value.Value2.Length > 10)));
            }
        }
        #endregion

        public static Photo GetTemplate()
        {
            return new Photo(TemplateParts.None);
        }

        public static Photo GetTemplate(TemplateParts templateParts)
        {
            return new Photo(templateParts);
        }
    }
}
