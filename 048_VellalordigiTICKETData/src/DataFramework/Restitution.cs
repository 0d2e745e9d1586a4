/*
 * Maps one restitution row that belongs to an incident. It holds five column-backed properties,
 * reads and writes them as XML, and offers a nested Where class of field handles for queries. The
 * name constants are used as property-change names, XML element names and table field names, so
 * renaming one changes all three at once. Setters raise change notifications, but reading from XML
 * assigns the backing fields directly and so raises none. Attaching the row to a parent copies the
 * incident key through its setter.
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
    /// Restitution ordered on an incident: who is owed how much, and for what.
    /// </summary>
    public class Restitution : DataFrameworkObject, IChildOf<Incident>
    {
        /// <summary>
        /// Only this key name is internal; the other names are private to this class.
        /// </summary>
        internal const string RESTITUTION_ID = "RestitutionId";
        private const string INCIDENT_ID = "IncidentId";
        private const string AMOUNT = "Amount";
        private const string PAYEE = "Payee";
        private const string DESCRIPTION = "Description";

        private int _RestitutionId;
        private int _IncidentId;
        private decimal? _Amount;
        private string _Payee;
        private string _Description;

        [PrimaryKeyColumn]
        public int RestitutionId
        {
            get { return _RestitutionId; }
            // Each setter compares before assigning, so OnPropertyChanged fires only on a real
            // change. Setting 5 when the value is already 5 raises nothing.
            set { if (_RestitutionId != value) { _RestitutionId = value; OnPropertyChanged<Restitution>(RESTITUTION_ID); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = "IncidentId", ForeignKeyName = "IncidentId", ObjectName = "Incident", IsCircularReference = true)]
        public int IncidentId
        {
            get { return _IncidentId; }
            set { if (_IncidentId != value) { _IncidentId = value; OnPropertyChanged<Restitution>(INCIDENT_ID); } }
        }

        [Column]
        public decimal? Amount
        {
            get { return _Amount; }
            // Lifted comparison of nullable decimals: null to 0m counts as a change, while null to
            // null does not.
            set { if (_Amount != value) { _Amount = value; OnPropertyChanged<Restitution>(AMOUNT); } }
        }

        [Column]
        public string Payee
        {
            get { return _Payee; }
            // String inequality compares content, so assigning an equal but separate string raises
            // no notification.
            set { if (_Payee != value) { _Payee = value; OnPropertyChanged<Restitution>(PAYEE); } }
        }

        [Column]
        public string Description
        {
            get { return _Description; }
            set { if (_Description != value) { _Description = value; OnPropertyChanged<Restitution>(DESCRIPTION); } }
        }

        /// <summary>
        /// Delegates with TemplateParts.None. The overload below ignores its argument, so every
        /// constructor yields the same empty object.
        /// </summary>
        public Restitution()
            : this(TemplateParts.None)
        {
        }

        public Restitution(TemplateParts templateParts)
        {
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _RestitutionId == 0 ? null : (object)_RestitutionId; }
            // A null key becomes 0, the unsaved marker, and a boxed int unboxes directly: 17 sets
            // RestitutionId to 17 through the notifying setter. A boxed value of any other type
            // throws InvalidCastException at the cast.
            set { RestitutionId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // Element names match the cases in SetValueFromXml, so a written object reads back
            // into the same fields. The base items follow this class's items.
            writer.AddItem(RESTITUTION_ID, _RestitutionId);
            writer.AddItem(INCIDENT_ID, _IncidentId);
            writer.AddItem(AMOUNT, _Amount);
            writer.AddItem(PAYEE, _Payee);
            writer.AddItem(DESCRIPTION, _Description);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Any element this class does not name is passed to the base, which handles its own
            // items.
            switch (reader.Name)
            {
                case RESTITUTION_ID:
                    _RestitutionId = reader.ReadElementContentAsInt();
                    break;
                case INCIDENT_ID:
                    _IncidentId = reader.ReadElementContentAsInt();
                    break;
                case AMOUNT:
                    // A non-empty Amount element always yields a value here; the field is left
                    // null only when the element is absent.
                    _Amount = reader.ReadElementContentAsDecimal();
                    break;
                case PAYEE:
                    _Payee = reader.ReadElementContentAsString();
                    break;
                case DESCRIPTION:
                    _Description = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WritePrintXml(XmlWriter writer)
        {
            // Writes the same five items as WriteXml before the base's print items.
            writer.AddItem(RESTITUTION_ID, _RestitutionId);
            writer.AddItem(INCIDENT_ID, _IncidentId);
            writer.AddItem(AMOUNT, _Amount);
            writer.AddItem(PAYEE, _Payee);
            writer.AddItem(DESCRIPTION, _Description);
            base.WritePrintXml(writer);
        }

        /// <summary>
        /// Same result as the parameterless constructor.
        /// </summary>
        public static Restitution GetTemplate()
        {
            return new Restitution(TemplateParts.None);
        }

        public static Restitution GetTemplate(TemplateParts templateParts)
        {
            return new Restitution(templateParts);
        }


        void IChildOf<Incident>.SetParent(Incident parent)
        {
            // The parent incident is held only to reach it from the child; the key is copied.
            _Incident = parent;
            // A null parent clears the reference but keeps the current IncidentId. For example, a
            // parent with IncidentId 42 sets the key from 0 to 42 and raises a notification.
            if (parent != null) IncidentId = parent.IncidentId;
        }

        private Incident _Incident;

        /// <summary>
        /// The incident this row belongs to, once it has been added to one.
        /// </summary>
        public Incident Incident
        {
            get { return _Incident; }
        }

        public class Where
        {
            /// <summary>
            /// Each getter looks up the field from Table&lt;Restitution&gt; on every access rather
            /// than caching it.
            /// </summary>
            public static Field RestitutionId { get { return Table<Restitution>.Field(RESTITUTION_ID); } }
            public static Field IncidentId { get { return Table<Restitution>.Field(INCIDENT_ID); } }
            public static Field Amount { get { return Table<Restitution>.Field(AMOUNT); } }
            public static Field Payee { get { return Table<Restitution>.Field(PAYEE); } }
            public static Field Description { get { return Table<Restitution>.Field(DESCRIPTION); } }
            /// <summary>
            /// These three field names have no property in this class.
            /// </summary>
            public static Field ModifiedBy { get { return Table<Restitution>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<Restitution>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<Restitution>.Field("Active"); } }
        }
    }
}
