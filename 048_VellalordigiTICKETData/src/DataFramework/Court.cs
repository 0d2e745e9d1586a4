using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// Court record. Each property setter raises a change notice only on a real change. The object
    /// reads and writes itself as XML, writes a separate print form, and exposes its columns
    /// through Where for building queries.
    /// </summary>
    [Serializable]
    public class Court : DataFrameworkObject, ICourt
    {
        /// <summary>
        /// Each of these names serves as the change-notice name, the XML element name and the
        /// column name for the Where fields, so renaming one changes all three at once. This one is
        /// internal and is also used as the foreign key name for the date rules.
        /// </summary>
        internal const string COURT_ID = "CourtId";
        private const string COURT_DATE_RULES = "CourtDateRules";
        private const string COURT_TYPE_PARAMETER_ID = "CourtTypeParameterId";
        private const string COURT_TYPE = "CourtType";
        private const string TICKET_TYPE_PARAMETER_ID = "TicketTypeParameterId";
        private const string TICKET_TYPE = "TicketType";
        /// <summary>
        /// These two key names have no backing field on the court. They appear only in the address
        /// relation attributes and in the Where fields.
        /// </summary>
        private const string ADDRESS_ID = "AddressId";
        private const string ADDRESS = "Address";
        private const string MAILING_ADDRESS_ADDRESS_ID = "MailingAddressAddressId";
        private const string MAILING_ADDRESS = "MailingAddress";
        private const string URL = "Url";
        private const string NAME = "Name";
        private const string AREA = "Area";
        private const string IS5_DAY_WEEK = "Is5DayWeek";
        private const string LEAD_DAYS = "LeadDays";
        private const string IS_LEAD5_DAY_WEEK = "IsLead5DayWeek";
        private const string DOCKET = "Docket";
        private const string PRIMARY_PHONE_NUMBER = "PrimaryPhoneNumber";
        private const string SECONDARY_PHONE_NUMBER = "SecondaryPhoneNumber";
        private const string EMAIL_ADDRESS = "EmailAddress";
        private const string IS_CUSTOMER_VISIBLE = "IsCustomerVisible";
        private const string IS_CUSTOMER_EDITABLE = "IsCustomerEditable";
        private const string EXTERNAL_ID = "ExternalId";
        private const string COUNTY_PARAMETER_ID = "CountyParameterId";
        private const string COUNTY = "County";
        private const string ADMIN_FEE = "AdminFee";
        
        /// <summary>
        /// The two type ids start at 0 on a new court, while the nullable county id starts as null.
        /// </summary>
        private int _CourtId;
        private int _CourtTypeParameterId;
        private int _TicketTypeParameterId;
        /// <summary>
        /// Each address is held as an object. The keys that link them, AddressId and
        /// MailingAddressAddressId, sit on the court row, as the relation attributes on the
        /// properties declare.
        /// </summary>
        private Address _Address;
        private Address _MailingAddress;
        private string _Url;
        private string _Name;
        private string _Area;
        private bool? _Is5DayWeek;
        private int? _LeadDays;
        private bool? _IsLead5DayWeek;
        private int? _Docket;
        private string _PrimaryPhoneNumber;
        private string _SecondaryPhoneNumber;
        private string _EmailAddress;
        private bool? _IsCustomerVisible;
        private bool? _IsCustomerEditable;
        private string _ExternalId;
        private int? _CountyParameterId;
        private decimal? _AdminFee;
        private ExternalIdCollection _ExternalIds;

        /// <summary>
        /// Gets or sets the Court Id.
        /// </summary>
        /// <value>
        /// The Court Id.
        /// </value>
        [PrimaryKeyColumn]
        public int CourtId
        {
            get
            {
                return _CourtId;
            }
            set
            {
                // The comparison stops repeated assignments of the same value from raising a
                // notice. Every setter in this class follows the same pattern.
                if (_CourtId != value)
                {
                    _CourtId = value;

                    this.OnPropertyChanged(COURT_ID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Court Date Rules.
        /// </summary>
        /// <value>
        /// The Court Date Rules.
        /// </value>
        [RelatedColumn(
            PrimaryKeyDeclaringType = typeof(Court),
            PrimaryKeyName = COURT_ID,
            ForeignKeyDeclaringType = typeof(CourtDateRule),
            ForeignKeyName = COURT_ID,
            RelatedColumnType = RelatedColumnType.OneToMany)]
        public IList<ICourtDateRule> CourtDateRules
        {
            // This is a one-to-many relation in which each CourtDateRule carries this court's
            // CourtId as its foreign key. The list is set only in the constructor.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the Court Type Parameter Id.
        /// </summary>
        /// <value>
        /// The Court Type Parameter Id.
        /// </value>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = COURT_TYPE_PARAMETER_ID, ObjectName = COURT_TYPE)]
        public int CourtTypeParameterId
        {
            get
            {
                return _CourtTypeParameterId;
            }
            set
            {
                if (_CourtTypeParameterId != value)
                {
                    _CourtTypeParameterId = value;

                    this.OnPropertyChanged(COURT_TYPE_PARAMETER_ID);
                    // CourtType has no field of its own and is derived from this id, so listeners
                    // are told that it changed too.
                    this.OnPropertyChanged(COURT_TYPE);
                }
            }
        }
        /// <summary>
        /// Gets or sets the Court Type.
        /// </summary>
        /// <value>
        /// The Court Type.
        /// </value>
        [ParameterCategory("CourtTypes")]
        public IParameter CourtType
        {
            get
            {
                // The parameter is looked up in the shared cache on every read. Nothing is held on
                // the court, so the result always follows the current id.
                return ParameterCache.Default.Lookup(_CourtTypeParameterId);
            }
            set
            {
                // The id behind this property is a non-nullable int, so "no court type" cannot be
                // stored and null is refused instead of being mapped to 0. County, whose id is
                // nullable, accepts null.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // The value is assigned through the id property, so the id and CourtType notices
                // fire only when the id actually changes.
                this.CourtTypeParameterId = value.ParameterId;
            }
        }

        /// <summary>
        /// Gets or sets the Ticket Type Parameter Id.
        /// </summary>
        /// <value>
        /// The Ticket Type Parameter Id.
        /// </value>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = TICKET_TYPE_PARAMETER_ID, ObjectName = TICKET_TYPE)]
        public int TicketTypeParameterId
        {
            get
            {
                return _TicketTypeParameterId;
            }
            set
            {
                if (_TicketTypeParameterId != value)
                {
                    _TicketTypeParameterId = value;

                    this.OnPropertyChanged(TICKET_TYPE_PARAMETER_ID);
                    // TicketType is derived from this id, so its notice goes out together with the
                    // id's.
                    this.OnPropertyChanged(TICKET_TYPE);
                }
            }
        }
        /// <summary>
        /// Gets or sets the Ticket Type.
        /// </summary>
        /// <value>
        /// The Ticket Type.
        /// </value>
        [ParameterCategory("TicketTypes")]
        public IParameter TicketType
        {
            get
            {
                return ParameterCache.Default.Lookup(_TicketTypeParameterId);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // This goes through the id property, so both ticket type notices fire only on a
                // real change.
                this.TicketTypeParameterId = value.ParameterId;
            }
        }

        /// <summary>
        /// Gets or sets the Address.
        /// </summary>
        /// <value>
        /// The Address.
        /// </value>
        [RelatedColumn(
            PrimaryKeyDeclaringType = typeof(Address),
            PrimaryKeyName = ADDRESS_ID,
            ForeignKeyDeclaringType = typeof(Court),
            ForeignKeyName = ADDRESS_ID)]
        public Address Address
        {
            get
            {
                return _Address;
            }
            set
            {
                // object.Equals copes with null on either side, and the Address type decides what
                // counts as equal. A notice is raised only when the two differ.
                if (!object.Equals(_Address, value))
                {
                    _Address = value;

                    this.OnPropertyChanged(ADDRESS);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Mailing Address.
        /// </summary>
        /// <value>
        /// The Mailing Address.
        /// </value>
        [RelatedColumn(
            PrimaryKeyDeclaringType = typeof(Address),
            PrimaryKeyName = ADDRESS_ID,
            ForeignKeyDeclaringType = typeof(Court),
            ForeignKeyName = MAILING_ADDRESS_ADDRESS_ID)]
        public Address MailingAddress
        {
            get
            {
                return _MailingAddress;
            }
            set
            {
                if (!object.Equals(_MailingAddress, value))
                {
                    _MailingAddress = value;

                    this.OnPropertyChanged(MAILING_ADDRESS);
                }
            }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        [StringLength(255)]
        [Column]
        public string Url
        {
            get
            {
                return _Url;
            }
            set
            {
                if (_Url != value)
                {
                    _Url = value;

                    this.OnPropertyChanged(URL);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        /// <value>
        /// The Name.
        /// </value>
        [Column]
        [StringLength(100)]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;

                    this.OnPropertyChanged(NAME);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Area.
        /// </summary>
        /// <value>
        /// The Area.
        /// </value>
        [Column]
        [StringLength(50)]
        public string Area
        {
            get
            {
                return _Area;
            }
            set
            {
                if (_Area != value)
                {
                    _Area = value;

                    this.OnPropertyChanged(AREA);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Is 5 Day Week.
        /// </summary>
        /// <value>
        /// The Is 5 Day Week.
        /// </value>
        [Column]
        public bool? Is5DayWeek
        {
            get
            {
                return _Is5DayWeek;
            }
            set
            {
                if (_Is5DayWeek != value)
                {
                    _Is5DayWeek = value;

                    this.OnPropertyChanged(IS5_DAY_WEEK);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Lead Days.
        /// </summary>
        /// <value>
        /// The Lead Days.
        /// </value>
        [Column]
        public int? LeadDays
        {
            get
            {
                return _LeadDays;
            }
            set
            {
                if (_LeadDays != value)
                {
                    _LeadDays = value;

                    this.OnPropertyChanged(LEAD_DAYS);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Is Lead5 Day Week.
        /// </summary>
        /// <value>
        /// The Is Lead5 Day Week.
        /// </value>
        [Column]
        public bool? IsLead5DayWeek
        {
            get
            {
                return _IsLead5DayWeek;
            }
            set
            {
                if (_IsLead5DayWeek != value)
                {
                    _IsLead5DayWeek = value;

                    this.OnPropertyChanged(IS_LEAD5_DAY_WEEK);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Docket.
        /// </summary>
        /// <value>
        /// The Docket.
        /// </value>
        [Column]
        public int? Docket
        {
            get
            {
                return _Docket;
            }
            set
            {
                if (_Docket != value)
                {
                    _Docket = value;

                    this.OnPropertyChanged(DOCKET);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Primary Phone Number.
        /// </summary>
        /// <value>
        /// The Primary Phone Number.
        /// </value>
        [StringLength(50)]
        [Column]
        public string PrimaryPhoneNumber
        {
            get
            {
                return _PrimaryPhoneNumber;
            }
            set
            {
                if (_PrimaryPhoneNumber != value)
                {
                    _PrimaryPhoneNumber = value;

                    this.OnPropertyChanged(PRIMARY_PHONE_NUMBER);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Secondary Phone Number.
        /// </summary>
        /// <value>
        /// The Secondary Phone Number.
        /// </value>
        [Column]
        [StringLength(50)]
        public string SecondaryPhoneNumber
        {
            get
            {
                return _SecondaryPhoneNumber;
            }
            set
            {
                if (_SecondaryPhoneNumber != value)
                {
                    _SecondaryPhoneNumber = value;

                    this.OnPropertyChanged(SECONDARY_PHONE_NUMBER);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Email Address.
        /// </summary>
        /// <value>
        /// The Email Address.
        /// </value>
        [Column]
        [StringLength(255)]
        public string EmailAddress
        {
            get
            {
                return _EmailAddress;
            }
            set
            {
                if (_EmailAddress != value)
                {
                    _EmailAddress = value;

                    this.OnPropertyChanged(EMAIL_ADDRESS);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Is Customer Visible.
        /// </summary>
        /// <value>
        /// The Is Customer Visible.
        /// </value>
        [Column]
        public bool? IsCustomerVisible
        {
            get
            {
                return _IsCustomerVisible;
            }
            set
            {
                if (_IsCustomerVisible != value)
                {
                    _IsCustomerVisible = value;

                    this.OnPropertyChanged(IS_CUSTOMER_VISIBLE);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Is Customer Editable.
        /// </summary>
        /// <value>
        /// The Is Customer Editable.
        /// </value>
        [Column]
        public bool? IsCustomerEditable
        {
            get
            {
                return _IsCustomerEditable;
            }
            set
            {
                if (_IsCustomerEditable != value)
                {
                    _IsCustomerEditable = value;

                    this.OnPropertyChanged(IS_CUSTOMER_EDITABLE);
                }
            }
        }

        /// <summary>
        /// Gets or sets the External Id.
        /// </summary>
        /// <value>
        /// The External Id.
        /// </value>
        [Column]
        [StringLength(50)]
        public string ExternalId
        {
            get
            {
                return _ExternalId;
            }
            set
            {
                if (_ExternalId != value)
                {
                    _ExternalId = value;

                    this.OnPropertyChanged(EXTERNAL_ID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the County Id Parameter Id.
        /// </summary>
        /// <value>
        /// The County Id Parameter Id.
        /// </value>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = COUNTY_PARAMETER_ID, ObjectName = COUNTY)]
        public int? CountyParameterId
        {
            get
            {
                return _CountyParameterId;
            }
            set
            {
                if (_CountyParameterId != value)
                {
                    _CountyParameterId = value;

                    this.OnPropertyChanged(COUNTY_PARAMETER_ID);
                    // County is derived from this id, so both notices are raised.
                    this.OnPropertyChanged(COUNTY);
                }
            }
        }
        /// <summary>
        /// Gets or sets the County.
        /// </summary>
        /// <value>
        /// The County.
        /// </value>
        [ParameterCategory("Counties")]
        public IParameter County
        {
            get
            {
                // When no county id is set, the cache is not consulted and null is returned.
                return _CountyParameterId.HasValue ? ParameterCache.Default.Lookup(_CountyParameterId.Value) : null;
            }
            set
            {
                // Null clears the county id. Otherwise the parameter's id is stored through the
                // property, so notices fire only on a change.
                this.CountyParameterId = value == null ? default(int?) : value.ParameterId;
            }
        }

        /// <summary>
        /// Gets or sets the Admin Fee.
        /// </summary>
        /// <value>
        /// The Admin Fee.
        /// </value>
        [Column]
        public decimal? AdminFee
        {
            get
            {
                return _AdminFee;
            }
            set
            {
                if (_AdminFee != value)
                {
                    _AdminFee = value;

                    this.OnPropertyChanged(ADMIN_FEE);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Court" /> class.
        /// </summary>
        public Court() : this(TemplateParts.None)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Court" /> class.
        /// </summary>
        /// <param name="templateParts">The template parts.</param>
        public Court(TemplateParts templateParts)
        {
            // The rules list is created here, and because its setter is private it is never
            // replaced afterwards. The ChildCollection is given this court as its owner. It must
            // exist before the template check below, which adds to it.
            CourtDateRules = new ChildCollection<ICourt, ICourtDateRule>(this);

            // This tests a flags value, so the template rule is added only when the
            // CourtCourtDateRules bit is set, whatever other bits come with it. The same
            // templateParts are passed to the new rule so it can build its own parts.
            if ((templateParts & TemplateParts.CourtCourtDateRules) == TemplateParts.CourtCourtDateRules)
            {
                this.CourtDateRules.Add(new CourtDateRule(templateParts));
            }

            // Both addresses are always created, even for TemplateParts.None, so they are not null
            // on a new court. XML reading replaces these instances when the matching elements are
            // present.
            _Address = new Address(templateParts);
            _MailingAddress = new Address(templateParts);
        }

        /// <summary>
        /// Gets or sets the P key value.
        /// </summary>
        /// <value>
        /// The P key value.
        /// </value>
        protected override object PKeyValue
        {
            get
            {
                // An id of 0 means the court has no key yet, and it is reported as null rather
                // than as 0.
                return (_CourtId != 0) ? (object)_CourtId : null;
            }
            set
            {
                // This is the reverse mapping: null becomes 0. A non-null value must be a boxed
                // int, because unboxing any other boxed type, such as a long, throws
                // InvalidCastException. The assignment goes through CourtId so a change notice is
                // raised when the value differs.
                this.CourtId = (value == null) ? default(int) : (int)value;
            }
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteXml(XmlWriter writer)
        {
            // Parameter references are written as ids only; the resolved objects appear only in
            // WritePrintXml. Every element name written here has a matching case in
            // SetValueFromXml, so a new field must be added in both places.
            writer.AddItem(COURT_ID, _CourtId);
            writer.AddItem(COURT_DATE_RULES, CourtDateRules);
            writer.AddItem(COURT_TYPE_PARAMETER_ID, _CourtTypeParameterId);
            writer.AddItem(TICKET_TYPE_PARAMETER_ID, _TicketTypeParameterId);
            writer.AddItem(ADDRESS, _Address);
            writer.AddItem(MAILING_ADDRESS, _MailingAddress);
            writer.AddItem(URL, _Url);
            writer.AddItem(NAME, _Name);
            writer.AddItem(AREA, _Area);
            writer.AddItem(IS5_DAY_WEEK, _Is5DayWeek);
            writer.AddItem(LEAD_DAYS, _LeadDays);
            writer.AddItem(IS_LEAD5_DAY_WEEK, _IsLead5DayWeek);
            writer.AddItem(DOCKET, _Docket);
            writer.AddItem(PRIMARY_PHONE_NUMBER, _PrimaryPhoneNumber);
            writer.AddItem(SECONDARY_PHONE_NUMBER, _SecondaryPhoneNumber);
            writer.AddItem(EMAIL_ADDRESS, _EmailAddress);
            writer.AddItem(IS_CUSTOMER_VISIBLE, _IsCustomerVisible);
            writer.AddItem(IS_CUSTOMER_EDITABLE, _IsCustomerEditable);
            writer.AddItem(EXTERNAL_ID, _ExternalId);
            writer.AddItem(COUNTY_PARAMETER_ID, _CountyParameterId);
            writer.AddItem(ADMIN_FEE, _AdminFee);

            // The base class members are written after the court's own elements.
            base.WriteXml(writer);
        }

        /// <summary>
        /// Sets the value from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void SetValueFromXml(XmlReader reader)
        {
            // Every case writes the backing field directly, so loading from XML raises no change
            // notices, not even the paired ones for CourtType, TicketType or County. Elements are
            // matched by name, so their order in the input does not matter here. Any name not
            // listed goes to the base class.
            switch (reader.Name)
            {
                case COURT_ID:
                    _CourtId = reader.ReadElementContentAsInt();
                    break;

                case COURT_DATE_RULES:
                    // The collection is cleared before it is refilled, so a read replaces the
                    // rules instead of adding to them, including a template rule the constructor
                    // may have added. The list instance is kept, so it stays the ChildCollection
                    // owned by this court.
                    this.CourtDateRules.Clear();
                    this.CourtDateRules.AddRange(reader.ReadElementContentAsEnumerable<CourtDateRule>());
                    break;

                case COURT_TYPE_PARAMETER_ID:
                    _CourtTypeParameterId = reader.ReadElementContentAsInt();
                    break;

                case TICKET_TYPE_PARAMETER_ID:
                    _TicketTypeParameterId = reader.ReadElementContentAsInt();
                    break;

                case ADDRESS:
                    // The element is read as a whole Address and replaces the instance the
                    // constructor built.
                    _Address = reader.ReadContentAs<Address>();
                    break;

                case MAILING_ADDRESS:
                    _MailingAddress = reader.ReadContentAs<Address>();
                    break;

                case URL:
                    _Url = reader.ReadElementContentAsString();
                    break;

                case NAME:
                    _Name = reader.ReadElementContentAsString();
                    break;

                case AREA:
                    _Area = reader.ReadElementContentAsString();
                    break;

                case IS5_DAY_WEEK:
                    // An element that is absent from the input leaves its field unchanged, so a
                    // nullable field stays null unless its element is present.
                    _Is5DayWeek = reader.ReadElementContentAsBool();
                    break;

                case LEAD_DAYS:
                    _LeadDays = reader.ReadElementContentAsInt();
                    break;

                case IS_LEAD5_DAY_WEEK:
                    _IsLead5DayWeek = reader.ReadElementContentAsBool();
                    break;

                case DOCKET:
                    _Docket = reader.ReadElementContentAsInt();
                    break;

                case PRIMARY_PHONE_NUMBER:
                    _PrimaryPhoneNumber = reader.ReadElementContentAsString();
                    break;

                case SECONDARY_PHONE_NUMBER:
                    _SecondaryPhoneNumber = reader.ReadElementContentAsString();
                    break;

                case EMAIL_ADDRESS:
                    _EmailAddress = reader.ReadElementContentAsString();
                    break;

                case IS_CUSTOMER_VISIBLE:
                    _IsCustomerVisible = reader.ReadElementContentAsBool();
                    break;

                case IS_CUSTOMER_EDITABLE:
                    _IsCustomerEditable = reader.ReadElementContentAsBool();
                    break;

                case EXTERNAL_ID:
                    _ExternalId = reader.ReadElementContentAsString();
                    break;

                case COUNTY_PARAMETER_ID:
                    // Only the id is stored; County is looked up from it when read.
                    _CountyParameterId = reader.ReadElementContentAsInt();
                    break;

                case ADMIN_FEE:
                    _AdminFee = reader.ReadElementContentAsDecimal();
                    break;

                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Writes the print XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WritePrintXml(XmlWriter writer)
        {
            // Unlike WriteXml, the print form carries the resolved court type, ticket type and
            // county parameters instead of their ids, plus print forms of the rules and addresses.
            // The court id is still written as a raw value.
            writer.AddItem(COURT_ID, _CourtId);
            writer.AddPrintItem(COURT_DATE_RULES, this.CourtDateRules);
            writer.AddPrintItem(COURT_TYPE, this.CourtType);
            writer.AddPrintItem(TICKET_TYPE, this.TicketType);
            writer.AddPrintItem(ADDRESS, _Address);
            writer.AddPrintItem(MAILING_ADDRESS, _MailingAddress);
            writer.AddItem(URL, _Url);
            writer.AddItem(NAME, _Name);
            writer.AddItem(AREA, _Area);
            writer.AddItem(IS5_DAY_WEEK, _Is5DayWeek);
            writer.AddItem(LEAD_DAYS, _LeadDays);
            writer.AddItem(IS_LEAD5_DAY_WEEK, _IsLead5DayWeek);
            writer.AddItem(DOCKET, _Docket);
            writer.AddItem(PRIMARY_PHONE_NUMBER, _PrimaryPhoneNumber);
            writer.AddItem(SECONDARY_PHONE_NUMBER, _SecondaryPhoneNumber);
            writer.AddItem(EMAIL_ADDRESS, _EmailAddress);
            writer.AddItem(IS_CUSTOMER_VISIBLE, _IsCustomerVisible);
            writer.AddItem(IS_CUSTOMER_EDITABLE, _IsCustomerEditable);
            writer.AddItem(EXTERNAL_ID, _ExternalId);
            // County is null here when no county id is set.
            writer.AddPrintItem(COUNTY, this.County);
            writer.AddItem(ADMIN_FEE, _AdminFee);

            base.WritePrintXml(writer);
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        /// <returns>A new instance of the Court interface that has been filled with the desired Template parts.</returns>
        public static Court GetTemplate()
        {
			// A template with no parts has an empty rules list but still has two address objects.
			return GetTemplate(TemplateParts.None);
        }

		/// <summary>
		/// Gets the template.
		/// </summary>
		/// <param name="templateParts">The template parts.</param>
		/// <returns>A new instance of the Court interface that has been filled with the desired Template parts.</returns>
		public static Court GetTemplate(TemplateParts templateParts)
		{
			return new Court(templateParts);
		}

        /// <summary>
        /// Gets the mapping.
        /// </summary>
        /// <value>
        /// The mapping.
        /// </value>
        public ExternalIdCollection ExternalIds
        {
            get
            {
                // The collection is created on first read and kept for the life of the object,
                // bound to this court. It is not written by WriteXml or read by SetValueFromXml.
                if (_ExternalIds == null)
                {
                    _ExternalIds = new ExternalIdCollection(this);
                }

                return _ExternalIds;
            }
        }

        /// <summary>
        /// Provides a list of columns that can be used to create Xsql where clauses
        /// </summary>
        public class Where
        {
            /// <summary>
            /// All members are static, so no instance is needed to get a query field.
            /// </summary>
            public Where() { }

            /// <summary>
            /// Gets the court id".
            /// </summary>
            public static Field CourtId
            {
                get
                {
                    // Field names reuse the class constants, so query columns match the XML
                    // element names and notice names.
                    return Table<Court>.Field(COURT_ID);
                }
            }

            /// <summary>
            /// Gets the court type parameter id".
            /// </summary>
            public static Field CourtTypeParameterId
            {
                get
                {
                    return Table<Court>.Field(COURT_TYPE_PARAMETER_ID);
                }
            }

            /// <summary>
            /// Gets the ticket type parameter id".
            /// </summary>
            public static Field TicketTypeParameterId
            {
                get
                {
                    return Table<Court>.Field(TICKET_TYPE_PARAMETER_ID);
                }
            }

            /// <summary>
            /// Gets the address id".
            /// </summary>
            public static Field AddressId
            {
                get
                {
                    // Court has no AddressId property; this column comes from the foreign key
                    // named in the Address relation attribute.
                    return Table<Court>.Field(ADDRESS_ID);
                }
            }

            /// <summary>
            /// Gets the mailing address address id".
            /// </summary>
            public static Field MailingAddressAddressId
            {
                get
                {
                    return Table<Court>.Field(MAILING_ADDRESS_ADDRESS_ID);
                }
            }

            /// <summary>
            /// Gets the url".
            /// </summary>
            public static Field Url
            {
                get
                {
                    return Table<Court>.Field(URL);
                }
            }

            /// <summary>
            /// Gets the name".
            /// </summary>
            public static Field Name
            {
                get
                {
                    return Table<Court>.Field(NAME);
                }
            }

            /// <summary>
            /// Gets the area".
            /// </summary>
            public static Field Area
            {
                get
                {
                    return Table<Court>.Field(AREA);
                }
            }

            /// <summary>
            /// Gets the is5day week".
            /// </summary>
            public static Field Is5DayWeek
            {
                get
                {
                    return Table<Court>.Field(IS5_DAY_WEEK);
                }
            }

            /// <summary>
            /// Gets the lead days".
            /// </summary>
            public static Field LeadDays
            {
                get
                {
                    return Table<Court>.Field(LEAD_DAYS);
                }
            }

            /// <summary>
            /// Gets the is lead5 day week".
            /// </summary>
            public static Field IsLead5DayWeek
            {
                get
                {
                    return Table<Court>.Field(IS_LEAD5_DAY_WEEK);
                }
            }

            /// <summary>
            /// Gets the docket".
            /// </summary>
            public static Field Docket
            {
                get
                {
                    return Table<Court>.Field(DOCKET);
                }
            }

            /// <summary>
            /// Gets the primary phone number".
            /// </summary>
            public static Field PrimaryPhoneNumber
            {
                get
                {
                    return Table<Court>.Field(PRIMARY_PHONE_NUMBER);
                }
            }

            /// <summary>
            /// Gets the secondary phone number".
            /// </summary>
            public static Field SecondaryPhoneNumber
            {
                get
                {
                    return Table<Court>.Field(SECONDARY_PHONE_NUMBER);
                }
            }

            /// <summary>
            /// Gets the email address".
            /// </summary>
            public static Field EmailAddress
            {
                get
                {
                    return Table<Court>.Field(EMAIL_ADDRESS);
                }
            }

            /// <summary>
            /// Gets the is customer visible".
            /// </summary>
            public static Field IsCustomerVisible
            {
                get
                {
                    return Table<Court>.Field(IS_CUSTOMER_VISIBLE);
                }
            }

            /// <summary>
            /// Gets the is customer editable".
            /// </summary>
            public static Field IsCustomerEditable
            {
                get
                {
                    return Table<Court>.Field(IS_CUSTOMER_EDITABLE);
                }
            }

            /// <summary>
            /// Gets the external id".
            /// </summary>
            public static Field ExternalId
            {
                get
                {
                    return Table<Court>.Field(EXTERNAL_ID);
                }
            }

            /// <summary>
            /// Gets the county parameter id".
            /// </summary>
            public static Field CountyParameterId
            {
                get
                {
                    return Table<Court>.Field(COUNTY_PARAMETER_ID);
                }
            }

            /// <summary>
            /// Gets the admin fee".
            /// </summary>
            public static Field AdminFee
            {
                get
                {
                    return Table<Court>.Field(ADMIN_FEE);
                }
            }

            /// <summary>
            /// Gets the modified by.
            /// </summary>
            public static Field ModifiedBy
            {
                get
                {
                    // These columns have no constant or property in this class and are named here
                    // by literal string.
                    return Table<Court>.Field("ModifiedBy");
                }
            }

            /// <summary>
            /// Gets the modified date.
            /// </summary>
            public static Field ModifiedDate
            {
                get
                {
                    return Table<Court>.Field("ModifiedDate");
                }
            }

            /// <summary>
            /// Gets the active.
            /// </summary>
            public static Field Active
            {
                get
                {
                    return Table<Court>.Field("Active");
                }
            }
        }
    }
}
