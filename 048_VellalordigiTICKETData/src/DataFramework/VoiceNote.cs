/*
 * Models a voice recording attached to an incident, holding its id, parent incident, display text
 * and audio bytes. The audio lives in a lazy conversion holder with a string side and a byte-array
 * side. XML loading fills the string side, and the Value property reads and writes the byte side.
 * Property setters raise change notifications, while XML loading writes fields directly without
 * them. The Where class supplies query field references for the table. The static settings read
 * per-incident limits and sound quality from the current configuration on every access.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Column = Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnAttribute;
using PrimaryKeyColumn = Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.PrimaryKeyColumnAttribute;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Utilities.Attributes;
using Table = Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql.Table<Vellalor.digiTICKET.Data.DataFramework.VoiceNote>;
using Field = Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql.Field;
using XmlReader = System.Xml.XmlReader;
using XmlWriter = System.Xml.XmlWriter;
using Encoding = System.Text.Encoding;
using Vellalor.digiTICKET.Configuration;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class VoiceNote : DataFrameworkObject, IChildOf<Incident>, 
        IDataFrameworkAmbientBinary
    {
        public VoiceNote()
            : this(TemplateParts.None)
        {
        }

        /// <summary>
        /// templateParts is accepted but not used, so every template is the same empty voice note.
        /// </summary>
        public VoiceNote(TemplateParts templateParts)
        {
        }

        #region [   Properties   ]

        [PrimaryKeyColumn()] 
        public int VoiceNoteId
        {
            get { return _VoiceNoteId; }
            set
            {
                if (_VoiceNoteId != value)
                {
                    _VoiceNoteId = value;
                    OnPropertyChanged<VoiceNote>(VOICE_NOTE_ID);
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
                    OnPropertyChanged<VoiceNote>(INCIDENT);
                }
            }
        }

        [AmbientValue(new byte[] { 88 })]
        [Column]
        public byte[] Value
        {
            get { return _Value.Value2; }
            set
            {
                // Array == compares references. Assigning a new array with identical contents
                // still raises a notification, while editing the existing array in place raises
                // none.
                if (!(_Value.Value2 == value))
                {
                    _Value.Value2 = value;
                    OnPropertyChanged<VoiceNote>(VALUE);
                }
            }
        }

        /// <summary>
        /// The recording as a read-only stream, for playback.
        /// </summary>
        public System.IO.Stream ValueAsStream()
        {
            // MemoryStream wraps the array without copying it, so the stream reads the same
            // buffer; a null Value gives an empty stream.
            return new System.IO.MemoryStream(Value ?? new byte[0], false);
        }

        #endregion

        #region [   Auxilliary Methods   ]

        protected override object PKeyValue
        {
            // Zero means no key: the key reads as null, and setting null stores 0.
            get { return _VoiceNoteId == 0 ? null : (object)_VoiceNoteId; }
            set { VoiceNoteId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(VOICE_NOTE_ID, _VoiceNoteId);
            // Passes the lazy holder itself rather than the byte array read through Value.
            writer.AddItem(VALUE, _Value);

            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case VOICE_NOTE_ID:
                    _VoiceNoteId = reader.ReadElementContentAsInt();
                    break;
                case VALUE:
                    // Stores the raw element text on the string side of the holder; no change
                    // notification is raised here.
                    _Value.Value1 = reader.ReadElementContentAsRawString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WritePrintXml(System.Xml.XmlWriter writer)
        {
            // Print output carries only the id; the audio is left out.
            writer.AddItem(VOICE_NOTE_ID, _VoiceNoteId);
            base.WritePrintXml(writer);
        }

        void IChildOf<Incident>.SetParent(Incident value)
        {
            this.Incident = value;
        }

        public class Where
        {
            public static Field VoiceNoteId
            {
                get { return Table.Field(VOICE_NOTE_ID); }
            }

            public static Field Value
            {
                get { return Table.Field(VALUE); }
            }

            public static Field ModifiedBy
            {
                get { return Table.Field("ModifiedBy"); }
            }

            public static Field ModifiedDate
            {
                get { return Table.Field("ModifiedDate"); }
            }

            public static Field Active
            {
                get { return Table.Field("Active"); }
            }
        }

        #endregion

        #region [   IDataFrameworkBinary   ]

        #region [   HasBinaryData   ]

        public void IncludeBinaryData()
        {
            // Sets the string side to a fixed 4-character value. That is under the HasBinaryData
            // threshold, so HasBinaryData still reports false afterwards.
            _Value.Value1 = "WA==";
        }

        public bool HasBinaryData
        {
            get
            {
                // True only when a set side has more than 10 elements, counting characters for the
                // string and bytes for the array; a 4-character string alone gives false.
                return (_Value.Value1Set && _Value.Value1.Length > 10)
                       || (_Value.Value2Set && _Value.Value2.Length > 10); 
            }
        }
        #endregion
        public static VoiceNote GetTemplate()
        {
            return new VoiceNote(TemplateParts.None);
        }

        public static VoiceNote GetTemplate(TemplateParts templateParts)
        {
            return new VoiceNote(templateParts);
        }

        #endregion

        #region [   Fields   ]

        private int _VoiceNoteId;
        private Incident _Incident;
        /// <summary>
        /// Each instance gets its own holder from CreateLazyConversion.
        /// </summary>
        ILazyConversion<string, byte[]> _Value = CreateLazyConversion();

        private string _Display;
        internal const string VOICE_NOTE_ID = "VoiceNoteId";
        private const string INCIDENT = "Incident";
        private const string VALUE = "Value";

        /// <summary>
        /// Format string with a single placeholder for the note's number or label.
        /// </summary>
        public const string VOICE_DISPLAY_FORMAT = "Voice Note #{0}";

        #endregion


        /// <summary>
        /// Not written by WriteXml, so it does not survive an XML round trip.
        /// </summary>
        public string Display
        {
            get { return _Display; }
            set
            {
                if (_Display != value)
                {
                    _Display = value;
                    OnPropertyChanged("Display");
                }
            }
        }


        //The maximum number of Voice Notes we allow
        public static int MaxVoiceNotes
        {
            get
            {
                // Read from Configuration.Current on every call, so a configuration change shows
                // up on the next read.
                var currentSettings = Configuration.Configuration.Current;
                return currentSettings.Laptop.Ticket.DataEntry.VoiceNotes.VoiceNotesPerIncident;
            }
        }

        //Sound quality of the recordings
        public static int Quality
        {
            get
            {
                var currentSettings = Configuration.Configuration.Current;
                return currentSettings.Laptop.Ticket.DataEntry.VoiceNotes.SoundQuality;
            }
        }

        private static ILazyConversion<string, byte[]> CreateLazyConversion()
        {
            return new LazyBinaryValue();
        }
    }
}
