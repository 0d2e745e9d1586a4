/*
 * Describes a witness to an incident as a kind of Person, adding its own key, a witness type
 * stored as a parameter id, and the owning Incident. The witness type object is not stored but
 * looked up from ParameterCache on each read, and setting it writes the id back. XML writing and
 * reading handle the two id fields and pass everything else to Person, while the print form shows
 * the resolved type. Through IDataFrameworkProperty the type id acts as the key, and assigning a
 * value copies another witness's state into this one.
 */
using System;

using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class Witness : Person, IChildOf<Incident>, IDataFrameworkProperty<Witness>
    {
        #region Internal Constants

        internal const String WITNESS_ID = "WitnessId";

        #endregion

        #region Private Constants

        private const String WITNESS_TYPE_PARAMETER_ID = "WitnessTypeParameterId";
        private const String WITNESS_TYPE = "WitnessType";
        private const String INCIDENT = "Incident";

        #endregion

        #region Private Fields

        private Int32 _WitnessId;
        private Int32 _WitnessTypeParameterId;
        private Incident _Incident;

        #endregion

        #region Properties

        [PrimaryKeyColumn]
        public Int32 WitnessId
        {
            get { return _WitnessId; }

            set
            {
                if (!_WitnessId.Equals(value))
                {
                    _WitnessId = value;
                    OnPropertyChanged<Witness>(WITNESS_ID);
                }
            }
        }

        /// <summary>
        /// The attribute ties this id to Parameter.ParameterId and names WitnessType as the object
        /// it resolves to.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = WITNESS_TYPE_PARAMETER_ID, ObjectName = WITNESS_TYPE)]
        public Int32 WitnessTypeParameterId
        {
            get { return _WitnessTypeParameterId; }

            set
            {
                if (!_WitnessTypeParameterId.Equals(value))
                {
                    _WitnessTypeParameterId = value;
                    OnPropertyChanged<Witness>(WITNESS_TYPE_PARAMETER_ID);
                    // WitnessType is computed from this id, so listeners are told that both
                    // changed.
                    OnPropertyChanged<Witness>(WITNESS_TYPE);
                }
            }
        }

        [ParameterCategory("WitnessTypes")]
        public IParameter WitnessType
        {
            get { return ParameterCache.Default.Lookup(_WitnessTypeParameterId); }

            set
            {
                // Null is refused, so the link cannot be removed through this property; only the
                // id setter can do that.
                if (value == null) { throw new ArgumentNullException("value"); }

                WitnessTypeParameterId = value.ParameterId;
            }
        }

        /// <summary>
        /// Not written to XML here; it is set when the witness is attached to its Incident through
        /// IChildOf&lt;Incident&gt;.
        /// </summary>
        public Incident Incident
        {
            get { return _Incident; }
            set
            {
                if (!Object.Equals(_Incident, value))
                {
                    _Incident = value;
                    OnPropertyChanged<Witness>(INCIDENT);
                }
            }
        }

        #endregion

        #region Constructors

        public Witness() : this(TemplateParts.None)
        {
        }
        public Witness(TemplateParts templateParts) : base(templateParts)
        {
        }

        #endregion

        #region Object Override Methods

        protected override Object PKeyValue
        {
            // A zero key reads back as null and a null write stores zero, so an unsaved witness
            // has no primary key value.
            get { return _WitnessId != 0 ? (Object)_WitnessId : null; }
            set { WitnessId = value != null ? (int)value : 0; }
        }

        protected override void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.AddItem(WITNESS_ID, _WitnessId);
            writer.AddItem(WITNESS_TYPE_PARAMETER_ID, _WitnessTypeParameterId);

            base.WriteXml(writer);
        }
        protected override void SetValueFromXml(System.Xml.XmlReader reader)
        {
            switch (reader.Name)
            {
                case WITNESS_ID: _WitnessId = reader.ReadElementContentAsInt(); break;
                case WITNESS_TYPE_PARAMETER_ID: _WitnessTypeParameterId = reader.ReadElementContentAsInt(); break;

                // Any other element name is handed to Person.
                default: base.SetValueFromXml(reader); break;
            }
        }

        protected override void WritePrintXml(System.Xml.XmlWriter writer)
        {
            writer.AddItem(WITNESS_ID, _WitnessId);
            // The print form carries the resolved WitnessType rather than the raw id written by
            // WriteXml.
            writer.AddPrintItem(WITNESS_TYPE, WitnessType);

            base.WritePrintXml(writer);
        }

        #endregion

        #region IChildOf<Incident> Members

        void IChildOf<Incident>.SetParent(Incident value)
        {
            Incident = value;
        }

        #endregion

        #region Template

        public static Witness GetTemplate()
        {
            return new Witness(TemplateParts.None);
        }
        public static Witness GetTemplate(TemplateParts templateParts)
        {
            return new Witness(templateParts);
        }

        #endregion

        #region IDataFrameworkProperty<Witness> Members

        Int32 IDataFrameworkProperty<Witness>.Key
        {
            // The key of this property view is the witness type id, not WitnessId.
            get { return WitnessTypeParameterId; }
            set { WitnessTypeParameterId = value; }
        }
        Witness IDataFrameworkProperty<Witness>.Value
        {
            get { return this; }
            set
            {
                // Assigning this same instance, or null, leaves the witness untouched; any other
                // witness is copied in by serializing it and deserializing the result onto this
                // object, which keeps this object's identity.
                if (!ReferenceEquals(value, this))
                {
                    if (value != null)
                    {
                        Serialization.Deserialize(this, Serialization.Serialize(value));
                    }
                }
            }
        }

        #endregion

        #region Query

        /// <summary>
        /// Inherits Person's query fields and adds the witness columns; PersonId is resolved as a
        /// field of the Witness table.
        /// </summary>
        public class Where : Person.Where
        {
            public static Field WitnessId
            {
                get { return Table<Witness>.Field(WITNESS_ID); }
            }
            public static Field WitnessTypeParameterId
            {
                get { return Table<Witness>.Field(WITNESS_TYPE_PARAMETER_ID); }
            }
            public static Field PersonId
            {
                get { return Table<Witness>.Field("PersonId"); }
            }
        }

        #endregion
    }
}
