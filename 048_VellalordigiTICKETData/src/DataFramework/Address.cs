/*
 * Represents a postal address record whose properties are persisted as columns and raise change
 * notifications, with the state stored as a parameter id and resolved through the shared parameter
 * cache. Edits normally go through the property setters, but XML loading in SetValueFromXml writes
 * the backing fields directly, so loaded values raise no notifications. WriteXml and
 * SetValueFromXml use the same element names, so written data can be read back, while
 * WritePrintXml writes the resolved state object in place of its id. The nested Where class
 * exposes column handles for building queries against the address table.
 */
using System;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Utilities;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class Address : DataFrameworkObject, IEquatable<Address>
    {
        /// <summary>
        /// These names serve as the change-notification names, the XML element names and the Where
        /// column names; ADDRESS_ID is internal so other code in the assembly can refer to the key
        /// column.
        /// </summary>
        internal const string ADDRESS_ID = "AddressId";
        const string LINE1 = "Line1";
        const string LINE2 = "Line2";
        const string CITY = "City";
        const string STATE_PARAMETER_ID = "StateParameterId";
        const string STATE = "State";
        const string ZIP_CODE = "ZipCode";

        /// <summary>
        /// An _AddressId of 0 means no key has been assigned yet, as PKeyValue shows.
        /// </summary>
        int _AddressId;
        string _Line1;
        string _Line2;
        string _City;
        int? _StateParameterId;
        string _ZipCode;

        [PrimaryKeyColumn]
        public int AddressId
        {
            get
            {
                return _AddressId;
            }
            set
            {
                // A notification is raised only when the value actually changes, so assigning the
                // current id again does nothing; every column setter below follows the same
                // pattern.
                if (_AddressId != value)
                {
                    _AddressId = value;

                    this.OnPropertyChanged<Address>(ADDRESS_ID);
                }
            }
        }

        [Column]
        [System.ComponentModel.DataAnnotations.StringLengthAttribute(100)]
        public string Line1
        {
            get
            {
                return _Line1;
            }
            set
            {
                // String != is ordinal and null-aware, so changing null to an empty string counts
                // as a change and raises a notification.
                if (_Line1 != value)
                {
                    _Line1 = value;

                    this.OnPropertyChanged<Address>(LINE1);
                }
            }
        }

        [Column]
        [System.ComponentModel.DataAnnotations.StringLengthAttribute(50)]
        public string Line2
        {
            get
            {
                return _Line2;
            }
            set
            {
                if (_Line2 != value)
                {
                    _Line2 = value;

                    this.OnPropertyChanged<Address>(LINE2);
                }
            }
        }

        [Column]
        [System.ComponentModel.DataAnnotations.StringLengthAttribute(50)]
        public string City
        {
            get
            {
                return _City;
            }
            set
            {
                if (_City != value)
                {
                    _City = value;

                    this.OnPropertyChanged<Address>(CITY);
                }
            }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "StateParameterId", ObjectName = "State")]
        public int? StateParameterId
        {
            get
            {
                return _StateParameterId;
            }
            set
            {
                if (_StateParameterId != value)
                {
                    _StateParameterId = value;
                    // State is computed from this id, so listeners bound to State must also be
                    // told when the id changes.
                    this.OnPropertyChanged<Address>(STATE_PARAMETER_ID);
                    this.OnPropertyChanged<Address>(STATE);
                }
            }
        }

        [ParameterCategory("States")]
        public IParameter State
        {
            get
            {
                // Each read looks the parameter up in the cache rather than holding the object; a
                // null id returns null without touching the cache.
                return _StateParameterId.HasValue ? ParameterCache.Default.Lookup(_StateParameterId.Value) : null;
            }
            set
            {
                // Only the ParameterId is stored, and it is routed through StateParameterId so
                // both notifications fire; assigning null clears the id.
                StateParameterId = (value == null) ? (int?)null : value.ParameterId;
            }
        }

        [Column]
        [System.ComponentModel.DataAnnotations.StringLengthAttribute(9)]
        public string ZipCode
        {
            get
            {
                return _ZipCode;
            }
            set
            {
                if (_ZipCode != value)
                {
                    _ZipCode = value;

                    this.OnPropertyChanged<Address>(ZIP_CODE);
                }
            }
        }

		/// <summary>
		/// The parameterless constructor chains with TemplateParts.None, matching GetTemplate().
		/// </summary>
		public Address()
			: this(TemplateParts.None)
		{
		}

		public Address(TemplateParts templateParts)
		{
		}

        protected override object PKeyValue
        {
            get
            {
                // An id of 0 is reported as a null key: a new Address yields null, while one with
                // id 42 yields a boxed 42.
                return (_AddressId == 0) ? null : (object)_AddressId;
            }
            set
            {
                // The inverse mapping turns null into 0; a non-null value must be a boxed int,
                // because unboxing anything else to int? (a long, for example) throws
                // InvalidCastException.
                this.AddressId = (int?)value ?? 0;
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // Raw field values are written, including the nullable state id, and then the base
            // class appends its own elements.
            writer.AddItem(ADDRESS_ID, _AddressId);
            writer.AddItem(LINE1, _Line1);
            writer.AddItem(LINE2, _Line2);
            writer.AddItem(CITY, _City);
            writer.AddItem(STATE_PARAMETER_ID, _StateParameterId);
            writer.AddItem(ZIP_CODE, _ZipCode);

            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Each element is dispatched by name, and unknown names go to the base class so
            // inherited elements load too; assignments here bypass the setters and raise no
            // notifications.
            switch (reader.Name)
            {
                case ADDRESS_ID:
                    _AddressId = reader.ReadElementContentAsInt();
                    break;
                case LINE1:
                    _Line1 = reader.ReadElementContentAsString();
                    break;
                case LINE2:
                    _Line2 = reader.ReadElementContentAsString();
                    break;
                case CITY:
                    _City = reader.ReadElementContentAsString();
                    break;
                case STATE_PARAMETER_ID:
                    // When this element is present, it must hold an integer.
                    _StateParameterId = reader.ReadElementContentAsInt();
                    break;
                case ZIP_CODE:
                    _ZipCode = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

		protected override void WritePrintXml(XmlWriter writer)
		{
			writer.AddItem(ADDRESS_ID, _AddressId);
			writer.AddItem(LINE1, _Line1);
			writer.AddItem(LINE2, _Line2);
			writer.AddItem(CITY, _City);
			// AddPrintItem receives the State object looked up from the cache, not the raw id.
			writer.AddPrintItem(STATE, State);
			writer.AddItem(ZIP_CODE, _ZipCode);

            base.WritePrintXml(writer);
        }

        public static Address GetTemplate()
        {
            return new Address(TemplateParts.None);
        }

        public static Address GetTemplate(TemplateParts templateParts)
        {
            return new Address(templateParts);
        }

        /// <summary>
        /// Copies the street lines, city, state and zip code onto the target address.
        /// </summary>
        public void CopyTo(Address target)
        {
            // Values are copied through the target's public setters, so the target raises a
            // notification for each value that differs; AddressId is not copied, so the target
            // keeps its own key.
            if (target == null) throw new ArgumentNullException("target");
            target.Line1 = Line1;
            target.Line2 = Line2;
            target.City = City;
            target.StateParameterId = StateParameterId;
            target.ZipCode = ZipCode;
        }

        public bool Equals(Address other)
        {
            // Every persisted field is compared, including the key, so two addresses with
            // identical text but ids 1 and 2 are not equal; strings are compared ordinally.
            return (other != null) &&
                _AddressId == other._AddressId &&
                _Line1 == other._Line1 &&
                _Line2 == other._Line2 &&
                _City == other._City &&
                _StateParameterId == other._StateParameterId &&
                _ZipCode == other._ZipCode;
        }

        /// <summary>
        /// Each access calls Table&lt;Address&gt;.Field again; ModifiedBy, ModifiedDate and Active
        /// are named by literals because this class declares no constants or properties for them.
        /// </summary>
        public class Where
        {
            public static Supporting.Xsql.Field AddressId
            {
                get { return Supporting.Xsql.Table<Address>.Field(ADDRESS_ID); }
            }

            public static Supporting.Xsql.Field Line1
            {
                get { return Supporting.Xsql.Table<Address>.Field(LINE1); }
            }

            public static Supporting.Xsql.Field Line2
            {
                get { return Supporting.Xsql.Table<Address>.Field(LINE2); }
            }

            public static Supporting.Xsql.Field City
            {
                get { return Supporting.Xsql.Table<Address>.Field(CITY); }
            }

            public static Supporting.Xsql.Field StateParameterId
            {
                get { return Supporting.Xsql.Table<Address>.Field(STATE_PARAMETER_ID); }
            }

            public static Supporting.Xsql.Field ZipCode
            {
                get { return Supporting.Xsql.Table<Address>.Field(ZIP_CODE); }
            }

            public static Supporting.Xsql.Field ModifiedBy
            {
                get { return Supporting.Xsql.Table<Address>.Field("ModifiedBy"); }
            }

            public static Supporting.Xsql.Field ModifiedDate
            {
                get { return Supporting.Xsql.Table<Address>.Field("ModifiedDate"); }
            }

            public static Supporting.Xsql.Field Active
            {
                get { return Supporting.Xsql.Table<Address>.Field("Active"); }
            }
        }
    }
}
